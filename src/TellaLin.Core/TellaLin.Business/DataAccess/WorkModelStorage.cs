/*
 * Loads, saves, deletes and updates users' work models through a LINQ provider and a transactional
 * mapper on the given connection. Loading filters flat week work models by user id, either through
 * a temporary join group or with an in-memory id list, and returns them ordered by user and
 * ValidSince. Saving first loads the user's stored models to mark which models and days already
 * exist. It then separates the default model (ValidSince = MinValue), recomputes work dates and
 * saves the user in one transaction. The class is bound as a singleton.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PrilaVia.Data.Queries;
using TellaLin.Business.DatabaseHelper;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Users;
using User = TellaLin.Dao.Users.User;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using System.Collections;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils.Mapping;

namespace TellaLin.Business.DataAccess
{
  [ExcludeFromCodeCoverage]
  public class WorkModelStorage : TellaLinDataAccessBase, IWorkModelStorage
  {
    public static void InitBinding()
    {
      if (!Mapper.TryRegister(typeof (WorkModelStorage).FullName))
        return;
      IoC.Kernel.Bind<IWorkModelStorage>().To<WorkModelStorage>().InSingletonScope();
    }

    public WorkModelStorage(ITechLogService logService) : base(logService) { }

    public List<IWorkModel> LoadUserWorkModels(ITellaLinConnection connection, List<Guid> userIds)
    {
      var workModels = new List<IWorkModel>();
      using (LinqProvider provider = new LinqProvider(connection))
      {
        // Guid.Empty stands for "no join group created" and is checked again in finally.
        var joinId = Guid.Empty;
        // When UseJoinTable selects it, the ids are written to a join group, so the filter runs as
        // a database join and not as a Contains over the list.
        if (UseJoinTable(connection, userIds))
          joinId = CreateJoinGroup(connection, userIds);
        try
        {
          var flatWorkModels = provider.FlatWeekWorkModels;
          if (joinId != Guid.Empty)
          {
            // Keeps only models whose UserId appears as Id in this group's JoinIds rows.
            flatWorkModels = flatWorkModels.Join(provider.JoinIds.Where(j => j.GroupId == joinId), wm => wm.UserId, j => j.Id, (w, j) => w);
          }
          else
          {
            flatWorkModels = flatWorkModels.Where(wm => userIds.Contains(wm.UserId));
          }
          // AddRange runs the query here, inside try, so the join group still exists while rows
          // are read.
          workModels.AddRange(flatWorkModels.Select(wm => new WorkModel(wm)));
        }
        finally
        {
          // The join group is deleted even when the query throws.
          if (joinId != Guid.Empty)
            DeleteJoinGroup(connection, joinId);
        }
      }
      workModels = workModels.OrderBy(r => r.UserId).ThenBy(r => r.ValidSince).ToList();
      return workModels;
    }

    public List<IWorkModel> SaveUserWorkModels(ITellaLinConnection connection, Guid userId, IEnumerable<IWorkModel> workmodels)
    {
      if (connection == null)
        throw new ArgumentNullException("connection");

      List<IWorkModel> ret = null;
      using (Transaction transaction = new Transaction(this, connection))
      {
        // loead existing models
        var existingWorkModels = LoadUserWorkModels(connection, new List<Guid> {userId});
        
        // match data days
        foreach (var pair in workmodels.Join(existingWorkModels, nw => nw.Id, ew => ew.Id, (nw, ew) => new {newWM = nw, existingWM = ew}))
        {
          // A matched model is an update. Each day counts as new only when its Id differs from the
          // stored day's Id. Unmatched models keep IsNew as passed in.
          pair.newWM.IsNew = false;
          pair.newWM.Sunday.IsNew = pair.newWM.Sunday.Id != pair.existingWM.Sunday.Id;
          pair.newWM.Monday.IsNew = pair.newWM.Monday.Id != pair.existingWM.Monday.Id;
          pair.newWM.Tuesday.IsNew = pair.newWM.Tuesday.Id != pair.existingWM.Tuesday.Id;
          pair.newWM.Wednesday.IsNew = pair.newWM.Wednesday.Id != pair.existingWM.Wednesday.Id;
          pair.newWM.Thursday.IsNew = pair.newWM.Thursday.Id != pair.existingWM.Thursday.Id;
          pair.newWM.Friday.IsNew = pair.newWM.Friday.Id != pair.existingWM.Friday.Id;
          pair.newWM.Saturday.IsNew = pair.newWM.Saturday.Id != pair.existingWM.Saturday.Id;
        }
        
        User user = transaction.Mapper.Load(typeof(User), userId) as User;
        // If the user is not found, nothing is saved, the transaction still commits, and null is
        // returned.
        if (user != null)
        {
          // casting to WorkModels
          var newWorkModels = ObjectHelper.CloneCollection<WorkModel, IWorkModel>(workmodels);
          // find default: min:
          var wmDefault = newWorkModels.FirstOrDefault(dwm => dwm.ValidSince == DateTime.MinValue);
          // The incoming model with ValidSince MinValue becomes the default. Without one, the
          // user's stored default is kept.
          user.DefaultWorkModel = wmDefault ?? user.DefaultWorkModel;
          if (user.DefaultWorkModel != null)
          {
            user.DefaultWorkModel.ValidSince = DateTime.MinValue;
            user.DefaultWorkModel.UpdateWorkDates();
          }

          foreach (WorkModel workModel in newWorkModels)
          {
            workModel.UpdateWorkDates();
          }

          // The default is left out of WorkModels, so it is held only as DefaultWorkModel.
          user.WorkModels = new List<IWorkModel>(wmDefault != null ? newWorkModels.Except(new[] {wmDefault}).ToList() : newWorkModels);

          transaction.Mapper.Save(user);
          ret = user.WorkModels;
          // The returned list has the default first, then the other models. The first entry is
          // null when the user has no default.
          ret.Insert(0, user.DefaultWorkModel);
        }
        transaction.Commit();
      }
      return ret;
    }

    public void DeleteWorkModels(ITellaLinConnection connection, List<Guid> ids)
    {
      if (connection == null)
        throw new ArgumentNullException("connection");

      using (Transaction transaction = new Transaction(this, connection))
      {
        // Deletes every WorkModel whose Id is in ids through the mapper's recursive delete, all in
        // one transaction.
        transaction.Mapper.DeleteRecursive(typeof(WorkModel), new InCondition(typeof(WorkModel), "Id", (IList) ids));
        transaction.Commit();
      }
    }

    public void UpdateWorkModels(ITellaLinConnection connection, List<IWorkModel> models)
    {
      using (Transaction transaction = new Transaction(this, connection))
      {
        // The models are cloned to the concrete WorkModel type before saving, and every save
        // commits together or not at all.
        foreach (var model in ObjectHelper.CloneCollection<WorkModel, IWorkModel>(models))
        {
          transaction.Mapper.Save(model);
        }
        transaction.Commit();
      }
    }

  }
}

/*
 * Manages each user's work models, which are weekly schedules that take effect from a ValidSince
 * date. InitBinding makes IWorkModelService resolve to a singleton cached wrapper around this
 * class. Most reads here go back through that cached instance rather than through this object. To
 * pick the model for a date, the code takes the last model in list order whose ValidSince is on or
 * before that date. That gives the latest applicable model only if the loaded list is in ascending
 * ValidSince order. Saves reject models with zero work days per week, then persist them and can
 * trigger a summary recalculation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using Ninject;
using TellaLin.Business.CachedServices;
using TellaLin.Business.DataAccess;
using TellaLin.Dao.Users;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    public class WorkModelService : BusinessServiceBase, IWorkModelService
    {
        /// <summary>
        /// Order matters here. The last binding calls Get straight away, which builds the cached
        /// singleton at binding time, so everything it depends on must already be bound. The cast
        /// also requires that instance to implement IWorkModelServiceCache.
        /// </summary>
        public static void InitBinding()
        {
            IoC.Kernel.Bind<IWorkModelService>().To<CachedWorkModelService>().InSingletonScope();
            IoC.Kernel.Bind<IWorkModelService>().To<WorkModelService>().WhenInjectedInto<CachedWorkModelService>();
            IoC.Kernel.Bind<IWorkModelServiceCache>().ToConstant((IWorkModelServiceCache)IoC.Kernel.Get<IWorkModelService>());
        }

        public WorkModelService(IWorkModelStorage workModelStorage, ITechLogService techLogService) : base(techLogService)
        {
            WorkModelStorage = workModelStorage;
        }

        public IWorkModelStorage WorkModelStorage { get; }

        /// <summary>
        /// Resolved from the kernel on every access. Because the binding is a singleton, every
        /// access returns the same cached wrapper.
        /// </summary>
        public IWorkModelService CachedWorkModelService => IoC.Kernel.Get<IWorkModelService>();


        /// <summary>
        /// GroupBy keeps users in the order they first appear. A user whose models all start after
        /// the date still adds a null entry, while a user with no models at all adds none. Example:
        /// with models valid since day A and since a later day B, a date between A and B yields
        /// model A.
        /// </summary>
        public List<IWorkModels> GetWorkModelsAtDate(ITellaLinConnection connection, List<Guid> userIds, DateTime date)
        {
            var result = new List<IWorkModels>();
            LogService.LogMethodInvocation(GetType(), "GetWorkModels", userIds);
            var usermodels = CachedWorkModelService.LoadUserWorkModels(connection, userIds);
            var groupedusermodels = usermodels.GroupBy(wm => wm.UserId);
            foreach (var usermodel in groupedusermodels)
            {
                var umodel = usermodel.LastOrDefault(wm => wm.ValidSince <= date);
                result.Add(umodel);
            }
            return result;
        }

        /// <summary>
        /// For a short-time model, returns the nearest earlier regular model of the same user. The
        /// walk starts at the model's own index, which it skips because that model is short-time.
        /// If no such model exists, it falls back to that user's model valid since
        /// DateTime.MinValue. Non-short-time models get null.
        /// </summary>
        private IWorkModel GetRegularWorkModel(List<IWorkModel> workmodels, IWorkModel shortTimeModel)
        {
            if (!shortTimeModel.IsShortTimeWork)
            {
                return null;
            }
            // The loop walks back through every earlier entry, index 0 included.
            for (var i = workmodels.IndexOf(shortTimeModel); i >= 0; i--)
            {
                var model = workmodels[i];
                if (!model.IsShortTimeWork && model.UserId == shortTimeModel.UserId)
                {
                    return model;
                }
            }
            return workmodels.FirstOrDefault(m => m.UserId == shortTimeModel.UserId && m.ValidSince == DateTime.MinValue);
        }

        /// <summary>
        /// Both bounds are cut to whole days and the range includes both ends, so Monday to
        /// Wednesday gives three keys. Days before the user's earliest ValidSince get no key, and
        /// an end before the start gives an empty result.
        /// </summary>
        public Dictionary<DateTime, IWorkday> GetWorkDayModels(ITellaLinConnection connection, Guid userId, DateTime startDate, DateTime endDate)
        {
            startDate = startDate.Date;
            endDate = endDate.Date;
            var workDayModels = new Dictionary<DateTime, IWorkday>();
            var usermodels = CachedWorkModelService.LoadUserWorkModels(connection, new List<Guid> { userId });
            if (usermodels == null || !usermodels.Any())
            {
                return workDayModels;
            }
            for (var timestamp = startDate.Date; timestamp <= endDate.Date; timestamp = timestamp.AddDays(1))
            {
                var model = usermodels.LastOrDefault(wm => wm.ValidSince <= timestamp);
                if (model != null)
                {
                    workDayModels.Add(timestamp.Date, WorkModelStub.GetWorkDayModel(model, timestamp));
                }
            }
            return workDayModels;
        }

        public IWorkday GetWorkDayModel(ITellaLinConnection connection, Guid userId, DateTime date)
        {
            date = date.Date;
            LogService.LogMethodInvocation(GetType(), "GetWorkDayModel", date);
            // FirstOrDefault is either the single user's entry or null. The entry can itself be
            // null when no model is valid by the date, and both cases end in the null return
            // below.
            var userworkmodel = CachedWorkModelService.GetWorkModelsAtDate(connection, new List<Guid> { userId }, date).FirstOrDefault();
            if (userworkmodel == null)
            {
                return null;
            }
            return WorkModelStub.GetWorkDayModel(userworkmodel, date);
        }

        /// <summary>
        /// Builds a Monday-to-Friday model with 8 hours per working day and 0 at the weekend. The
        /// user id is left unset. The day objects are written without being created here, so a new
        /// WorkModel must already supply them. Each BeginOfWork keeps its date part and takes
        /// defaultBeginOfWork as the time of day; 08:30, for example, becomes that date plus 08:30.
        /// </summary>
        public IWorkModel CreateWorkModel(DateTime validSince, TimeSpan defaultBeginOfWork)
        {
            LogService.LogMethodInvocation(GetType(), "CreateWorkModel", validSince);
            var beginofwork = defaultBeginOfWork;
            var workModel = new WorkModel
            {
                ValidSince = validSince
            };

            workModel.Monday.HasToWork = true;
            workModel.Tuesday.HasToWork = true;
            workModel.Wednesday.HasToWork = true;
            workModel.Thursday.HasToWork = true;
            workModel.Friday.HasToWork = true;
            workModel.Saturday.HasToWork = false;
            workModel.Sunday.HasToWork = false;

            workModel.Monday.WorkTime = workModel.Monday.HasToWork ? 8 : 0;
            workModel.Tuesday.WorkTime = workModel.Tuesday.HasToWork ? 8 : 0;
            workModel.Wednesday.WorkTime = workModel.Wednesday.HasToWork ? 8 : 0;
            workModel.Thursday.WorkTime = workModel.Thursday.HasToWork ? 8 : 0;
            workModel.Friday.WorkTime = workModel.Friday.HasToWork ? 8 : 0;
            workModel.Saturday.WorkTime = workModel.Saturday.HasToWork ? 8 : 0;
            workModel.Sunday.WorkTime = workModel.Sunday.HasToWork ? 8 : 0;

            workModel.Monday.BeginOfWork = workModel.Monday.BeginOfWork.Date.Add(beginofwork);
            workModel.Tuesday.BeginOfWork = workModel.Tuesday.BeginOfWork.Date.Add(beginofwork);
            workModel.Wednesday.BeginOfWork = workModel.Wednesday.BeginOfWork.Date.Add(beginofwork);
            workModel.Thursday.BeginOfWork = workModel.Thursday.BeginOfWork.Date.Add(beginofwork);
            workModel.Friday.BeginOfWork = workModel.Friday.BeginOfWork.Date.Add(beginofwork);
            workModel.Saturday.BeginOfWork = workModel.Saturday.BeginOfWork.Date.Add(beginofwork);
            workModel.Sunday.BeginOfWork = workModel.Sunday.BeginOfWork.Date.Add(beginofwork);

            return workModel;
        }

        /// <summary>
        /// Copies the header fields and gives each day its own copy through CopyWorkday. The
        /// model's Id and the days' Ids are not carried over.
        /// </summary>
        public IWorkModel CopyWorkModel(IWorkModel source)
        {
            IWorkModel result = new WorkModel();
            result.UserId = source.UserId;
            result.ValidSince = source.ValidSince;
            result.IsShortTimeWork = source.IsShortTimeWork;
            result.Monday = CopyWorkday(source.Monday);
            result.Tuesday = CopyWorkday(source.Tuesday);
            result.Wednesday = CopyWorkday(source.Wednesday);
            result.Thursday = CopyWorkday(source.Thursday);
            result.Friday = CopyWorkday(source.Friday);
            result.Saturday = CopyWorkday(source.Saturday);
            result.Sunday = CopyWorkday(source.Sunday);
            return result;
        }

        /// <summary>
        /// Reads straight from storage, not from the cache. Each model is wrapped with its user id
        /// and its regular model. The regular model is searched for across the whole loaded list,
        /// which can hold several users, which is why GetRegularWorkModel filters by UserId.
        /// </summary>
        public List<IWorkModels> LoadUserWorkModels(ITellaLinConnection connection, List<Guid> users)
        {
            var models = WorkModelStorage.LoadUserWorkModels(connection, users);
            return models.Select(m => new WorkModels(m.UserId, m, GetRegularWorkModel(models, m))).ToList<IWorkModels>();
        }

        /// <summary>
        /// A null list is treated as empty. The zero-work-days check runs before anything is
        /// written, so one invalid model stops the whole save. Summaries are recalculated for this
        /// user only after the storage call succeeds.
        /// </summary>
        public List<IWorkModel> SaveUserWorkModels(ITellaLinConnection connection, Guid userId, List<IWorkModel> workmodels, bool recalculateSummary = true)
        {
            workmodels = workmodels ?? new List<IWorkModel>();
            LogService.LogMethodInvocation(GetType(), "SaveUserWorkModels");
            if (workmodels.Any(workmodel => workmodel.WorkdaysPerWeek == 0.0))
            {
                throw new NoWorkDayDefinedException();
            }
            var result = WorkModelStorage.SaveUserWorkModels(connection, userId, workmodels);
            if (recalculateSummary)
            {
                Factory.SummaryService.ReCalculateAllSummaries(connection, new[] { userId });
            }
            return result;
        }

        public IWorkday CopyWorkday(IWorkday day)
        {
            return new Workday
            {
                HasToWork = day.HasToWork,
                WorkTime = day.WorkTime,
                BeginOfWork = day.BeginOfWork,
                FractionOfDay = day.FractionOfDay,
                BeginOfCoreTime = day.BeginOfCoreTime,
                EndOfCoreTime = day.EndOfCoreTime,
                DynamicWorktime = day.DynamicWorktime,
                WorktimeOffset = day.WorktimeOffset
            };
        }

        /// <summary>
        /// Keys combine user and day. The ContainsKey check skips repeats, so a user listed twice
        /// keeps the entries from its first pass instead of making Add throw.
        /// </summary>
        public Dictionary<Tuple<Guid, DateTime>, IWorkday> GetWorkdays(ITellaLinConnection connection, List<Guid> users, DateTime startDate, DateTime endDate)
        {
            var result = new Dictionary<Tuple<Guid, DateTime>, IWorkday>();
            var userModels = CachedWorkModelService.LoadUserWorkModels(connection, users);
            foreach (var user in users)
            {
                var model = CachedWorkModelService.GetWorkDayModels(connection, user, startDate, endDate);
                foreach (var obj in model)
                {
                    var key = new Tuple<Guid, DateTime>(user, obj.Key);
                    if (!result.ContainsKey(key))
                    {
                        result.Add(key, obj.Value);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps the model in force on the day after deleteUntil and drops every model that starts
        /// before it. The loop stops at the first model starting later, so it relies on ascending
        /// order. Example: for models valid since A, B and C, with deleteUntil the day before C,
        /// the kept start is C. A and B are deleted, and C's ValidSince becomes DateTime.MinValue
        /// so that it covers all earlier dates. With one model or none, nothing changes.
        /// </summary>
        public void DeleteOutdatedWorkmodels(ITellaLinConnection connection, Guid userId, DateTime deleteUntil)
        {
            var validsince = deleteUntil.AddDays(1);
            var usermodels = CachedWorkModelService.LoadUserWorkModels(connection, new List<Guid> { userId });
            var workmodels = usermodels.Select(wm => wm.CurrentWorkModel).ToList();

            if (workmodels.Count <= 1)
            {
                return;
            }

            IWorkModel validWorkModel = null;
            foreach (var workmodel in workmodels)
            {
                if (workmodel.ValidSince > validsince)
                {
                    break;
                }
                validWorkModel = workmodel;
            }
            if (validWorkModel == null) return;

            var toDelete = workmodels.Where(wm => wm.ValidSince < validWorkModel.ValidSince).ToList();

            workmodels = workmodels.Except(toDelete).ToList();
            workmodels[0].ValidSince = DateTime.MinValue;
            // The remaining models are saved before the removed ones are deleted. The user is then
            // evicted from the user-service cache.
            WorkModelStorage.SaveUserWorkModels(connection, userId, workmodels);
            if (toDelete.Any())
            {
                WorkModelStorage.DeleteWorkModels(connection, toDelete.Select(m => m.Id).ToList());
            }
            IoC.Kernel.Get<IUserServiceCache>().DeleteFromCache(connection, userId);
        }

        /// <summary>
        /// Ends a user's schedule by appending a model, starting at dateOfLeaving, whose seven days
        /// all have a WorkTime of 0. Any existing model that starts on that same date is removed
        /// first, so the new one takes its place.
        /// </summary>
        public void AddEmptyWorkmodel(ITellaLinConnection connection, IUserLogonView user, DateTime dateOfLeaving)
        {
            var workmodelService = IoC.Kernel.Get<IWorkModelService>();
            var workmodels = workmodelService.LoadUserWorkModels(connection, new List<Guid> {user.Id});
            var models = workmodels.Select(wm => wm.CurrentWorkModel).ToList();
            models.RemoveAll(wm => wm.ValidSince == dateOfLeaving);
            // When only the open-ended base model remains and the user has a first entry, that
            // model is moved to start at the first entry. It is marked new and given fresh Ids for
            // itself and each of its days.
            if (models.Count == 1 && models[0].ValidSince == DateTime.MinValue && user.FirstEntry != null)
            {
                models[0].ValidSince = user.FirstEntry.Value;
                models[0].IsNew = true;
                models[0].Id = Guid.NewGuid();
                models[0].Monday.Id = Guid.NewGuid();
                models[0].Tuesday.Id = Guid.NewGuid();
                models[0].Wednesday.Id = Guid.NewGuid();
                models[0].Thursday.Id = Guid.NewGuid();
                models[0].Friday.Id = Guid.NewGuid();
                models[0].Saturday.Id = Guid.NewGuid();
                models[0].Sunday.Id = Guid.NewGuid();
            }
            var newmodel = new WorkModelStub
            {
                ValidSince = dateOfLeaving,
                Monday = new WorkdayStub(true) {WorkTime = 0},
                Tuesday = new WorkdayStub(true) {WorkTime = 0},
                Wednesday = new WorkdayStub(true) {WorkTime = 0},
                Thursday = new WorkdayStub(true) {WorkTime = 0},
                Friday = new WorkdayStub(true) {WorkTime = 0},
                Saturday = new WorkdayStub(false) {WorkTime = 0},
                Sunday = new WorkdayStub(false) {WorkTime = 0}
            };
            models.Add(newmodel);
            // Goes through the resolved service, so the zero-work-days check and the summary
            // recalculation both apply.
            workmodelService.SaveUserWorkModels(connection, user.Id, models);
        }
        /// <summary>
        /// Passes the models straight to storage, with no work-day check and no summary
        /// recalculation, unlike SaveUserWorkModels.
        /// </summary>
        public void UpdateWorkModels(ITellaLinConnection connection, List<IWorkModel> models)
        {
            WorkModelStorage.UpdateWorkModels(connection, models);
        }
    }
}

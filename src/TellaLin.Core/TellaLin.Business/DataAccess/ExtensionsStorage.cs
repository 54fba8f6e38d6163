/*
 * Stores and finds extension values, which are typed values keyed by a group key, a parameter, a
 * sequence number and several optional ids. SearchExtensions builds a LINQ query over
 * TpExtensions, adding one equality filter for each criterion that is set. SaveExtensions clones
 * the incoming settings and runs all of their saves in one transaction. For a new setting, it
 * first calls SearchExtensions in unique-key lookup mode. If a stored row with the same keys
 * exists, the new values are written onto that row instead of inserting a second one.
 */
namespace TellaLin.Business.DataAccess
{
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using PrilaVia.Data;
  using PrilaVia.Data.Queries;
  using PrilaVia.Utils;
  using PrilaVia.Utils.IoC;
  using PrilaVia.Utils.Logging;
  using TellaLin.Business.DatabaseHelper;
  using TellaLin.Common.DataAccess;
  using TellaLin.Dao.Settings;
  using TellaLin.Module.Infrastructure.DatabaseProvider;

  /// <summary>
  /// Provides the business logic of the settings.
  /// </summary>
  [ExcludeFromCodeCoverage]
  public class ExtensionsStorage : TellaLinDataAccessBase, IExtensionsStorage
  {
    /// <summary>
    /// Kernel to bind the interfaces.
    /// </summary>
    public static void InitBinding()
    {
      // The class shown has no instance fields, so all of the data a call uses comes in through
      // its arguments.
      IoC.Kernel.Bind<IExtensionsStorage>().To<ExtensionsStorage>().InSingletonScope();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ExtensionsStorage"/> class.
    /// </summary>
    /// <param name="logService">Log service</param>
    public ExtensionsStorage(ITechLogService logService)
      : base(logService)
    {
    }

    /// <summary>
    /// Searches extensions for the customer.
    /// </summary>
    /// <param name="connection">Connection to the TellaLin database.</param>
    /// <param name="search">The search parameters.</param>
    /// <returns>Context settings.</returns>
    public List<ITpExtension> SearchExtensions(ITellaLinConnection connection, ISearchExtensions search)
    {
      using (var linqProvider = new LinqProvider(connection))
      {
        var query = linqProvider.TpExtensions;
        // In unique-key lookup mode this filter is added even when GroupKey is null or empty, so
        // the column must equal the given value as it is. Outside that mode, an empty GroupKey
        // adds no filter.
        if (!string.IsNullOrEmpty(search.GroupKey) || search.IsLookupUniqueKeys)
        {
          query = query.Where(s => s.GroupKey == search.GroupKey);
        }

        if (!string.IsNullOrEmpty(search.Parameter) || search.IsLookupUniqueKeys)
        {
          query = query.Where(s => s.Parameter == search.Parameter);
        }

        // SequenceNr is filtered only when it has a value, even in lookup mode. A lookup with a
        // null SequenceNr therefore matches rows with any sequence number.
        if (search.SequenceNr.HasValue)
        {
          query = query.Where(s => s.SequenceNr == search.SequenceNr);
        }

        if (search.UserId.HasValue || search.IsLookupUniqueKeys)
        {
          query = query.Where(s => s.UserId == search.UserId);
        }

        if (search.ProjectId.HasValue || search.IsLookupUniqueKeys || search.IsLookupUniqueKeys)
        {
          query = query.Where(s => s.ProjectId == search.ProjectId);
        }

        if (search.TaskId.HasValue || search.IsLookupUniqueKeys)
        {
          query = query.Where(s => s.TaskId == search.TaskId);
        }

        if (search.TimeEntryId.HasValue || search.IsLookupUniqueKeys)
        {
          query = query.Where(s => s.TimeEntryId == search.TimeEntryId);
        }

        if (search.OtherId.HasValue || search.IsLookupUniqueKeys)
        {
          query = query.Where(s => s.OtherId == search.OtherId);
        }

        if (search.CustomerId.HasValue || search.IsLookupUniqueKeys)
        {
          query = query.Where(s => s.CustomerId == search.CustomerId);
        }

        // ToList runs the query before the provider is disposed at the end of the using block; the
        // rows are then cast to the interface.
        return query.ToList().Cast<ITpExtension>().ToList();
      }
    }

    /// <summary>
    /// Stores the settings into the system.
    /// </summary>
    /// <param name="connection">Database connection.</param>
    /// <param name="settings">
    /// The settings to save.
    /// </param>
    /// <returns>The saved settings.</returns>
    public List<ITpExtension> SaveExtensions(ITellaLinConnection connection, IEnumerable<ITpExtension> settings)
    {
      var result = new List<ITpExtension>();
      using (var transaction = new Transaction(this, connection))
      {
        // Each setting is cloned into a TpExtension, and the clone is what gets saved and
        // returned.
        foreach (var setting in ObjectHelper.CloneCollection<TpExtension, ITpExtension>(settings))
        {
          if (setting.IsNew)
          {
            // If several stored rows match the keys, FirstOrDefault takes the first one.
            var setting2 = this.SearchExtensions(
              connection,
              new SearchExtensionsStub
              {
                IsLookupUniqueKeys = true,
                CustomerId = setting.CustomerId,
                GroupKey = setting.GroupKey,
                OtherId = setting.OtherId,
                Parameter = setting.Parameter,
                ProjectId = setting.ProjectId,
                TimeEntryId = setting.TimeEntryId,
                SequenceNr = setting.SequenceNr,
                TaskId = setting.TaskId,
                UserId = setting.UserId
              }).FirstOrDefault();

            // Only the six value fields are copied onto the stored row, which keeps its own keys.
            // Saving it updates that row instead of adding a duplicate.
            if (setting2 != null)
            {
              setting2.DateTimeValue = setting.DateTimeValue;
              setting2.DoubleValue = setting.DoubleValue;
              setting2.IntValue = setting.IntValue;
              setting2.StringValue = setting.StringValue;
              setting2.TimeSpanValue = setting.TimeSpanValue;
              setting2.BooleanValue = setting.BooleanValue;

              // A fresh clone of the stored row is saved, while the row object itself goes into
              // the result.
              transaction.Mapper.FlatSave(ObjectHelper.Clone<TpExtension, ITpExtension>(setting2));
              result.Add(setting2);
            }
            else
            {
              transaction.Mapper.FlatSave(setting);
              result.Add(setting);
            }
          }
          else
          {
            // A setting that is not new is saved as given, with no key lookup.
            transaction.Mapper.FlatSave(setting);
            result.Add(setting);
          }
        }

        // Commit comes only after the loop, so all the saves from this call belong to one
        // transaction.
        transaction.Commit();
      }

      return result;
    }
  }
}

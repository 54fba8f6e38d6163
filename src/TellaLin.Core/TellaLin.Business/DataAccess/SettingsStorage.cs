/*
 * Reads and writes settings rows keyed by group key, parameter, sequence number and user id, with
 * one typed value column for each supported kind of value. SearchSettings is the shared lookup,
 * and LoadSetting, SaveSetting and SaveSettings use it to find the existing row before they read
 * it or decide between insert, update or delete. Typed access uses Convert on reads and a matching
 * type switch on writes. Writes and the bulk user-name update run inside a Transaction and are
 * committed at the end.
 */
namespace TellaLin.Business.DataAccess
{
  using PrilaVia.Data;
  using PrilaVia.Utils;
  using PrilaVia.Utils.IoC;
  using PrilaVia.Utils.Logging;
  using PrilaVia.Utils.Mapping;
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using TellaLin.Business.DatabaseHelper;
  using TellaLin.Common.DataAccess;
  using TellaLin.Dao.Settings;
  using TellaLin.Enums.Settings;
  using TellaLin.Module.Infrastructure.DatabaseProvider;

  [ExcludeFromCodeCoverage]
  public class SettingsStorage : TellaLinDataAccessBase, ISettingsStorage
  {
    #region Constructor

    /// <summary>
    /// Binds the storage as a singleton only when Mapper.TryRegister succeeds, so repeated calls
    /// bind it at most once.
    /// </summary>
    public static void InitBinding()
    {
      if (!Mapper.TryRegister(typeof(SettingsStorage).FullName))
        return;

      IoC.Kernel.Bind<ISettingsStorage>().To<SettingsStorage>().InSingletonScope();
    }

    public SettingsStorage(ITechLogService logService)
      : base(logService)
    {
    }

    #endregion

    #region ISettingsStorage Members

    /// <summary>
    /// Adds one filter for each criterion that is set and runs the query once.
    /// </summary>
    public List<ITpSetting> SearchSettings(ITellaLinConnection connection, ISearchSettings search)
    {
      using (var linqProvider = new LinqProvider(connection))
      {
        IQueryable<TpSetting> linqQuery = linqProvider.TpSettings;

        // With IsLookupUniqueKeys set, group key, parameter and user id are always compared, even
        // when null or empty, so a lookup without a user id compares against a null UserId instead
        // of matching any user.
        if (!String.IsNullOrEmpty(search.GroupKey) || search.IsLookupUniqueKeys)
          linqQuery = linqQuery.Where(s => s.GroupKey == search.GroupKey);

        if (!String.IsNullOrEmpty(search.Parameter) || search.IsLookupUniqueKeys)
          linqQuery = linqQuery.Where(s => s.Parameter == search.Parameter);

        if (search.SequenceNr.HasValue)
          linqQuery = linqQuery.Where(s => s.SequenceNr == search.SequenceNr);

        if (search.UserId.HasValue || search.IsLookupUniqueKeys)
          linqQuery = linqQuery.Where(s => s.UserId == search.UserId);

        if (search.UserIds != null && search.UserIds.Any())
        {
          // The ids are widened to Guid? so that Contains matches the type of the UserId column.
          var userIds = search.UserIds.Select(id => (Guid?)id).ToList();
          linqQuery = linqQuery.Where(s => userIds.Contains(s.UserId));
        }

        return linqQuery.ToList().Cast<ITpSetting>().ToList();
      }
    }

    public TResult LoadSetting<TResult>(
      ITellaLinConnection connection, 
      string groupKey, 
      string parameter, 
      TResult defaultValue,
      Guid? userId = null, 
      Guid? projectId = null, 
      Guid? taskId = null, 
      Guid? customerId = null, 
      Guid? otherId = null)
    {
      // Looks up the row with the given key, user and SequenceNr 0; when no row is found, Convert
      // returns defaultValue.
      var searchSetting = new SearchSettingsStub
      {
        IsLookupUniqueKeys = true,
        GroupKey = groupKey,
        Parameter = parameter,
        UserId = userId,
        SequenceNr = 0
      };
      var setting = SearchSettings(connection, searchSetting).FirstOrDefault();
      return Convert(setting, defaultValue);
    }

    public void SaveSetting<TResult>(
      ITellaLinConnection connection,  
      string groupKey,
      string parameter,
      TResult value,
      Guid? userId = null,
      Guid? projectId = null,
      Guid? taskId = null,
      Guid? customerId = null,
      Guid? otherId = null)
    {
      // Looks up the row and saves it inside one transaction; if no row has the key yet, a new
      // TpSetting with SequenceNr 0 is created and saved.
      using (var transaction = new Transaction(this, connection))
      {
        var searchSetting = new SearchSettingsStub
        {
          IsLookupUniqueKeys = true,
          GroupKey = groupKey,
          Parameter = parameter,
          UserId = userId,
          SequenceNr = 0
        };
        ITpSetting setting = SearchSettings(connection, searchSetting).FirstOrDefault();
        if (setting == null)
        {
          setting = new TpSetting
          {
            GroupKey = groupKey,
            Parameter = parameter,
            UserId = userId,
            SequenceNr = 0
          };
        }

        // Only the value column that matches TResult is set, and the other columns keep their
        // values. Enums go into IntValue. Any other type throws before anything is saved.
        if (typeof(TResult) == typeof(string))
          setting.StringValue = (string)(object)value;
        else if (typeof(TResult) == typeof(int))
          setting.IntValue = (int)(object)value;
        else if (typeof(TResult) == typeof(double))
          setting.DoubleValue = (double)(object)value;
        else if (typeof(TResult) == typeof(DateTime))
          setting.DateTimeValue = (DateTime)(object)value;
        else if (typeof(TResult) == typeof(TimeSpan))
          setting.TimeSpanValue = (TimeSpan)(object)value;
        else if (typeof(TResult) == typeof(bool))
          setting.BooleanValue = (bool)(object)value;
        else if (typeof(TResult).IsEnum)
          setting.IntValue = (int)(object)value;
        else
          throw new NotSupportedException("The generic type (" + typeof(TResult).Name + ") is not supported by the settings store.");

        // The cast holds because the row comes either from SearchSettings, which returns TpSetting
        // entities, or from the new TpSetting above.
        transaction.Mapper.FlatSave((TpSetting)setting);

        transaction.Commit();
      }
    }

    /// <summary>
    /// Maps a row to TResult by reading the column that matches TResult. A null setting, or an
    /// empty nullable column, gives defaultValue. Types it does not handle throw
    /// NotSupportedException.
    /// </summary>
    public TResult Convert<TResult>(ITpSetting setting, TResult defaultValue)
    {
      if (setting == null)
        return defaultValue;

      // Strings have no fallback: a null StringValue is returned as null, not as defaultValue.
      if (typeof(TResult) == typeof(string))
        return (TResult)(object)setting.StringValue;
      if (typeof(TResult) == typeof(int))
        return setting.IntValue.HasValue ? (TResult)(object)setting.IntValue : defaultValue;
      if (typeof(TResult).IsEnum)
        return setting.IntValue.HasValue ? (TResult)(object)setting.IntValue : defaultValue;
      if (typeof(TResult) == typeof(double))
        return setting.DoubleValue.HasValue ? (TResult)(object)setting.DoubleValue : defaultValue;
      if (typeof(TResult) == typeof(DateTime))
        return setting.DateTimeValue.HasValue ? (TResult)(object)setting.DateTimeValue : defaultValue;
      if (typeof(TResult) == typeof(TimeSpan))
        return setting.TimeSpanValue.HasValue ? (TResult)(object)setting.TimeSpanValue : defaultValue;
      // TimeSpan? reads the same column as TimeSpan.
      if (typeof(TResult) == typeof(TimeSpan?))
        return setting.TimeSpanValue.HasValue ? (TResult)(object)setting.TimeSpanValue : defaultValue;
      if (typeof(TResult) == typeof(bool))
        return setting.BooleanValue.HasValue ? (TResult)(object)setting.BooleanValue : defaultValue;
      
      throw new NotSupportedException("The generic type (" + typeof(TResult).Name + ") is not supported by the settings store.");
    }

    /// <summary>
    /// Rebuilds USERNAME for every row in TP_ANWENDER from its name parts, in an order set by the
    /// mode; a mode it does not handle throws before any SQL runs.
    /// </summary>
    public void UpdateUserNames(ITellaLinConnection connection, FullNameMode settingsFullNameMode)
    {
      string statement;
      switch (settingsFullNameMode)
      {
        case FullNameMode.Default:
          // Empty parts leave runs of spaces, which the two REPLACE passes and TRIM collapse. For
          // example, with only first name F and last name L, CONCAT gives " F   L", the first pass
          // gives " F  L", the second gives " F L", and TRIM gives "F L".
          statement = "UPDATE TP_ANWENDER SET USERNAME=TRIM(REPLACE(REPLACE(CONCAT(TITLE, ' ', FIRSTNAME, ' ', SUFFIX, ' ', PREFIX, ' ', LASTNAME), '  ', ' '), '  ', ' '))";
          break;
        case FullNameMode.Symbiosis:
          statement = "UPDATE TP_ANWENDER SET USERNAME=TRIM(REPLACE(REPLACE(CONCAT(TITLE, ' ', PREFIX, ' ', LASTNAME, ', ', FIRSTNAME, ' ', SUFFIX), '  ', ' '), '  ', ' '))";
          break;
        case FullNameMode.SwitzerlandForFairStructured:
          statement = "UPDATE TP_ANWENDER SET USERNAME=TRIM(REPLACE(REPLACE(CONCAT(PREFIX, ' ', LASTNAME, ', ', TITLE, ' ', FIRSTNAME, ' ', SUFFIX), '  ', ' '), '  ', ' '))";
          break;
        default:
          throw new ArgumentOutOfRangeException("settingsFullNameMode", settingsFullNameMode, null);
      }

      // The raw statement runs through the mapper's persister inside the transaction and takes
      // effect on Commit.
      using (var transaction = new Transaction(this, connection))
      {
        ((INativePersister)transaction.Mapper.Persister).Execute(statement);
        transaction.Commit();
      }
    }


    /// <summary>
    /// Works on clones of the input settings. It returns the settings that were inserted or
    /// updated, and deleted ones are left out.
    /// </summary>
    public List<ITpSetting> SaveSettings(ITellaLinConnection connection, IEnumerable<ITpSetting> settings, IEnumerable<ITpSetting> existingDbSettings)
    {
      var results = new List<ITpSetting>();

      using (var transaction = new Transaction(this, connection))
      {
        foreach (TpSetting setting in ObjectHelper.CloneCollection<TpSetting, ITpSetting>(settings))
        {
          // A setting marked IsNew may still match a stored row by key, so that row is looked up
          // first to decide between insert, update and delete.
          if (setting.IsNew)
          {
            ITpSetting dbSetting;

            if (existingDbSettings != null)
            {
              // The existingDbSettings passed in are matched in memory on all four key fields,
              // which avoids a query for each setting.
              dbSetting =
                existingDbSettings.FirstOrDefault(
                  e =>
                    e.GroupKey == setting.GroupKey &&
                    e.Parameter == setting.Parameter &&
                    e.SequenceNr == setting.SequenceNr &&
                    e.UserId == setting.UserId);
            }
            else
            {
              var loadSetting = new SearchSettingsStub
              {
                IsLookupUniqueKeys = true,
                GroupKey = setting.GroupKey,
                Parameter = setting.Parameter,
                SequenceNr = setting.SequenceNr,
                UserId = setting.UserId
              };
              dbSetting = SearchSettings(connection, loadSetting).FirstOrDefault();
            }

            if (dbSetting != null)
            {
              // When CompareTo reports the stored row equal to the incoming setting, nothing is
              // written for it.
              if (dbSetting.CompareTo(setting) != 0)
              {
                if (!setting.IsNull)
                {
                  // The matched row object itself gets the new values, so an entry in the caller's
                  // existingDbSettings is changed, and that same object is what goes into the
                  // results.
                  dbSetting.DateTimeValue = setting.DateTimeValue;
                  dbSetting.DoubleValue = setting.DoubleValue;
                  dbSetting.IntValue = setting.IntValue;
                  dbSetting.StringValue = setting.StringValue;
                  dbSetting.TimeSpanValue = setting.TimeSpanValue;
                  dbSetting.BooleanValue = setting.BooleanValue;

                  transaction.Mapper.FlatSave(ObjectHelper.Clone<TpSetting, ITpSetting>(dbSetting));
                  results.Add(dbSetting);
                }
                else
                {
                  // An incoming setting with IsNull set deletes the stored row instead of updating
                  // it.
                  transaction.Mapper.Delete(ObjectHelper.Clone<TpSetting, ITpSetting>(dbSetting));
                }
              }
            }
            else
            {
              // A setting with IsNull set and no stored row is skipped.
              if (!setting.IsNull)
              {
                transaction.Mapper.FlatSave(setting);
                results.Add(setting);
              }
            }
          }
          else
          {
            // A setting not marked IsNew is saved directly, or deleted when IsNull is set, with no
            // lookup.
            if (!setting.IsNull)
            {
              transaction.Mapper.FlatSave(setting);
              results.Add(setting);
            }
            else
            {
              transaction.Mapper.Delete(setting);
            }
          }
        }
        // All inserts, updates and deletes are committed together after the loop.
        transaction.Commit();
        return results;
      }
    }
    #endregion
  }
}

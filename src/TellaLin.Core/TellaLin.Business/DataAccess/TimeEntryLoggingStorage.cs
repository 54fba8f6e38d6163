/*
 * Returns one page of active time entries that match a filter, and can narrow the search by user
 * through a temporary join group. The filter is cloned and the join-group fields are set on the
 * clone. A mapper then runs a paged query with the clone's condition, order and row range. A
 * finally block deletes any join group that was created.
 */
using PrilaVia.Utils;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
   [ExcludeFromCodeCoverage]
   public class TimeEntryLoggingStorage : TellaLinDataAccessBase, ITimeEntryLoggingStorage
   {
      public List<IActiveTimeEntry> SearchActiveTimeEntries(ITellaLinConnection connection, IActiveTimeEntryFilter filter)
      {
         var cloneFilter = filter.Clone<ActiveTimeEntryFilter, IActiveTimeEntryFilter>();

         using(var mapper = CreateMapper(connection))
         {
            // A join group is built only when users are filtered and UseJoinTable decides the user
            // list needs one. Otherwise both join fields are cleared, so the finally block has
            // nothing to delete.
            if(cloneFilter.FilterUsers && UseJoinTable(connection, cloneFilter.FilteredUsers))
            {
               cloneFilter.FilteredUserJoinGroup = CreateJoinGroup(connection, cloneFilter.FilteredUsers.Select(s => s.Id));
               cloneFilter.FilteredUserJoinGroupCondition = CreateJoinCondition(connection, typeof(ActiveTimeEntry), nameof(ActiveTimeEntry.UserId), cloneFilter.FilteredUserJoinGroup);
            }
            else
            {
               cloneFilter.FilteredUserJoinGroup = System.Guid.Empty;
               cloneFilter.FilteredUserJoinGroupCondition = null;
            }

            var withoutExtension = cloneFilter.Condition;

            try
            {
               // FlatPaging returns the rows between FirstRow and LastRow in OrderBy order. They
               // are wrapped by ListAdapter and copied into a new List while the mapper is still
               // open.
               return new List<IActiveTimeEntry>(
                  (IEnumerable<IActiveTimeEntry>) new PrilaVia.Data.Util.ListAdapter<IActiveTimeEntry>(mapper.FlatPaging(typeof(ActiveTimeEntry),
                                                                                                                          withoutExtension,
                                                                                                                          cloneFilter.OrderBy,
                                                                                                                          cloneFilter.FirstRow,
                                                                                                                          cloneFilter.LastRow)));
            }
            finally
            {
               // This runs whether paging succeeds or throws, so a created join group is removed
               // either way.
               if(cloneFilter.FilteredUserJoinGroup != System.Guid.Empty)
               {
                  DeleteJoinGroup(connection, cloneFilter.FilteredUserJoinGroup);
               }
            }
         }
      }
   }
}

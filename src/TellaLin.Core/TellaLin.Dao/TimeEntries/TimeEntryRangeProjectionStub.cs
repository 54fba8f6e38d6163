/*
 * Serializable holder for a user id with a logon time and a logoff time, implementing
 * ITimeEntryRangeProjection.
 */
using System;

namespace TellaLin.Dao.TimeEntries
{
  [Serializable]
  public class TimeEntryRangeProjectionStub : ITimeEntryRangeProjection
  {
    public Guid UserId { get; set; }
    public DateTime LogonTime { get; set; }
    public DateTime LogoffTime { get; set; }
  }
}

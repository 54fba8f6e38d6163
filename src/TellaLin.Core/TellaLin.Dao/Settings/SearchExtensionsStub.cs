/*
 * Serializable search settings with a group key, a parameter, a sequence number, a unique-key
 * lookup flag and optional user, project, task, customer, time entry and other ids.
 */
using System;

namespace TellaLin.Dao.Settings
{
  [Serializable]
  public class SearchExtensionsStub : ISearchExtensions
  {
    public bool IsLookupUniqueKeys { get; set; }
    public string GroupKey { get; set; }
    public Guid? UserId { get; set; }
    public Guid? ProjectId { get; set; }
    public Guid? TaskId { get; set; }
    public Guid? CustomerId { get; set; }
    public Guid? TimeEntryId { get; set; }
    public Guid? OtherId { get; set; }
    public string Parameter { get; set; }
    public int? SequenceNr { get; set; }
  }
}

using System;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Settings
{
  /// <summary>
  /// Interface für Extensions der TellaLin-Entitäten
  /// </summary>
  public interface ITpExtension : IEntity
  {
    /// <summary>
    /// Gibt an, zu welchem Threads / welcher Eigenschaft dieser Wert gehört<br/>
    /// Macht es möglich, das viele Threads Werte und Properties gleichzeitig zu besitzen<br/>
    /// ohne das sich dabei was überschrebt
    /// </summary>
    String GroupKey { get; set;}

    /// <summary>
    /// Query ID
    /// </summary>
    Guid? UserId { get; set; }

    /// <summary>
    /// Query Id
    /// </summary>
    Guid? ProjectId { get; set; }

    /// <summary>
    /// Query Id
    /// </summary>
    Guid? TaskId { get; set; }

    /// <summary>
    /// Query ID
    /// </summary>
    Guid? CustomerId { get; set; }

    /// <summary>
    /// Query Id
    /// </summary>
    Guid? TimeEntryId { get; set; }

    /// <summary>
    /// Query ID
    /// </summary>
    Guid? OtherId { get; set; }

    /// <summary>
    /// Parameter
    /// </summary>
    String Parameter { get; set; }

    /// <summary>
    /// Mit ThenBy zu sortierende Nummerierung
    /// </summary>
    Int32 SequenceNr { get; set; }

    /// <summary>
    /// Wert als String
    /// </summary>
    String StringValue { get; set;}

    /// <summary>
    /// Wert als Int32?
    /// </summary>
    Int32? IntValue { get; set;}

    /// <summary>
    /// Wert als DateTime?
    /// </summary>
    DateTime? DateTimeValue { get; set;}

    /// <summary>
    /// Wert als Double
    /// </summary>
    Double? DoubleValue { get; set;}
    
    /// <summary>
    /// Wert als TimeSpan?
    /// </summary>
    TimeSpan? TimeSpanValue { get; set;}

    /// <summary>
    /// Wert als Boolean?
    /// </summary>
    Boolean? BooleanValue { get; set;}
  }
}

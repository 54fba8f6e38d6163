using System;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Settings
{
  /// <summary>
  /// Interface für Einstellungen
  /// </summary>
  public interface ITpSetting : IEntity, IComparable
  {
    /// <summary>
    /// Gibt an, zu welchem Threads / welcher Eigenschaft dieser Wert gehört<br/>
    /// Macht es möglich, das viele Threads Werte und Properties gleichzeitig zu besitzen<br/>
    /// ohne das sich dabei was überschrebt
    /// </summary>
    String GroupKey { get; set; }

    /// <summary>
    /// Gibt die User-Id an, wenn es sich dabei um eine Eigenschaft handelt,<br/>
    /// die nur für einen bestimmten User von belang ist
    /// </summary>
    Guid? UserId { get; set; }

    /// <summary>
    /// Die aktuelle Eigenschaft
    /// </summary>
    String Parameter { get; set; }

    /// <summary>
    /// Gibt den Typ des Parameters an
    /// </summary>
    String ParameterType { get; set; }

    /// <summary>
    /// Mit ThenBy zu sortierende Nummerierung, es können nur die Elemente sortiert werden, die in den Value-Eigenschaften liegen.
    /// </summary>
    Int32 SequenceNr { get; set; }

    /// <summary>
    /// Wert als String
    /// </summary>
    String StringValue { get; set; }

    /// <summary>
    /// Wert als Int32?
    /// </summary>
    Int32? IntValue { get; set; }

    /// <summary>
    /// Wert als DateTime?
    /// </summary>
    DateTime? DateTimeValue { get; set; }

    /// <summary>
    /// Wert als Double
    /// </summary>
    Double? DoubleValue { get; set; }

    /// <summary>
    /// Wert als TimeSpan?
    /// </summary>
    TimeSpan? TimeSpanValue { get; set; }

    /// <summary>
    /// Wert als Boolean?
    /// </summary>
    Boolean? BooleanValue { get; set; }

    /// <summary>
    /// Indicates whether this setting holds no value
    /// </summary>
    bool IsNull { get; }
  }
}

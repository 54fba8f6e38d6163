using System;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.TimeEntries
{
  /// <summary>
  /// Interface für eine gebuchte Zeit mit Metrik
  /// </summary>
  public interface ITimeEntryBase : IAuditEntity, IEntity, IComparable<ITimeEntryBase>, ITimeEntryEssentials
  {
    /// <summary>
    /// Eine eindeutige Zeitenkennung
    /// </summary>
    Guid TimeEntryId { get; }

    /// <summary>
    /// Enthält die Buchungszeit
    /// </summary>
    double WorkTime100 { get; set; }

    /// <summary>
    /// Enthält die selbst definierte Buchungszeit
    /// </summary>
    double CutTime100 { get; set; }

    double WorktimeFactor { get; set; }

    double BudgetWorktime100 { get; set; }

    double BudgetFactor { get; set; }

    /// <summary>
    /// gibt an, ob die Aufzeichnung als wüchtiger Eintrag markiert werden soll
    /// </summary>
    bool IsImportant { get; set; }

    /// <summary>
    /// gibt an, ob der Eintrag vor Ort erfolgte
    /// </summary>
    bool IsOnSite { get; set; }

    /// <summary>
    /// gibt an, ob der Eintrag nicht verrechenbar / abrechenbar ist
    /// </summary>
    bool IsNotInvoiced { get; set; }

    /// <summary>
    /// Stores a list of technical tags (seperated by ';')
    /// </summary>
    string TechnicalTags { get; set; }

    /// <summary>
    /// Gibt den Wert der Anmeldezeit zurück<br/>
    /// Diese Eigenschaft wird (wegen ihrer Logik in der Id) nicht gespeichert, ID prüfen, ob ISave implementiert vorliegt!
    /// </summary>
    double LogonTime100 { get; }

    /// <summary>
    /// Gibt das aktuelle Datum der LogonTime zurück<br/>
    /// <br/>
    /// Diese Eigenschaft wird (wegen ihrer Logik in der Id) nicht gespeichert, ID prüfen, ob ISave implementiert vorliegt!
    /// </summary>
    DateTime LogonDate { get;}

    /// <summary>
    /// worktime
    /// </summary>
    bool IsWorkTime { get; }

    /// <summary>
    /// overtime
    /// </summary>
    bool IsTakeOvertime { get; }

    /// <summary>
    /// cuttime
    /// </summary>
    bool IsCutTime { get; }

    /// <summary>
    /// special leave
    /// </summary>
    bool IsSpecialLeave { get; }

    /// <summary>
    /// absence
    /// </summary>
    bool IsAbsence { get; }

    /// <summary>
    /// public holiday
    /// </summary>
    bool IsPublicHoliday { get; }

    /// <summary>
    /// sick with payment
    /// </summary>
    bool IsSickness { get; }

    /// <summary>
    /// sick not paid
    /// </summary>
    bool IsSicknessNotPaid { get; }

    /// <summary>
    /// Leave
    /// </summary>
    bool IsLeave { get; }

    /// <summary>
    /// drive time record + distance
    /// </summary>
    bool IsDrivingTime { get; }

    /// <summary>
    /// if the time entry is a data preview
    /// </summary>
    bool IsDataPreview { get; }

    /// <summary>
    /// an entry that documents active waiting time
    /// </summary>
    bool IsOnCallService { get; }

    /// <summary>
    /// Gibt die Zeit an, die bei der aufgezeichneten Buchungszeit nicht berücksichtigt wird
    /// </summary>
    DateTime BreakTime { get; set; }

    /// <summary>
    /// logon origin from where is this entry comes from (usually a host name)
    /// </summary>
    string LogonOrigin { get; set; }

    /// <summary>
    /// logon latitude
    /// </summary>
    double? LogonLatitude { get; set; }

    /// <summary>
    /// logon longitude
    /// </summary>
    double? LogonLongitude { get; set; }

    /// <summary>
    /// logon geo tracking accuracy
    /// </summary>
    double? LogonGeoAccuracy { get; set; }

    /// <summary>
    /// logon address from latitude and longitude by geocodig api
    /// </summary>
    string LogonGeoAddress { get; set; }

    /// <summary>
    /// logoff origin from where is this entry comes from (usually a host name)
    /// </summary>
    string LogoffOrigin { get; set; }

    /// <summary>
    /// logoff latitude
    /// </summary>
    double? LogoffLatitude { get; set; }

    /// <summary>
    /// logoff longitude
    /// </summary>
    double? LogoffLongitude { get; set; }

    /// <summary>
    /// logoff geo tracking accuracy
    /// </summary>
    double? LogoffGeoAccuracy { get; set; }

    /// <summary>
    /// logoff address from latitude and longitude by geocodig api
    /// </summary>
    string LogoffGeoAddress { get; set; }

    /// <summary>
    /// Urlaub in Tagen
    /// </summary>
    double LeaveAsDays { get; }

    /// <summary>
    /// Urlaub als Zahlenwert
    /// </summary>
    double Leave100 { get; }

    /// <summary>
    /// Urlaub in TimeSpan
    /// </summary>
    TimeSpan Leave { get; }

    /// <summary>
    /// Krank in Tage
    /// </summary>
    double SickAsDays { get; }

    /// <summary>
    /// Krank als Zahlenwert
    /// </summary>
    double Sick100 { get; }

    /// <summary>
    /// Krank unbezahlt in Tage
    /// </summary>
    double SickNotPaidAsDays { get; }

    /// <summary>
    /// Krank unbezahlt als Zahlenwert
    /// </summary>
    double SickNotPaid100 { get; }

    /// <summary>
    /// Krank in Timespan
    /// </summary>
    TimeSpan Sick { get; }

    /// <summary>
    /// Time driven with company car in Tage
    /// </summary>
    double DrivingTimeAsDays { get; }

    /// <summary>
    /// Time driven with company car as number
    /// </summary>
    double DrivingTime100 { get; }

    /// <summary>
    /// Time driven with company car
    /// </summary>
    TimeSpan DrivingTime { get; }

    /// <summary>
    /// Active waiting time in days
    /// </summary>
    double OnCallServiceAsDays { get; }

    /// <summary>
    /// Active waiting time as number
    /// </summary>
    double OnCallService100 { get; }

    /// <summary>
    /// Active waiting time as timespan
    /// </summary>
    TimeSpan OnCallService { get; }

    /// <summary>
    /// entnommene Überstunden in Tage
    /// </summary>
    double TakenOvertimeAsDays { get; }

    /// <summary>
    /// entnommene Überstunden als Zahlenwert
    /// </summary>
    double TakenOvertime100 { get; }

    /// <summary>
    /// entnommene Überstunden in TimeSpan
    /// </summary>
    TimeSpan TakenOvertime { get; }

    /// <summary>
    /// gibt die zu arbeitende Zeit als TimeSpan zurück
    /// </summary>
    TimeSpan Worktime { get; }

    /// <summary>
    /// gibt zurück, wie viele Tage dieser Eintrag belegt, auch DrivingTimes werden dabei berücksichtigt.<br/>
    /// Eine invalide Eigenschaft, wird deshalb nicht gespeichert!<br/>
    /// </summary>
    Int32 Days { get; }

    /// <summary>
    /// Anmeldename
    /// </summary>
    String LogonName { get; set; }

    /// <summary>
    /// Der vollständige Projektname
    /// </summary>
    String ProjectDisplayName { get; }

    /// <summary>
    /// cached Projektname
    /// </summary>
    String ProjectName { get; set;}

    /// <summary>
    /// Eine gecachte Projektbeschreibung
    /// </summary>
    String ProjectDescription { get; set; }

    /// <summary>
    /// Gibt den Namen des verwendeten Tasks in der Zeit zurück
    /// </summary>
    String TaskName { get; }

    /// <summary>
    /// Gibt die Bezeichnung des verwendeten Tasks zurück
    /// </summary>
    String TaskNameId { get; set; }

    /// <summary>
    /// Eine gecachte Taskbeschreibung
    /// </summary>
    String TaskDescription { get; set; }
    
    /// <summary>
    /// Eine gecachte Kundenbezeichnung
    /// </summary>
    String CustomerName { get; set;  }

    /// <summary>
    /// Cachte eine Referenznummer vom Customer
    /// </summary>
    String CustomerRefNr { get; set;  }

    /// <summary>
    /// gibt an, ob die Zeiten Virtuell sind
    /// </summary>
    Boolean IsVirtual { get; set; }
    
    /// <summary>
    /// a color
    /// </summary>
    Int64 TextColor { get; set; }

    /// <summary>
    /// a color
    /// </summary>
    Int64 BackgroundColor { get; set; }

    /// <summary>
    /// Creator of this entry
    /// </summary>
    ICoreUser CreatedByUser { set; get;}

    /// <summary>
    /// Editor of this entry
    /// </summary>
    ICoreUser LastUpdateByUser { set; get;}

    /// <summary>
    /// Creates virtually a relation to another timeentry (original times and sibling times)
    /// </summary>
    Guid SiblingId { get; set; }

    /// <summary>
    /// Sets the logon date of this entry. LogonDate itself is read-only and LogonTime100 is
    /// derived, so this method is the way to move an entry to another day through this interface.
    /// Which parts of LogonTime are kept or replaced depends on the implementing class, so callers
    /// should not assume the time of day survives unchanged. Because CompareTo on ITimeEntryBase
    /// may order entries by their times, changing the date of an entry that already sits in a
    /// sorted list can leave that list out of order. Re-sort after calling this.
    /// </summary>
    void SetLogonDate(DateTime logonDate);

    /// <summary>
    /// Sets the logoff date, the counterpart of SetLogonDate. LogoffDate, LogoffTime100 and
    /// DurationTimeSpan on ITimeEntry are getters computed by the implementation, so any of them
    /// may change after this call, and so may Days and the duration-based values such as Leave,
    /// Sick and DrivingTime. Setting a logoff date earlier than the logon date gives an entry whose
    /// derived duration has no meaning. Overnight entries are handled by the OvernightEntries
    /// calculation setting and by the MergeOvernightEntries search filter, so moving the logoff
    /// onto another day can decide whether an entry is treated as overnight. For that reason, set
    /// both dates together when moving an entry to keep its span consistent.
    /// </summary>
    void SetLogoffDate(DateTime logoffDate);
    TimesApproval ProjectTimesApproval { get; set; }
    TimesApproval AttendanceTimesApproval { get; set; }
    DateTime BookingDate { get; set; }
    double WorkTimeAsDays { get; }
    double UnfactoredWorktime100 { get; set; }
    TimeSpan WorkTime { get; }

  }
}

// UserRights moved to TellaLin.Enums.Users, where most callers look for it; callers importing TellaLin.Dao.Enums still find it.
global using UserRights = TellaLin.Enums.Users.UserRights;
// Entity and AuditEntity live in TellaLin.Common.DataAccess; some entity files import no namespace for them.
global using Entity = TellaLin.Common.DataAccess.Entity;
global using AuditEntity = TellaLin.Common.DataAccess.AuditEntity;
global using TimeEntryLoggingState = TellaLin.Enums.TimeEntries.TimeEntryLoggingState;
global using ViewingSystem = TellaLin.Enums.Settings.ViewingSystem;

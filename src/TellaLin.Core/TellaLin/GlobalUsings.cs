// One type each for the names that 009 holds twice (TellaLin.Dao.* and
// TellaLin.Module.Infrastructure.DatabaseProvider); callers import either namespace.
global using IEntity = TellaLin.Module.Infrastructure.DatabaseProvider.IEntity;
global using IAuditEntity = TellaLin.Module.Infrastructure.DatabaseProvider.IAuditEntity;
global using IAuditDisplay = TellaLin.Module.Infrastructure.DatabaseProvider.IAuditDisplay;
global using IAppVersion = TellaLin.Module.Infrastructure.DatabaseProvider.IAppVersion;
global using ITellaLinConnection = TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection;
global using TpDatabaseType = TellaLin.Module.Infrastructure.DatabaseProvider.TpDatabaseType;
global using TellaLinConnection = TellaLin.Dao.TellaLinConnection;
// One Rounding for PrilaVia.Utils, TellaLin.Enums.Core/.Projects and TellaLin.Enums.TimeEntries callers.
global using Rounding = TellaLin.Enums.TimeEntries.Rounding;

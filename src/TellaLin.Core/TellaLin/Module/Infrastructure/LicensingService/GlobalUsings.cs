// One type each for the licensing names held twice (TellaLin.Dao.Licensing and
// TellaLin.Module.Infrastructure.LicensingService); callers import either namespace.
global using IApplicationLicense = TellaLin.Dao.Licensing.IApplicationLicense;
global using IUserLicense = TellaLin.Dao.Licensing.IUserLicense;
global using LicensingState = TellaLin.Module.Infrastructure.LicensingService.LicensingState;

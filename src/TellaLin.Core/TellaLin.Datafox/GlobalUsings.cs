// 038's stubs name 009's TellaLin.Dao.Core.EntityStub through TellaLin.Module.Infrastructure.DatabaseProvider.
global using EntityStub = TellaLin.Dao.Core.EntityStub;

using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Core.Services.SyncService
{
    /// <summary>
    /// Progress and the final result of an asynchronous sync, called back on the client.
    /// </summary>
    public interface ITpSyncCallbackService
    {
        [OperationContract(IsOneWay = true)]
        void SyncProgress(decimal percent);

        [OperationContract(IsOneWay = true)]
        void SyncFailed(TpFault fault);

        [OperationContract(IsOneWay = true)]
        void SyncSucceeded();
    }
}

/*
 * WCF contracts for downloading files, installing and uninstalling setups, writing and deleting
 * status files, and changing the SSL certificate, authentication port, provider restart and IIS
 * state. Most operations are one-way, so the caller gets no result or fault back.
 */
using System.ServiceModel;
using System.Threading.Tasks;


namespace TellaLin.Update
{

    [ServiceContract]
    public interface IDownloadService
    {
        [OperationContract(IsOneWay = true)]
        void DownloadFile(string downloadUrl, string targetFile, string statusFile);
    }

    [ServiceContract]
    public interface IInstallationService
    {
        [OperationContract(IsOneWay = true)]
        void Install(string setupfile, string parameter, string statusFile);

        /// <summary>
        /// Has no OperationContract, so it is not exposed over WCF and can only be called on the
        /// implementation directly; StartUninstall is the same.
        /// </summary>
        Task StartInstall(string setupfile, string parameter, string statusFile);
        
        [OperationContract(IsOneWay = true)]
        void Uninstall(string productCode, string statusFile);

        Task StartUninstall(string productCode, string statusFile);

        [OperationContract(IsOneWay = true)]
        void DeleteStatusFile(string statusFile);

        [OperationContract(IsOneWay = true)]
        void WriteStatusFile(string statusFile, string content);

        /// <summary>
        /// A two-way call: the caller blocks until it gets a success flag, with failure details
        /// returned through errorMsg.
        /// </summary>
        [OperationContract]
        bool ApplyNewSslCertificate(int oldAuthenticationPort, int newAuthenticationPort, string oldSslCertificate, string newSslCertificate, out string errorMsg);

        [OperationContract]
        bool ApplyNewAuthenticationPort(int newAuthenticationPort, out string errorMsg);

        [OperationContract(IsOneWay = true)]
        void RestartTellaLinUpdateProvider();

        [OperationContract(IsOneWay = true)]
        void ResetIIS();
    }
}

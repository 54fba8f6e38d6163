/*
 * Binds ISBSLohnPlusService to one shared SBSLohnPlusService instance in the IoC kernel, using a
 * static flag to skip repeat registration.
 */
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.ClientInterfaces.SalaryExportService;
namespace TellaLin.Business.Client.SalaryExportService
{
    public class SBSLohnPlusService : SalaryExportBaseService, ISBSLohnPlusService
    {
        public static void InitBinding()
        {
            // Calls after the first return here without adding another binding.
            if (isInitialized) { return; }
            IoC.Kernel.Bind<ISBSLohnPlusService>().To<SBSLohnPlusService>().InSingletonScope();
            isInitialized = true;
        }

        private static bool isInitialized;

        public SBSLohnPlusService()
        {
        }
    }
}

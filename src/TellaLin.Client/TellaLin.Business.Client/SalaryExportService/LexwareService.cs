/*
 * Binds ILexwareService to LexwareService as a singleton just once, guarded by a static flag; the
 * class adds nothing else to SalaryExportBaseService.
 */
using PrilaVia.Utils.IoC;
using TellaLin.ClientInterfaces.SalaryExportService;

namespace TellaLin.Business.Client.SalaryExportService
{
    public class LexwareService : SalaryExportBaseService, ILexwareService
    {
        private static bool isInitialized;

        public static void InitBinding()
        {
            if (isInitialized)
            {
                return;
            }

            IoC.Kernel.Bind<ILexwareService>().To<LexwareService>().InSingletonScope();

            isInitialized = true;
        }
    }
}

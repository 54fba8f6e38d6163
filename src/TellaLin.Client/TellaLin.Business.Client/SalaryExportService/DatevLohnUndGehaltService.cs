/*
 * Registers DatevLohnUndGehaltService as the singleton for IDatevLohnUndGehaltService; a static
 * flag turns repeated InitBinding calls into no-ops, and the class adds nothing else to
 * SalaryExportBaseService.
 */
using PrilaVia.Utils.IoC;
using TellaLin.ClientInterfaces.SalaryExportService;

namespace TellaLin.Business.Client.SalaryExportService
{
    public class DatevLohnUndGehaltService : SalaryExportBaseService, IDatevLohnUndGehaltService
    {
        private static bool isInitialized;

        public static void InitBinding()
        {
            if (isInitialized)
            {
                return;
            }

            IoC.Kernel.Bind<IDatevLohnUndGehaltService>().To<DatevLohnUndGehaltService>().InSingletonScope();

            isInitialized = true;
        }
    }
}

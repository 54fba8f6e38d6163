/*
 * Binds IReportService to ReportService as a singleton in the IoC kernel, then resolves it on
 * demand.
 */
using PrilaVia.Utils.IoC;
using TellaLin.Xtras.ReportService;

namespace TellaLin.Xtras
{
    public static class CombiFactory
    {
        static CombiFactory()
        {
            IoC.Kernel.Bind<IReportService>().To(typeof (ReportService.ReportService)).InSingletonScope();
        }

        /// <summary>
        /// The static constructor has run by here, so the binding exists.
        /// </summary>
        public static IReportService ReportService => IoC.Kernel.Get<IReportService>();
    }
}

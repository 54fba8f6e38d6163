/*
 * Gives controllers a technical logger taken from the container; it is virtual, so subclasses can
 * replace it.
 */
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;

namespace TellaLin.Web.Infrastructure
{
    public partial class BaseController
    {
        protected virtual ITechLogService TechLogService => IoC.TechLogService;
    }
}

namespace TellaLin.TelviLia.Core
{
    using TellaLin.Metro.Wpf.Controller;

    /// <summary>
    ///   Extends the functionality of BaseController <br />
    ///   by adding functionality related to <br />
    ///   time management application.
    /// </summary>
    public class TpClientController : BaseController
    {
    }
}

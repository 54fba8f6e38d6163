/*
 * Passes only the client registry to TpViewModelBase, with a null log service and a null event
 * aggregator, and turns both initialization hooks into no-ops.
 */
using PrilaVia.Utils.Logging;
using TellaLin.Core.Services.TimeEntryService;
using TellaLin.Module.Infrastructure.Config;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.Synchronize.Core
{
	public class MelneTixViewModelBase : TpViewModelBase
	{
		public MelneTixViewModelBase(IClientRegistry clientRegistry)
			: base(clientRegistry, (ITechLogService)null, (IEventAggregator)null)
		{
		}

		public override void Initialize()
		{
		}

		public override void InitializePage(object extraData)
		{
		}
	}
}

using System;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Module.Infrastructure.LicensingService;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Wpf.Common.UI.Resources;
using TellaLin.Wpf.Common.UI.ViewModels;
using Xunit;

namespace TellaLin.Tests.Wpf
{
	public class CommonUiViewModelTests
	{
		private class FaultCheckingViewModel : TpViewModelBase, IHandleMessage<NavigateToTrialLicenseExpired>
		{
			public FaultCheckingViewModel(IEventAggregator aggregator) : base(null, null, aggregator) { }
			public bool TrialExpiredShown { get; private set; }
			public bool Evaluate(TpFault fault) => EvaluateFault(true, fault);
			public void Handle(NavigateToTrialLicenseExpired message) => TrialExpiredShown = true;
		}

		[Fact]
		public void ChangePasswordRefusesARepetitionThatDiffers()
		{
			var viewModel = new ChangePasswordViewModel { Password = "Secret1", PasswordRetest = "Secret2" };

			var errors = viewModel.ValidateViewModel();

			Assert.Equal(EnterPasswordStrings.PasswordMustMatch, errors["PasswordRetest"]);
			Assert.False(viewModel.IsValid);
		}

		[Fact]
		public void AnExpiredTrialLicenceFailsTheCallAndOpensTheLicencePage()
		{
			var viewModel = new FaultCheckingViewModel(new EventAggregator());

			var accepted = viewModel.Evaluate(new TpLicenseFault(new Exception("expired"), LicensingState.TestLicenseExpired));

			Assert.False(accepted);
			Assert.True(viewModel.TrialExpiredShown);
			Assert.Equal("expired", viewModel.Error);
		}
	}
}

/*
 * Tests the client-side calls behind the report-filter dialog and the GDPR deletion list. The
 * hosted tests start from a fresh database, host the service implementation under a relative path,
 * and call it through the delegate taken from the IoC kernel as a Begin/End pair. Membership in
 * the "Kernel" collection keeps xUnit from running them in parallel with other tests that rebind
 * the shared kernel. Two tests need no host: one checks the rights lookup, the other checks
 * cloning.
 */
using System.Collections.Generic;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Core;
using TellaLin.Tests.CoreServices;
using Xunit;

namespace TellaLin.Tests.Controls
{
    [Collection("Kernel")]
    public class ReportFilterAndDsgvoClientTests
    {
        /// <summary>The save-report-filter dialog's call: the filter comes back stored, under its title.</summary>
        [Fact]
        public void SavedReportFilterComesBackThroughTheClient()
        {
            CoreServiceSetup.InitWithNewDatabase();
            using (CoreServiceSetup.ClientHost<TimeEntryServiceImpl, TellaLin.Core.Services.TimeEntryService.ITimeEntryService>("/Api/TpTimeEntries.svc"))
            {
                // The End call sets the fault through its out parameter; the assert below shows
                // the fault's message if one came back.
                TpFault fault = null;
                TimeEntrySearchDto saved = null;
                // Begin gets a null callback and its result goes straight to End, which waits for
                // completion, so saved is set before the delegate returns.
                IoC.Kernel.Get<TimeEntryServiceDelegate>()(s =>
                    saved = s.EndSaveTimeEntryFilter(out fault, s.BeginSaveTimeEntryFilter(CoreServiceSetup.LogOn("anna"), new TimeEntrySearchDto { ReportTitle = "Monat", Confidentiality = Confidentiality.Private }, null)), throwException: true);

                Assert.True(fault == null, fault?.Message);
                Assert.Equal("Monat", saved.ReportTitle);
                // A non-empty Id shows that the service assigned one when it stored the filter.
                Assert.NotEqual(System.Guid.Empty, saved.Id);
            }
        }

        /// <summary>The OK of that dialog needs timeEntryFilter@manage; the right to publish alone is not enough.</summary>
        [Fact]
        public void SavingAFilterNeedsTheManageRightOfTheModule()
        {
            // The exact right "manage" matches, while "managePublic" does not, so rights are
            // matched as whole names, not by prefix.
            Assert.True(new HashSet<string> { "timeEntryFilter@manage" }.Contains(SecureModule.TimeEntryFilter, "manage"));
            Assert.False(new HashSet<string> { "timeEntryFilter@managePublic" }.Contains(SecureModule.TimeEntryFilter, "manage"));
        }

        /// <summary>The GDPR deletion list loads for the administrator; a user without the right gets the refusal, no list.</summary>
        [Fact]
        public void DeletionListIsOpenToTheAdministratorOnly()
        {
            CoreServiceSetup.InitWithNewDatabase();
            using (CoreServiceSetup.ClientHost<UserProfileServiceImpl, TellaLin.Core.Services.ProfileService.IUserProfileService>("/Api/TpUserProfiles.svc"))
            {
                // A lambda cannot capture an out parameter, so the fault is collected in the local
                // result and copied out after the call.
                List<UserDSGVOInfoDto> Search(string user, out TpFault fault)
                {
                    TpFault result = null;
                    List<UserDSGVOInfoDto> infos = null;
                    IoC.Kernel.Get<UserProfileServiceDelegate>()(s =>
                        infos = s.EndSearchUserProfilesToDelete(out result, s.BeginSearchUserProfilesToDelete(CoreServiceSetup.LogOn(user), 10, new UserSearchDto { UsePaging = false }, null)), throwException: true);
                    fault = result;
                    return infos;
                }

                Assert.NotNull(Search("anna", out var fault));
                Assert.True(fault == null, fault?.Message);
                // A user without the right gets a null list and an authentication fault whose
                // failure is TellaLinLicenseFault.
                Assert.Null(Search("gast", out fault));
                Assert.Equal(AuthenticationFailure.TellaLinLicenseFault, Assert.IsType<TpAuthenticationFault>(fault).Failure);
            }
        }

        /// <summary>The marker result page narrows its own copy of the filter; the caller's filter stays as it was.</summary>
        [Fact]
        public void ClonedFilterIsIndependentOfTheOriginal()
        {
            var filter = new TimeEntrySearchDto { ShowWeekends = true, ReportTitle = "Monat" };

            // BinaryClone makes an independent copy: changing the copy's flag leaves the
            // original's as it was, while the title is copied over.
            var copy = filter.BinaryClone();
            copy.ShowWeekends = false;

            Assert.True(filter.ShowWeekends);
            Assert.Equal("Monat", copy.ReportTitle);
        }
    }
}

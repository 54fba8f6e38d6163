/*
 * Loads the data the user profile editor needs by calling remote services and copying the results
 * into view-model properties. Each loader starts a task that opens a service, begins an
 * asynchronous call, and in its callback ends the call through SecuredWebCall, clears IsLoading
 * and passes the outcome to EvaluateFault. The caller's okAction runs only when EvaluateFault
 * accepts the result, so callers can chain loads. LoadUserProfileDetails looks up countries and
 * other lists by id or value, so it needs Countries, Regions and the option lists filled first,
 * for instance by LoadCountryDefinition.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;


using Ninject;

using MoreLinq;

using PrilaVia.Utils;

using TellaLin.Core.Services.Core.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Services.WorkModelService.Dto;
using TellaLin.Core.Services.HolidayService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client.UserProfileService;
using TellaLin.Core.Wcf.Client.HolidayService;
using TellaLin.Core.Wcf.Client.WorkModelService;
using TellaLin.Core.Wcf.Client.UserGroupService;

using TellaLin.MVVM.Commands;

using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Core;

using TellaLin.Enums;
using TellaLin.Enums.Users;
using TellaLin.Enums.Modules;

using TellaLin.TelviLia.Controls.Resources;


namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>
    /// This is the ViewModel for the user profile control which is used
    /// to create new user profiles as well as editing existing ones
    /// </summary>
    public partial class EditUserProfileViewModel : TpViewModelBase
    {
        #region Methods and Functions

        /// <summary>
        /// Fetches the profile of UserId and prefills the editor fields from it.
        /// </summary>
        private void LoadUserProfileDetails(Action okAction)
        {
            Task.Factory.StartNew(() => UserProfileService((IUserProfileService service) =>
            {
                TpAuthentication authentication = this.Authentication;

                // Only one id is requested, so at most the first returned entry is used.
                service.BeginLoadUserProfileDetails(authentication, new List<Guid>(new Guid[] { this.UserId }), (IAsyncResult async) =>
                {
                    TpFault fault = null;
                    List<UserProfileDetailsDto> details = null;

                    // The End call runs inside SecuredWebCall, and its fault is captured through
                    // the out parameter for EvaluateFault.
                    Boolean success = SecuredWebCall(service, () =>
                    {
                        details = service.EndLoadUserProfileDetails(out fault, async);
                    });

                    // IsLoading is cleared before the outcome is judged, so it drops on failure as
                    // well as on success.
                    this.IsLoading = false;
                    // The retry command calls this method again with the same okAction, so a retry
                    // that succeeds still continues the chain.
                    if (this.EvaluateFault(success, fault, new DynamicCommand(x => this.LoadUserProfileDetails(okAction)), authentication))
                    {
                        UserProfileDetailsDto data = details.FirstOrDefault();
                        // This is stored even when it is null, and then no field is prefilled and
                        // okAction is not called.
                        this.OriginalUserProfileDetails = data;

                        if (null != data)
                        {
                            // Prefill the user profile details here
                            this.LogonName = data.LogonName;
                            this.PersonnelNumber = data.PersonnelNumber;
                            this.UserName = data.UserName;
                            this.EmailAddress = data.Email;
                            this.UserCode = data.UserCode;
                            // A profile without a country selects the first entry. After
                            // LoadCountryDefinition that entry is the placeholder with Guid.Empty.
                            // A country id missing from Countries yields null.
                            this.SelectedCountry = null != data.Country
                                ? this.Countries.FirstOrDefault(c => c.Id == data.Country.Id)
                                : this.Countries.First();
                            // Without a region the current SelectedRegion is left as it is. The
                            // lookup reads Regions after SelectedCountry has been assigned.
                            if (null != data.Region)
                            {
                                this.SelectedRegion = this.Regions.FirstOrDefault(r => r.Id == data.Region.Id);
                            }
                            // Each FirstOrDefault lookup gives null when no entry holds the stored
                            // value, which leaves that choice empty.
                            this.SelectedWorkContract = this.WorkContracts.FirstOrDefault(wc => wc.Value == data.WorkContract);
                            this.SelectedWagePayment = this.WagePayments.FirstOrDefault(wp => wp.Value == data.WagePayment);
                            // A missing paid time becomes the default value of its type.
                            this.PaidTime = data.PaidTime.GetValueOrDefault();
                            this.ChargingJourneyTime = data.ChargingJourneyTime;
                            this.LowerOvertimeLimit = data.LowerOvertimeLimit;
                            this.SelectedOvertimeLimitation = this.OvertimeLimitations.FirstOrDefault(wc => wc.Value == data.OvertimeCutMode);
                            this.OvertimeLimitStartsAt = data.OvertimeStartsAt;
                            this.ExceptionForMinusWorkingTimeAccount = data.ExceptionForMinusWorkingTimeAccount;
                            this.OvertimeLimitThrough = data.MaximumOvertime;
                            this.AdditionalOvertimeGetsPaid = data.IsOvertimeAboveLimitPaid;
                            this.SelectedLeaveCalculation = this.LeaveCalculationTypes.FirstOrDefault(lc => lc.Value == data.LeaveCalculation);
                            this.AnnualLeaveAsDays = data.AnnualLeaveAsDays;
                            this.LeavePerDay = data.LeavePerDay;
                            this.AnnualLeave = data.AnnualLeave;
                            this.SelectedLeaveCarryForward = this.LeaveCarryForwards.FirstOrDefault(lcf => lcf.Value == data.LeaveCarryForward);
                            this.SelectedLeaveExpiration = this.LeaveExpirations.FirstOrDefault(le => le.Value == data.LeaveExpiration);
                            this.SelectedTimeZone = this.TimeZones.FirstOrDefault(tz => tz.Id == data.TimeZone);

                            // Runs only after every field has been set, so a chained step sees the
                            // full profile.
                            okAction();
                        }
                    }
                }, null);
            }));
        }

        /// <summary>
        /// Reads the work model valid today and sums its workdays into weekly totals for display.
        /// </summary>
        private void LoadCurrentWorkmodel(Action okAction)
        {
            Task.Factory.StartNew(() => WorkModelService((IWorkModelService service) =>
            {
                // This call authenticates with IdentityAuthentication, not the Authentication used
                // by the other loaders.
                TpAuthentication authentication = this.IdentityAuthentication;

                service.BeginGetWorkModel(authentication, TimeHelper.Today, (IAsyncResult async) =>
                {
                    TpFault fault = null;
                    WorkModelDto workModel = null;

                    Boolean success = SecuredWebCall(service, () =>
                    {
                        workModel = service.EndGetWorkModel(out fault, async);
                    });

                    this.IsLoading = false;
                    // A successful call that returns no work model is skipped, and okAction does
                    // not run.
                    if (this.EvaluateFault(success, fault, new DynamicCommand(x => this.LoadCurrentWorkmodel(okAction)), authentication) && null != workModel)
                    {
                        this.WorkingTimeModelValidSince = workModel.ValidSince;
                        // Adds the day fraction of each workday and rounds to two decimals. Five
                        // days of 1, 1, 1, 1 and 0.5 give 4.5. Math.Round by default rounds a
                        // midpoint to the even digit.
                        this.WorkingTimeModelDaysPerWeek = Math.Round(workModel.WorkdayModels.Sum(wd => wd.EstimatedDurationAsDay), 2);
                        // The hours are summed the same way. For example, a total of 38.333 is
                        // shown as 38.33.
                        this.WorkingTimeModelHoursPerWeek = Math.Round(workModel.WorkdayModels.Sum(wd => wd.EstimatedWorkingTime), 2);
                        this.WorkingTimeModelShortTimeWork = workModel.IsShortTimeWork;

                        okAction();
                    }
                }, null);
            }));
        }

        /// <summary>
        /// Fetches the country list and puts a "no country" entry at its head.
        /// </summary>
        private void LoadCountryDefinition(Action okAction)
        {
            Task.Factory.StartNew(() => HolidayService((IHolidayService service) =>
            {
                TpAuthentication authentication = this.Authentication;

                service.BeginGetCountries(authentication, async =>
                {
                    TpFault fault = null;
                    List<CountryDto> countries = null;

                    Boolean success = SecuredWebCall(service, () =>
                    {
                        countries = service.EndGetCountries(out fault, async);
                    });

                    this.IsLoading = false;
                    // Unlike the other loaders, this check does not test the list for null before
                    // Insert is called.
                    if (this.EvaluateFault(success, fault, new DynamicCommand(x => this.LoadCountryDefinition(okAction)), authentication))
                    {
                        // The placeholder uses Guid.Empty, so the profile fallback of
                        // Countries.First() picks it.
                        countries.Insert(0, new CountryDto
                        {
                            Id = Guid.Empty,
                            Name = UserProfileView.Personal_NoCountry
                        });
                        // The whole collection is replaced, not updated, each time this runs.
                        this.Countries = new ObservableCollection<CountryDto>(countries);
                        okAction();
                    }
                }, null);
            }));
        }

        /// <summary>
        /// Once we have a service I will need to load user groups.
        /// </summary>
        /// <param name="okAction">Action invoked once the user groups have been loaded.</param>
        private void LoadUserGroups(Action okAction)
        {
            // Buld the search
            UserGroupSearchDto groupSearch = new UserGroupSearchDto
            {
                AllowedAuthorizations = new List<Role> { Role.Manager, Role.Employee, Role.SiteAdmin, Role.SinglePerson },
                IdentityAuthorization = this.IdentityAuthentication
            };

            // The search is built before the task starts, and each retry through the command
            // builds it again.
            Task.Factory.StartNew(() => UserGroupService((IUserGroupService service) =>
            {
                TpAuthentication authentication = this.Authentication;
                service.BeginSearchUserGroups(authentication, groupSearch, async =>
                {
                    TpFault fault = null;
                    List<UserGroupDto> groups = null;

                    Boolean success = SecuredWebCall(service, () =>
                    {
                        groups = service.EndSearchUserGroups(out fault, async);
                    });

                    // Clean up
                    this.IsLoading = false;

                    // The returned groups are not stored. The list only decides whether okAction
                    // runs, which needs a successful call and a non-null result.
                    if (this.EvaluateFault(success, fault, new DynamicCommand(x => this.LoadUserGroups(okAction)), authentication) && null != groups)
                    {
                        okAction();
                    }
                }, null);
            }));
        }

        #endregion
    }
}

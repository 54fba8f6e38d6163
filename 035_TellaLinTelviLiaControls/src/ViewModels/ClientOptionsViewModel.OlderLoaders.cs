/*
 * Loads client options from remote configuration and authentication services into the view model's
 * bindable properties. Each loader gets a proxy through Async, calls a Begin/End pair with the End
 * call wrapped in SecuredWebCall, and stores the returned DTO in a backing field. It then checks
 * the result with EvaluateFault, and only on success copies the DTO onto properties and invokes
 * the caller's okAction. LoadSettings starts two independent requests, so okAction can run twice,
 * in whichever order the callbacks complete. Selections from lookup lists fall back to a first
 * entry when the stored value has no match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using MoreLinq;

using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Core.Wcf.Client.ConfigurationService;
using TellaLin.Core.Wcf.Client.ProjectService;
using TellaLin.Core.Wcf.Client.RevisionService;
using TellaLin.Core.Wcf.Client.UserService;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Settings;
using TellaLin.Enums.Users;
using TellaLin.Serialization;
using TellaLin.Serialization.Client;
using TellaLin.TelviLia.Controls.Views;
using TellaLin.Wpf.Common.UI;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.ViewModels;
using TellaLin.Wpf.Common.UI.Views;


using Resources = TellaLin.TelviLia.Controls.Properties.Resources;

namespace TellaLin.TelviLia.Controls.ViewModels {
	public partial class ClientOptionsViewModel : ProjectTaskSelectionViewModel {

		/// <summary>
		/// Get-only auto-property, so it can be assigned only during construction and the same
		/// dictionary instance stays for the object's life.
		/// </summary>
		public Dictionary<string, string> ErrorCollection { get; }

		/// <summary>
		/// Issues two requests back to back without waiting: calculation internals, then user
		/// settings. Each success invokes okAction separately.
		/// </summary>
		public void LoadSettings( Action okAction ) {
			this.IsLoading = true;
			// An existing Authentication is reused. Only when it is null is one taken from the
			// current session, built from a new SessionHolder wrapping this one. Both requests
			// below use the resolved value.
			this.Authentication = this.Authentication == null ? TpSession.GetCurrentSession(new SessionHolder( this.SessionHolder )).Authentication : this.Authentication;
			Async( GetWebServiceProxy<IConfigurationService>() , s => {
				s.BeginLoadCalculationInternals( this.Authentication, async => {
					TpFault fault = null;
					// SecuredWebCall runs the End call and reports whether it completed. The End
					// call fills fault through its out parameter, and EvaluateFault then judges
					// both together.
					bool ok = SecuredWebCall( s, () => {
						this.internalsBacking = s.EndLoadCalculationInternals( out fault, async );
					} );
					// Cleared before the fault check, so it also clears on failure. Because the
					// second request shares this flag, it goes false when the first callback
					// returns, even if the other request is still pending.
					this.IsLoading = false;
					if( this.EvaluateFault( ok, fault, null, this.Authentication )
						&& this.internalsBacking != null ) {

						// Each selection picks the list item whose Value equals the stored
						// setting, else the list's first item. On an empty list both lookups yield
						// null.
						this.SelectedLeavePayout = this.LeavePayouts.FirstOrDefault( lp => lp.Value == this.internalsBacking.LeavePayoutCalculation ) ?? this.LeavePayouts.FirstOrDefault();
						this.SelectedSickPayout = this.SickPayouts.FirstOrDefault( lp => lp.Value == this.internalsBacking.SickPayoutCalculation ) ?? this.SickPayouts.FirstOrDefault();
						this.SelectedBankHolidayPayout = this.BankHolidayPayouts.FirstOrDefault( lp => lp.Value == this.internalsBacking.BankHolidayPayoutCalculation ) ?? this.BankHolidayPayouts.FirstOrDefault();
						this.ProhibitPaymentBelowRegularTime = this.internalsBacking.ProhibitPaymentBelowRegularTime;

						this.NightShiftStartTime = this.internalsBacking.NightShiftStartTime;
						this.NightShiftEndTime1 = this.internalsBacking.NightShiftEndTime1;
						this.NightShiftEndTime2 = this.internalsBacking.NightShiftEndTime2;
						this.SaturdaySplitTime = this.internalsBacking.SaturdaySplitTime;

						this.OverbookingIsAllowedSince = this.internalsBacking.OverbookingIsAllowedSince;
						// Derived rather than stored: any non-null start value means overbooking
						// is allowed, and null means it is not.
						this.IsOverbookingAllowed = this.OverbookingIsAllowedSince != null;

						this.SelectedOvertimeGetsDailySurchargedAfter = this.OvertimeGetsDailySurchargedAfterList.FirstOrDefault( ot => ot.Value == this.internalsBacking.DailyOvertimeSurcharge ) ?? this.OvertimeGetsDailySurchargedAfterList.FirstOrDefault();
						// A missing start threshold is shown as 0.0.
						this.OvertimeGetsDailySurchargedAfter = this.internalsBacking.DailyOvertimeSurchargeStart ?? 0.0;
						this.SelectedOvertimeGetsMonthlySurchargedAfter = this.OvertimeGetsMonthlySurchargedAfterList.FirstOrDefault( ot => ot.Value == this.internalsBacking.MonthlyOvertimeSurcharge ) ?? this.OvertimeGetsMonthlySurchargedAfterList.FirstOrDefault();
						this.OvertimeGetsMonthlySurchargedAfter = this.internalsBacking.MonthlyOvertimeSurchargeStart ?? 0.0;

						// No fallback here, unlike the payouts above: an unmatched stored value
						// leaves the selection null.
						this.SelectedOvernightEntriesHandling = this.OvernightEntriesHandling.FirstOrDefault( c => c.Value == this.internalsBacking.OvernightEntries );

						// SurchargePayment is tested bit by bit. A stored value combining
						// PublicHolidayOverwritesSaturdaySunday and SurchargeTotalWorkingTime sets
						// those two properties true and the other two false.
						this.PublicHolidayOverwritesSaturdaySunday = internalsBacking.SurchargePayment.HasFlag( SurchargePayment.PublicHolidayOverwritesSaturdaySunday );
						this.NightShiftOverwritesOtherSurcharges = internalsBacking.SurchargePayment.HasFlag( SurchargePayment.NightShiftOverwritesOtherSurcharges );
						this.NightShiftPaymentStart2HoursDelay = internalsBacking.SurchargePayment.HasFlag( SurchargePayment.NightShiftPaymentStart2HoursDelay );
						this.SurchargeTotalWorkingTime = internalsBacking.SurchargePayment.HasFlag( SurchargePayment.SurchargeTotalWorkingTime );

						// Reached only when the call succeeded and returned data. On a fault,
						// okAction is not called.
						okAction?.Invoke();
					}
				}, null );
			} );

			// Starts at once, while the first request may still be in flight.
			this.IsLoading = true;
			Async( GetWebServiceProxy<IConfigurationService>() , s => {
				s.BeginLoadUserSettings( this.Authentication, async => {
					TpFault fault = null;
					bool ok = SecuredWebCall( s, () => {
						this.userSettingsBacking = s.EndLoadUserSettings( out fault, async );
					} );
					this.IsLoading = false;
					if( EvaluateFault( ok, fault, null, Authentication )
						&& userSettingsBacking != null ) {
						this.IsAllowedToOverwriteBreaks = this.userSettingsBacking.IsAllowedToOverwriteBreaks;
						this.IsAllowedToManageProjectAccess = this.userSettingsBacking.IsAllowedToManageProjectAccess;
						this.DisableCreationOfMasterdataDuringImport = this.userSettingsBacking.DisableCreationOfMasterdataDuringImport;
						// Falls back with First, which throws on an empty list, whereas most
						// selections above use FirstOrDefault.
						this.CurrentProjectAvailability = this.ProjectAvailabilities.FirstOrDefault( p => p.Value == this.userSettingsBacking.ProjectAvailabilityForNewProjects )
							?? this.ProjectAvailabilities.First();
						okAction?.Invoke();
					}
				}, null );
			} );
		}

		/// <summary>
		/// Loads the salary export settings into the Datev properties and invokes okAction on
		/// success. IsLoading is raised before the request and cleared at the end of the callback.
		/// </summary>
		public void LoadDatevExportSettings( Action okAction ) {
			this.IsLoading = true;
			Async( GetWebServiceProxy<IConfigurationService>() , s => {
				s.BeginLoadDatevExportSettings( this.Authentication, async => {
					// Raised again inside the callback and cleared only after the whole mapping,
					// so the flag covers the property updates too.
					this.IsLoading = true;
					TpFault fault = null;
					bool ok = SecuredWebCall( s, () => {
						this.datevBacking = s.EndLoadDatevExportSettings( out fault, async );
					} );
					if( EvaluateFault( ok, fault, null, Authentication )
						&& datevBacking != null ) {
						this.AccountendNo = datevBacking.AccountendNo;
						this.ClientNo = datevBacking.ClientNo;
						// The wage-type numbers are read through the SalaryExportDto view of the
						// response. The statistic numbers, their flags and the export target
						// further down are read from the response directly.
						this.DatevFixedSalaryTypeNo = ((SalaryExportDto)datevBacking).FixedSalaryTypeNo;
						this.DatevTemporaryHourlyWageTypeNo = ((SalaryExportDto)datevBacking).TemporaryHourlyWageTypeNo;
						this.DatevHourlyWageTypeNo = ((SalaryExportDto)datevBacking).HourlyWageTypeNo;
						this.DatevSicknessTypeNo = ((SalaryExportDto)datevBacking).SicknessTypeNo;
						this.DatevSicknessNotPaidTypeNo = ((SalaryExportDto)datevBacking).SicknessNotPaidTypeNo;
						this.DatevLeaveTypeNo = ((SalaryExportDto)datevBacking).LeaveTypeNo;
						this.DatevSpecialLeaveTypeNo = ((SalaryExportDto)datevBacking).SpecialLeaveTypeNo;
						this.DatevPaidOvertimeTypeNo = ((SalaryExportDto)datevBacking).PaidOvertimeTypeNo;
						this.DatevPaidOfficialBankHolidayTypeNo = ((SalaryExportDto)datevBacking).PaidOfficialBankHolidayTypeNo;
						this.DatevOnCallServiceTypeNo = ((SalaryExportDto)datevBacking).OnCallServiceTypeNo;
						this.DatevShortTimeWorkTypeNo = ((SalaryExportDto)datevBacking).ShortTimeWorkTypeNo;

						this.DatevOfficialBankHolidayTypeNo = ((SalaryExportDto)datevBacking).OfficialBankHolidayTypeNo;
						this.DatevSaturdayWorkAmTypeNo = ((SalaryExportDto)datevBacking).SaturdayWorkAmTypeNo;
						this.DatevSaturdayWorkPmTypeNo = ((SalaryExportDto)datevBacking).SaturdayWorkPmTypeNo;
						this.DatevSundayWorkTypeNo = ((SalaryExportDto)datevBacking).SundayWorkTypeNo;
						this.DatevNightShiftTypeNo = ((SalaryExportDto)datevBacking).NightShiftTypeNo;
						this.DatevNightShiftCoreTypeNo = ((SalaryExportDto)datevBacking).NightShiftCoreTypeNo;
						this.DatevOvertimeTypeNo = ((SalaryExportDto)datevBacking).OvertimeTypeNo;

						// These check flags are derived, not loaded: a non-empty type number means
						// checked. For example, null or "" gives false and "1234" gives true. The
						// statistic flags below come from stored values instead.
						this.DatevOfficialBankHolidayTypeNoChecked = !string.IsNullOrEmpty(DatevOfficialBankHolidayTypeNo);
						this.DatevSaturdayWorkAmTypeNoChecked = !string.IsNullOrEmpty(DatevSaturdayWorkAmTypeNo);
						this.DatevSaturdayWorkPmTypeNoChecked = !string.IsNullOrEmpty(DatevSaturdayWorkPmTypeNo);
						this.DatevSundayWorkTypeNoChecked = !string.IsNullOrEmpty(DatevSundayWorkTypeNo);
						this.DatevNightShiftTypeNoChecked = !string.IsNullOrEmpty(DatevNightShiftTypeNo);
						this.DatevNightShiftCoreTypeNoChecked = !string.IsNullOrEmpty(DatevNightShiftCoreTypeNo);
						this.DatevOvertimeTypeNoChecked = !string.IsNullOrEmpty(DatevOvertimeTypeNo);

						this.DatevStatisticLeaveAsDaysTypeNo = datevBacking.StatisticLeaveAsDaysTypeNo;
						this.DatevStatisticSickAsDaysTypeNo = datevBacking.StatisticSickAsDaysTypeNo;
						this.DatevStatisticRemainingLeaveAsDaysTypeNo = datevBacking.StatisticRemainingLeaveAsDaysTypeNo;
						this.DatevStatisticWorkAccountTypeNo = datevBacking.StatisticWorkAccountTypeNo;

						this.DatevStatisticLeaveAsDaysTypeNoChecked = datevBacking.StatisticLeaveAsDaysTypeNoChecked;
						this.DatevStatisticSickAsDaysTypeNoChecked = datevBacking.StatisticSickAsDaysTypeNoChecked;
						this.DatevStatisticRemainingLeaveAsDaysTypeNoChecked = datevBacking.StatisticRemainingLeaveAsDaysTypeNoChecked;
						this.DatevStatisticWorkAccountTypeNoChecked = datevBacking.StatisticWorkAccountTypeNoChecked;

						// Unmatched target or type values fall back to the first list entry. First
						// throws if the list is empty.
						this.SelectedSalaryExportTarget = this.SalaryExportTargets.FirstOrDefault( et => et.Value == this.datevBacking.ExportTarget ) ?? this.SalaryExportTargets.First();
						this.SelectedSalaryExportType = this.SalaryExportTypes.FirstOrDefault( et => et.Value == this.datevBacking.ExportType ) ?? this.SalaryExportTypes.First();

						okAction?.Invoke();
					}
					// Runs whether or not the evaluation succeeded, so a failed load still ends
					// with IsLoading false.
					this.IsLoading = false;
				}, null );
			} );
		}

		/// <summary>
		/// Loads auto-registration defaults from the authentication service. This.Authentication is
		/// used as is; unlike LoadSettings, this method does not resolve it from the session when
		/// null, and IsLoading is raised only once the callback runs.
		/// </summary>
		public void LoadAutoRegistrationSettings( Action okAction ) {
			Async( GetWebServiceProxy<ITpAuthenticationService>() , s => {
				s.BeginGetAutoRegistration( this.Authentication, async => {
					this.IsLoading = true;
					TpFault fault = null;
					bool ok = SecuredWebCall( s, () => {
						this.autoregistrationBacking = s.EndGetAutoRegistration( out fault, async );
					} );
					if( this.EvaluateFault( ok, fault, null, this.Authentication )
						&& this.autoregistrationBacking != null ) {
						this.AllowAutoRegistration = autoregistrationBacking.Enabled;
						this.WlanPasswordRequired = autoregistrationBacking.WlanPasswordRequired;
						this.DefaultPassword = autoregistrationBacking.DefaultPassword;
						this.DefaultUserActive = autoregistrationBacking.DefaultUserActive;
						this.DefaultEmployee = autoregistrationBacking.DefaultEmployee;
						this.DefaultAdministrator = autoregistrationBacking.DefaultAdministrator;
						this.DefaultProjectManager = autoregistrationBacking.DefaultProjectManager;
						this.DefaultClockingOnly = autoregistrationBacking.DefaultClockingOnly;
						// Taken from the hasAdmin field, not from the response.
						this.ShowAdministrator = this.hasAdmin;
						// When no entry matches the stored rights, the first entry whose Value
						// includes the Employee flag is selected. First throws if there is no such
						// entry.
						this.SelectedDefaultUserRights = this.DefaultUserRightsList.FirstOrDefault( ur => ur.Value == autoregistrationBacking.DefaultUserRights )
							?? this.DefaultUserRightsList.First( ur => ur.Value.HasFlag( UserRights.Employee ) );
						okAction?.Invoke();
					}
					this.IsLoading = false;
				}, null );
			} );
		}
	}
}

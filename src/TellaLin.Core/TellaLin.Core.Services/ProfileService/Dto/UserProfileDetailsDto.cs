/*
 * Carries a user's working details: contact and name fields, leave rules, overtime limits and cut
 * mode, paid time, country and region, time zone, wage payment and work contract. Country and
 * region are nested holiday DTOs rather than ids, so sending details also sends the country's full
 * region list.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Core.Services.HolidayService.Dto;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ProfileService.Dto
{
    [Serializable]
    [DataContract]
    public class UserProfileDetailsDto : EntityDto
    {
        /// <summary>
        /// Nullable, next to the non-null AnnualLeaveAsDays day figure.
        /// </summary>
        [DataMember]
        public double? AnnualLeave { get; set; }

        [DataMember]
        public double AnnualLeaveAsDays { get; set; }

        [DataMember]
        public double ChargingJourneyTime { get; set; }

        /// <summary>
        /// A full CountryDto including its Regions list, not just an id.
        /// </summary>
        [DataMember]
        public CountryDto Country { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public bool ExceptionForMinusWorkingTimeAccount { get; set; }

        [DataMember]
        public string FaxNumber { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        /// <summary>
        /// Nullable, so it can be left unset as well as true or false.
        /// </summary>
        [DataMember]
        public bool? HasAttendanceTimesApproval { get; set; }

        [DataMember]
        public bool IsOvertimeAboveLimitPaid { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public LeaveCalculation LeaveCalculation { get; set; }

        [DataMember]
        public LeaveCarryForward LeaveCarryForward { get; set; }

        [DataMember]
        public LeaveExpiration LeaveExpiration { get; set; }

        [DataMember]
        public double LeavePerDay { get; set; }

        [DataMember]
        public string LogonName { get; set; }

        /// <summary>
        /// LowerOvertimeLimit, MaximumOvertime and OvertimeStartsAt are independent doubles, and no
        /// ordering among them is enforced here.
        /// </summary>
        [DataMember]
        public double LowerOvertimeLimit { get; set; }

        [DataMember]
        public double MaximumOvertime { get; set; }

        [DataMember]
        public string MobileNumber { get; set; }

        [DataMember]
        public string OAuth2Provider { get; set; }

        [DataMember]
        public OvertimeCutMode OvertimeCutMode { get; set; }

        [DataMember]
        public double OvertimeStartsAt { get; set; }

        /// <summary>
        /// Nullable, unlike the other time amounts in this class.
        /// </summary>
        [DataMember]
        public double? PaidTime { get; set; }

        [DataMember]
        public string PersonnelNumber { get; set; }

        [DataMember]
        public string PhoneNumber { get; set; }

        [DataMember]
        public string Prefix { get; set; }

        [DataMember]
        public RegionDto Region { get; set; }

        [DataMember]
        public string RoomNumber { get; set; }

        [DataMember]
        public string SaveAsName { get; set; }

        [DataMember]
        public string Suffix { get; set; }

        /// <summary>
        /// TimeZone is free text and is not checked here.
        /// </summary>
        [DataMember]
        public string TimeZone { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string UserCode { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public WagePayment WagePayment { get; set; }

        [DataMember]
        public WorkContract WorkContract { get; set; }
    }
}

/*
 * Carries a user's default account values: names, email, lock state, leave calculation and
 * setting, leave per day, previous overtime and sick days, and leave amounts. Additional and
 * remaining leave each come twice, as a nullable value and as a non-null day figure.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ProfileService.Dto
{
    [Serializable]
    [DataContract]
    public class UserProfileDefaultsDto : EntityDto
    {
        /// <summary>
        /// Nullable, next to AdditionalLeaveAsDays; this class does not convert between the two.
        /// </summary>
        [DataMember]
        public double? AdditionalLeave { get; set; }

        [DataMember]
        public double AdditionalLeaveAsDays { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public bool IsLocked { get; set; }

        [DataMember]
        public LeaveCalculation LeaveCalculation { get; set; }

        [DataMember]
        public double LeavePerDay { get; set; }

        /// <summary>
        /// The LeaveSettting name and type are used exactly as declared.
        /// </summary>
        [DataMember]
        public LeaveSettting LeaveSettting { get; set; }

        [DataMember]
        public string LogonName { get; set; }

        [DataMember]
        public double PreviousOvertime { get; set; }

        [DataMember]
        public double PreviousSickdays { get; set; }

        /// <summary>
        /// Nullable, next to RemainingLeaveAsDays; the two travel independently.
        /// </summary>
        [DataMember]
        public double? RemainingLeave { get; set; }

        [DataMember]
        public double RemainingLeaveAsDays { get; set; }

        [DataMember]
        public string SaveAsName { get; set; }

        [DataMember]
        public string UserName { get; set; }
    }
}

/*
 * Carries a user's personal data: birth and address fields, nationality, bank details, health
 * insurance, employment dates, job facts, salary and hourly wage. Each member is a serialized data
 * member, so everything placed here is transferred to the service's callers.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ProfileService.Dto
{
    [Serializable]
    [DataContract]
    public class UserProfileSensitiveDto : EntityDto
    {
        [DataMember]
        public string AddressAddition { get; set; }

        [DataMember]
        public string BankIdentifierCode { get; set; }

        [DataMember]
        public string BankingInstitut { get; set; }

        [DataMember]
        public string BirthName { get; set; }

        /// <summary>
        /// Birthday, DateOfJoining and DateOfLeaving are nullable, so any of them may be missing.
        /// </summary>
        [DataMember]
        public DateTime? Birthday { get; set; }

        [DataMember]
        public string Birthplace { get; set; }

        [DataMember]
        public string City { get; set; }

        /// <summary>
        /// Country is free text, unlike the CountryDto used in the profile details.
        /// </summary>
        [DataMember]
        public string Country { get; set; }

        [DataMember]
        public DateTime? DateOfJoining { get; set; }

        [DataMember]
        public DateTime? DateOfLeaving { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string FurtherUserInformation { get; set; }

        [DataMember]
        public Gender Gender { get; set; }

        [DataMember]
        public bool HasOtherJobs { get; set; }

        [DataMember]
        public string HealthInsuranceId { get; set; }

        [DataMember]
        public string HealthInsuranceName { get; set; }

        [DataMember]
        public string HealthInsurancePolicyNumber { get; set; }

        [DataMember]
        public HealthInsuranceType HealthInsuranceType { get; set; }

        /// <summary>
        /// HourlyWage and Salary are separate doubles, and neither is computed from the other here.
        /// </summary>
        [DataMember]
        public double HourlyWage { get; set; }

        [DataMember]
        public string InsurancePolicyNumber { get; set; }

        [DataMember]
        public string InternationalBankAccountNumber { get; set; }

        /// <summary>
        /// IsMainJob and HasOtherJobs are independent flags, and this class does not reconcile
        /// them.
        /// </summary>
        [DataMember]
        public bool IsMainJob { get; set; }

        [DataMember]
        public string JobDescription { get; set; }

        [DataMember]
        public string LogonName { get; set; }

        [DataMember]
        public string Nationality { get; set; }

        [DataMember]
        public string Postcode { get; set; }

        [DataMember]
        public string PrivatePostalAddress { get; set; }

        [DataMember]
        public string RegisteredInCountry { get; set; }

        [DataMember]
        public double Salary { get; set; }

        [DataMember]
        public string SaveAsName { get; set; }

        [DataMember]
        public string Street { get; set; }

        [DataMember]
        public string StreetNumber { get; set; }

        [DataMember]
        public string UserName { get; set; }
    }
}

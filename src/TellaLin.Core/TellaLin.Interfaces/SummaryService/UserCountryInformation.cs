using System;

namespace TellaLin.Interfaces.SummaryService
{
    /// <summary>
    /// The country and district a user's holidays are taken from.
    /// </summary>
    public class UserCountryInformation
    {
        public UserCountryInformation(Guid userId, Guid countryId, Guid districtId)
        {
            UserId = userId;
            CountryId = countryId;
            DistrictId = districtId;
        }

        public Guid UserId { get; }

        public Guid CountryId { get; }

        public Guid DistrictId { get; }
    }
}

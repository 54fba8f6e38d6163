/*
 * Serializable, logic-free holder for an upgrade-offer request's full name, company, email and
 * phone.
 */
using System;

namespace TellaLin.Dao.Users
{
    [Serializable]
    public class RequestUpgradeOfferStub : IRequestUpgradeOffer
    {
        public string FullName { get; set; }
        public string Company { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
    }
}

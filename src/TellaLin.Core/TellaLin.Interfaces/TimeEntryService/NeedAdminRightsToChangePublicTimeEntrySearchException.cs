/*
 * Localized exception with a fixed text, placed in the TimeEntryFilterService namespace. Its type
 * name is the key for the localized lookup.
 */
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.TimeEntryFilterService
{
    public class NeedAdminRightsToChangePublicTimeEntrySearchException : LocalizedException
    {
        private const string MESSAGE = "You need administration rights in order to change public report filters.";

        public NeedAdminRightsToChangePublicTimeEntrySearchException()
            : base(typeof(NeedAdminRightsToChangePublicTimeEntrySearchException), MESSAGE)
    {
    }
}
}

/*
 * Localized rights exception whose two placeholders are filled with localized text for a WhatDoDo
 * value and a required UserRights value.
 */
using TellaLin.Enums.Users;

namespace TellaLin.Interfaces.Exceptions
{

    public class NoSufficientRightsException : LocalizedException
    {
        private const string MESSAGE = "No sufficient rights to {0}. {1} role is required.";

        public enum WhatDoDo
        {
            DoOperation, AccessDatabase, Continue, Reenter
        }

        /// <summary>
        /// Both enum texts are looked up through the shared Reader and Template before the base
        /// constructor formats them into the message.
        /// </summary>
        public NoSufficientRightsException(WhatDoDo whatToDo, UserRights required)
            : base(typeof(NoSufficientRightsException), MESSAGE,
                Reader.GetRegisteredString(Template, whatToDo),
                Reader.GetRegisteredString(Template, required))
        { }
    }

}

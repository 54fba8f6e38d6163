/*
 * Localized exception that refuses a change of principal when the target account has no password;
 * the type and English text go to the base constructor.
 */
using System;
using System.Runtime.Serialization;

using TellaLin.Interfaces.Core;

namespace TellaLin.Interfaces.UserService
{
    [Serializable()]
    public class AccountNotSecuredException : LocalizedException
    {
        private const string MESSAGE = "The destination account is not secured by a password and therefore you can't change your principal.";
        public AccountNotSecuredException() : base(typeof(AccountNotSecuredException), MESSAGE) { }
        /// <summary>
        /// Deserialization constructor that restores the exception from serialized data.
        /// </summary>
        public AccountNotSecuredException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}

/*
 * Validates the logon and reset forms with FluentValidation and turns the result into a list of
 * ValidationErrors. Depending on the server's logon method, exactly one of the typed logon name
 * and the picked profile name is required. The logon form additionally requires a password.
 */
using System.Collections.Generic;
using FluentValidation;
using TellaLin.Enums.Configuration;
using TellaLin.Web.Infrastructure.Controller;
using TellaLin.Web.Infrastructure.Models;
using TellaLin.Web.Infrastructure.Resources;

namespace TellaLin.Web.Infrastructure.Validators
{
    /// <summary>
    /// Logon and reset forms: with volatile profiles the user is picked by name, otherwise the logon name is typed;
    /// the logon form needs a password as well.
    /// </summary>
    public class LogonModelValidator<TSessionStore> : AbstractValidator<LogonModel<TSessionStore>> where TSessionStore : SessionStoreBase
    {
        public LogonModelValidator()
        {
            // The two When conditions are exact opposites, so exactly one of LogonName and
            // UserName is required for any logon method.
            RuleFor(m => m.LogonName).NotEmpty().WithMessage(Account.LogonNameRequired).When(m => m.ServerLogonMethod != LogonMethod.VolatileProfiles);
            RuleFor(m => m.UserName).NotEmpty().WithMessage(Account.UserNameRequired).When(m => m.ServerLogonMethod == LogonMethod.VolatileProfiles);
            // The password is required for every logon method.
            RuleFor(m => m.Password).NotEmpty().WithMessage(Account.PasswordRequired);
        }
    }

    public class ResetModelValidator<TSessionStore> : AbstractValidator<ResetModel<TSessionStore>> where TSessionStore : SessionStoreBase
    {
        public ResetModelValidator()
        {
            // Same name rules as the logon form, but no password, because a reset asks only who
            // the user is.
            RuleFor(m => m.LogonName).NotEmpty().WithMessage(Account.LogonNameRequired).When(m => m.ServerLogonMethod != LogonMethod.VolatileProfiles);
            RuleFor(m => m.UserName).NotEmpty().WithMessage(Account.UserNameRequired).When(m => m.ServerLogonMethod == LogonMethod.VolatileProfiles);
        }
    }

    public static class AccountModelValidation
    {
        /// <summary>
        /// A new validator is built per call. For a value typed as ResetModel, overload resolution
        /// picks the more specific overload below, so a reset is never asked for a password.
        /// </summary>
        public static List<ValidationError> Validate<TSessionStore>(this LogonModel<TSessionStore> model) where TSessionStore : SessionStoreBase
            => new LogonModelValidator<TSessionStore>().Validate(model).ToValidationErrors();

        public static List<ValidationError> Validate<TSessionStore>(this ResetModel<TSessionStore> model) where TSessionStore : SessionStoreBase
            => new ResetModelValidator<TSessionStore>().Validate(model).ToValidationErrors();
    }
}

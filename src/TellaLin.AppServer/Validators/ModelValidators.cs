/*
 * Checks tenant database settings and support requests with FluentValidation rules, and returns
 * any failures as lists of ValidationError. Each validator class declares its rules in its
 * constructor. The ModelValidation extension methods create a new validator on every call, run it
 * against the model, and convert the result through ToValidationErrors. Each rule carries its own
 * localized message from the Database or Support resources.
 */
using System;
using System.Collections.Generic;
using FluentValidation;
using TellaLin.AppServer.Models;
using TellaLin.AppServer.Resources;
using TellaLin.Web.Infrastructure.Models;

namespace TellaLin.AppServer.Validators
{
    /// <summary>A tenant needs a token, an absolute http(s) application address, a server and a database.</summary>
    public class DatabaseConfigurationModelValidator : AbstractValidator<DatabaseConfigurationModel>
    {
        public DatabaseConfigurationModelValidator()
        {
            RuleFor(m => m.Token).NotEmpty().WithMessage(Database.ErrMsgTokenRequired);
            // Only an absolute URI whose scheme is http or https passes. A relative path or an ftp
            // address fails, and so do null and empty input, because TryCreate returns false for
            // them.
            RuleFor(m => m.ApplicationUrl).Must(url => Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                                          .WithMessage(Database.ErrMsgApplicationUrlInvalid);
            RuleFor(m => m.SqlServer).NotEmpty().WithMessage(Database.ErrMsgSqlServerRequired);
            RuleFor(m => m.Database).NotEmpty().WithMessage(Database.ErrMsgDatabaseRequired);
        }
    }

    public class SupportModelValidator : AbstractValidator<SupportModel>
    {
        public SupportModelValidator()
        {
            // NotEmpty rejects null, the empty string and whitespace-only text, so all three
            // fields must hold real content.
            RuleFor(m => m.SelectedUser).NotEmpty().WithMessage(Support.ErrMsgUserRequired);
            RuleFor(m => m.RequestText).NotEmpty().WithMessage(Support.ErrMsgReasonRequired);
            RuleFor(m => m.Signature).NotEmpty().WithMessage(Support.ErrMsgSignatureRequired);
        }
    }

    public static class ModelValidation
    {
        /// <summary>
        /// Every failing rule is collected in one pass, so a model missing both token and server
        /// yields two errors.
        /// </summary>
        public static List<ValidationError> Validate(this DatabaseConfigurationModel model) => new DatabaseConfigurationModelValidator().Validate(model).ToValidationErrors();

        public static List<ValidationError> Validate(this SupportModel model) => new SupportModelValidator().Validate(model).ToValidationErrors();
    }
}

/*
 * Exposes mailing operations over WCF. Each operation first checks the caller's authentication
 * against the "mails@access" right and returns early with the fault if that check fails. Sending
 * filters the given addresses, adds the caller as sender, converts any attachments and passes
 * everything to MailingServiceBl inside an AuditRegion that records the subject and the receivers.
 * The manager lookups apply coverage to the requested users or project before querying
 * MailingServiceBl. Business calls run through ServiceHelper.ExecuteSafeCall with TechLogService
 * logging exceptions, and its result becomes the out fault.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.MailingService;
using TellaLin.Core.Services.MailingService.Dto;
using TellaLin.Core.Services.MailingService.Mappings;
using TellaLin.Core.Services.UserGroupService.Mappings;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Mails;
using TellaLin.Enums.Mails;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Core.Services.Core;

namespace TellaLin.Core.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using TellaLin.Enums.CustomFields;
    using TellaLin.Module.Infrastructure;
    using UserGroupService.Dto;
    using Resources;

    /// <summary>
    /// WCF uses one instance for all calls and lets those calls run in parallel.
    /// AddressFilterMode.Any accepts messages whatever their To address.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, AddressFilterMode = AddressFilterMode.Any)]
    public class MailingServiceImpl : BaseServiceImpl, IMailingService
    {
        /// <summary>
        /// The parameterless constructor used for hosting passes null for all three dependencies.
        /// </summary>
        public MailingServiceImpl ()
            : this (null, null, null)
        { }

        /// <summary>
        /// Only the authentication, mailing and tech log dependencies are forwarded. Every other
        /// base constructor slot receives null.
        /// </summary>
        public MailingServiceImpl (IInternalAuthentication authenticationService = null, TellaLin.Interfaces.MailingService.IMailingService mailingService = null, ITechLogService techLogService = null)
            : base (authenticationService, null, null, null, null, null, null, null, null, mailingService, null, null, null, null, null, null, null, null, null, techLogService, null, null)
        { }

        /// <summary>
        /// Delegates with null attachments, so the send goes ahead without an attachment list.
        /// </summary>
        public void SendMail (out TpFault fault, TpAuthentication authentication, string subject, string body, IEnumerable<UserMailAddressDto> userMailAddresses, IEnumerable<PlainMailAddressDto> plainMailAddresses)
        {
            SendMailWithAttachements (out fault, authentication, subject, body, userMailAddresses, plainMailAddresses, null);
        }

        public void SendMailWithAttachements (out TpFault fault, TpAuthentication authentication, string subject, string body, IEnumerable<UserMailAddressDto> userMailAddresses, IEnumerable<PlainMailAddressDto> plainMailAddresses, IEnumerable<MailAttachementDto> mailAttachements)
        {
            // The returned connection is reused both for the audit region and for the actual send.
            var connection = Authentication.Evaluate (authentication, out fault, "mails@access", null);

            if (fault != null)
            {
                return;
            }

            using (new ProfileRegion ("SendMailWithAttachements"))
            {
                // Foreign entries are dropped. A null input becomes an empty list so the sender
                // check, Add and audit projections below still work.
                var filteredUserMailAddresses = userMailAddresses != null ?
                    userMailAddresses.Where (u => u.MailAddressType != MailAddressType.Foreign)
                    .Select (u => u.ToUserMailAddress ())
                    .ToList () : new List<IUserMailAddress> ();

                // Plain addresses are also dropped after conversion if the resulting address is
                // null or empty.
                var filteredPlainMailAddresses = plainMailAddresses != null ?
                    plainMailAddresses
                    .Where (u => u.MailAddressType != MailAddressType.Foreign)
                    .Select (u => u.ToPlainMailAddress ())
                    .Where (u => !string.IsNullOrEmpty (u.MailAddress))
                    .ToList () : new List<IPlainMailAddress> ();

                // Add sender
                if (!Authentication.IsTechnicalAccount)
                {
                    // Technical accounts get no implicit sender. For other callers the principal
                    // is added as From only when the caller supplied no From entry, so an explicit
                    // From wins.
                    if (!filteredUserMailAddresses.Any (ma => ma.MailAddressType == MailAddressType.From))
                    {
                        filteredUserMailAddresses.Add (new UserMailAddressStub
                        {
                            MailAddressType = MailAddressType.From,
                            UserId = Authentication.PrincipalId
                        });
                    }
                }

                // This stays null when no attachments were given, and MailingServiceBl then
                // receives null rather than an empty list.
                List<IMailAttachement> attachements = null;

                if (mailAttachements != null)
                {
                    attachements = mailAttachements
                        .Select (a => a.ToMailAttachement ())
                        .ToList ();
                }

                // Audit
                var plainReceivers = string.Join (",", filteredPlainMailAddresses.Select (f => f.MailAddress));
                // These are the distinct user ids, including the sender added above. For example,
                // users A, B and A again give two entries.
                var userReceivers = filteredUserMailAddresses.Select (u => u.UserId as object).Distinct ().ToList ();
                var replacementText = string.Empty;
                // Placeholder indices start at 4 because auditedParams holds principal, identity,
                // subject and plain receivers at positions 0 to 3. For example, three user
                // receivers produce "usr:{4}, usr:{5}, usr:{6}".
                for (int i = 0; i < userReceivers.Count (); i++)
                {
                    replacementText = replacementText + "usr:{" + (i + 4) + "}" + ((i + 1) < userReceivers.Count () ? ", " : "");
                }
                // A leading comma separates the user placeholders from the plain receivers
                // whenever any plain address remains.
                if (plainReceivers != string.Empty)
                {
                    replacementText = ", " + replacementText;
                }

                // The element order here must match the placeholder indices built above.
                var auditedParams = new object[] { Authentication.PrincipalId, Authentication.IdentityId, subject, plainReceivers }.Concat (userReceivers).ToArray ();
                // When principal and identity differ, the ForUser text is appended to the audit
                // hint.
                var isDifferent = Authentication.PrincipalId != Authentication.IdentityId;
                using (var auditRegion = new AuditRegion (connection, authentication.Origin, AuditType.Update, () => AuditResource.MS_SendMail, () => AuditResource.MS_SendMailHint.Replace ("@receivers", replacementText) + @" " + (isDifferent ? AuditResource.ForUser : string.Empty), auditedParams))
                {
                    // The fault is stored on the audit region and also returned through the out
                    // parameter.
                    auditRegion.Fault = fault = ServiceHelper.ExecuteSafeCall (exc => TechLogService.LogException (typeof (MailingServiceImpl), exc), () =>
                    {
                        MailingServiceBl.SendMail (connection, subject, body, filteredUserMailAddresses, filteredPlainMailAddresses, attachements);
                    });
                }
            }
        }

        public List<LeadingUserDto> GetManagersForMailing (out TpFault fault, TpAuthentication authentication, List<Guid> userIds, bool onlyDirectManagers)
        {
            var connection = Authentication.Evaluate (authentication, out fault, "mails@access", null);

            if (fault != null)
            {
                return null;
            }

            using (new ProfileRegion ("GetManagersForMailing"))
            {
                // Apply coverage
                var coveredUsers = Authentication.ApplyCoverage (connection, out fault, userIds);

                List<LeadingUserDto> result = null;

                // If the call fails before the assignment, result stays null and the caller gets
                // the fault instead.
                fault = ServiceHelper.ExecuteSafeCall (exc => TechLogService.LogException (typeof (MailingServiceImpl), exc), () =>
                {
                    var managers = MailingServiceBl.GetManagersForMailing (connection, coveredUsers.Select (u => u.UserId).ToList (), onlyDirectManagers);
                    result = managers.Select (lu => lu.ToLeadingUserDto ()).ToList ();
                });

                return result;
            }
        }

        public List<Guid> GetProjectManagersForMailing (out TpFault fault, TpAuthentication authentication, bool onlyDirectManagers, Guid projectId)
        {
            var connection = Authentication.Evaluate (authentication, out fault, "mails@access", null);

            if (fault != null)
            {
                return null;
            }

            using (new ProfileRegion ("GetProjectManagersForMailing"))
            {
                // Coverage: projects are in domain of Manager
                Authentication.ApplyCoverage (connection, out fault, SourceData.Projects, new [] { projectId }.ToList ());
                if (fault != null)
                {
                    return null;
                }
                
                List<Guid> result = null;

                fault = ServiceHelper.ExecuteSafeCall (exc => TechLogService.LogException (typeof (MailingServiceImpl), exc), () =>
                {
                    result = MailingServiceBl.GetProjectManagersForMailing (connection, onlyDirectManagers, projectId);
                });

                return result;
            }
        }

        /// <summary>
        /// Needs no authentication. The fault is always null and the value is the current time in
        /// UTC.
        /// </summary>
        public virtual DateTime Sanity (out TpFault fault)
        {
            fault = null;
            return TimeHelper.Now ().ToUniversalTime ();
        }
    }
}

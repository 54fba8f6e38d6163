/*
 * Sends mail either through the wrapped IMailingService or, when the registry's SmtpUseTellaLin
 * flag is set, through a MailingWebServiceClient. In the second path, user-id recipients are
 * resolved to names and e-mail addresses through IUserStorage and merged with the plain addresses
 * before one SendMailIn request is built. Sending is skipped when there is no To recipient or no
 * address is left after resolution, and a non-null web-service response is raised as a
 * TellaLinException. Template and manager lookups simply pass through to the wrapped service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using Ninject;
using TellaLin.Business.DataAccess;
using TellaLin.Business.NotificationMailService;
using TellaLin.Dao.Mails;
using TellaLin.Dao.SearchCriterias;
using TellaLin.Dao.Users;
using TellaLin.Enums.Mails;
using MailAddressType = TellaLin.Enums.Mails.MailAddressType;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.MailingService;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Business.CachedServices
{
    public class CachedMailingService : CachedBusinessServiceBase<IMailingService>, IMailingService
    {
        [Inject]
        public CachedMailingService(IMailingService serviceImpl, IUserStorage userStorage, IMailServiceRegistry mailServiceRegistry)
            : base(serviceImpl)
        {
            this.MailServiceRegistry = mailServiceRegistry;
            this.UserStorage = userStorage;
        }

        /// <summary>
        /// The internal setter lets code in this assembly swap the registry after construction;
        /// SendMail reads it on every call.
        /// </summary>
        protected internal IMailServiceRegistry MailServiceRegistry { get; internal set; }
        protected IUserStorage UserStorage { get; }

        public void SendMail(ITellaLinConnection connection, string subject, string body,
            IEnumerable<IUserMailAddress> userMailAddresses, IEnumerable<IPlainMailAddress> plainMailAddresses,
            IEnumerable<IMailAttachement> mailAttachements = null)
        {
            // When the flag is off, the whole request, including attachments, goes to the wrapped
            // service unchanged.
            if (!this.MailServiceRegistry.SmtpUseTellaLin)
            {
                this.Service.SendMail(connection, subject, body, userMailAddresses, plainMailAddresses, mailAttachements);
                return;
            }

            // Reuses the argument if it is already a List; null becomes an empty list, so the
            // checks below never see null.
            var userMailAddressList = userMailAddresses as List<IUserMailAddress> ?? new List<IUserMailAddress>(userMailAddresses ?? new IUserMailAddress[0]);
            var plainMailAddressList = plainMailAddresses as List<IPlainMailAddress> ?? new List<IPlainMailAddress>(plainMailAddresses ?? new IPlainMailAddress[0]);

            // All() is true on empty lists, so with only CC/BCC recipients, or none at all, the
            // method returns without sending.
            if (userMailAddressList.All(p => p.MailAddressType == MailAddressType.BCC || p.MailAddressType == MailAddressType.CC))
            {
                if (plainMailAddressList.All(p => p.MailAddressType == MailAddressType.BCC || p.MailAddressType == MailAddressType.CC))
                {
                    return;
                }
            }

            // Row limits from 0 to int.MaxValue ask the search for every matching user, with no
            // paging.
            var userSearch = new UserSearch()
            {
                UserFiltering = UserFiltering.CollectionOfUserIds,
                FilteredUserIds = userMailAddressList.Select(um => um.UserId).ToArray(),
                FirstRow = 0,
                LastRow = int.MaxValue
            };

            // The search is skipped when there are no user ids, and a null result is replaced by
            // an empty list.
            var foundUsers = (userSearch.FilteredUserIds.Any() ? this.UserStorage.SearchUsers(connection, userSearch) : null) ?? new List<IUser>();

            // Users that are not found or have no e-mail are dropped silently; for example a To
            // user without an address plus a CC plain address still sends, to the CC only.
            var userPlainMailAddresses = userMailAddressList.Select(address => new
                                                                                   {
                                                                                       address,
                                                                                       foundUser =
                                                                                           foundUsers.FirstOrDefault(
                                                                                               fu => fu.Id == address.UserId)
                                                                                   })
                .Where(a => a.foundUser != null && a.foundUser.Email.IsNotNullOrEmpty())
                .Select(a => new PlainMailAddressStub
                {
                    DisplayName = a.foundUser.UserName,
                    MailAddressType = a.address.MailAddressType,
                    MailAddress = a.foundUser.Email
                });

            // Plain addresses come first, followed by the resolved user addresses, in their
            // original order.
            var plainAddresses = plainMailAddressList.Concat(userPlainMailAddresses).ToList();
            // Returns quietly when resolution leaves no address at all.
            if (!plainAddresses.Any()) return;

            // send it
            using (var ws = new MailingWebServiceClient("BasicHttpsBinding_IMailingWebService"))
            {
                // The request carries the registry's culture, the merged addresses and, if any
                // were given, the attachments mapped one to one; otherwise MailAttachements is
                // null.
                var request = new SendMailIn
                                  {
                                      Authentication = "MAILING-SERVICE-AUTH-KEY",
                                      Body = body,
                                      Subject = subject,
                                      CultureIso = this.MailServiceRegistry.CultureInfo,
                                      MailAddresses = plainAddresses.Select(u => new MailAddress
                                                                                     {
                                                                                         DisplayName = u.DisplayName,
                                                                                         Email = u.MailAddress,
                                                                                         MailAddressType = u.MailAddressType
                                                                                     }).ToList(),
                                      MailAttachements = mailAttachements != null ?
                                                             mailAttachements.Select(m => new MailAttachement
                                                                                              {
                                                                                                  Content = m.Content,
                                                                                                  FileName = m.FileName,
                                                                                                  MimeType = m.MimeType
                                                                                              }).ToList()
                                                                          : null
                                  };
                var response = ws.SendMail(request);
                // Any non-null response is treated as a failure, and its ErrorCode and Message are
                // put into the exception text.
                if (response != null)
                {
                    throw new TellaLinException($"Error sending an email ({response.ErrorCode}: {response.Message})");
                }
            }
        }

        public string LoadMailTemplate(bool translate = true)
        {
            // Passed through uncached, like the other members below.
            return this.Service.LoadMailTemplate(translate);
        }

        public void SaveMailTemplate(bool useCustomMailTemplate, string customMailTemplate)
        {
            this.Service.SaveMailTemplate(useCustomMailTemplate, customMailTemplate);
        }

        public List<ILeadingUser> GetManagersForMailing(ITellaLinConnection connection, List<Guid> userIds, bool onlyDirectManagers)
        {
            return this.Service.GetManagersForMailing(connection, userIds, onlyDirectManagers);
        }

        public List<Guid> GetProjectManagersForMailing(ITellaLinConnection connection, bool onlyDirectManagers,
            Guid projectId)
        {
            return this.Service.GetProjectManagersForMailing(connection, onlyDirectManagers, projectId);
        }
    }
}

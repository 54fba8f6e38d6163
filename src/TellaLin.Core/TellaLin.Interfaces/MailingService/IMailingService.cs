/*
 * Sends mail through a connection, loads and saves the mail template, and resolves which managers
 * should be mailed for a set of users or for a project.
 */
using System;
using System.Collections.Generic;

using TellaLin.Dao.Mails;
using TellaLin.Dao.SearchCriterias;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Interfaces.MailingService
{
    public interface IMailingService : ITellaLinService
    {
        /// <summary>
        /// Only the user addresses are required; plain addresses and attachments default to null
        /// and may be left out.
        /// </summary>
        void SendMail(ITellaLinConnection connection, string subject, string body, IEnumerable<IUserMailAddress> userMailAddresses, IEnumerable<IPlainMailAddress> plainMailAddresses = null, IEnumerable<IMailAttachement> mailAttachements = null);
        string LoadMailTemplate(bool translate = true);
        void SaveMailTemplate(bool useCustomMailTemplate, string customMailTemplate);
        /// <summary>
        /// Returns full ILeadingUser objects, while the project variant below returns only Guids;
        /// onlyDirectManagers is passed to both.
        /// </summary>
        List<ILeadingUser> GetManagersForMailing(ITellaLinConnection connection, List<Guid> userIds, bool onlyDirectManagers);
        List<Guid> GetProjectManagersForMailing(ITellaLinConnection connection, bool onlyDirectManagers, Guid projectId);
    }
}

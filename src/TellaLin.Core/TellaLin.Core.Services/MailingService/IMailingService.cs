/*
 * WCF contract for sending mails and finding managers to notify. Recipients come as two lists,
 * user ids and plain addresses, and the two send operations differ only in the attachment list.
 * Every call returns a TpFault out parameter.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.MailingService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;

namespace TellaLin.Core.Services.MailingService
{
    [ServiceContract]
    public interface IMailingService
    {
        [OperationContract]
        void SendMail(out TpFault fault, TpAuthentication authentication, string subject, string body, IEnumerable<UserMailAddressDto> userMailAddresses, IEnumerable<PlainMailAddressDto> plainMailAddresses);

        /// <summary>
        /// Same inputs as SendMail, plus the attachments as byte-content DTOs.
        /// </summary>
        [OperationContract]
        void SendMailWithAttachements(out TpFault fault, TpAuthentication authentication, string subject, string body, IEnumerable<UserMailAddressDto> userMailAddresses, IEnumerable<PlainMailAddressDto> plainMailAddresses, IEnumerable<MailAttachementDto> mailAttachements);

        /// <summary>
        /// onlyDirectManagers narrows the result for the given users; the results come back as
        /// LeadingUserDto objects.
        /// </summary>
        [OperationContract]
        List<LeadingUserDto> GetManagersForMailing(out TpFault fault, TpAuthentication authentication, List<Guid> userIds, bool onlyDirectManagers);

        /// <summary>
        /// Works on one project and returns only Guids, unlike GetManagersForMailing.
        /// </summary>
        [OperationContract]
        List<Guid> GetProjectManagersForMailing(out TpFault fault, TpAuthentication authentication, bool onlyDirectManagers, Guid projectId);

        [OperationContract]
        DateTime Sanity(out TpFault fault);
    }
}

/*
 * Contract for sending one mailing through a given mail service registry.
 */
using TellaLin.Dao.Mails;
using TellaLin.Interfaces.MailingService;

namespace TellaLin.Business.DataAccess
{
    public interface IMailServiceClient
    {
        void SendMail(IMailServiceRegistry service, IMailing content);
    }
}

// Stand-in for the vendor's hosted notification mail server (not rebuilt here): compiled into
// TellaLin.Core in place of the generated service client; it sends nothing and answers with an error.
using System;

namespace TellaLin.Business.NotificationMailService
{
    public class MailingWebServiceClient : IDisposable
    {
        public MailingWebServiceClient(string endpointConfigurationName)
        {
        }

        public SendMailOut SendMail(SendMailIn sendMailIn)
        {
            return new SendMailOut { ErrorCode = 503, Message = "The notification mail server is not available." };
        }

        public void Dispose()
        {
        }
    }
}

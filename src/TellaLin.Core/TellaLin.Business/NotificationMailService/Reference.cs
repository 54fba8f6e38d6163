namespace TellaLin.Business.NotificationMailService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="NotificationMailService.IMailingWebService")]
    public interface IMailingWebService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMailingWebService/SendMail", ReplyAction="http://tempuri.org/IMailingWebService/SendMailResponse")]
        SendMailOut SendMail(SendMailIn sendMailIn);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MailAddressType", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Notification.Entities")]
    public enum MailAddressType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        From = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Sender = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        To = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Cc = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Bcc = 4,
    }
}

namespace TellaLin.Business.UpgradeService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="UpgradeService.IUpgradeService")]
    public interface IUpgradeService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpgradeService/GetUpgradeOffer", ReplyAction="http://tempuri.org/IUpgradeService/GetUpgradeOfferResponse")]
        UpgradeOfferResultDto GetUpgradeOffer(UpgradeOfferSenderDto sender, string locale, System.Collections.Generic.List<ApplicationLicenseDto> licenses);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OfferResult", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Upgrade.Dto")]
    public enum OfferResult : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoUpgradeNecessary = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AutomaticOffer = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ManualOffer = 3,
    }
}

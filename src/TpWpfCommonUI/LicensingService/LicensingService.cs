namespace TellaLin.Wpf.Common.UI.LicensingService
{
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name="LicensingState", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Dao.Licensin"+
        "g")]
	public enum LicensingState
	{
		
		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		NoLicense = 0,
		
		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		TestLicenseFound = 1,
		
		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		TestLicenseExpired = 2,
		
		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		LicenseFound = 3,
		
		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		LicenseExpired = 4,
		
		/// <remarks/>
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Undefined = 5,
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(ConfigurationName="LicensingService.ILicensingService")]
	public interface ILicensingService
	{
		[System.ServiceModel.ServiceKnownType(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicensingService/AddLicense", ReplyAction="http://tempuri.org/ILicensingService/AddLicenseResponse")]
		[System.ServiceModel.ServiceKnownType(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
		TellaLin.Core.Services.LicensingService.Dto.ApplicationLicenseDto AddLicense(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, string licensedFor, string licenseCode);
		
		[System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILicensingService/AddLicense", ReplyAction="http://tempuri.org/ILicensingService/AddLicenseResponse")]
		System.IAsyncResult BeginAddLicense(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, string licensedFor, string licenseCode, System.AsyncCallback callback, object asyncState);
		
		TellaLin.Core.Services.LicensingService.Dto.ApplicationLicenseDto EndAddLicense(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result);
	}
}

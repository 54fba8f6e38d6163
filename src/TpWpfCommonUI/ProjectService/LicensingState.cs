namespace TellaLin.Wpf.Common.UI.ProjectService
{
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name="LicensingState", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Dao.Licensing")]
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
}

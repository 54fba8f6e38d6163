using System.Runtime.Serialization;

namespace TellaLin.Core.Wcf.Client.ModuleService
{
	/// <summary>
	/// An installed module as the module service reports it, with the version available online.
	/// </summary>
	[DataContract]
	public class TellaLinModule
	{
		[DataMember]
		public string Key { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Version { get; set; }

		[DataMember]
		public string OnlineVersion { get; set; }

		[DataMember]
		public string InformationUri { get; set; }

		[DataMember]
		public string DownloadUrl { get; set; }

		[DataMember]
		public string ProductCode { get; set; }

		[DataMember]
		public string SetupParameter { get; set; }
	}

	/// <summary>
	/// The application server's installed and online version.
	/// </summary>
	[DataContract]
	public class TellaLinServer
	{
		[DataMember]
		public string Version { get; set; }

		[DataMember]
		public string OnlineVersion { get; set; }

		[DataMember]
		public string InformationUri { get; set; }

		[DataMember]
		public string DownloadUri { get; set; }
	}
}

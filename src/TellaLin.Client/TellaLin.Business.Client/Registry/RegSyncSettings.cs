/*
 * Loads both addresses from the MelneTix section on construction; property changes stay in memory
 * until Save writes them back.
 */
using TellaLin.UIDataModel.Settings;

namespace TellaLin.Business.Client.Registry
{
	/// <summary>
	/// Remembers the last mail addresses used for sync download and upload.
	/// </summary>
	internal class RegSyncSettings : RegistryBase, IRegSyncSettings
	{
        public string LastUsedDownloadMail { get; set; }
        public string LastUsedUploadMail { get; set; }

        public RegSyncSettings() : base("MelneTix")
		{
			ReadEntries();
		}

		protected void ReadEntries()
		{
			LastUsedDownloadMail = GetString("LastUsedDownloadMail");
			LastUsedUploadMail = GetString("LastUsedUploadMail");
		}

		public void Save()
		{
			// Keys must match those ReadEntries reads, or saved addresses are not loaded next
			// time.
			SetString("LastUsedDownloadMail", LastUsedDownloadMail);
			SetString("LastUsedUploadMail", LastUsedUploadMail);
		}
	}
}

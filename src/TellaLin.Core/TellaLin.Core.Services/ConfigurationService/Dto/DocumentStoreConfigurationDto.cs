using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ConfigurationService.Dto
{
    /// <summary>
    /// Size limits for the document store. Units follow the names: gigabytes for the database and
    /// megabytes per file.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DocumentStoreConfigurationDto
    {
        /// <summary>
        ///     Gets or sets the maximum size of the database.
        /// </summary>
        [DataMember]
        public int MaxDatabaseSizeGB { get; set; }

        /// <summary>
        ///     Gets or sets the maximum size of a single file.
        /// </summary>
        [DataMember]
        public int MaxFileSizeMB { get; set; }
    }
}

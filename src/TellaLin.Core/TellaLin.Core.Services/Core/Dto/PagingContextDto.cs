using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.Core.Dto
{
    /// <summary>
    /// Describes a pagination scenario for a table view.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PagingContextDto
    {
        /// <summary>
        /// Indicates whether to use paging or display all.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool UsePaging { get; set; }

        /// <summary>
        /// Specifies which portion should be retrieved, if paging is enabled.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int Page { get; set; }

        /// <summary>
        /// specifies how long each page should be.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int PageSize { get; set; }
    }
}

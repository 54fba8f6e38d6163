using System;
using TellaLin.Dao.Core;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// Interface for search an archive table set.
    /// </summary>
    public interface IArchiveTableSetSearch : IArchiveTableSet, ISearchCriteria, IPagingContext
    {
        /// <summary>
        /// Gets or sets the from date search criteria.
        /// </summary>
        DateTime? SearchFromDate { get; set; }

        /// <summary>
        /// Gets or sets the to date search criteria.
        /// </summary>
        DateTime? SearchToDate { get; set; }

        /// <summary>
        /// Gets or sets the value (customer, project nr, task nr) search criteria.
        /// </summary>
        string SearchValue { get; set; }

        /// <summary>
        /// Gets or sets the value to show faulty entries only.
        /// </summary>
        bool? ShowFaultyEntries { get; set; }
    }
}

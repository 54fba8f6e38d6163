using System;
using PrilaVia.Data;
using TellaLin.Dao.Core;

namespace TellaLin.Dao.SearchCriterias
{
    /// <summary>
    /// Parameter for paging used for search queries
    /// </summary>
    [Serializable]
    public abstract class PagingContext : SearchCriteria, IPagingContext
    {
        /// <summary>
        /// The first row
        /// </summary>
        private int firstRow = 1;

        /// <summary>
        /// The last row
        /// </summary>
        private int lastRow = int.MaxValue;

        /// <summary>
        /// The row count
        /// </summary>
        private int rowCount;

        /// <summary>
        /// Gets or sets the first row.
        /// </summary>
        /// <value>The first row.</value>
        [Ignore]
        public int FirstRow
        {
            // FirstRow starts at 1, so rows are counted from one, not zero.
            get { return firstRow; }
            set { firstRow = value; }
        }

        /// <summary>
        /// Gets or sets the last row.
        /// </summary>
        /// <value>The last row.</value>
        [Ignore]
        public int LastRow
        {
            // int.MaxValue by default, which means no upper limit unless a page size is set.
            get { return lastRow; }
            set { lastRow = value; }
        }

        /// <summary>
        /// Gets or sets the row count.
        /// </summary>
        /// <value>The row count.</value>
        [Ignore]
        public int RowCount
        {
            // Not set by the shown code; it stays 0 until a search fills it in.
            get { return rowCount; }
            set { rowCount = value; }
        }
    }
}

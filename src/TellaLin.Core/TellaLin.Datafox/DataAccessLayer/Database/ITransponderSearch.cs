using TellaLin.Dao.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// Search for <see cref="ITransponder"/>
    /// </summary>
    public interface ITransponderSearch : ITransponder, ISearchCriteria
    {
        /// <summary>
        /// Gets or sets strictSearch - for transponder id the search will be 'StartsWith", user name and logon, 'endsWith'.
        /// </summary>
        bool IsStrictSearch { get; set; }

        /// <summary>
        /// Gets or sets the user name to search for.
        /// </summary>
        string UserName { get; set; }

        /// <summary>
        /// Gets or sets the user code to search for.
        /// </summary>
        string UserCode { get; set; }
    }
}

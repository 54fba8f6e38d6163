using System.Collections.Specialized;
using TellaLin.Datafox.DataAccessLayer.Database;

namespace TellaLin.Datafox.DataAccessLayer.Device
{
    /// <summary>
    /// DAO interface to parse received PZE table query string.
    /// </summary>
    public interface IPzeQueryParser
    {
        /// <summary>
        /// Parses a <see cref="IPzeTableSet"/> from a query string.
        /// </summary>
        /// <param name="queryString"><see cref="NameValueCollection"/> to convert.</param>
        /// <param name="acceptSendRequest">Accept send request (<see cref="Uri.AbsolutePath"/>) for ze_rm.dll/ze_hm.dll detection.</param>
        /// <returns>The parsed <see cref="IPzeTableSet"/>.</returns>
        IPzeTableSet ParseTableSetRequest(NameValueCollection queryString, out bool acceptSendRequest);

        /// <summary>
        /// Gets the query string's checksum.
        /// Calculation is equal between system to system.
        /// </summary>
        /// <param name="collection"><see cref="NameValueCollection" />.</param>
        /// <returns>integer checksum.</returns>
        int GetCheckSum(NameValueCollection collection);
    }
}

using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using TellaLin.Datafox.DataAccessLayer.Database;

namespace TellaLin.Datafox.DataAccessLayer.Device
{
    /// <summary>
    /// Reads a booking sent by a device: tid (badge), dt (yyyyMMddHHmmss), state (<see cref="TimeEntryUsage"/>),
    /// serial, project, task, customer (barcodes), temp, reader and cksum.
    /// </summary>
    public class PzeQueryParser : IPzeQueryParser
    {
        /// <summary>
        /// Returns the booking; <paramref name="acceptSendRequest"/> is false (and the result null)
        /// when the checksum does not match or badge or time are missing.
        /// </summary>
        public IPzeTableSet ParseTableSetRequest(NameValueCollection queryString, out bool acceptSendRequest)
        {
            acceptSendRequest = int.TryParse(queryString["cksum"], out var checkSum) && checkSum == GetCheckSum(queryString)
                                && !string.IsNullOrEmpty(queryString["tid"])
                                && DateTime.TryParseExact(queryString["dt"], "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
            if (!acceptSendRequest)
            {
                return null;
            }

            int.TryParse(queryString["state"], out var state);
            return new PzeTableSetStub
            {
                TransponderId = queryString["tid"],
                LoggedTime = DateTime.ParseExact(queryString["dt"], "yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                Usage = (TimeEntryUsage)state,
                State = state,
                SerialNr = queryString["serial"],
                ProjectBarcode = queryString["project"],
                TaskBarcode = queryString["task"],
                CustomerBarcode = queryString["customer"],
                Temperature = queryString["temp"],
                EntranceReader = queryString["reader"]
            };
        }

        /// <summary>
        /// Sum of the character codes of all values except cksum, modulo 10000.
        /// </summary>
        public int GetCheckSum(NameValueCollection collection)
        {
            return collection.AllKeys.Where(k => k != "cksum")
                             .Sum(k => (collection[k] ?? string.Empty).Sum(c => (int)c)) % 10000;
        }
    }
}

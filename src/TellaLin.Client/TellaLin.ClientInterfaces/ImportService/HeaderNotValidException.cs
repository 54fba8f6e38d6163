/*
 * Exception that keeps the rejected header text in Header, so callers can report which header
 * failed.
 */
using System;

namespace TellaLin.ClientInterfaces.ImportService
{
    public class HeaderNotValidException : Exception
    {
        public HeaderNotValidException(string header)
        {
            Header = header;
        }
        public string Header { get; private set; }
    }
}

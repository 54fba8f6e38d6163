/*
 * Exception with no custom message, signalling that an import found no data.
 */
using System;

namespace TellaLin.ClientInterfaces.ImportService
{
    public class NoImportDataFoundException : Exception
    {
        public NoImportDataFoundException(): base() { }
    }
}

/*
 * Declares a distinct exception type whose only constructor passes no message or inner exception.
 */
using System;

namespace TellaLin.ClientInterfaces.ImportService
{
    public class NoImportDataFoundException : Exception
    {
        public NoImportDataFoundException() : base()
        { }
    }
}

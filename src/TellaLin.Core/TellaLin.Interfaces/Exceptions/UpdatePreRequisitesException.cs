/*
 * Marker exception. Only the implicit constructor exists, so its type is its message.
 */
using System;
using System.Security.Permissions;

namespace TellaLin.Interfaces.Exceptions
{
    public class UpdatePreRequisitesException : ApplicationException 
    {
    }
}

/*
 * Exception for a filter name clash; the conflicting name fills placeholder 0 of the
 * ExceptionResources message.
 */
using System;

namespace TellaLin.Interfaces.TimeEntryFilterService
{
    [Serializable]
    public class FilterWithSameNameAlreadyExistsException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public FilterWithSameNameAlreadyExistsException(string filterName)
            : base(string.Format(ExceptionResources.FilterWithSameNameAlreadyExistsException, filterName))
        {
        }
    }
}

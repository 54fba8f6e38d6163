/*
 * Exception whose message is the CantChangeFieldTypeException resource text with the given field
 * name put in by string.Format.
 */
using System;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Interfaces.CustomFieldService
{
    [Serializable]
    public class CantChangeFieldTypeException : TellaLinException
    {
        public CantChangeFieldTypeException(string fieldName)
            : base(string.Format(ExceptionResources.CantChangeFieldTypeException, fieldName))
        {
        }
    }
}

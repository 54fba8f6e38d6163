/*
 * Data contract that declares no members.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.WorkModelService.Dto
{
    [Serializable]
    [DataContract]
    public class GetNewWorkModelDto
    {
    }
}

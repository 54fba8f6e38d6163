/*
 * Data contract that declares no members, so it serializes without content.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.UserGroupService.Dto
{
    [Serializable]
    [DataContract]
    public class UserGroupResultDto
    {
    }
}

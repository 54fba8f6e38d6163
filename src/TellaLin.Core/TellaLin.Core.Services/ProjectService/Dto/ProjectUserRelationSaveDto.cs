/*
 * Declares a serializable data contract that has no members.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ProjectService.Dto
{
    [Serializable]
    [DataContract]
    public class ProjectUserRelationSaveDto
    {
    }
}

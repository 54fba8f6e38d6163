/*
 * Data contract for one work model, valid from ValidSince, with its workday models. It is returned
 * by GetWorkModel and GetWorkModels and sent to SaveWorkModels and AddWorkModel.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.WorkModelService.Dto
{
    [Serializable]
    [DataContract]
    public class WorkModelDto : EntityDto
    {
        [DataMember]
        public bool IsDefaultModel { get; set; }

        [DataMember]
        public bool IsShortTimeWork { get; set; }

        [DataMember]
        public DateTime ValidSince { get; set; }

        /// <summary>
        /// Holds the model's days as WorkdayDto entries, each carrying its own planned times and
        /// flags.
        /// </summary>
        [DataMember]
        public List<WorkdayDto> WorkdayModels { get; set; }
    }
}

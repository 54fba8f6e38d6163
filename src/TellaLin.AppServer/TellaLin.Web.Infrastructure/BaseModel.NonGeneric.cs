/*
 * Serializable data-contract base model carrying one string member, Exception.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Web.Infrastructure
{
    [Serializable]
    [DataContract]
    public class BaseModel
    {
        [DataMember]
        public string Exception { get; set; }
    }
}

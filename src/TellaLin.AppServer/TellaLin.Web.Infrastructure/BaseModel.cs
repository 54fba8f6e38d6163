/*
 * Base view model that carries a serializable exception message and exposes the current session's
 * permissions. The session store comes from the caller or, failing that, from the IoC kernel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using PrilaVia.Utils.IoC;
using TellaLin.Web.Infrastructure.Controller;

namespace TellaLin.Web.Infrastructure
{
    [DataContract, Serializable]
    public class BaseModel<TSessionStore>
        where TSessionStore : SessionStoreBase
    {
        public BaseModel() : this(default(TSessionStore)) { }

        public BaseModel(TSessionStore sessionStore)
        {
            // A null store is resolved from the kernel, and the parameterless constructor always
            // passes null.
            SessionStore = sessionStore ?? IoC.Kernel.Get<TSessionStore>();
        }

        [DataMember]
        public string Exception { get; set; }
        [IgnoreDataMember]
        protected TSessionStore SessionStore { get; }

        [IgnoreDataMember]
        public List<string> Permissions => SessionStore?.TpAuthentication?.Permissions?.ToList() ?? new List<string>();
    }
}

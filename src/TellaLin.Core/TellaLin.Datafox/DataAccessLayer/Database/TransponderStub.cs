/*
 * Plain ITransponder holder. Setting User does not update UserId, and ValidPzeMasters is null
 * until assigned.
 */
using System;
using System.Collections.Generic;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    public class TransponderStub : EntityStub, ITransponder
    {
        #region Implementation of ITransponder

        public string TransponderId { get; set; }
        public ICoreUser User { get; set; }
        public Guid UserId { get; set; }
        public ValidFor Context { get; set; }
        public List<IDevice> ValidPzeMasters { get; set; }

        #endregion
    }
}

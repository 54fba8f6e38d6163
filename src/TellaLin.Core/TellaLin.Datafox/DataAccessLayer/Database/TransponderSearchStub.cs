/*
 * Search criteria for transponders, combining paging state from PagingContextStub with transponder
 * fields plus user name and code filters. All values are plain auto-properties.
 */
using System;
using System.Collections.Generic;
using TellaLin.Datafox.Enums;
using TellaLin.Dao.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    public class TransponderSearchStub:PagingContextStub, ITransponderSearch
    {
        public bool IsStrictSearch { get; set; }
        public string UserName { get; set; }
        public string UserCode { get; set; }

        #region Implementation of ITransponder

        public string TransponderId { get; set; }
        public ICoreUser User { get; set; }
        public Guid UserId { get; set; }
        public ValidFor Context { get; set; }
        /// <summary>
        /// Unlike Transponder, this has no initializer and stays null until set.
        /// </summary>
        public List<IDevice> ValidPzeMasters { get; set; }

        #endregion
    }
}

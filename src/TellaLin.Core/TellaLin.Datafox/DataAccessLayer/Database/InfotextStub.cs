/*
 * Plain IInfotext data holder; the constructor starts Users and ValidPzeMasters as empty lists so
 * callers can add to them at once, though the setters still accept null.
 */
using System;
using System.Collections.Generic;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Common.DataAccess;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    public class InfotextStub : EntityStub, IInfotext
    {
        public InfoType InfoType { get; set; }
        public string Text { get; set; }
        public ValidFor UserContext { get; set; }
        public List<ICoreUser> Users { get; set; }
        /// <summary>
        /// Unlike Infotext, these dates are kept as given, time of day included.
        /// </summary>
        public DateTime? ValidSince { get; set; }
        public DateTime? ValidUntil { get; set; }
        public ValidFor DeviceContext { get; set; }
        public List<IDevice> ValidPzeMasters { get; set; }

        public InfotextStub()
        {
            Users = new List<ICoreUser>();
            ValidPzeMasters = new List<IDevice>();
        }
    }
}

/*
 * An info text as the client sees it. Users and devices travel as id lists, which the service
 * turns into stubs on save and never leaves null on load.
 */
using System;
using System.Collections.Generic;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.Enums;

namespace TellaLin.Datafox.Entities
{
    public class InfotextDto
    {
        public Guid Id { get; set; }
        public InfoType InfoType { get; set; }
        public string Text { get; set; }
        public ValidFor UserContext { get; set; }
        public List<Guid> UserIds { get; set; }
        public DateTime? ValidSince { get; set; }
        public DateTime? ValidUntil { get; set; }
        public ValidFor DeviceContext { get; set; }
        public List<Guid> DeviceIds { get; set; }
    }
}

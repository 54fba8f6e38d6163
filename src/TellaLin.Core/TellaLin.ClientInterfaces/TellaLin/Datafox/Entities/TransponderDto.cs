using System;
using System.Collections.Generic;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.DataAccessLayer.Database;

namespace TellaLin.Datafox.Entities
{
    /// <summary>
    /// A transponder with the user it is assigned to, as copied to and from the clipboard.
    /// </summary>
    public class TransponderDto
    {
        public Guid Id { get; set; }
        public string TransponderId { get; set; }
        public UserProfileDto User { get; set; }
        public List<IDevice> ValidPzeMasters { get; set; }
        public ValidFor Context { get; set; }
    }
}

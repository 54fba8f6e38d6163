using System;
using System.Collections.Generic;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Module.Infrastructure.InterModuleEvents
{
    /// <summary>
    /// Asks the modules that cut time entries to run for users whose month is being closed; a
    /// handler reports a failure in Fault.
    /// </summary>
    public class RunCutterForUserEvent
    {
        public RunCutterForUserEvent(TpAuthentication authentication, List<UserProfileDto> users, DateTime month, DateTime lockedUpTo)
        {
            Authentication = authentication;
            Users = users;
            Month = month;
            LockedUpTo = lockedUpTo;
        }

        public TpAuthentication Authentication { get; }

        public List<UserProfileDto> Users { get; }

        public DateTime Month { get; }

        public DateTime LockedUpTo { get; }

        public TpFault Fault { get; set; }
    }
}

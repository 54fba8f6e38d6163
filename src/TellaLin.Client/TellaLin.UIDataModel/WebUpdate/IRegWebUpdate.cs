/*
 * Update-check settings: whether checks run, when the last one was, which channel to use and the
 * days between checks. NeedToCheckForUpdates is computed by implementations.
 */
using System;

namespace TellaLin.UIDataModel.WebUpdate
{
    public interface IRegWebUpdate
    {
        bool IsWebUpdateCheckActive { get; set; }

        DateTime LastWebUpdateCheck { get; set; }

        WebUpdateCheckEnum WebUpdateCheckEnum { get; set; }

        int TimeSpanInDaysBetweenCheck { get; set; }

        bool NeedToCheckForUpdates { get; }
    }
}

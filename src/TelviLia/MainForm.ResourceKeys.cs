/*
 * Part of MainForm that declares a nested private enum listing named keys, such as confirmation
 * questions, selling texts and update prompts.
 */
using TellaLin.CommonDialogs.Core;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Wpf.Common.UI.Events;

namespace TellaLin.TelviLia
{
    public partial class MainForm : TellaLinForm, IHandleMessage<UpdateEntriesEvent>, IHandleMessage<RefreshUserDropDownEvent>
    {
        /// <summary>
        /// Only MainForm's code can use this enum; its values run from 0 for DeleteEntryQuestion to
        /// 12 for AllGroups, so inserting a member shifts every later value.
        /// </summary>
        private enum Resources
        {
            DeleteEntryQuestion,
            DeleteEntriesQuestion,
            TellaLinSupport,
            TellaLinConsulting,
            TellaLinProSelling,
            TellaLinTenSelling,
            TellaLinOneSelling,
            CloseTellaLin,
            FileNotFound,
            CheckForUpdates,
            InstallReportViewer,
            NeedToRestartToActivate,
            AllGroups,
        }
    }
}

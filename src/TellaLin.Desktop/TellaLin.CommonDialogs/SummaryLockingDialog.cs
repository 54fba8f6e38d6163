/*
 * Lets a user lock timesheet data up to a chosen month, for one user or for a group. The
 * constructors load the users. OnLoad fills the month list and preselects the current lock. The Ok
 * and Unlock handlers write a lock date for every loaded user, then close with OK. A single user
 * gets the month list from the summary service. Several users get months derived from their time
 * entry range, and a preselection only when all of them share one lock date. DateTime.MinValue is
 * the value written to mean unlocked.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using TellaLin.Dao; 
using TellaLin.Dao.Users;
using TellaLin.Dao.TimeEntries; 
using TellaLin.Utils;
using static TellaLin.Business.Factory;
using TellaLin.CommonDialogs.Core;
using TellaLin.Enums.Users; 

namespace TellaLin.CommonDialogs
{
    public partial class SummaryLockingDialog : TellaLinForm
    {
        /// <summary>
        /// Set only by the constructors that take a connection, and read by every handler.
        /// </summary>
        private readonly IEnumerable<IUser> users;
        private IUser boundUser;
        /// <summary>
        /// Holds the current lock shown on load, and later the value that Ok writes.
        /// </summary>
        private DateTime? lockedUpTo;

        public SummaryLockingDialog() : base("WelvaTro")
        {
            InitializeComponent();
        }

        public SummaryLockingDialog(ITellaLinConnection connectionParam, Guid identityIdParam)
            : base(connectionParam, "WelvaTro")
        {
            users = new List<IUser> { UserService.LoadUser(Connection, identityIdParam) };
            InitializeComponent();
        }

        public SummaryLockingDialog(ITellaLinConnection connectionParam, IEnumerable<Guid> identityIdParam)
            : base(connectionParam, "WelvaTro")
        {
            var criteria = new UserSearchStub {UserFiltering = UserFiltering.IncludeFiltered, FilteredUserIds = identityIdParam.ToArray()};
            users = UserService.SearchUsers(Connection, criteria);

            InitializeComponent();
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // Without a connection nothing can be queried, and users is set only by the
            // constructors that take one.
            if (Connection == null) 
                return;

            // Exactly one user takes the per-user path; zero or several users take the group path.
            boundUser = users.Count() == 1 ? users.First() : null;

            if (boundUser != null)
            {
                lockBinding.DataSource = SummaryService.GetSummaryLocking(Connection, boundUser.Id, out lockedUpTo);
                // Makes the combo box re-read the list that just replaced the data source.
                lockBinding.ResetBindings(false);
                
                Text = Text + " - " + boundUser.SaveAsName;
            }
            else
            {
                // Builds the month list from the users' time entry range, stepping back one month
                // per item.
                var range = TimeEntryService.GetTimeEntryRange(Connection, users.Select(u => u.Id).ToList());
                var maxDate = range.Where(x => x.LogonTime != DateTime.MinValue).Max(x => x.LogonTime);
                var minDate = range.Where(x => x.LogoffTime != DateTime.MinValue).Min(x => x.LogoffTime);

                var dates = new List<DateTime>();
                for (var date = minDate; date >= maxDate; date = date.AddMonths(-1))
                {
                    dates.Add(date);
                }

                lockBinding.DataSource = dates;
                lockBinding.ResetBindings(false);

                lockedUpTo = null;
                // Keeps a lock date only while each user's date equals the one kept so far; the
                // first mismatch clears it and stops the loop, leaving no preselection.
                foreach (var loadedUser in users)
                {
                    DateTime? userLock;

                    SummaryService.GetSummaryLocking(Connection, loadedUser.Id, out userLock);

                    if (lockedUpTo.HasValue)
                    {
                        if (userLock != lockedUpTo)
                        {
                            lockedUpTo = null;
                            break; 
                        }
                    }

                    lockedUpTo = userLock; 
                }
            }

            if (lockedUpTo.HasValue)
            {
                // The lock is formatted with "Y", the same format the combo box displays, so the
                // exact text lookup finds its item; no match gives -1 and an empty selection.
                cboLockUpTo.SelectedIndex = cboLockUpTo.FindStringExact(lockedUpTo.Value.ToString("Y")); 
            }
            else
            {
                cboLockUpTo.SelectedIndex = -1;
            }
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // With no month chosen, Ok writes DateTime.MinValue, the same value the Unlock
                // button writes.
                if (cboLockUpTo.SelectedIndex == -1)
                {
                    lockedUpTo = DateTime.MinValue;
                }
                else
                {
                    // The cast holds because the items come from the bound list of DateTime
                    // values.
                    lockedUpTo = (DateTime)cboLockUpTo.SelectedItem;
                }
                foreach (var loadedUser in users)
                {
                    SummaryService.SetSummaryLocking(Connection, loadedUser.Id, lockedUpTo.Value);
                }
                
                DialogResult = DialogResult.OK;
                Close(); 
            }
            catch(Exception ex)
            {
                // On failure the dialog stays open and shows the exception.
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close(); 
        }

        private void OnUnlockTimeSheet(object sender, EventArgs e)
        {
            try
            {
                foreach (var loadedUser in users)
                {
                    SummaryService.SetSummaryLocking(Connection, loadedUser.Id, DateTime.MinValue);
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }
    }           
}

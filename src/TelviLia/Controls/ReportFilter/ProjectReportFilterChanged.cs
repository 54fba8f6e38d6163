/*
 * Message object carrying a read-only list of project ids.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TellaLin.TelviLia.Controls.ReportFilter {
    public class ProjectReportFilterChanged {
        #region Constructors
        public ProjectReportFilterChanged(IList<Guid> projectIds) {
            // ReadOnlyCollection wraps rather than copies, so later changes to the passed list
            // show through; null throws ArgumentNullException.
            ProjectIds = new ReadOnlyCollection<Guid>(projectIds);
        }
        #endregion

        #region Properties
        public ReadOnlyCollection<Guid> ProjectIds { get; private set; }
        #endregion
    }
}

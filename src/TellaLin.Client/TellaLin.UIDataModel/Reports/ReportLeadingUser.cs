/*
 * Wraps an IReportLeadingUser as a ReportEntity with its own custom-field list. It forwards
 * identity fields for a user and for a covered user.
 */
using System;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;

namespace TellaLin.UIDataModel.Reports
{
    [Serializable]
    public class ReportLeadingUser : ReportEntity, IReportLeadingUser
    {
        private readonly IReportLeadingUser user;

        public ReportLeadingUser(IReportLeadingUser user)
        {
            this.user = user;
        }

        public override Guid Id => user.Id;
        public Guid UserId => user.UserId;
        public string LogonName => user.LogonName;
        public string UserName => user.UserName;
        public string Email => user.Email;
        public UserRights Rights => user.Rights;
        
        public Guid CoveredUserId => user.CoveredUserId;
        public string CoveredLogonName => user.CoveredLogonName;
        public string CoveredUserName => user.CoveredUserName;
        public string CoveredEmail => user.CoveredEmail;
        /// <summary>
        /// Computed on each read from UserName and LogonName via UserStub rather than taken from
        /// the wrapped object; CoveredSaveAsName does the same with the covered names.
        /// </summary>
        public string SaveAsName => UserStub.GetSaveAsName(UserName, LogonName);
        public string CoveredSaveAsName => UserStub.GetSaveAsName(CoveredUserName, CoveredLogonName);
    }
}

/*
 * Builds client-side Reporting Services reports from time entries, for either one user or one
 * project. InitializeReport loads the entries, users, work models and projects and binds them to a
 * LocalReport made by CreateReport as three named data sources. ExportToExcel renders that report
 * to a file. SearchReports lists the reports from the uipReports configuration section that the
 * current principal holds a role for. The call order is CreateReport, then InitializeReport, then
 * ExportToExcel.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Threading;
using PrilaVia.Utils;
using Microsoft.Reporting.WinForms;
using TellaLin.Dao;
using TellaLin.Dao.Helper;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Reports;
using TellaLin.Dao.SearchCriterias;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Facade;
using TellaLin.Interfaces;
using TellaLin.Reports;
using TellaLin.Utils;

namespace TellaLin.Business.Client
{
	public class ReportService :ClientServiceBase, IReportService
	{
        /// <summary>
        /// Pairs a loaded user with that user's workday models, keyed by date, for the filter's
        /// logon to logoff range.
        /// </summary>
        private class UserData
        {
            public User User;
            public Dictionary<DateTime, Workday> Workmodels;
        }

		public LocalReport CreateReport()
		{
			LocalReport report = new LocalReport();
			// Registers the TpUtils assembly, at the version ReportHelper returns, as a trusted
			// code module so that report expressions may call it.
			report.AddTrustedCodeModuleInCurrentAppDomain("TpUtils, Version=" + ReportHelper.GetAssemblyVersion() + ", Culture=neutral, PublicKeyToken=6d1c15bd239054aa");
			return report;
		}

		public void InitializeReport(TellaLinConnection connection, ReportElement reportElement, LocalReport report, Guid userId, Guid projectId, 
            TimeEntryFilter filterCriteria)
        {
            using (ProfileRegion profile = new ProfileRegion("InitializeReport"))
            {
                List<Guid> projectIds = new List<Guid>();
                List<Guid> userIds = new List<Guid>();
                List<TimeEntry> timeEntries;

                // Each branch sets filterCriteria.Scope, which changes the caller's filter object.
                // A user report then gathers the distinct non-empty project ids of its entries; a
                // project report gathers the distinct non-empty user ids.
                switch (reportElement.Type)
                {
                    case ReportType.User :
                        userIds.Add(userId);

                        filterCriteria.Scope = new Dao.Scopes.TimeEntrySearch.UserTimeEntries(userId);
                        timeEntries = Factory.TimeEntryService.SearchTimeEntries(connection, userId, filterCriteria);
                        timeEntries.ForEach(delegate(TimeEntry te)
                                          {
                                              if (!TypeHelper.IsEmpty(te.ProjectId) && !projectIds.Contains(te.ProjectId)) 
                                                  projectIds.Add(te.ProjectId);
                                          });
                        break;

                    case ReportType.Project :
                        projectIds.Add(projectId);

                        filterCriteria.Scope = new Dao.Scopes.TimeEntrySearch.ProjectTimeEntries(projectId);
                        timeEntries = Factory.TimeEntryService.SearchTimeEntries(connection, userId, filterCriteria);
                        timeEntries.ForEach(delegate(TimeEntry te)
                                          {
                                              if (!TypeHelper.IsEmpty(te.UserId) && !userIds.Contains(te.UserId)) 
                                                  userIds.Add(te.UserId);
                                          });
                        break;

                    default:
                        // Any other report type throws before anything is loaded; this throw is
                        // also what lets the compiler treat timeEntries as assigned.
                        throw new ArgumentOutOfRangeException("reportElement");
                }

                Dictionary<Guid, UserData> userDatas = new Dictionary<Guid, UserData>();
                List<User> users = new List<User>();

                // Example: a project report whose entries belong to users A, A and B gives userIds
                // [A, B], so two users and two workday sets are loaded.
                foreach (Guid id in userIds)
                {
                    UserData ud = new UserData();
                    ud.User = Factory.UserService.LoadUser(connection, id);
                    // These models are later indexed by each entry's LogonDate, so they must
                    // contain every date on which an entry falls.
                    ud.Workmodels = Factory.WorkModelService.GetWorkDayModels(connection, id, filterCriteria.LogonTime, filterCriteria.LogoffTime);
                    userDatas.Add(id, ud);
                    users.Add(ud.User);
                }

                Dictionary<Guid, Project> projects = new Dictionary<Guid, Project>();

                foreach (Guid id in projectIds)
                {
                    projects.Add(id, Factory.ProjectService.LoadProject(connection, id));
                }

                List<ReportTimeEntry> reportTimeEntries = new List<ReportTimeEntry>();
                timeEntries.ForEach(delegate(TimeEntry entry)
                                        {
                                            // An entry whose user was not loaded, such as one with
                                            // an empty UserId, gets a null user and a null
                                            // workday. An entry whose project was not loaded gets
                                            // a null project.
                                            UserData ud = userDatas.ContainsKey(entry.UserId)
                                                              ? userDatas[entry.UserId]
                                                              : null;

                                            reportTimeEntries.Add(new ReportTimeEntry(entry,
                                                                                      ud == null ? null : ud.User,
                                                                                      projects.ContainsKey(entry.ProjectId)
                                                                                          ? projects[entry.ProjectId]
                                                                                          : null,
                                                                                      ud == null ? null : ud.Workmodels[entry.LogonDate]));
                                        });

                report.LoadReportDefinition(ReportsFactory.GetReport(reportElement));

                // Clearing first lets the same LocalReport be initialized again without keeping
                // the previous data sources.
                report.DataSources.Clear();

                // The names TimeEntries, Users and Projects must match the dataset names in the
                // loaded report definition.
                report.DataSources.Add(new ReportDataSource("TimeEntries", reportTimeEntries));
                report.DataSources.Add(new ReportDataSource("Users", users));
                report.DataSources.Add(new ReportDataSource("Projects", projects.Values));
            }
        }

		public void ExportToExcel(string excelFile, LocalReport report)
		{
			Warning[] warnings;
			string[] streamids;
			string mimeType;
			string encoding;
			string extension;

			// A null device info renders with default Excel settings; the returned MIME type,
			// encoding, extension, stream ids and warnings are not used.
			byte[] bytes = report.Render("Excel", null, out mimeType, out encoding, out extension, out streamids, out warnings);

			// FileMode.Create overwrites any existing file.
			using (FileStream excel = new FileStream(excelFile, FileMode.Create))
			{
				excel.Write(bytes, 0, bytes.Length);
				excel.Close();
            }
		}

		public string GetReportName(ReportElement reportElement)
		{
			return ReportsFactory.GetReportName(reportElement);
		}

		public List<ReportElement> SearchReports()
		{
			ReportsSection reportsSection = (ReportsSection)ConfigurationManager.GetSection("uipReports");
			List<ReportElement> reports = new List<ReportElement>();

			foreach (ReportElement report in reportsSection.Reports)
			{
				bool hasRight = false;

                // The |= operator does not short-circuit, so IsInRole is checked for every role. A
                // report with no roles is never listed.
                foreach (string role in report.RolesArray)
                {
                    hasRight |= Thread.CurrentPrincipal.IsInRole(role);
                }

                if (hasRight)
                    reports.Add(report);
			}
			return reports;
		}
	}
}

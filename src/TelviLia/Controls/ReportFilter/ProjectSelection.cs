/*
 * Lets the user limit a time-entry report to chosen projects and tasks. Initialize loads common
 * tasks and projects from the services, using the lifecycle picked in the combo box. BindData then
 * checks the list entries whose ids are already in the shared search DTO. Every change to the
 * checked projects rebuilds the task list and publishes the checked project ids. TakeData writes
 * the checked ids back into the same DTO, so Initialize must run before BindData or TakeData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.ProjectService;
using TellaLin.Dao.Core;
using TellaLin.Enums.Projects;
using TellaLin.Locale;
using TellaLin.MVVM.Controller;
using TellaLin.Utils;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Mappings;

namespace TellaLin.TelviLia.Controls.ReportFilter
{
    public partial class ProjectSelection : LocalizedControl
    {
        /// <summary>
        /// Search DTO passed to Initialize; BindData reads the stored project and task ids from it
        /// and TakeData overwrites them.
        /// </summary>
        private TimeEntrySearchDto filterFilter;
        private List<ProjectItem> projects;
        private List<TaskItem> commonTasks;
        /// <summary>
        /// Stays false until BindData has run, so OnSelectedValueChanged ignores list events raised
        /// while data is still being loaded.
        /// </summary>
        private bool dataBound;
        /// <summary>
        /// Held as a factory, so each read of ProjectService resolves a fresh delegate from the IoC
        /// kernel instead of caching one.
        /// </summary>
        private readonly Func<ProjectServiceDelegate> projectService;
        private readonly Func<CommonTaskServiceDelegate> commonTaskService;

        public ProjectSelection()
        {
            InitializeComponent();
            this.lstProjects.DataSource = this.projectBinding;
            this.lstProjects.DisplayMember = "SaveAsName";
            
            this.lstTasks.DataSource = this.taskBinding;
            this.lstTasks.DisplayMember = "Description";
            this.projectService = () => IoC.Kernel.Get<ProjectServiceDelegate>();
            this.commonTaskService = () => IoC.Kernel.Get<CommonTaskServiceDelegate>();

            // Order matters: Initialize maps index 0 to All, 1 to Active and any other index to
            // Finished.
            this.cboProjectState.Items.Add(StringHelper.Translate("{{de:Alle Projekte}{en:All projects}}"));
            this.cboProjectState.Items.Add(StringHelper.Translate("{{de:Aktive Projekte}{en:Active projects}}"));
            this.cboProjectState.Items.Add(StringHelper.Translate("{{de:Abgeschlossene Projekte}{en:Closed projects}}"));
            // This fires OnChangeProjectLifeCycle before any authentication is set, so that
            // handler's Initialize and BindData calls both return at their null checks.
            this.cboProjectState.SelectedIndex = 0;
        }

        private TpAuthentication Authentication { get; set; }

        public CommonTaskServiceDelegate CommonTaskService
        {
            get { return commonTaskService(); }
        }

        public ProjectServiceDelegate ProjectService
        {
            get { return projectService(); }
        }

        private bool IsProjectBasedReport { get; set; }

        public void Initialize(TimeEntrySearchDto timeEntryFilter, bool isProjectBasedReport, TpAuthentication authentication)
        {
            // Without authentication nothing is loaded, so projects and commonTasks keep their
            // previous values, null on first use.
            if (authentication == null)
                return;

            try
            {
                string serviceError;

                this.IsProjectBasedReport = isProjectBasedReport;
                this.filterFilter = timeEntryFilter;
                this.Authentication = authentication;
                
                this.controlState.Initialize(this);
                TpFault fault = null;
                // The fault from GetActiveCommonTasks is checked before the project call below
                // reuses the same variable for its own fault.
                CommonTaskService.Invoke(service => StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out serviceError, delegate()
                {
                    this.commonTasks = service.GetActiveCommonTasks(out fault, Authentication).Select(t => TaskDtoMapping.ToTaskItem(t)).OrderBy(t => t.Description).ToList();
                }));

                if (fault != null)
                    throw new FaultException(fault.Message);

                var state = cboProjectState.SelectedIndex == 0
                    ? ProjectLifeCycle.All : cboProjectState.SelectedIndex == 1
                        ? ProjectLifeCycle.Active : ProjectLifeCycle.Finished;

                var projectSearch = new ProjectSearchDto
                {
                    ProjectLifeCycle = state,
                    EnrichWithTasks = true
                };

                // Project-based reports search the reporting projects; otherwise only the projects
                // the user is authorized for are listed.
                if (isProjectBasedReport)
                {
                    ProjectService.Invoke(service => StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out serviceError, delegate()
                    {
                        this.projects = service.SearchReportingProjects(out fault, Authentication, projectSearch).ToProjectItemList();
                    }));
                }
                else
                {
                    ProjectService.Invoke(service => StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out serviceError, delegate()
                    {
                        this.projects = service.SearchAuthorizedProjects(out fault, Authentication, projectSearch).ToProjectItemList();
                    }));
                }

                if (fault != null)
                    throw new FaultException(fault.Message);

                this.projectBinding.DataSource = this.projects;
            }
            catch (Exception x)
            {
                // Service faults and other exceptions are shown to the user here instead of being
                // rethrown, so callers continue with whatever data was loaded.
                ApplicationHelper.ShowException(this, null, x);
            }
        }

        public void TakeData()
        {
            // With the checkbox cleared, an empty list is stored, whatever items are checked in
            // the list box.
            filterFilter.FilteredProjects = chkSelectProjects.Checked
                ? lstProjects.CheckedItems.OfType<ProjectItem>().Select(p => p.Id).ToList()
                : new List<Guid>();
            // If the checkbox is ticked but no project is checked, DEFAULT_PROJECT_ID is added so
            // the stored list is not empty.
            if (chkSelectProjects.Checked && !filterFilter.FilteredProjects.Any())
                filterFilter.FilteredProjects.Add(ProjectDefaults.DEFAULT_PROJECT_ID);

            filterFilter.FilteredTasks = chkSelectTasks.Checked
                ? lstTasks.CheckedItems.OfType<TaskItem>().Select(t => t.Id).ToList() : new List<Guid>();
            // In the same case for tasks, a newly generated Guid is added so the stored task list
            // is not empty.
            if (chkSelectTasks.Checked && !filterFilter.FilteredTasks.Any())
                filterFilter.FilteredTasks.Add(Guid.NewGuid());
        }

        public void BindData()
        {
            if (this.Authentication == null)
                return;

            // Rebinding resets the list, so the checks are restored below from the ids stored in
            // the DTO.
            this.projectBinding.DataSource = new FilteredProjectList(this.projects);

            // selected values
            this.lstProjects.ClearSelected();
            if (filterFilter.FilteredProjects != null)
                foreach (var selected in filterFilter.FilteredProjects)
                {
                    var index = this.lstProjects.Items.Cast<ProjectItem>().FindIndex(pi => pi.Id == selected);
                    if (index >= 0)
                        this.lstProjects.SetItemChecked(index, true);
                }
            // The checkbox is ticked even with nothing checked when the combo is on a specific
            // lifecycle. For example, index 1 (Active projects) with zero checked projects still
            // gives true.
            chkSelectProjects.Checked = this.lstProjects.CheckedItems.Count > 0 || this.cboProjectState.SelectedIndex > 0;
            // Set before the call below, which would otherwise return at once without building the
            // task list.
            this.dataBound = true;
            this.OnSelectedValueChanged(this, EventArgs.Empty);

            // selected values
            this.lstTasks.ClearSelected();
            if (filterFilter.FilteredTasks != null)
                foreach (var selected in filterFilter.FilteredTasks)
                {
                    // Task ids that are not in the rebuilt task list, for example tasks of a
                    // project that is no longer the only checked one, are skipped.
                    var index = this.lstTasks.Items.Cast<TaskItem>().FindIndex(ti => ti.Id == selected);
                    if (index >= 0)
                        this.lstTasks.SetItemChecked(index, true);
                }
            chkSelectTasks.Checked = this.lstTasks.CheckedItems.Count > 0;
        }

        public void SetProjectFilter()
        {
            this.chkSelectProjects.Checked = true;
        }

        public bool FilterProjects(object sender)
        {
            return this.chkSelectProjects.Checked;
        }

        public bool FilterTasks(object sender)
        {
            return this.chkSelectTasks.Checked;
        }

        private void OnFilterProjectsChanged(object sender, EventArgs e)
        {
            this.controlState.Refresh();
        }

        private void OnFilterTaskChanged(object sender, EventArgs e)
        {
            this.controlState.Refresh();
            // Rebuilds the task list when task filtering is switched on, so it matches the
            // projects that are checked now.
            if (this.chkSelectTasks.Checked)
                this.OnSelectedValueChanged(sender, e);
        }

        private void OnSelectedValueChanged(object sender, EventArgs e)
        {
            if (!this.dataBound)
                return;

            var selectedProjects = this.lstProjects.CheckedItems.OfType<ProjectItem>().ToList();
            List<TaskItem> taskItems;

            // Project tasks are offered only when exactly one project is checked. They follow the
            // common tasks, deleted ones are left out, and they are sorted by description. With
            // zero or several checked projects, only the common tasks appear.
            if (selectedProjects.Count == 1)
            {
                var project = selectedProjects[0];
                taskItems = this.commonTasks.Concat(project.Tasks.Where(t => t.IsDeleted == false).OrderBy(t => t.Description)).ToList();
            }
            else
            {
                taskItems = new List<TaskItem>(this.commonTasks);
            }

            // The checked task ids are saved before rebinding, because a new data source clears
            // the checks. They are restored below for tasks that are still listed.
            var selectedTasks = this.lstTasks.CheckedItems.Cast<TaskItem>().Select(t => t.Id).ToList();
            this.taskBinding.DataSource = new FilteredTaskList(taskItems);
            foreach (var selected in selectedTasks)
            {
                var index = this.lstTasks.Items.Cast<TaskItem>().FindIndex(ti => ti.Id == selected);
                if (index >= 0)
                    this.lstTasks.SetItemChecked(index, true);
            }

            var ids = this.lstProjects.CheckedItems.OfType<ProjectItem>().Select(p => p.Id).ToList();
            // Other listeners learn the checked project ids; an empty list is published when none
            // are checked.
            Kernel.Instance.EventAggregator.PublishMessage(new ProjectReportFilterChanged(ids));
        }

        private void OnFilterProjects(object sender, EventArgs e)
        {
            // The filter text is passed unchanged to the binding source, whose list type decides
            // how it matches.
            this.projectBinding.Filter = this.projectFilter.Text;
        }

        public void DontFilterProjects()
        {
            chkSelectProjects.Checked = false;
            chkSelectTasks.Checked = false;
        }
        
        public void FilterAtLeastOneProject()
        {
            // The first project is checked only when no project and no task is checked and the
            // list is not empty.
            if (lstProjects.CheckedItems.Count == 0 && lstProjects.Items.Count > 0 && lstTasks.CheckedItems.Count == 0)
                lstProjects.SetItemChecked(0, true);

            if (lstProjects.CheckedItems.Count > 0)
                chkSelectProjects.Checked = true;

            // The ids are published even if nothing could be checked, as with an empty project
            // list.
            var ids = this.lstProjects.CheckedItems.Cast<ProjectItem>().Select(p => p.Id).ToList();
            Kernel.Instance.EventAggregator.PublishMessage(new ProjectReportFilterChanged(ids));
        }

        private void OnFilterTasks(object sender, EventArgs e)
        {
            this.taskBinding.Filter = this.taskFilter.Text;
        }

        private void OnChangeProjectLifeCycle(object sender, EventArgs e)
        {
            // Reloads projects for the newly chosen lifecycle with the stored filter and
            // authentication, then restores the checks from the DTO.
            this.Initialize(filterFilter, IsProjectBasedReport, Authentication);
            this.BindData();
        }
    }
}

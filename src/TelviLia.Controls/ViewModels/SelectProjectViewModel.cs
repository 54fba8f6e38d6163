/*
 * A WPF view model for a dialog that picks a project at two levels: parent projects found by a
 * text search, then the projects found under the chosen parent. InitializePage reads a
 * NavigateToSelectProject, loads the project named by its SelectedProjectId, and chains the
 * parent-list and dependent-list loads as nested callbacks so each step sees the earlier result.
 * Edits to either search box publish UpdateProjectList or UpdateDependentProjectList after a short
 * delay, and the matching handler reloads that list. Changing the parent selection also triggers a
 * dependent reload. Both selections write into the shared Selection.Result, which the Ok and Use
 * commands read, and each of those commands is enabled only for an Open project.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Projects;
using TellaLin.MVVM.Commands;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using System;
using System.Linq;
using System.Windows.Input;
using TellaLin.MVVM.EventAggregation;
using PrilaVia.Utils.Logging;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace TellaLin.TelviLia.Controls.ViewModels
{
  public class
    SelectProjectViewModel :
      TpViewModelBase,
      IHandleMessage<UpdateProjectList>,
      IHandleMessage<UpdateDependentProjectList>
  {
    public SelectProjectViewModel()
    {
      // Projects starts as an empty collection so the Add in LoadInitialProject has a target,
      // while DependentProjects stays null until LoadDependentProjects first succeeds.
      Projects = new ObservableCollection<ProjectDto>();
    }

    public override void Initialize()
    {
      base.Initialize();

      // Commands are registered in Initialize, so they are null before it runs. The two
      // notifications make OkDialogCommand re-query CanExecute when either selection changes,
      // because Selection.Result follows those selections.
      UseDependentProjectCommand = RegisterCommand(ExecuteUseDependentProjectCommand, CanExecuteUseDependentProjectCommand);
      UseParentProjectCommand = RegisterCommand(ExecuteUseParentProjectCommand, CanExecuteUseParentProjectCommand);
      RemoveParentProjectSearchCommand = RegisterCommand(ExecuteRemoveParentProjectSearchCommand, CanExecuteRemoveParentProjectSearchCommand);
      AddPropertyChangedNotification(() => SelectedParentProject, OkDialogCommand);
      AddPropertyChangedNotification(() => SelectedProject, OkDialogCommand);
    }

    /// <summary>
    /// Shared navigation parameter. Its Result is overwritten by whichever selection setter ran
    /// last. The setters use it without a null check, so they rely on InitializePage having
    /// received a NavigateToSelectProject.
    /// </summary>
    NavigateToSelectProject Selection { get; set; }

    public override void InitializePage(Object extraData)
    {
      base.InitializePage(extraData);
      // Any other extraData type leaves Selection null and loads nothing.
      var navigateParameter = extraData as NavigateToSelectProject;
      if (navigateParameter != null)
      {
        Selection = navigateParameter;
        ReferenceDate = navigateParameter.ReferenceDate;
        LoadInitialProject(navigateParameter.SelectedProjectId);
      }
    }

    /// <summary>
    /// Loads the project with this id, then the parent list, then the dependents of the matching
    /// parent. On a fault, EvaluateFault receives a command that reruns this same load with the
    /// same id.
    /// </summary>
    private void LoadInitialProject(Guid selectProjectSelectedProjectId)
    {
      var service = IoC.Kernel.Get<ProjectServiceDelegate>();
      var authentication = TpClientServiceLocator.Authentication;
      IsLoading = true;
      service.Invoke(proxy =>
      {
        proxy.BeginLoadProject(authentication
                             , selectProjectSelectedProjectId
                             , async =>
                               {
                                 ProjectDto initialProject = null;
                                 TpFault fault = null;
                                 var success = SecuredWebCall(proxy
                                                            , () =>
                                                              {
                                                                initialProject = proxy.EndLoadProject(out fault, async);
                                                              });
                                 IsLoading = false;
                                 if (EvaluateFault(success
                                                 , fault
                                                 , new DynamicCommand(x => LoadInitialProject(selectProjectSelectedProjectId))
                                                 , authentication))
                                 {
                                   // SetPropertyValue sets the value without going through the
                                   // property setter, so no delayed UpdateProjectList fires.
                                   // LoadProjects then searches by the parent's name.
                                   SetPropertyValue(() => ParentProjectSearch, initialProject.ParentProjectName);
                                   LoadProjects(() =>
                                   {
                                     // Again this bypasses the setter, so Selection.Result is not
                                     // changed and no UpdateDependentProjectList message is sent.
                                     // The dependent load is instead called directly below.
                                     SetPropertyValue(() => SelectedParentProject, Projects.FirstOrDefault(p => p.Id == initialProject.ParentProjectId));
                                     // If no listed parent matches ParentProjectId, the initial
                                     // project itself is appended. SelectedParentProject then
                                     // stays null, so LoadDependentProjects returns at once and
                                     // the callback below never runs.
                                     if (SelectedParentProject == null)
                                     {
                                       Dispatch(() => Projects.Add(initialProject));
                                     }
                                     LoadDependentProjects(() =>
                                       {
                                         // This assignment uses the public setter, so a found
                                         // match also becomes Selection.Result. Otherwise the
                                         // project is appended to the list and nothing is
                                         // selected.
                                         SelectedProject = DependentProjects.FirstOrDefault(dp => dp.Id == initialProject.Id);
                                         if (SelectedProject == null)
                                         {
                                           Dispatch(() => DependentProjects.Add(initialProject));
                                         }
                                       });
                                   });
                                 }
                               }
                             , null
                             );
      }, ClientSetting.ReadTimeout, false);
    }

    public DateTime? ReferenceDate
    {
      get { return GetPropertyValue(() => ReferenceDate); }
      set { SetPropertyValue(() => ReferenceDate, value); }
    }

    public ObservableCollection<ProjectDto> Projects
    {
      get { return GetPropertyValue(() => Projects); }
      set { SetPropertyValue(() => Projects, value); }
    }

    public ObservableCollection<ProjectDto> DependentProjects
    {
      get { return GetPropertyValue(() => DependentProjects); }
      set { SetPropertyValue(() => DependentProjects, value); }
    }

    public ProjectDto SelectedParentProject
    {
      get { return GetPropertyValue(() => SelectedParentProject); }
      set
      {
        if (SetPropertyValue(() => SelectedParentProject, value))
        {
          // Picking a parent makes it the pending result and asks for the dependent list to be
          // reloaded under the new parent.
          Selection.Result = SelectedParentProject;

          EventAggregator.PublishMessage(new UpdateDependentProjectList());
        }
      }
    }

    public ProjectDto SelectedProject
    {
      get { return GetPropertyValue(() => SelectedProject); }
      set
      {
        if (SetPropertyValue(() => SelectedProject, value))
        {
          Selection.Result = SelectedProject;
        }
      }
    }

    public bool MoreResults
    {
      get { return GetPropertyValue(() => MoreResults); }
      set { SetPropertyValue(() => MoreResults, value); }
    }

    public String ParentProjectSearch
    {
      get { return GetPropertyValue(() => ParentProjectSearch); }
      set
      {
        if (SetPropertyValue(() => ParentProjectSearch, value))
        {
          // Debounce step: each edit schedules a check that publishes only if the property still
          // holds the value captured by that edit. For example, typing "a" and then "ab" quickly
          // skips the "a" check, since "a" != "ab", and only "ab" triggers a reload.
          ExecuteAsync(() =>
          {
            if (value == ParentProjectSearch)
            {
              EventAggregator.PublishMessage(new UpdateProjectList());
            }
          }, 300);
        }
      }
    }

    public String ProjectSearch
    {
      get { return GetPropertyValue(() => ProjectSearch); }
      set
      {
        if (SetPropertyValue(() => ProjectSearch, value))
        {
          // Same debounce as ParentProjectSearch, but it reloads only the dependent list.
          ExecuteAsync(() =>
          {
            if (value == ProjectSearch)
            {
              EventAggregator.PublishMessage(new UpdateDependentProjectList());
            }
          }, 300);
        }
      }
    }

    #region IHandleMessage<UpdateProjectList> Members

    public void Handle(UpdateProjectList message)
    {
      // Once DialogResult is set, reload messages that arrive late are ignored.
      if (DialogResult.HasValue)
      {
        return;
      }
      LoadProjects(() => { });
    }

    #endregion

    #region IHandleMessage<UpdateDependentProjectList> Members

    public void Handle(UpdateDependentProjectList message)
    {
      if (DialogResult.HasValue)
      {
        return;
      }
      LoadDependentProjects(() => { });
    }

    #endregion

    void LoadProjects(Action okAction)
    {
      var service = IoC.Kernel.Get<ProjectServiceDelegate>();
      // Parent search uses a Guid.Empty parent id, is paged to MaxPageSize, and includes Open,
      // Inactive and Archived projects.
      var searchProjects = new ProjectSearchDto
      {
        GenericSearch = ParentProjectSearch,
        UsePaging = true,
        ParentProjectId = Guid.Empty,
        PageSize = MaxPageSize,
        ProjectLifeCycle = ProjectLifeCycle.Open | ProjectLifeCycle.Inactive | ProjectLifeCycle.Archived
      };

      IsLoading = true;
      service.Invoke(proxy =>
      {
        var authentication = TpClientServiceLocator.Authentication;
        proxy.BeginSearchAuthorizedProjects(authentication, searchProjects, async =>
        {
          List<ProjectDto> foundProjects = null;
          TpFault fault = null;
          var success = SecuredWebCall(proxy, () =>
          {
            foundProjects = proxy.EndSearchAuthorizedProjects(out fault, async);
          });

          IsLoading = false;
          if (EvaluateFault(success, fault, new DynamicCommand(x => LoadProjects(okAction)), authentication))
          {
            // Projects not valid for ReferenceDate are dropped after paging, and the rest are
            // sorted by name. The list is replaced as a whole, so the earlier
            // SelectedParentProject object is no longer in it.
            Projects = foundProjects.Where(p => p.IsValidForReferenceDate(ReferenceDate)).OrderBy(p => p.ProjectName).ToObservableCollection();
            // The count is taken after filtering. For example, with a MaxPageSize of 50, a page of
            // 50 with 3 invalid for the date gives 47, so MoreResults is false.
            MoreResults = Projects.Count >= MaxPageSize;
            okAction();
          }
        }, null);
      }, ClientSetting.ReadTimeout, false);
    }

    void LoadDependentProjects(Action okAction)
    {
      // Without a parent there is nothing to search. In that case okAction is not called and
      // DependentProjects keeps its old contents.
      if (SelectedParentProject == null) return;
      var service = IoC.Kernel.Get<ProjectServiceDelegate>();
      // Unlike the parent search, this one is unpaged and sets no lifecycle filter, so inactive or
      // archived dependents can appear but cannot be confirmed.
      var searchProjects = new ProjectSearchDto
      {
        GenericSearch = ProjectSearch,
        UsePaging = false,
        ParentProjectId = SelectedParentProject.Id,
      };

      IsLoading = true;
      service.Invoke(proxy =>
      {
        var authentication = TpClientServiceLocator.Authentication;
        proxy.BeginSearchAuthorizedProjects(authentication, searchProjects, async =>
        {
          List<ProjectDto> foundProjects = null;
          TpFault fault = null;
          var success = SecuredWebCall(proxy, () =>
          {
            foundProjects = proxy.EndSearchAuthorizedProjects(out fault, async);
          });

          IsLoading = false;
          if (EvaluateFault(success, fault, new DynamicCommand(x => LoadDependentProjects(okAction)), authentication))
          {
            // Same date filter and name sort as the parent list, but no MoreResults update because
            // the search is unpaged.
            DependentProjects = foundProjects.Where(p => p.IsValidForReferenceDate(ReferenceDate)).OrderBy(p => p.ProjectName).ToObservableCollection();
            okAction();
          }
        }, null);
      }, ClientSetting.ReadTimeout, false);
    }


    #region UseParentProjectCommand

    public ICommand UseParentProjectCommand
    {
      get { return GetPropertyValue(() => UseParentProjectCommand); }
      set { SetPropertyValue(() => UseParentProjectCommand, value); }
    }

    public void CanExecuteUseParentProjectCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
    {
      // Uses the parent directly as the answer, but only when it is Open.
      eventArgs.CanExecute = SelectedParentProject != null && SelectedParentProject.ProjectLifeCycle == ProjectLifeCycle.Open;
    }

    public void ExecuteUseParentProjectCommand(object sender, ExecutedRoutedEventArgs eventArgs)
    {
      // Sets the parent as the result even if a dependent was selected later.
      Selection.Result = SelectedParentProject;
      DialogResult = true;
    }

    #endregion

    #region UseDependentProjectCommand

    public ICommand UseDependentProjectCommand
    {
      get { return GetPropertyValue(() => UseDependentProjectCommand); }
      set { SetPropertyValue(() => UseDependentProjectCommand, value); }
    }

    public void CanExecuteUseDependentProjectCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
    {
      eventArgs.CanExecute = SelectedProject != null && SelectedProject.ProjectLifeCycle == ProjectLifeCycle.Open;
    }

    public void ExecuteUseDependentProjectCommand(object sender, ExecutedRoutedEventArgs eventArgs)
    {
      // Setting DialogResult also stops any pending reload handlers from running.
      Selection.Result = SelectedProject;
      DialogResult = true;
    }

    #endregion

    #region Ok Command

    public override void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
    {
      // Reads Selection.Result rather than either selection, so the last-changed selection
      // decides. A null Selection disables Ok.
      eventArgs.CanExecute = Selection?.Result != null && Selection?.Result?.ProjectLifeCycle == ProjectLifeCycle.Open;
    }

    #endregion

    #region RemoveParentProjectSearchCommand

    public ICommand RemoveParentProjectSearchCommand
    {
      get { return GetPropertyValue(() => RemoveParentProjectSearchCommand); }
      set { SetPropertyValue(() => RemoveParentProjectSearchCommand, value); }
    }

    public void CanExecuteRemoveParentProjectSearchCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
    {
      eventArgs.CanExecute = true;
    }

    public void ExecuteRemoveParentProjectSearchCommand(object sender, ExecutedRoutedEventArgs eventArgs)
    {
      // Clearing goes through the setter, so the delayed parent reload runs with an empty search.
      ParentProjectSearch = string.Empty;
    }

    #endregion
  }
}

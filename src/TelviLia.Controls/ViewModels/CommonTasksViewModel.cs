using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using MoreLinq;
using TellaLin.ClientInterfaces.ExportService;
using TellaLin.ClientInterfaces.ImportService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Core;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.MVVM.Commands;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.TelviLia.Controls.Events;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class CommonTasksViewModel : TpViewModelBase
    {
        #region Fields

        private readonly Func<CommonTaskServiceDelegate> commonTaskService;
        private readonly Func<CustomFieldServiceDelegate> customFieldService;
        private List<Guid> existingTaskIds = new List<Guid>();

        #endregion

        #region Constructors and Destructors - The constructor is called when the ViewModel is created

        /// <summary>
        /// The <see cref="CommonTasksViewModel"/> constructor
        /// </summary>
        public CommonTasksViewModel()
            : this(null, null, null)
        {
        }

        protected Dictionary<Guid, ObservableCollection<CustomFieldContentDto>> CustomTaskFields { get; private set; } =
            new Dictionary<Guid, ObservableCollection<CustomFieldContentDto>>();
        protected ObservableCollection<CustomFieldDto> CustomTaskFieldsDefinition { get; private set; } =
            new ObservableCollection<CustomFieldDto>();

        /// <summary>
        /// The <see cref="CommonTasksViewModel"/> constructor
        /// </summary>
        /// <param name="commonTaskServiceFunc">common task service instance func constructor</param>
        /// <param name="customFieldServiceFunc">custom field service instance func constructor</param>
        /// <param name="taskExportImportService">task export import service</param>
        public CommonTasksViewModel(Func<CommonTaskServiceDelegate> commonTaskServiceFunc,
                                    Func<CustomFieldServiceDelegate> customFieldServiceFunc, 
                                    ITaskExportImportService taskExportImportService)
            : base( null, null, null)
        {
            // When no factories are given, the service is resolved from the kernel on every
            // property access, not once at construction.
            commonTaskService = commonTaskServiceFunc ?? (() => IoC.Kernel.Get<CommonTaskServiceDelegate>());
            customFieldService = customFieldServiceFunc ?? (() => IoC.Kernel.Get<CustomFieldServiceDelegate>());
            TaskExportImportService = taskExportImportService ?? IoC.Kernel.Get<ITaskExportImportService>();
        }

        /// <summary>
        /// Task Export / Import service instance
        /// </summary>
        public ITaskExportImportService TaskExportImportService { get; set; }

        /// <summary>
        /// Common task service instance
        /// </summary>
        public CommonTaskServiceDelegate CommonTaskService => commonTaskService.Invoke();

        /// <summary>
        /// Custom field service instance
        /// </summary>
        public CustomFieldServiceDelegate CustomFieldService => customFieldService.Invoke();

        #endregion

        #region Methods

        /// <summary>
        /// Called to Initialize the ViewModel
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // initialize common tasks commands
            AddTaskCommand = this.RegisterCommand(ExecuteAddTaskCommand, CanExecuteAddTaskCommand);
            EditTaskCommand = this.RegisterCommand(ExecuteEditTaskCommand, CanExecuteEditTaskCommand);
            RemoveTaskCommand = this.RegisterCommand(ExecuteRemoveTaskCommand, CanExecuteRemoveTaskCommand);
            ImportCommonTasksCommand = this.RegisterCommand(ExecuteImportCommonTasksCommand, CanExecuteImportCommonTasksCommand);
            ExportCommonTasksCommand = this.RegisterCommand(ExecuteExportCommonTasksCommand, CanExecuteExportCommonTasksCommand);
            // SelectedTasks is created here, not in the constructor, so the Remove CanExecute
            // check relies on Initialize having run first.
            SelectedTasks = new ObservableCollection<TaskDto>();

            // Add property dependencies to Task property, so Command can "get in" actual state
            AddPropertyChangedNotification(() => SelectedTasks, EditTaskCommand, RemoveTaskCommand);
        }

        /// <summary>
        /// Called after the page is navigated to, used to pass in extra data
        /// </summary>
        /// <param name="extraData">Extra data object</param>
        public override void InitializePage(object extraData)
        {
            if (extraData is NavigateToEditCommonTasks navigate)
            {
                Authentication = navigate.Authentication;

                InitializeViewModel();
            }
        }

        /// <summary>
        /// Method for reinicialization ViewModel
        /// </summary>
        private void InitializeViewModel()
        {
            // Without access permission nothing is loaded and Tasks stays unset.
            if (CanAccessTasks)
            {
                UpdateCommonTasks(
                    () =>
                        {
                            // Custom fields are loaded only after the tasks, because the request
                            // is built from the loaded task ids.
                            LoadCustomTaskFields(() => { });
                        });
            }
        }

        /// <summary>
        /// Update tasks from CommonTasks
        /// </summary>
        private void UpdateCommonTasks(Action onOkAction)
        {
            //Set IsLoading
            IsLoading = true;
            CommonTaskService.Invoke(service =>
                                         {
                                             //BeginGetActiveCommonTasks
                                             service.BeginGetActiveCommonTasks(Authentication, @async =>
                                                 {
                                                     List<TaskDto> tasks = null;
                                                     TpFault fault = null;

                                                     //Safely call Secured Service Method
                                                     var success = SecuredWebCall(service, () => tasks = service.EndGetActiveCommonTasks(out fault, @async));
                                                     IsLoading = false;
                                                     // On a fault, the retry reloads the whole view
                                                     // model. Tasks is replaced only on success, and a
                                                     // null list becomes an empty collection.
                                                     if (EvaluateFault(success, fault, new DynamicCommand(obj => InitializeViewModel()), Authentication))
                                                     {
                                                         Tasks = tasks?.ToObservableCollection() ?? new ObservableCollection<TaskDto>();
                                                         // Freshly loaded tasks match the server, so there is
                                                         // nothing to save.
                                                         TasksChanged = false;

                                                         onOkAction?.Invoke();
                                                     }
                                                 }, null);
                                         }, ClientSetting.NoneCultureSpecific);
        }

        #endregion

        #region Properties of ViewModel - Use SetPropertyValue to raise Changed

        /// <summary>
        /// Holds the common tasks
        /// </summary>
        public ObservableCollection<TaskDto> Tasks
        {
            get { return GetPropertyValue(() => Tasks); }
            set { SetPropertyValue(() => Tasks, value); }
        }

        private bool TasksChanged { get; set; }

        /// <summary>
        /// Holds the selected tasks
        /// </summary>
        public ObservableCollection<TaskDto> SelectedTasks
        {
            get { return GetPropertyValue(() => SelectedTasks); }
            set { SetPropertyValue(() => SelectedTasks, value); }
        }

        #endregion

        #region Commands of ViewModel - Use SetPropertyValue to raise Changed

        /// <summary>
        /// Add task command
        /// </summary>
        public ICommand AddTaskCommand
        {
            get { return GetPropertyValue(() => AddTaskCommand); }
            set { SetPropertyValue(() => AddTaskCommand, value); }
        }

        #region Task Commands

        /// <summary>
        /// Called to Check if the Command can execute
        /// </summary>
        /// <param name="sender">The owner of the verb</param>
        /// <param name="eventArgs">RoutedEvents that arrive at command bindings have this signature. (same as RelayEventHandler)</param>
        public void CanExecuteAddTaskCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = CanManageTasks;
        }

        /// <summary>
        /// Called to execute the command
        /// </summary>
        /// <param name="sender">The owner of the verb</param>
        /// <param name="eventArgs">RoutedEvents that arrive at command bindings have this signature (same as RelayEventHandler)</param>
        public void ExecuteAddTaskCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            if (!CanManageTasks) return;

            // A new task starts with cost factor 1 and Normal usage. It is added to the list only
            // when the dialog is confirmed.
            var navigate = new NavigateToEditTask(Authentication, new TaskDto { TaskDescription = string.Empty, CostFactor = 1, Usage = TimeEntryType.Normal }, true, new ObservableCollection<CustomFieldContentDto>(), CustomTaskFieldsDefinition);
            EventAggregator.PublishMessage(navigate);

            // PublishMessage is expected to return only after the dialog closes, because
            // DialogResult is read straight afterwards.
            if (navigate.DialogResult)
            {
                Tasks.Add(navigate.Task);
                TasksChanged = true;

                // Any earlier entry is removed before adding, since Dictionary.Add throws on a
                // duplicate key.
                CustomTaskFields.Remove(navigate.Task.Id);
                CustomTaskFields.Add(navigate.Task.Id, navigate.CustomFieldContent);
            }
        }

        /// <summary>
        /// Edit command for tasks
        /// </summary>
        public ICommand EditTaskCommand
        {
            get { return GetPropertyValue(() => EditTaskCommand); }
            set { SetPropertyValue(() => EditTaskCommand, value); }
        }

        /// <summary>
        /// Called to Check if the Command can execute
        /// </summary>
        /// <param name="sender">The owner of the verb</param>
        /// <param name="eventArgs">RoutedEvents that arrive at command bindings have this signature. (same as RelayEventHandler)</param>
        public void CanExecuteEditTaskCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = SelectedTasks?.Count == 1;
        }

        /// <summary>
        /// Called to execute the command
        /// </summary>
        /// <param name="sender">The owner of the verb</param>
        /// <param name="eventArgs">RoutedEvents that arrive at command bindings have this signature (same as RelayEventHandler)</param>
        public void ExecuteEditTaskCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // The command's CanExecute only requires exactly one selection. Permission is checked
            // again here because the command can still be invoked directly.
            if (!CanManageTasks || !SelectedTasks.Any()) return;

            var selectedCustomTask = SelectedTasks.First();
            if (!CustomTaskFields.TryGetValue(selectedCustomTask.Id, out var customFieldContent))
            {
                customFieldContent = new ObservableCollection<CustomFieldContentDto>();
            }

            // The id check decides whether the dialog treats the task as new; anything added since
            // the last load counts as new.
            var navigate = new NavigateToEditTask(Authentication, selectedCustomTask, !existingTaskIds.Contains(selectedCustomTask.Id), customFieldContent, CustomTaskFieldsDefinition);
            EventAggregator.PublishMessage(navigate);

            if (navigate.DialogResult)
            {
                // The edited task takes the original's position in the list. The custom field
                // entry stays keyed by the original id.
                var index = Tasks.IndexOf(selectedCustomTask);
                Tasks.RemoveAt(index);
                Tasks.Insert(index, navigate.Task);
                TasksChanged = true;

                CustomTaskFields.Remove(selectedCustomTask.Id);
                CustomTaskFields.Add(selectedCustomTask.Id, navigate.CustomFieldContent);
            }
        }

        /// <summary>
        /// Remove command for tasks
        /// </summary>
        public ICommand RemoveTaskCommand
        {
            get { return GetPropertyValue(() => RemoveTaskCommand); }
            set { SetPropertyValue(() => RemoveTaskCommand, value); }
        }

        /// <summary>
        /// Called to Check if the Command can execute
        /// </summary>
        /// <param name="sender">The owner of the verb</param>
        /// <param name="eventArgs">RoutedEvents that arrive at command bindings have this signature. (same as RelayEventHandler)</param>
        public void CanExecuteRemoveTaskCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = SelectedTasks.Any();
        }

        /// <summary>
        /// Called to execute the command
        /// </summary>
        /// <param name="sender">The owner of the verb</param>
        /// <param name="eventArgs">RoutedEvents that arrive at command bindings have this signature (same as RelayEventHandler)</param>
        public void ExecuteRemoveTaskCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            if (!CanManageTasks || !SelectedTasks.Any()) return;

            // Removal builds a new collection rather than removing items in place, so
            // SelectedTasks can safely be enumerated while the list changes. Custom field content
            // for removed tasks stays in CustomTaskFields.
            Tasks = Tasks.Except(SelectedTasks).ToObservableCollection();
            TasksChanged = true;
        }
        #endregion

        #region Import Commands

        /// <summary>
        /// Import command for common tasks
        /// </summary>
        public ICommand ImportCommonTasksCommand
        {
            get { return GetPropertyValue(() => ImportCommonTasksCommand); }
            set { SetPropertyValue(() => ImportCommonTasksCommand, value); }
        }

        /// <summary>
        /// Called to Check if the Command can execute
        /// </summary>
        /// <param name="sender">The owner of the verb</param>
        /// <param name="eventArgs">RoutedEvents that arrive at command bindings have this signature. (same as RelayEventHandler)</param>
        public void CanExecuteImportCommonTasksCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = CanImportTasks;
        }

        /// <summary>
        /// Called to execute the command
        /// </summary>
        /// <param name="sender">The owner of the verb</param>
        /// <param name="eventArgs">RoutedEvents that arrive at command bindings have this signature (same as RelayEventHandler)</param>
        public void ExecuteImportCommonTasksCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            try
            {
                var openFile = new OpenFileDialogEvent(ProjectTasksView.CommonTaskFileName, ".csv",
                    "Comma separated file (.csv)|*.csv");
                openFile = EventAggregator.PublishMessage(openFile);
                // Result is nullable; a cancelled or dismissed dialog counts as no selection.
                if (openFile.Result ?? false)
                {
                    // Read all lines
                    var data = FileHelper.ReadAllLinesUninterrupted(openFile.FileName, System.Text.Encoding.Default);

                    // Import Tasks from CSV
                    var tasks = TaskExportImportService.ImportData(data);

                    // if something has been imported then save it
                    if (tasks.Any())
                    {
                        // Save Common Tasks
                        SaveCommonTasks(() =>
                            CommonTaskService.Invoke(service =>
                                                         {
                                                             // Set IsLoading
                                                             IsLoading = true;
                                                             // Authentication is captured once, so the completion
                                                             // callback's fault handling uses the same
                                                             // credentials that were sent, even if the property
                                                             // changes meanwhile.
                                                             var auth = Authentication;
                                                             // The import starts only after pending edits are
                                                             // saved, because SaveCommonTasks calls back only on
                                                             // success or when nothing changed. Unsaved local
                                                             // changes are therefore not lost when the import
                                                             // result replaces Tasks.
                                                             service.BeginImportTasks(auth, tasks.ToList(), @async =>
                                                                 {
                                                                     TpFault fault = null;
                                                                     var importTasks = new List<TaskDto>();
                                                                     //Safely call Secured Service Method
                                                                     var success = SecuredWebCall(service, () => importTasks = service.EndImportTasks(out fault, @async));

                                                                     //Set IsLoading
                                                                     IsLoading = false;
                                                                     // On a fault, ImportCommonTasksCommand is handed
                                                                     // over as the retry action, so a retry runs the
                                                                     // whole import again, file dialog included.
                                                                     if (EvaluateFault(success, fault, ImportCommonTasksCommand, auth))
                                                                         this.Dispatch(() =>
                                                                             {
                                                                                 // Imported tasks replace the list on the UI thread.
                                                                                 // The server's answer becomes the new saved state,
                                                                                 // so TasksChanged is cleared.
                                                                                 Tasks = importTasks.ToObservableCollection();
                                                                                 TasksChanged = false;
                                                                             });
                                                                 }, null);
                                                         }, ClientSetting.NoneCultureSpecific));
                    }
                }
            }
            catch (HeaderNotValidException exception)
            {
                TechLogService.LogException(GetType(), exception);
                Error = exception.Message;
            }
            catch (NoImportDataFoundException exception)
            {
                TechLogService.LogException(GetType(), exception);
                Error = exception.Message;
            }
            catch (Exception exception)
            {
                TechLogService.LogException(GetType(), exception);
                Error = exception.Message;
            }
        }

        /// <summary>
        /// Export command for common tasks
        /// </summary>
        public ICommand ExportCommonTasksCommand
        {
            get { return GetPropertyValue(() => ExportCommonTasksCommand); }
            set { SetPropertyValue(() => ExportCommonTasksCommand, value); }
        }

        /// <summary>
        /// Called to Check if the Command can execute
        /// </summary>
        /// <param name="sender">The owner of the verb</param>
        /// <param name="eventArgs">RoutedEvents that arrive at command bindings have this signature. (same as RelayEventHandler)</param>
        public void CanExecuteExportCommonTasksCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = CanExportTasks;
        }

        /// <summary>
        /// Called to execute the command
        /// </summary>
        /// <param name="sender">The owner of the verb</param>
        /// <param name="eventArgs">RoutedEvents that arrive at command bindings have this signature (same as RelayEventHandler)</param>
        public void ExecuteExportCommonTasksCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            try
            {
                var openFile = new SaveFileDialogEvent(ProjectTasksView.CommonTaskFileName, ".csv",
                    "Comma separated file (.csv)|*.csv" +
                    "|Hyper Text Markup Language file (*.html, *.htm)|*.html;*.htm" +
                    "|Text documents (.txt)|*.txt");
                openFile = EventAggregator.PublishMessage(openFile);
                if (openFile.Result ?? false)
                {
                    // Every TaskColumn value is exported, in the order the enum declares them.
                    var columns = Enum.GetValues(typeof(TaskColumn)).Cast<TaskColumn>().ToList();
                    var data = TaskExportImportService.CreateClipboardData(columns, Tasks, ViewingSystem.Date, ClipboardCommand.Copy);
                    System.IO.MemoryStream stream = null;
                    // FilterIndex is 1-based and follows the order of the filter string: 1 is CSV,
                    // 2 is HTML, 3 is text. Any other value leaves the stream null and nothing is
                    // written.
                    if (openFile.FilterIndex == 1) stream = data.GetData(DataFormats.CommaSeparatedValue) as System.IO.MemoryStream;
                    if (openFile.FilterIndex == 2) stream = data.GetData(DataFormats.Html) as System.IO.MemoryStream;
                    if (openFile.FilterIndex == 3) stream = data.GetData(DataFormats.Text) as System.IO.MemoryStream;

                    if (stream != null)
                    {
                        // The stream is rewound first, since the data object may hand it back
                        // positioned at its end.
                        stream.Seek(0, System.IO.SeekOrigin.Begin);
                        string dataString = new System.IO.StreamReader(stream).ReadToEnd();

                        // The HTML clipboard format has a header before the markup. Everything
                        // before the first "<html>" is cut off so the file starts with the
                        // document itself. If the tag is missing, IndexOf returns -1 and Substring
                        // throws, and the catch below reports it.
                        if (openFile.FilterIndex == 2) dataString = dataString.Substring(dataString.IndexOf("<html>", StringComparison.InvariantCultureIgnoreCase));

                        System.IO.File.WriteAllText(openFile.FileName, dataString, System.Text.Encoding.Default);
                    }
                }
            }
            catch (Exception exception)
            {
                TechLogService.LogException(GetType(), exception);
                Error = exception.Message;
            }
        }
        #endregion

        #endregion

        #region Permitions - ViewModel Permittion providers

        /// <summary>
        /// Permittion property to check "CanAccess" Permittion
        /// </summary>
        public Boolean CanAccessTasks => Authentication?.Permissions.Contains("commonTasks@access") ?? false;

        /// <summary>
        /// Permittion property to check "Manage" Permittion
        /// </summary>
        public Boolean CanManageTasks => Authentication?.Permissions.Contains("commonTasks@manage") ?? false;

        /// <summary>
        /// Permittion property to check "Export" Permittion
        /// </summary>
        public Boolean CanExportTasks => Authentication?.Permissions.Contains("commonTasks@export") ?? false;

        /// <summary>
        /// Permittion property to check "Import" Permittion
        /// </summary>
        public Boolean CanImportTasks => Authentication?.Permissions.Contains("commonTasks@import") ?? false;

        #endregion

        #region Save changes

        /// <summary>
        /// Called to execute the command
        /// </summary>
        /// <param name="sender">The owner of the verb</param>
        /// <param name="eventArgs">RoutedEvents that arrive at command bindings have this signature (same as RelayEventHandler)</param>
        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            if (CanManageTasks)
            {
                // Custom fields are saved only after the tasks were saved successfully or were
                // unchanged. A failed task save skips the field save.
                SaveCommonTasks(() =>
                    {
                        SaveCustomTaskFields(() => { });
                    });
            }
            // The base handler runs right away, without waiting for the asynchronous saves above
            // to finish.
            base.ExecuteOkDialogCommand(sender, eventArgs);
        }

        /// <summary>
        /// Save changes
        /// </summary>
        /// <param name="afterAction">invokes this action after successful save</param>
        private void SaveCommonTasks(Action afterAction)
        {
            // When nothing changed, the server call is skipped and the follow-up action still
            // runs.
            if (TasksChanged)
            {
                IsLoading = true;
                CommonTaskService.Invoke(service =>
                {
                    service.BeginSaveCommonTasks(Authentication, Tasks.ToList(), @async =>
                    {
                        TpFault fault = null;

                        //Safely call Secured Service Method
                        var success = SecuredWebCall(service, () => fault = service.EndSaveCommonTasks(@async));

                        //Set IsLoading
                        IsLoading = false;

                        // A fault offers a reload as the retry, which throws away local unsaved
                        // edits.
                        if (EvaluateFault(success, fault, new DynamicCommand(obj => InitializeViewModel()), Authentication))
                        {
                            TasksChanged = false;

                            afterAction?.Invoke();
                        }
                    }, null);
                }, ClientSetting.NoneCultureSpecific);
            }
            else
            {
                afterAction?.Invoke();
            }
        }
        private void SaveCustomTaskFields(Action onOkAction)
        {
            var _waitEvent = new ManualResetEvent(false);
            IsLoading = true;
            var tasksToSave = Tasks.ToList();
            ThreadPool.QueueUserWorkItem(_ =>
            {
            foreach (var task in tasksToSave)
            {
                // The event is reset before each task's call, so a signal left over from the
                // previous task cannot release this wait early.
                _waitEvent.Reset();
                if (!CustomTaskFields.TryGetValue(task.Id, out var customFieldContent))
                {
                    customFieldContent = new ObservableCollection<CustomFieldContentDto>();
                }
                CustomFieldService.Invoke(s =>
                {
                    //BeginSave
                    s.BeginSaveCustomFields(Authentication, SourceData.TaskDescription, task.Id, customFieldContent.ToList(), async =>
                    {
                        TpFault fault = null;

                        var res = SecuredWebCall(s, () => fault = s.EndSaveCustomFields(async));
                        // IsLoading is cleared in every callback, so it can read false while later
                        // tasks in the loop are still saving. It is set false again after the loop
                        // ends.
                        IsLoading = false;
                        //Evaluate fault
                        EvaluateFault(res, fault, OkDialogCommand, Authentication);
                        _waitEvent.Set();
                    }, null);
                }, ClientSetting.NoneCultureSpecific);
                // Waits at most five seconds per task for the save callback. The event is set
                // whenever the callback completes, so only a slow save lets the loop go on to the
                // next task after the timeout. The wait runs on a pool thread, not the UI thread.
                _waitEvent.WaitOne(5000);
            }
            IsLoading = false;
            this.Dispatch(() => onOkAction());
            });
        }

        // Load custom field data for existing tasks
        private void LoadCustomTaskFields(Action onOkAction)
        {
            // Ids captured here mark tasks that came from the server. The edit dialog treats any
            // id not in this list as new.
            existingTaskIds = Tasks.Select(t => t.Id).ToList();
            if (existingTaskIds.Count == 0)
            {
                // The report call always gets at least one id. With no tasks loaded, a fresh
                // random Guid stands in, so the call still returns the field definitions while no
                // content matches a real task.
                existingTaskIds.Add(Guid.NewGuid());
            }
            IsLoading = true;
            CustomFieldService.Invoke(s =>
            {
                s.BeginReportCustomFields(Authentication, SourceData.TaskDescription, existingTaskIds, async =>
                {
                    TpFault fault = null;
                    List<CustomFieldContentDto> customFieldContent = null;
                    List<CustomFieldDto> customFields = null;
                    var result = SecuredWebCall(s, () => fault = s.EndReportCustomFields(out customFieldContent, out customFields, async));
                    IsLoading = false;
                    if (EvaluateFault(result, fault, null, Authentication))
                    {
                        // When either list comes back null, the previous dictionaries are kept and
                        // onOkAction is not run.
                        if (customFieldContent != null && customFields != null)
                        {
                            // Field content is grouped by ParentId, which is the task id, so each
                            // task maps to its own collection. Tasks with no stored content get no
                            // entry and fall back to an empty collection on edit and save.
                            CustomTaskFields = customFieldContent
                                .GroupBy(fc => fc.ParentId).ToDictionary(fc => fc.Key, fc => fc.ToObservableCollection());
                            CustomTaskFieldsDefinition = customFields.ToObservableCollection();
                            onOkAction?.Invoke();
                        }
                    }
                }, null);
            }, ClientSetting.NoneCultureSpecific);
        }
        #endregion
    }
}

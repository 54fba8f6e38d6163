/*
 * Carries a TaskDto with its TpAuthentication, an IsNew flag and two ObservableCollections of
 * custom field definitions and contents, all get-only. The collections are the caller's instances,
 * so items a receiver adds or removes show up in the caller's collections and raise their change
 * notifications.
 */
using System.Collections.ObjectModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;

namespace TellaLin.TelviLia.Controls.NavigationEvents;

public class NavigateToEditTask {
    public NavigateToEditTask(TpAuthentication authentication, TaskDto taskToEdit, bool isNew, ObservableCollection<CustomFieldContentDto> customFieldContent, ObservableCollection<CustomFieldDto> customFields) {
        Authentication = authentication;
        Task = taskToEdit;
        IsNew = isNew;
        CustomFieldContent = customFieldContent;
        CustomFields = customFields;
    }

    public ObservableCollection<CustomFieldDto> CustomFields { get; }
    public ObservableCollection<CustomFieldContentDto> CustomFieldContent { get; }
    public TpAuthentication Authentication { get; }
    public bool DialogResult { get; set; }
    public TaskDto Task { get; }
    public bool IsNew { get; }
}

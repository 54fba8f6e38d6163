using System;
using System.Windows;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Projects;

namespace TellaLin.Wpf.Common.UI.Events
{
    /// <summary>Pushes the text of the focused input into its binding source before a command reads the view model.</summary>
    public class TpForceBindingUpdateEvent
    {
    }

    /// <summary>
    /// Opens the page asking for the password; <see cref="Action"/> gets the authentication and
    /// true once signed in, null when cancelled.
    /// </summary>
    public class EnterPasswordEvent
    {
        public EnterPasswordEvent(TpAuthentication authentication, bool isAutomaticLogon, Action<TpAuthentication, bool?> action)
        {
            Authentication = authentication;
            IsAutomaticLogon = isAutomaticLogon;
            Action = action;
        }

        public TpAuthentication Authentication { get; private set; }

        /// <summary>True when the stored password is used without asking.</summary>
        public bool IsAutomaticLogon { get; private set; }

        public Action<TpAuthentication, bool?> Action { get; private set; }
    }

    /// <summary>Asks the views to reload the time entries they show.</summary>
    public class UpdateEntriesEvent
    {
    }

    /// <summary>Shows a message box; the handler puts the user's answer into <see cref="MessageBoxResult"/>.</summary>
    public class MessageBoxEvent
    {
        public MessageBoxEvent(string message, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            Message = message;
            Caption = caption;
            Button = button;
            Image = image;
        }

        public string Message { get; private set; }

        public string Caption { get; private set; }

        public MessageBoxButton Button { get; private set; }

        public MessageBoxImage Image { get; private set; }

        public MessageBoxResult MessageBoxResult { get; set; }
    }

    /// <summary>Asks the window showing the current dialog to close.</summary>
    public class CloseWindowEvent
    {
    }

    /// <summary>Asks the frame of the open window to show its previous page again.</summary>
    public class GoBackPageNavigationRequest
    {
        /// <param name="extraData">Data for the page shown again; the frame's back navigation hands it none.</param>
        public GoBackPageNavigationRequest(object extraData)
        {
            ExtraData = extraData;
        }

        public object ExtraData { get; private set; }
    }

    /// <summary>Tells that the signed-in user changed; null when nobody is signed in.</summary>
    public class PermissionsChangedEvent
    {
        public PermissionsChangedEvent(TpAuthentication authentication)
        {
            Authentication = authentication;
        }

        public TpAuthentication Authentication { get; private set; }
    }

    /// <summary>Tells that the client now talks to another database or server.</summary>
    public class ConnectionChangedEvent
    {
    }

    /// <summary>Sets which life cycle states the project lists show; a bit set of <see cref="ProjectLifeCycle"/>.</summary>
    public class ShowProjectsEvent
    {
        public ProjectLifeCycle ShowProjectLifeCycle { get; set; }
    }

    /// <summary>Deleted projects are shown (true) or hidden in the project lists.</summary>
    public class ShowDeletedProjectsEvent
    {
        public ShowDeletedProjectsEvent(bool showDeleted)
        {
            ShowDeleted = showDeleted;
        }

        public bool ShowDeleted { get; }
    }

    /// <summary>Asks to reload the documents of the record <see cref="ParentId"/> of kind <see cref="RelatedTo"/>.</summary>
    public class UpdateDocumentsUploadDownloadEvent
    {
        public UpdateDocumentsUploadDownloadEvent(TpAuthentication authentication, SourceData relatedTo, Guid parentId)
        {
            Authentication = authentication;
            RelatedTo = relatedTo;
            ParentId = parentId;
        }

        public TpAuthentication Authentication { get; private set; }

        public SourceData RelatedTo { get; private set; }

        public Guid ParentId { get; private set; }
    }

    /// <summary>Asks the user for a file to open; the handler sets <see cref="Result"/> and <see cref="FileName"/>.</summary>
    public class OpenFileDialogEvent
    {
        public OpenFileDialogEvent(string fileName, string defaultExt, string filter)
        {
            FileName = fileName;
            DefaultExt = defaultExt;
            Filter = filter;
        }

        public string FileName { get; set; }

        public string DefaultExt { get; private set; }

        public string Filter { get; private set; }

        public bool? Result { get; set; }
    }

    /// <summary>Opens the documents of the record <see cref="ParentId"/> of kind <see cref="RelatedTo"/>.</summary>
    public class NavigateToDocumentsUploadDownload
    {
        public NavigateToDocumentsUploadDownload(TpAuthentication authentication, SourceData relatedTo, Guid parentId)
        {
            Authentication = authentication;
            RelatedTo = relatedTo;
            ParentId = parentId;
        }

        public TpAuthentication Authentication { get; private set; }

        public SourceData RelatedTo { get; private set; }

        public Guid ParentId { get; private set; }
    }

    /// <summary>Asks the main window to reload its list of users.</summary>
    public class RefreshUserDropDownEvent
    {
    }
}

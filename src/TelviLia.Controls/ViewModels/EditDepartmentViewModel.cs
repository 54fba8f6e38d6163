using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using TellaLin.Enums.Groups;
using TellaLin.Wpf.Common.UI.Controls;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    #region Class Docu
    /// <summary>
    /// The view model for editing a department.
    /// </summary>
    #endregion
    public class EditDepartmentViewModel : EditUserGroupViewModel
    {
        #region Constructors
        //****************************************************************************
        /// <summary>
        /// Creates a new instance of a <see cref="EditDepartmentViewModel"/>.
        /// </summary>
        //****************************************************************************
        public EditDepartmentViewModel()
            : base(GroupType.Department)
        { }
        #endregion

        #region Protected Methods

        //******************************************************************************
        /// <summary>
        /// Overridden: Edit an existing userGroup (department    ).
        /// </summary>
        /// <param name="userGroupId">
        /// The ID of the department to edit.
        /// </param>
        /// <param name="afterAction">
        /// The action to execute after the <see cref="UserGroup"/> (department) has been loaded.
        /// </param>
        //******************************************************************************
        protected override void EditExistingUserGroup(Guid userGroupId, Action afterAction)
        {
            // The titles are set inside the callback, after the base class has loaded the
            // department, so anything the base sets during loading is overwritten with the edit
            // title before the caller's action runs.
            Action action = delegate
            {
                Title = Resources.DepartmentView.EditDepartmentTitle;
                WindowTitle = Resources.DepartmentView.EditDepartmentTitle;

                // The caller's action runs last, so it sees the edit titles already in place.
                afterAction();
            };

            base.EditExistingUserGroup(userGroupId, action);
        }

        //******************************************************************************
        /// <summary>
        /// Overridden: Create a new userGroup (department     ).
        /// </summary>
        /// <param name="afterAction">
        /// The action to execute after to <see cref="UserGroup"/> (department) has been created.
        /// </param>
        //******************************************************************************
        protected override void CreateNewUserGroup(Action afterAction)
        {
            // As with editing, the titles are set only once the base class has created the new
            // department, and before the caller's action runs.
            Action action = delegate
            {
                Title = Resources.DepartmentView.CreateTitle;
                WindowTitle = Resources.DepartmentView.CreateTitle;

                afterAction();
            };

            base.CreateNewUserGroup(action);
        }

        //******************************************************************************
        /// <summary>
        /// Overridden: Executes the <see cref="DeleteGroupCommand"/> for the userGroup (department).
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="eventArgs">The event arguments of this event.</param>
        //******************************************************************************
        public override void ExecuteDeleteGroupCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // The message box shows Yes, No and Cancel; any answer other than Yes, including
            // closing the box, aborts the delete and the base command is never run.
            string question = string.Format(Resources.DepartmentView.DeleteDepartmentQuestion, UserGroup.GroupName);
            if (EventAggregator.PublishMessage(new MessageBoxEvent(question, CoreStrings.SecurityQuestion, MessageBoxButton.YesNoCancel, MessageBoxImage.Question)).MessageBoxResult != MessageBoxResult.Yes)
            {
                return;
            }

            base.ExecuteDeleteGroupCommand(sender, eventArgs);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Overridden.
        /// Returns which fields have missing or invalid content and what kind of error the field has.
        /// </summary>
        /// <returns>
        /// An dictionary of fields and related error contents.
        /// </returns>
        //****************************************************************************
        public override Dictionary<string, string> ValidateViewModel()
        {
            // The base result is extended, not replaced, so its errors stay in the returned
            // dictionary.
            Dictionary<string, string> invalidFields = base.ValidateViewModel();

            if (string.IsNullOrWhiteSpace(GroupName))
            {
                // Dictionary.Add throws if the key already exists, so this assumes the base
                // validation never reports "GroupName" itself. A name of only whitespace counts as
                // missing.
                invalidFields.Add("GroupName", string.Format(CoreStrings.MandatoryField, Resources.DepartmentView.DepartmentName));
            }

            if (CurrentGroupLeader == null)
            {
                // The key must match the property name "CurrentGroupLeader"; the same rule
                // applies, Add throws if the base already reported this key.
                invalidFields.Add("CurrentGroupLeader", string.Format(CoreStrings.MandatoryField,Resources.DepartmentView.DepartmentLeader));
            }

            return invalidFields;
        }

        #endregion
    }
}

/*
 * Lists each authorized user logon with its first and last entry dates, and lets the user edit,
 * add or delete profiles. OnLoad rebuilds the list from UserService and loads the logged-on user
 * into logonUser, which the icon choice and the delete checks read. Edit and add call OnLoad again
 * to refresh the list when their dialog returns OK, and delete refreshes it after it finishes.
 * Neither delete path removes the profile passed as the current user id or the logged-on user.
 */
namespace TellaLin.TelviLia.Menu.Profile
{
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;
  using TellaLin.Dao.Users;
  using TellaLin.CommonDialogs;
  using PrilaVia.Windows;
  using TellaLin.Flow.AddUserProfile;
  using TellaLin.CommonDialogs.Core;
  using TellaLin.Dao;
  using TellaLin.Utils;
  using static TellaLin.Business.Factory;
  using TellaLin.Enums.Core;

  /// <summary>
  /// Dialog to manage the saved user profiles.
  /// </summary>
  public partial class ChangeProfileDialog : TellaLinForm
  {
    private enum Resources
    {
      DeleteProfilPhysical,
      DeleteProfilesPhysical,
    }

    readonly Guid currentUserId;

    /// <summary>
    /// Used only to pass on to UserProfileDialog when a profile is edited.
    /// </summary>
    readonly DateTime currentDate;

    /// <summary>
    /// Set by OnLoad and compared with each profile, both to choose its icon and to block deletion
    /// of the logged-on user.
    /// </summary>
    IUser logonUser;

    public ChangeProfileDialog()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The parameterless constructor leaves Connection and both readonly fields at their defaults;
    /// only this one supplies what OnLoad and the delete checks read.
    /// </summary>
    public ChangeProfileDialog(ITellaLinConnection connectionParameter, Guid currentIdentityIdParameter, DateTime currentDateParameter)
    {
      this.Connection = connectionParameter;
      this.currentUserId = currentIdentityIdParameter;
      this.currentDate = currentDateParameter;

      InitializeComponent();
      this.controlState.Initialize(this);
    }

    void OnOk(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.OK;
      Close();
    }

    void OnCancel(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      Close();
    }

    private void OnLoad(object sender, EventArgs e)
    {
      if (DesignMode)
        return;

      // Must come before the loop, which compares each logon with logonUser.Id.
      logonUser = UserService.LoadUser(Connection, this.currentUserId);

      List<IUserLogonView> userLogons = UserService.GetAllAuthorizedUserLogons(Connection);
      // Clearing first lets OnLoad be reused as a refresh without duplicating rows.
      lstProfiles.Items.Clear();
      foreach (IUserLogonView userLogon in userLogons)
      {
        ListViewItem listViewItem = lstProfiles.Items.Add(userLogon.SaveAsName);
        // Missing dates show as three dashes, and present ones use the current culture's short
        // date format.
        listViewItem.SubItems.Add(userLogon.FirstEntry.HasValue ? userLogon.FirstEntry.Value.ToShortDateString() : "---");
        listViewItem.SubItems.Add(userLogon.LastEntry.HasValue ? userLogon.LastEntry.Value.ToShortDateString() : "---");

        // The Tag keeps the view so that UserLogon and UserLogons can read it back from the
        // selection.
        listViewItem.Tag = userLogon;
        if (userLogon.Id == this.currentUserId)
          listViewItem.Selected = true;

        // Image index 1 marks the logged-on user and index 0 every other profile.
        listViewItem.ImageIndex = userLogon.Id == logonUser.Id ? 1 : 0;
      }
    }

    void OnModifyProfile(object sender, EventArgs e)
    {
      try
      {
        IUserLogonView userLogon = this.UserLogon;
        using (UserProfileDialog userDialog = new UserProfileDialog(Connection, userLogon.Id, currentDate))
        {
          // The list is rebuilt only when the edit dialog returns OK.
          if (userDialog.ShowDialog(this) == DialogResult.OK)
            OnLoad(sender, e);
        }
      }
      catch (Exception ex)
      {
        ApplicationHelper.ShowException(this, null, ex);
      }
    }

    /// <summary>
    /// Returns the first selected item's view only, or null when nothing is selected or that Tag is
    /// not an IUserLogonView.
    /// </summary>
    private IUserLogonView UserLogon
    {
      get
      {
        ListView.SelectedListViewItemCollection items = lstProfiles.SelectedItems;
        if (items.Count == 0)
          return null;

        IUserLogonView userLogon = items[0].Tag as IUserLogonView;
        return userLogon;
      }
    }

    /// <summary>
    /// Collects every selected item's Tag. A Tag that is not an IUserLogonView adds a null entry,
    /// which both delete paths skip.
    /// </summary>
    private List<IUserLogonView> UserLogons
    {
      get
      {
        List<IUserLogonView> userLogons = new List<IUserLogonView>(lstProfiles.SelectedItems.Count);
        foreach (ListViewItem item in lstProfiles.SelectedItems)
          userLogons.Add(item.Tag as IUserLogonView);
        return userLogons;
      }
    }

    void OnAddUserProfile(object sender, EventArgs e)
    {
      try
      {
        AssistentDialog dialog = new AssistentDialog();
        dialog.Tag = this.Connection;
        // The assistant receives the connection through its Tag, plus the string registered under
        // AddUserProfile.
        dialog.StartAssistent(new AddUserProfileControl(), this.Reader.GetRegisteredString(this, "AddUserProfile"));
        if (dialog.ShowDialog(this) == DialogResult.OK)
          this.OnLoad(sender, e);
      }
      catch (Exception ex)
      {
        ApplicationHelper.ShowException(this, null, ex);
      }
    }

    void OnDeleteProfil(object sender, EventArgs e)
    {
      try
      {
        List<IUserLogonView> userLogons = this.UserLogons;

        if (userLogons.Count == 0) // nothing selected
          return;

        if (userLogons.Count == 1) // only one item selected
        {
          IUserLogonView userLogon = this.UserLogon;
          this.DeleteSingleUserProfile(userLogon);          
        }
        else // multiple item selection - special confirmation message
        {
          this.DeleteMultipleUserProfiles(userLogons);
        }
      }
      catch (Exception ex)
      {
        ApplicationHelper.ShowException(this, null, ex);
      }

      // Reached after a delete, a declined confirmation or a caught exception. An empty selection
      // returns earlier and skips this refresh.
      this.OnLoad(sender, e);
    }

    private void DeleteSingleUserProfile(IUserLogonView profile)
    {
      // Does nothing, without any message, for null, the current user id or the logged-on user.
      // Otherwise it asks with the profile's name before a full delete. The question and the
      // delete read UserLogon again, which is the same profile because exactly one item is
      // selected here.
      if (profile != null && profile.Id != this.currentUserId && profile.Id != logonUser.Id)
        if (ApplicationHelper.ShowQuestion(this, this.Reader, Resources.DeleteProfilPhysical, this.UserLogon.SaveAsName) == DialogResult.Yes)
          UserService.DeleteUser(Connection, this.UserLogon.Id, DeleteMode.FullDelete);
    }

    private void DeleteMultipleUserProfiles(List<IUserLogonView> userLogons)
    {
      // One confirmation covers the whole batch. Each deletion has its own catch, so a failure is
      // shown and the loop goes on with the next profile, while protected profiles are skipped
      // silently.
      if (ApplicationHelper.ShowQuestion(this, this.Reader, Resources.DeleteProfilesPhysical) == DialogResult.Yes)
      {
        foreach (IUserLogonView userLogon in userLogons)
        {
          try
          {
            if (userLogon != null && userLogon.Id != this.currentUserId && userLogon.Id != logonUser.Id)
              UserService.DeleteUser(Connection, userLogon.Id, DeleteMode.FullDelete);
          }
          catch (Exception ex)
          {
            ApplicationHelper.ShowException(this, null, ex);
          }
        }
      }
    }

    /// <summary>
    /// Determines whether the selected profile may be deleted.
    /// </summary>
    /// <param name="sender"></param>
    public bool IsAllowedToDelete(object sender)
    {
      IUserLogonView userLogon = this.UserLogon;
      // Applies the same rule as the delete methods, but only to the first selected profile.
      return userLogon != null && userLogon.Id != this.currentUserId && userLogon.Id != logonUser.Id;
    }

    void OnSelectionChanged(object sender, EventArgs e)
    {
      controlState.Refresh();
    }
  }
}

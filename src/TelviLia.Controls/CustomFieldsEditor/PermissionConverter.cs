/*
 * Turns a permission key into a localized management label for display through WPF binding, and
 * turns such a label back into one fixed permission key. Convert tests the key against six
 * permission sets in a fixed order. ConvertBack compares the label with the same six resource
 * strings.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

using TellaLin.Enums.Core;
using TellaLin.TelviLia.Controls.Resources;

namespace TellaLin.TelviLia.Controls.CustomFieldsEditor
{
    public class PermissionConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value gives an empty label rather than an exception.
            if (value == null)
            {
                return string.Empty;
            }

            var permission = value.ToString();

            // Sets are checked in the order view, edit, full, human resource, privacy officer,
            // admin. A key found in more than one set gets the label of the first set that holds
            // it.
            if (Permissions.ImportantViewRights.Contains(permission))
            {
                return UserProfileView.Management_View;
            }

            if (Permissions.ImportantEditRights.Contains(permission))
            {
                return UserProfileView.Management_Edit;
            }

            if (Permissions.ImportantFullRights.Contains(permission))
            {
                return UserProfileView.Management_Full;
            }

            if (Permissions.ImportantHumanResourceRights.Contains(permission))
            {
                return UserProfileView.Management_HumanResource;
            }

            if (Permissions.ImportantPrivacyOfficeRights.Contains(permission))
            {
                return UserProfileView.Management_PrivacyOfficer;
            }

            if (Permissions.ImportantAdminRights.Contains(permission))
            {
                return UserProfileView.Management_Admin;
            }

            // Any key in none of the sets shows as an empty label, so display never fails on an
            // unknown key.
            return string.Empty;
        }

        /// <summary>
        /// Each label maps back to one fixed key, so converting back returns that key, not
        /// necessarily the key Convert started from.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var permission = value.ToString();

            if (permission == UserProfileView.Management_Admin)
            {
                return "core@administrate";
            }

            if (permission == UserProfileView.Management_PrivacyOfficer)
            {
                return "dsgvo@report";
            }

            if (permission == UserProfileView.Management_HumanResource)
            {
                return "userSensitive@access";
            }

            if (permission == UserProfileView.Management_Full)
            {
                return "projects@manage";
            }

            if (permission == UserProfileView.Management_Edit)
            {
                return "timeEntries@manage";
            }

            if (permission == UserProfileView.Management_View)
            {
                return "timeEntries@restrictedEdit";
            }

            // A label that matches none of the six, including the empty label Convert gives for
            // unknown keys, becomes the core@logon key.
            return "core@logon";
        }
        #endregion IValueConverter Members
    }
}

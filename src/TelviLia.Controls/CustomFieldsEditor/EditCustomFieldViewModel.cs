/*
 * Backs a dialog that edits one custom field definition. InitializePage takes a
 * NavigateToEditCustomField message, and BindData copies its CustomFieldDto into bindable
 * properties. The stored string default is parsed into whichever typed Default* property matches
 * the field type. On OK the command publishes a binding-update event, then validates, and TakeData
 * writes the edits back into that same DTO and sets the message's DialogResult. Initialize must
 * run before InitializePage, because BindData looks items up in the FieldTypes and Permissions
 * lists that Initialize builds.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using PrilaVia.Utils;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Enums;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Users;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Controls;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Extensions.Entities;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.TelviLia.Controls.CustomFieldsEditor
{
    public class EditCustomFieldViewModel : TpViewModelBase
    {
        /// <summary>
        /// One converter instance serves both to build the permission choices and to normalize
        /// stored permissions in BindData.
        /// </summary>
        private readonly PermissionConverter permissionConverter = new PermissionConverter();

        /// <summary>
        /// Stays null until InitializePage receives a NavigateToEditCustomField.
        /// ExecuteOkDialogCommand and TakeData dereference it, so OK only works after the page was
        /// initialized with such a message.
        /// </summary>
        private NavigateToEditCustomField EditMessage { get; set; }

        /// <summary>
        /// Nothing is injected through the constructor; all state comes from Initialize and
        /// InitializePage.
        /// </summary>
        public EditCustomFieldViewModel()
            : base(null, null, null) { }

        public override void Initialize()
        {
            base.Initialize();

            // Each entry pairs the localized label with the string form of ConvertBack applied to
            // that label. BindData matches stored permissions against this Value, and TakeData
            // writes the Value back. The first entry (View) is the fallback when nothing matches.
            Permissions = new ObservableCollection<Resource<string>>
            {
                new Resource<string>(UserRightsRes.View, permissionConverter.ConvertBack(UserRightsRes.View, null, null, CurrentUiCulture)?.ToString()),
                new Resource<string>(UserRightsRes.Edit, permissionConverter.ConvertBack(UserRightsRes.Edit, null, null, CurrentUiCulture)?.ToString()),
                new Resource<string>(UserRightsRes.Full, permissionConverter.ConvertBack(UserRightsRes.Full, null, null, CurrentUiCulture)?.ToString()),
                new Resource<string>(UserRightsRes.HumanResource, permissionConverter.ConvertBack(UserRightsRes.HumanResource, null, null, CurrentUiCulture)?.ToString()),
                new Resource<string>(UserRightsRes.PrivacyOfficer, permissionConverter.ConvertBack(UserRightsRes.PrivacyOfficer, null, null, CurrentUiCulture)?.ToString()),
                new Resource<string>(UserRightsRes.Admin, permissionConverter.ConvertBack(UserRightsRes.Admin, null, null, CurrentUiCulture)?.ToString()),
            };

            // The order matters: the first entry (Text) is both the initial selection and
            // BindData's fallback for an unlisted type.
            FieldTypes = new ObservableCollection<Resource<CustomFieldType>>
            {
                new Resource<CustomFieldType>(CustomFieldsView.FieldType_Text, CustomFieldType.Text),
                new Resource<CustomFieldType>(CustomFieldsView.FieldType_Multiline, CustomFieldType.Multiline),
                new Resource<CustomFieldType>(CustomFieldsView.FieldType_Integer, CustomFieldType.Integer),
                new Resource<CustomFieldType>(CustomFieldsView.FieldType_Decimal, CustomFieldType.Decimal),
                new Resource<CustomFieldType>(CustomFieldsView.FieldType_SingleSelection, CustomFieldType.SingleSelection),
                new Resource<CustomFieldType>(CustomFieldsView.FieldType_MultiSelection, CustomFieldType.MultiSelection),
                new Resource<CustomFieldType>(CustomFieldsView.FieldType_Date, CustomFieldType.Date),
                new Resource<CustomFieldType>(CustomFieldsView.FieldType_Time, CustomFieldType.Time),
                new Resource<CustomFieldType>(CustomFieldsView.FieldType_DateTime, CustomFieldType.DateTime),
                new Resource<CustomFieldType>(CustomFieldsView.FieldType_TimeSpan, CustomFieldType.TimeSpan),
                new Resource<CustomFieldType>(CustomFieldsView.FieldType_Boolean, CustomFieldType.Boolean),
            };

            SelectedFieldType = FieldTypes.First();

            // Starts empty so that UpdateMultiSelection has a collection to work on; the
            // MultiSelection branch of BindData replaces it.
            DefaultMultiSelection = new ObservableCollection<SelectedResource<string>>();
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            var navigateMessage = extraData as NavigateToEditCustomField;
            if (navigateMessage != null)
            {
                BindData(navigateMessage.CustomField);
                EditMessage = navigateMessage;
            }
        }

        /// <summary>
        /// Subscribed by BindData to each SelectionValues item's OnSelectionChanged event, so that
        /// checking or unchecking an item adds it to or removes it from the current
        /// DefaultMultiSelection.
        /// </summary>
        public void UpdateMultiSelection(SelectedResource<string> resource)
        {
            var coll = DefaultMultiSelection;

            if (resource.IsSelected)
            {
                // Add does not check for an existing entry. TakeData keeps only items still
                // IsSelected and applies Distinct to their Values, so a repeated entry does not
                // produce a repeated key.
                coll.Add(resource);
            }
            else
            {
                // Removing an item that is not in the collection just returns false and leaves the
                // collection unchanged.
                coll.Remove(resource);
            }
        }

        #region Property Group

        public string Group
        {
            get { return GetPropertyValue(() => Group); }
            set { SetPropertyValue(() => Group, value); }
        }

        #endregion

        #region Property Name

        public string Name
        {
            get { return GetPropertyValue(() => Name); }
            set { SetPropertyValue(() => Name, value); }
        }

        #endregion

        #region Property PropertyName

        public string PropertyName
        {
            get { return GetPropertyValue(() => PropertyName); }
            set { SetPropertyValue(() => PropertyName, value); }
        }

        #endregion

        #region Property SelectedFieldType

        public Resource<CustomFieldType> SelectedFieldType
        {
            get { return GetPropertyValue(() => SelectedFieldType); }
            set { SetPropertyValue(() => SelectedFieldType, value); }
        }

        #endregion

        #region Property DefaultTextValue

        /// <summary>
        /// Default* properties: only the one matching SelectedFieldType is filled by BindData and
        /// read by TakeData; the others keep whatever they held.
        /// </summary>
        public string DefaultTextValue
        {
            get { return GetPropertyValue(() => DefaultTextValue); }
            set { SetPropertyValue(() => DefaultTextValue, value); }
        }

        #endregion

        #region Property DefaultIntegerValue

        public int? DefaultIntegerValue
        {
            get { return GetPropertyValue(() => DefaultIntegerValue); }
            set { SetPropertyValue(() => DefaultIntegerValue, value); }
        }

        #endregion

        #region Property DefaultDecimalValue

        public double? DefaultDecimalValue
        {
            get { return GetPropertyValue(() => DefaultDecimalValue); }
            set { SetPropertyValue(() => DefaultDecimalValue, value); }
        }

        #endregion

        #region Property DefaultBooleanValue

        public bool? DefaultBooleanValue
        {
            get { return GetPropertyValue(() => DefaultBooleanValue); }
            set { SetPropertyValue(() => DefaultBooleanValue, value); }
        }

        #endregion

        #region Property DefaultSingleSelection

        public Resource<string> DefaultSingleSelection
        {
            get { return GetPropertyValue(() => DefaultSingleSelection); }
            set { SetPropertyValue(() => DefaultSingleSelection, value); }
        }

        #endregion

        #region Property DefaultMultiSelection

        public ObservableCollection<SelectedResource<string>> DefaultMultiSelection
        {
            get { return GetPropertyValue(() => DefaultMultiSelection); }
            set { SetPropertyValue(() => DefaultMultiSelection, value); }
        }

        #endregion

        #region Property DefaultDateTime

        /// <summary>
        /// Shared by the Date, Time and DateTime types; TakeData formats it differently for each.
        /// </summary>
        public DateTime? DefaultDateTime
        {
            get { return GetPropertyValue(() => DefaultDateTime); }
            set { SetPropertyValue(() => DefaultDateTime, value); }
        }

        #endregion

        #region Property DefaultTimeSpan

        /// <summary>
        /// Held as a plain number, parsed from and written to the DTO in invariant culture.
        /// </summary>
        public double? DefaultTimeSpan
        {
            get { return GetPropertyValue(() => DefaultTimeSpan); }
            set { SetPropertyValue(() => DefaultTimeSpan, value); }
        }

        #endregion

        #region Property IsDeleted

        /// <summary>
        /// Read from the DTO by BindData; TakeData does not copy it back.
        /// </summary>
        public bool IsDeleted
        {
            get { return GetPropertyValue(() => IsDeleted); }
            set { SetPropertyValue(() => IsDeleted, value); }
        }

        #endregion

        #region Property Unit

        public string Unit
        {
            get { return GetPropertyValue(() => Unit); }
            set { SetPropertyValue(() => Unit, value); }
        }

        #endregion

        #region Property Values

        /// <summary>
        /// The choice list for SingleSelection. BindData puts a blank entry at index 0 so that "no
        /// default" can be picked, and TakeData drops entries with an empty Value when rebuilding
        /// ListValues.
        /// </summary>
        public ObservableCollection<Resource<string>> Values
        {
            get { return GetPropertyValue(() => Values); }
            set { SetPropertyValue(() => Values, value); }
        }

        #endregion

        #region Property SelectionValues

        /// <summary>
        /// The choice list for MultiSelection. Each item is wired to UpdateMultiSelection, and the
        /// list gets no blank entry.
        /// </summary>
        public ObservableCollection<SelectedResource<string>> SelectionValues
        {
            get { return GetPropertyValue(() => SelectionValues); }
            set { SetPropertyValue(() => SelectionValues, value); }
        }

        #endregion

        #region Property AccessPermission

        /// <summary>
        /// AccessPermission and ManagePermission always hold items from Permissions; TakeData
        /// stores their Value.
        /// </summary>
        public Resource<string> AccessPermission
        {
            get { return GetPropertyValue(() => AccessPermission); }
            set { SetPropertyValue(() => AccessPermission, value); }
        }

        #endregion

        #region Property ManagePermission

        public Resource<string> ManagePermission
        {
            get { return GetPropertyValue(() => ManagePermission); }
            set { SetPropertyValue(() => ManagePermission, value); }
        }

        #endregion

        #region Property Permissions

        public ObservableCollection<Resource<string>> Permissions
        {
            get { return GetPropertyValue(() => Permissions); }
            set { SetPropertyValue(() => Permissions, value); }
        }

        #endregion

        #region Property FieldTypes

        public ObservableCollection<Resource<CustomFieldType>> FieldTypes
        {
            get { return GetPropertyValue(() => FieldTypes); }
            set { SetPropertyValue(() => FieldTypes, value); }
        }

        #endregion

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Published before validation, so any handler that pushes pending control input into
            // the bound properties runs before they are read.
            EventAggregator.PublishMessage<TpForceBindingUpdateEvent>(new TpForceBindingUpdateEvent());

            var validationErrors = ValidateViewModel();
            // Only the first error message is shown, the dialog stays open, and the DTO is left
            // untouched.
            if (validationErrors.Any())
            {
                Error = validationErrors.First().Value;
                return;
            }

            // The DTO is updated before DialogResult is set, so a caller that sees true also sees
            // the new values.
            TakeData();

            EditMessage.DialogResult = true;

            base.ExecuteOkDialogCommand(sender, eventArgs);
        }

        /// <summary>
        /// Adds field-specific errors, keyed by property name, to the base result; an empty
        /// dictionary means the data can be saved.
        /// </summary>
        public override Dictionary<string, string> ValidateViewModel()
        {
            var validationResult = base.ValidateViewModel();

            if (string.IsNullOrWhiteSpace(Group))
            {
                validationResult.Add("Group", string.Format(CoreStrings.MandatoryField, CustomFieldsView.Group));
            }
            if (string.IsNullOrWhiteSpace(Name))
            {
                validationResult.Add("Name", string.Format(CoreStrings.MandatoryField, CustomFieldsView.FieldName));
            }
            if (string.IsNullOrWhiteSpace(PropertyName))
            {
                validationResult.Add("PropertyName", string.Format(CoreStrings.MandatoryField, CustomFieldsView.PropertyName));
            }
            else
            {
                // The first character must not be a digit, and only ASCII letters, digits, $ and _
                // are allowed. For example, "_total1" and "$x" pass, while "1st" and "my-field"
                // fail.
                var regex = new Regex("^(?![0-9])[a-zA-Z0-9$_]+$", RegexOptions.Singleline);
                if (!regex.IsMatch(PropertyName))
                {
                    validationResult.Add("PropertyName", CustomFieldsView.InvalidPropertyName);
                }
            }
            // Duplicate keys are rejected here because TakeData's ToDictionary would throw on
            // them. For example, two entries with Value "r" produce InvalidKey.
            if (SelectedFieldType.Value == CustomFieldType.SingleSelection)
            {
                if (Values.GroupBy(v => v.Value).Any(v => v.Count() > 1))
                {
                    validationResult.Add("Values", CustomFieldsView.InvalidKey);
                }
            }
            if (SelectedFieldType.Value == CustomFieldType.MultiSelection)
            {
                if (SelectionValues.GroupBy(v => v.Value).Any(v => v.Count() > 1))
                {
                    validationResult.Add("SelectionValues", CustomFieldsView.InvalidKey);
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Copies the DTO into the view model. The selection lists are built first because the
        /// SingleSelection and MultiSelection defaults are resolved against them.
        /// </summary>
        private void BindData(CustomFieldDto customField)
        {
            Group = customField.Group;
            Name = customField.Name;
            PropertyName = customField.PropertyName;
            // A field type that is missing from FieldTypes falls back to Text.
            SelectedFieldType = FieldTypes.FirstOrDefault(ft => ft.Value == customField.FieldType) ?? FieldTypes.First();
            IsDeleted = customField.IsDeleted;
            if (customField.ListValues != null)
            {
                // Each dictionary entry maps to a Resource with the dictionary value as display
                // text and the key as Value. TakeData reverses this with ToDictionary(Value,
                // Text).
                Values = customField.ListValues.Select(v => new Resource<string>(v.Value, v.Key)).ToObservableCollection();
                SelectionValues = customField.ListValues.Select(v =>
                {
                    var selectedResource = new SelectedResource<string>(v.Value, v.Key);
                    selectedResource.OnSelectionChanged += UpdateMultiSelection;
                    return selectedResource;
                }).ToObservableCollection();
                // Inserted after SelectionValues is built, so only the single-selection list gets
                // the blank choice.
                Values.Insert(0, new Resource<string>(string.Empty, string.Empty));
            }
            else
            {
                Values = new ObservableCollection<Resource<string>>();
                SelectionValues = new ObservableCollection<SelectedResource<string>>();
            }
            Unit = customField.Unit;

            // Convert followed by ConvertBack turns the stored permission into the same string
            // form that Permissions entries carry, so the lookup below can match by Value. An
            // unmatched value falls back to View.
            var permission = permissionConverter.ConvertBack(permissionConverter.Convert(customField.AccessPermission, null, null, CurrentUiCulture), null, null, CurrentUiCulture)?.ToString();
            AccessPermission = Permissions.FirstOrDefault(p => p.Value == permission) ?? Permissions.First();
            permission = permissionConverter.ConvertBack(permissionConverter.Convert(customField.ManagePermission, null, null, CurrentUiCulture), null, null, CurrentUiCulture)?.ToString();
            ManagePermission = Permissions.FirstOrDefault(p => p.Value == permission) ?? Permissions.First();

            // Every entry in FieldTypes has a case, so the default branch is reached only if
            // SelectedFieldType holds an item outside that list. The Parse calls throw
            // FormatException on a malformed stored default; an empty or null default yields null.
            switch (SelectedFieldType.Value)
            {
                case CustomFieldType.Text:
                case CustomFieldType.Multiline:
                    DefaultTextValue = customField.DefaultValue;
                    break;
                case CustomFieldType.Integer:
                    DefaultIntegerValue = !string.IsNullOrEmpty(customField.DefaultValue) ? int.Parse(customField.DefaultValue, CultureInfo.InvariantCulture) : (int?)null;
                    break;
                case CustomFieldType.Decimal:
                    DefaultDecimalValue = !string.IsNullOrEmpty(customField.DefaultValue) ? double.Parse(customField.DefaultValue, CultureInfo.InvariantCulture) : (double?)null;
                    break;
                case CustomFieldType.SingleSelection:
                    // Matches by key. An empty default selects the blank entry at index 0, whose
                    // Value is string.Empty, while a null or unknown key leaves no selection.
                    DefaultSingleSelection = Values.FirstOrDefault(s => s.Value == customField.DefaultValue);
                    break;
                case CustomFieldType.MultiSelection:
                    DefaultMultiSelection = new ObservableCollection<SelectedResource<string>>();
                    // The stored form is a comma-separated key list. For example, "r, g" becomes
                    // ["r","g"], and the join picks those SelectionValues in list order. A null or
                    // empty default selects nothing.
                    var defVals = (customField.DefaultValue ?? string.Empty).Split(',').Select(v => v.Trim());
                    foreach (var item in SelectionValues.Join(defVals, s => s.Value, k => k, (s, k) => s))
                    {
                        item.IsSelected = true;
                        DefaultMultiSelection.Add(item);
                    }
                    break;
                case CustomFieldType.Date:
                case CustomFieldType.Time:
                case CustomFieldType.DateTime:
                    // Parsed in invariant culture, which reads back the invariant strings that
                    // TakeData writes for all three date and time types.
                    DefaultDateTime = !string.IsNullOrEmpty(customField.DefaultValue) ? DateTime.Parse(customField.DefaultValue, CultureInfo.InvariantCulture) : (DateTime?)null;
                    break;
                case CustomFieldType.TimeSpan:
                    DefaultTimeSpan = !string.IsNullOrEmpty(customField.DefaultValue) ? double.Parse(customField.DefaultValue, CultureInfo.InvariantCulture) : (double?)null;
                    break;
                case CustomFieldType.Boolean:
                    // bool.Parse ignores case and reads the "True"/"False" text that TakeData
                    // produces.
                    DefaultBooleanValue = !string.IsNullOrEmpty(customField.DefaultValue) ? bool.Parse(customField.DefaultValue) : (bool?)null;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Writes the edits into the DTO held by EditMessage in place, so the caller reads the
        /// result from the message it sent.
        /// </summary>
        private void TakeData()
        {
            EditMessage.CustomField.PropertyName = PropertyName;
            EditMessage.CustomField.Group = Group;
            EditMessage.CustomField.Name = Name;
            EditMessage.CustomField.FieldType = SelectedFieldType.Value;
            EditMessage.CustomField.AccessPermission = AccessPermission.Value;
            EditMessage.CustomField.ManagePermission = ManagePermission.Value;
            EditMessage.CustomField.Unit = Unit;

            switch (SelectedFieldType.Value)
            {
                case CustomFieldType.Text:
                case CustomFieldType.Multiline:
                    EditMessage.CustomField.DefaultValue = DefaultTextValue;
                    break;
                case CustomFieldType.Integer:
                    // A cleared number is stored as an empty string, whereas the Text branch
                    // passes a null value through unchanged.
                    EditMessage.CustomField.DefaultValue = DefaultIntegerValue?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
                    break;
                case CustomFieldType.Decimal:
                    EditMessage.CustomField.DefaultValue = DefaultDecimalValue?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
                    break;
                case CustomFieldType.SingleSelection:
                    // The blank entry yields an empty string, and having no selection yields null.
                    EditMessage.CustomField.DefaultValue = DefaultSingleSelection?.Value;
                    // ListValues is rebuilt only for the two selection types; other types leave it
                    // as it was. For example, [("",""),("Red","r")] becomes {"r":"Red"}.
                    EditMessage.CustomField.ListValues = Values.Where(v => !string.IsNullOrEmpty(v.Value)).ToDictionary(v => v.Value, v => v.Text);
                    break;
                case CustomFieldType.MultiSelection:
                    // Joined with ", " so that BindData's split on ',' plus Trim reads it back.
                    // For example, selected "r" and "g" give "r, g".
                    EditMessage.CustomField.DefaultValue = DefaultMultiSelection == null
                        ? null
                        : string.Join(", ", DefaultMultiSelection.Where(rs => rs.IsSelected).Select(rs => rs.Value).Distinct());
                    EditMessage.CustomField.ListValues = SelectionValues.Where(v => !string.IsNullOrEmpty(v.Value)).ToDictionary(v => v.Value, v => v.Text);
                    break;
                case CustomFieldType.Date:
                    // The invariant "d" pattern gives month/day/year with two-digit month and day.
                    EditMessage.CustomField.DefaultValue = DefaultDateTime?.ToString("d", CultureInfo.InvariantCulture) ?? string.Empty;
                    break;
                case CustomFieldType.Time:
                    // Uses the current culture's short time pattern, unlike the invariant
                    // formatting of the neighbouring cases.
                    EditMessage.CustomField.DefaultValue = DefaultDateTime?.ToShortTimeString() ?? string.Empty;
                    break;
                case CustomFieldType.DateTime:
                    // The invariant general format gives month/day/year followed by a 24-hour
                    // time.
                    EditMessage.CustomField.DefaultValue = DefaultDateTime?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
                    break;
                case CustomFieldType.TimeSpan:
                    EditMessage.CustomField.DefaultValue = DefaultTimeSpan?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
                    break;
                case CustomFieldType.Boolean:
                    // Produces "True" or "False", which bool.Parse in BindData accepts.
                    EditMessage.CustomField.DefaultValue = DefaultBooleanValue?.ToString() ?? string.Empty;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}

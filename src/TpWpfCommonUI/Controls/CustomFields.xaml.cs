/*
 * Builds a custom-field editor form at run time, showing only the fields the user may read.
 * Whenever the authentication, field contents or field templates property is replaced, Init
 * rebuilds a three-column grid. Each visible template gets an optional group header, a label, an
 * editor for its type and an optional unit. Each editor binds by name to a CustomField inside a
 * CustomFieldsViewModel, and a new view model is created on every rebuild. When the view model
 * reports a change, or a multi-list option is toggled, HandleOnFieldChangedEvent writes the value
 * back as a string into the matching CustomFieldContentDto. It appends a new entry to FieldContent
 * if there is none.
 */
using PrilaVia.Utils.IoC;
using Ninject;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomFieldService;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Enums.CustomFields;
using TellaLin.Metro.Wpf.Converter;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Extensions.Entities;
using Xceed.Wpf.Toolkit;

// ReSharper disable ObjectCreationAsStatement

namespace TellaLin.Wpf.Common.UI.Controls
{
    /// <summary>
    /// Interaction logic for CustomFields.xaml
    /// </summary>
    // ReSharper disable once RedundantExtendsListEntry
    public partial class CustomFields : UserControl
    {
        #region Dependency properties
        /// <summary>
        /// Identifies the <see cref="Authentication"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AuthenticationProperty = DependencyProperty.Register(
            nameof(Authentication), typeof(TpAuthentication), typeof(CustomFields), new PropertyMetadata(null, Init));

        /// <summary>
        /// Identifies the <see cref="FieldContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FieldContentProperty = DependencyProperty.Register(
            nameof(FieldContent), typeof(ObservableCollection<CustomFieldContentDto>), typeof(CustomFields), new PropertyMetadata(null, Init));

        /// <summary>
        /// Identifies the <see cref="FieldTemplates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FieldTemplatesProperty = DependencyProperty.Register(
            nameof(FieldTemplates), typeof(ObservableCollection<CustomFieldDto>), typeof(CustomFields), new PropertyMetadata(null, Init));

        /// <summary>
        /// The Style class of the Headers.
        /// <para>Default value = Application.Current.Resources['WinHeaderText']</para>
        /// </summary>
        public Style HeaderStyle { get; set; } = Application.Current.TryFindResource("WinHeaderText") as Style;

        /// <summary>
        /// The Style class of the Labels.
        /// <para>Default value = Application.Current.Resources['WinNormalLabel']</para>
        /// </summary>
        public Style LabelStyle { get; set; } = Application.Current.TryFindResource("WinNormalLabel") as Style;

        /// <summary>
        /// The Style class of the Unit.
        /// <para>Default value = Application.Current.Resources['WinNormalText']</para>
        /// </summary>
        public Style UnitStyle { get; set; } = Application.Current.TryFindResource("WinNormalText") as Style;

        /// <summary>
        /// The Style class of the TextBox.
        /// <para>Default value = Application.Current.Resources['WinInputNormal']</para>
        /// </summary>
        public Style TextInputStyle { get; set; } = Application.Current.TryFindResource("WinInputNormal") as Style;

        /// <summary>
        /// The Style class of the ComboBox.
        /// <para>Default value = Application.Current.Resources['WinComboBox']</para>
        /// </summary>
        public Style ComboBoxStyle { get; set; } = Application.Current.TryFindResource("WinComboBox") as Style;

        /// <summary>
        /// The Style class of the ListBox.
        /// <para>Default value = Application.Current.Resources['WinListBox']</para>
        /// </summary>
        public Style ListBoxStyle { get; set; } = Application.Current.TryFindResource("WinListBox") as Style;

        /// <summary>
        /// The Style class of the CheckBox.
        /// <para>Default value = Application.Current.Resources['WinCheckBox']</para>
        /// </summary>
        public Style CheckBoxStyle { get; set; } = Application.Current.TryFindResource("WinCheckBox") as Style;

        /// <summary>
        /// The margin of the Content.
        /// <para>Default value = Application.Current.Resources['WinMargin']</para>
        /// </summary>
        public Thickness WinMargin { get; set; } = (Thickness)Application.Current.TryFindResource("WinMargin");

        /// <summary>
        /// The background brush.
        /// <para>Default value = SystemColors.ControlLightBrush.</para>
        /// </summary>
        public Brush BackgroundBrush { get; set; } = SystemColors.ControlLightBrush;

        #endregion Dependency properties

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomFields"/> class.
        /// </summary>
        public CustomFields()
        {
            // The style, margin and brush properties are plain properties set before this runs.
            // Changing them afterwards only affects the next rebuild.
            InitializeComponent();
        }

        #region Initialization, Handling and Disposal

        /// <summary>
        /// Shared change callback of all three dependency properties, so replacing any of them
        /// rebuilds the form. Adding to or removing from the existing collections does not call it.
        /// </summary>
        public static void Init(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (dependencyObject is CustomFields customFields)
            {
                if (customFields.Authentication == null)
                {
                    // Resolves the user from the Ninject kernel. Assigning Authentication
                    // re-enters Init through the same callback, so the nested call builds the
                    // layout and this outer call then builds it again.
                    customFields.Authentication = IoC.Kernel.Get<TpAuthentication>();
                }

                // Runs only when the sender is this control; InitLayout itself returns early until
                // both collections are present.
                customFields.InitLayout();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="TpAuthentication"/>
        /// </summary>
        public TpAuthentication Authentication
        {
            get => (TpAuthentication)GetValue(AuthenticationProperty);
            set => SetValue(AuthenticationProperty, value);
        }

        /// <summary>
        /// Initializes the layout.
        /// </summary>
        public void InitLayout()
        {
            // Nothing is built until FieldContent and FieldTemplates are both set and at least one
            // template exists. The grid then keeps whatever it showed before.
            if (FieldContent == null || FieldTemplates == null || !FieldTemplates.Any())
            {
                return;
            }

            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.InvokeAsync(InitLayout);
            }

            // Starts empty, so leading fields with an empty Group get no header. A group that
            // reappears after a different one gets a second header, because only the previous
            // visible field's group is compared.
            var lastGroup = string.Empty;

            // Every call rebuilds from scratch and drops the previous editors, labels and
            // bindings.
            Content.Children.Clear();
            Content.RowDefinitions.Clear();

            // Advances once per header and once per field. For example, group "A" with two
            // readable fields gives the header row 0 and the fields rows 1 and 2, named Field1 and
            // Field2.
            short rowNumber = 0;

            var customFields = new List<ICustomField>();

            // Must be non-null here. Init fills it before calling, but a direct call without
            // authentication fails at the first permission check.
            var permissions = Authentication;

            foreach (var fieldTemplate in FieldTemplates)
            {
                // Read Permission
                var canRead = !string.IsNullOrEmpty(fieldTemplate.AccessPermission) &&
                              permissions.Permissions.Contains(fieldTemplate.AccessPermission);

                // Manage Permission
                var canWrite = !string.IsNullOrEmpty(fieldTemplate.ManagePermission) &&
                               permissions.Permissions.Contains(fieldTemplate.ManagePermission);

                // Reading needs a non-empty AccessPermission that the user holds. Writing is
                // checked separately through ManagePermission. A template with manage but no
                // access permission is therefore hidden entirely.
                if (!canRead) { continue; }  // User can't see or write this field.

                if (lastGroup != fieldTemplate.Group)
                {
                    // Header rows size to their content like field rows.
                    Content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    var header = new Label
                    {
                        Content = fieldTemplate.Group,
                        Style = HeaderStyle
                    };
                    Grid.SetRow(header, rowNumber);
                    Grid.SetColumn(header, 0);
                    // The header spans the label, editor and unit columns.
                    Grid.SetColumnSpan(header, 3);

                    Content.Children.Add(header);

                    lastGroup = fieldTemplate.Group;

                    ++rowNumber;
                }

                // One auto-height row per visible field, placed under any header added just above.
                Content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var label = new Label
                {
                    Content = fieldTemplate.Name,
                    Style = LabelStyle
                };

                Grid.SetRow(label, rowNumber);
                // Column 0 holds the label, column 1 the editor and column 2 the unit.
                Grid.SetColumn(label, 0);

                Content.Children.Add(label);

                // field
                CustomField field = null;
                FrameworkElement element = null;

                // Null when no stored content exists for this template yet. It is passed to the
                // helper unchanged.
                var fieldValue = FieldContent.FirstOrDefault(fc => fc.CustomFieldId == fieldTemplate.Id);

                switch (fieldTemplate.FieldType)
                {
                    case CustomFieldType.String:
                        {
                            // The name comes from the row number, so it is unique within one
                            // rebuild. Each editor's binding path uses this name against the view
                            // model set as DataContext at the end.
                            field = new CustomField(fieldTemplate.Id, canWrite, $"Field{rowNumber}",
                                typeof(string), CustomFieldHelper.GetFieldValue(fieldTemplate, fieldValue));

                            // Non-writable text editors are made read-only. The combo box, list
                            // box, date picker and check box are disabled instead.
                            element = new TextBox
                            {
                                Style = TextInputStyle,
                                IsReadOnly = !canWrite
                            };
                            element.SetBinding(TextBox.TextProperty, new Binding(field.Name)
                            {
                                ValidatesOnDataErrors = true,
                                Mode = BindingMode.TwoWay
                            });
                            break;
                        }

                    case CustomFieldType.Long:
                        {
                            field = new CustomField(fieldTemplate.Id, canWrite, $"Field{rowNumber}",
                                typeof(int?), CustomFieldHelper.GetFieldValue(fieldTemplate, fieldValue));

                            element = new TextBox
                            {
                                Style = TextInputStyle,
                                IsReadOnly = !canWrite
                            };
                            // An empty TargetNullValue shows a null number as a blank box.
                            element.SetBinding(TextBox.TextProperty, new Binding(field.Name)
                            {
                                ValidatesOnDataErrors = true,
                                Mode = BindingMode.TwoWay,
                                TargetNullValue = string.Empty
                            });
                            break;
                        }

                    case CustomFieldType.Double:
                        {
                            field = new CustomField(fieldTemplate.Id, canWrite, $"Field{rowNumber}",
                                typeof(double?), CustomFieldHelper.GetFieldValue(fieldTemplate, fieldValue));

                            element = new TextBox
                            {
                                Style = TextInputStyle,
                                IsReadOnly = !canWrite
                            };
                            element.SetBinding(TextBox.TextProperty, new Binding(field.Name)
                            {
                                ValidatesOnDataErrors = true,
                                Mode = BindingMode.TwoWay,
                                TargetNullValue = string.Empty
                            });
                            break;
                        }

                    case CustomFieldType.List:
                        {
                            // Each key/value pair of the template's list becomes one selectable
                            // option.
                            var fieldValues = new ObservableCollection<Resource<string>>(
                                fieldTemplate.ListValues.Select(kvp => new Resource<string>(kvp.Value, kvp.Key)));
                            // A blank option at index 0 gives the combo box a choice that
                            // represents no value.
                            fieldValues.Insert(0, new Resource<string>(string.Empty, string.Empty));

                            field = new CustomField(fieldTemplate.Id, canWrite, $"Field{rowNumber}",
                                typeof(Resource<string>),
                                CustomFieldHelper.GetFieldValue(fieldTemplate, fieldValue, fieldValues));
                            
                            // Options show their Text member, and the selected option object
                            // itself is bound two-way.
                            element = new ComboBox
                            {
                                Style =ComboBoxStyle,
                                DisplayMemberPath = "Text",
                                ItemsSource = fieldValues,
                                IsEnabled = canWrite
                            };
                            element.SetBinding(Selector.SelectedItemProperty, new Binding(field.Name)
                            {
                                ValidatesOnDataErrors = true,
                                Mode = BindingMode.TwoWay
                            });

                            break;
                        }

                    case CustomFieldType.MultiList:
                        {
                            // The collection constructor enumerates the projection at once, so
                            // each option subscribes to UpdateMultiSelection exactly once.
                            var fieldValues = new ObservableCollection<SelectedResource<string>>(
                                fieldTemplate.ListValues.Select(kvp =>
                                {
                                    var resource = new SelectedResource<string>(kvp.Value, kvp.Key);
                                    resource.OnSelectionChanged += UpdateMultiSelection;

                                    return resource;
                                }));

                            field = new CustomField(fieldTemplate.Id, canWrite, $"Field{rowNumber}",
                                typeof(ObservableCollection<Resource<string>>),
                                CustomFieldHelper.GetFieldValue(fieldTemplate, fieldValue, fieldValues));

                            // Tag is set only after the field exists, because the field is built
                            // from these same options. UpdateMultiSelection uses Tag to find the
                            // owning field.
                            foreach (var resource in fieldValues)
                            {
                                resource.Tag = field;
                            }

                            // The list box has no value binding. Selection changes reach the model
                            // only through each option's OnSelectionChanged event.
                            element = new ListBox
                            {
                                Style = ListBoxStyle,
                                ItemsSource = fieldValues,
                                SelectedValuePath = "IsSelected",
                                ItemTemplate = (DataTemplate)Resources["ListBoxItemTemplate"],
                                HorizontalAlignment = HorizontalAlignment.Stretch,
                                SelectionMode = SelectionMode.Single,
                                IsEnabled = canWrite
                            };

                            break;
                        }

                    case CustomFieldType.Date:
                        {
                            field = new CustomField(fieldTemplate.Id, canWrite, $"Field{rowNumber}",
                                typeof(DateTime?), CustomFieldHelper.GetFieldValue(fieldTemplate, fieldValue));

                            // Uses WinMargin directly because no date picker style is exposed.
                            element = new DatePicker
                            {
                                Margin = WinMargin,
                                IsEnabled = canWrite
                            };
                            element.SetBinding(DatePicker.SelectedDateProperty, new Binding(field.Name)
                            {
                                ValidatesOnDataErrors = true,
                                Mode = BindingMode.TwoWay
                            });

                            break;
                        }

                    case CustomFieldType.Time:
                        {
                            field = new CustomField(fieldTemplate.Id, canWrite, $"Field{rowNumber}",
                                typeof(DateTime?), CustomFieldHelper.GetFieldValue(fieldTemplate, fieldValue));

                            element = new TextBox
                            {
                                Style = TextInputStyle,
                                IsReadOnly = !canWrite
                            };
                            element.SetBinding(TextBox.TextProperty, new Binding(field.Name)
                            {
                                ValidatesOnDataErrors = true,
                                Mode = BindingMode.TwoWay,
                                Converter = new ShortTimeConverter()
                            });

                            break;
                        }

                    case CustomFieldType.DateTime:
                        {
                            field = new CustomField(fieldTemplate.Id, canWrite, $"Field{rowNumber}",
                                typeof(DateTime?), CustomFieldHelper.GetFieldValue(fieldTemplate, fieldValue));

                            // The Xceed picker shows month/day/year with 24-hour hours and
                            // minutes.
                            element = new DateTimePicker
                            {
                                Margin = WinMargin,
                                TextAlignment = TextAlignment.Left,
                                TimeFormat = DateTimeFormat.Custom,
                                TimeFormatString = "HH:mm",
                                Format = DateTimeFormat.Custom,
                                FormatString = "MM/dd/yyyy HH:mm",
                                IsReadOnly = !canWrite
                            };
                            element.SetBinding(DateTimePicker.ValueProperty, new Binding(field.Name)
                            {
                                ValidatesOnDataErrors = true,
                                Mode = BindingMode.TwoWay
                            });
                            break;
                        }

                    case CustomFieldType.Money:
                        {
                            field = new CustomField(fieldTemplate.Id, canWrite, $"Field{rowNumber}",
                                typeof(double?), CustomFieldHelper.GetFieldValue(fieldTemplate, fieldValue));

                            element = new TextBox
                            {
                                Style = TextInputStyle,
                                IsReadOnly = !canWrite
                            };
                            element.SetBinding(TextBox.TextProperty, new Binding(field.Name)
                            {
                                ValidatesOnDataErrors = true,
                                Mode = BindingMode.TwoWay,
                                Converter = new ShortTime100NullableConverter()
                            });

                            break;
                        }

                    case CustomFieldType.Bool:
                        {
                            field = new CustomField(fieldTemplate.Id, canWrite, $"Field{rowNumber}",
                                typeof(bool?), CustomFieldHelper.GetFieldValue(fieldTemplate, fieldValue));

                            // Three-state lets a null value show as indeterminate. The unit text
                            // becomes the check box caption.
                            element = new CheckBox
                            {
                                Style = CheckBoxStyle,
                                Content = new TextBlock
                                {
                                    Text = fieldTemplate.Unit,
                                    Style = UnitStyle
                                },
                                IsEnabled = canWrite,
                                IsThreeState = true
                            };
                            element.SetBinding(ToggleButton.IsCheckedProperty, new Binding(field.Name)
                            {
                                ValidatesOnDataErrors = true,
                                Mode = BindingMode.TwoWay
                            });

                            // The unit is already shown as the check box text, so the unit column
                            // stays empty for this row.

                            break;
                        }

                    // An unknown field type throws here. This abandons the rebuild with only the
                    // earlier rows added to the grid.
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Only fields added here end up in the view model, so hidden templates never take
                // part in change handling.
                if (field != null) { customFields.Add(field); }

                if (element != null)
                {
                    // The editor goes in column 1 of the current field row.
                    Grid.SetRow(element, rowNumber);
                    Grid.SetColumn(element, 1);

                    Content.Children.Add(element);
                }

                // Bool is excluded because its unit is already the check box caption.
                if (!string.IsNullOrEmpty(fieldTemplate.Unit) && fieldTemplate.FieldType != CustomFieldType.Bool)
                {
                    var unit = new TextBlock
                    {
                        Text = fieldTemplate.Unit,
                        Style = UnitStyle,
                        VerticalAlignment = VerticalAlignment.Center
                    };

                    // The unit sits in column 2 of the same row as its editor.
                    Grid.SetRow(unit, rowNumber);
                    Grid.SetColumn(unit, 2);

                    Content.Children.Add(unit);
                }

                // Moves to the next row after the field's label, editor and unit are placed.
                ++rowNumber;
            }

            // A trailing star row takes the leftover height, so the auto rows stack at the top.
            Content.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            // Receives only the readable fields collected above.
            var customFieldsViewModel = new CustomFieldsViewModel(customFields);

            // register handler for field change event
            customFieldsViewModel.OnFieldChangedEvent += HandleOnFieldChangedEvent;

            // set data context of each control
            foreach (FrameworkElement control in Content.Children)
            {
                // The DataContext is set on each child, including labels and headers, rather than
                // on the grid.
                control.DataContext = customFieldsViewModel;
            }

            // Forces a measure and arrange pass so the new rows appear at once.
            UpdateLayout();
        }

        /// <summary>
        /// Handles a multi-list option being toggled. It keeps the field's value collection in step
        /// with the option and then reports the change.
        /// </summary>
        private void UpdateMultiSelection(SelectedResource<string> resource)
        {
            // Options without a field in Tag are ignored.
            if (!(resource.Tag is ICustomField field))
            {
                return;
            }

            // Assumes the field's Value holds the collection of selected options.
            var fieldValue = (ObservableCollection<SelectedResource<string>>)field.Value;

            if (resource.IsSelected)
            {
                fieldValue.Add(resource);
            }
            else
            {
                fieldValue.Remove(resource);
            }

            // Called directly because the list box has no binding that could raise the view
            // model's change event.
            HandleOnFieldChangedEvent(field);
        }

        /// <summary>
        /// Converts one field's current value into the stored string form. This is the single write
        /// path back into FieldContent.
        /// </summary>
        private void HandleOnFieldChangedEvent(ICustomField field)
        {
            // Matches stored content by template id; null when the field has no stored value yet.
            var fieldValue = FieldContent.FirstOrDefault(fc => fc.CustomFieldId == field.CustomFieldId);

            if (fieldValue == null)
            {
                // An empty Id marks this entry as new, so it is added at the end of the method.
                // ParentId is left empty.
                fieldValue = new CustomFieldContentDto
                {
                    ParentId = Guid.Empty,
                    Id = Guid.Empty,
                    CustomFieldId = field.CustomFieldId
                };
            }

            // First throws if no template has this field's id.
            switch (FieldTemplates.First(ft => ft.Id == field.CustomFieldId).FieldType)
            {
                case CustomFieldType.String:
                    fieldValue.TechnicalValue = field.Value.ToString();
                    break;

                case CustomFieldType.Long:
                    // Invariant culture keeps the stored text independent of the UI culture, for
                    // example 1234 stays "1234".
                    fieldValue.TechnicalValue = ((int?)field.Value)?.ToString(CultureInfo.InvariantCulture);
                    break;

                case CustomFieldType.Double:
                case CustomFieldType.Money:
                    // Money is stored like Double. For example, 1.5 becomes "1.5" even under a
                    // culture that writes decimal commas.
                    fieldValue.TechnicalValue = ((double?)field.Value)?.ToString(CultureInfo.InvariantCulture);
                    break;

                case CustomFieldType.List:
                    // Stores the selected option's Value, or null when no option object is
                    // selected.
                    fieldValue.TechnicalValue = ((Resource<string>)field.Value)?.Value;
                    break;

                case CustomFieldType.MultiList:
                    // Joins the Values of selected options with a comma and space. For example,
                    // selecting options with values "a" and "c" stores "a, c".
                    fieldValue.TechnicalValue = field.Value == null
                        ? null
                        : string.Join(", ", ((ObservableCollection<SelectedResource<string>>)field.Value)
                            .Where(rs => rs.IsSelected).Select(rs => rs.Value));
                    break;

                case CustomFieldType.Date:
                case CustomFieldType.Time:
                case CustomFieldType.DateTime:
                    // Date, time and date-time values all use the invariant DateTime format.
                    fieldValue.TechnicalValue = ((DateTime?)field.Value)?.ToString(CultureInfo.InvariantCulture);
                    break;

                case CustomFieldType.Bool:
                    // Stores "True" or "False", or null when the check box is indeterminate.
                    fieldValue.TechnicalValue = ((bool?)field.Value)?.ToString();
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            // A new entry gets a fresh Id and is appended. Adding to the collection does not
            // replace the property, so it does not trigger a rebuild.
            if (fieldValue.Id == Guid.Empty)
            {
                fieldValue.Id = Guid.NewGuid();
                FieldContent.Add(fieldValue);
            }
        }

        /// <summary>
        /// Gets or sets the field contents.
        /// </summary>
        public ObservableCollection<CustomFieldContentDto> FieldContent
        {
            get => (ObservableCollection<CustomFieldContentDto>)GetValue(FieldContentProperty);
            set => SetValue(FieldContentProperty, value);
        }

        /// <summary>
        /// Gets or sets the field templates.
        /// </summary>
        public ObservableCollection<CustomFieldDto> FieldTemplates
        {
            get => (ObservableCollection<CustomFieldDto>)GetValue(FieldTemplatesProperty);
            set => SetValue(FieldTemplatesProperty, value);
        }

        #endregion Initialization, Handling and Disposal
    }
}

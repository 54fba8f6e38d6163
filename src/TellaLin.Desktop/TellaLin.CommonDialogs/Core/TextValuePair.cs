/*
 * Lays out one row from a label, a right-aligned value box and a unit label. The label is either a
 * fixed width or half the control's width. Label holds a format pattern that SetLabelParameter
 * fills. Setting Hours stores the number, writes it into the value box and raises HoursChanged.
 */
namespace TellaLin.CommonDialogs.Core
{
    using System;
    using System.Globalization;
    using System.Windows.Forms;
    using TellaLin.Locale;

    /// <summary>
    /// A label, a value box and a unit in one row. Label is a format pattern filled by SetLabelParameter;
    /// Hours shows a number as Value.
    /// </summary>
    public class TextValuePair : LocalizedControl
    {
        private readonly Label lblLabel = new Label { Name = "lblLabel", AutoSize = false, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
        private readonly TextBox txtValue = new TextBox { Name = "txtValue", TextAlign = HorizontalAlignment.Right };
        private readonly Label lblUnit = new Label { Name = "lblUnit", AutoSize = true, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
        /// <summary>
        /// The unformatted pattern, kept apart from the shown text so SetLabelParameter can fill it
        /// again with new parameters.
        /// </summary>
        private string label;
        private float? labelWidth;
        private double hours;

        public event EventHandler HoursChanged;

        public TextValuePair()
        {
            lblLabel.Dock = DockStyle.Left;
            lblUnit.Dock = DockStyle.Right;
            txtValue.Dock = DockStyle.Fill;
            // The fill box is added first, so the later-added unit and label are docked to the
            // edges first and the value box takes the space between them.
            Controls.Add(txtValue);
            Controls.Add(lblUnit);
            Controls.Add(lblLabel);
            Height = txtValue.PreferredHeight;
            ApplyLabelWidth();
        }

        public string Label
        {
            get { return label; }
            set { label = value; lblLabel.Text = value; }
        }

        public float? LabelWidth
        {
            get { return labelWidth; }
            set { labelWidth = value; ApplyLabelWidth(); }
        }

        public string Value
        {
            get { return txtValue.Text; }
            set { txtValue.Text = value; }
        }

        public string Unit
        {
            get { return lblUnit.Text; }
            set { lblUnit.Text = value; }
        }

        public bool ReadOnly
        {
            get { return txtValue.ReadOnly; }
            set { txtValue.ReadOnly = value; }
        }

        public double Hours
        {
            get { return hours; }
            set
            {
                hours = value;
                // Two decimals in the current culture, e.g. 7.5 becomes "7.50"; setting Value
                // alone never changes hours or raises HoursChanged.
                Value = value.ToString("f", CultureInfo.CurrentCulture);
                HoursChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Fills the placeholders of Label.</summary>
        public void SetLabelParameter(params object[] parameters)
        {
            // E.g. Label "Week {0}" with 12 shows "Week 12"; a null Label shows an empty text.
            lblLabel.Text = string.Format(label ?? string.Empty, parameters);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ApplyLabelWidth();
        }

        private void ApplyLabelWidth()
        {
            // Null means half the control, e.g. 150 px for a 300 px control; a given width is
            // truncated, so 120.7 becomes 120.
            lblLabel.Width = labelWidth.HasValue ? (int)labelWidth.Value : Width / 2;
        }
    }
}

// Stand-in for the Extended.Wpf.Toolkit package: text boxes whose text stands for a typed value.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit
{
    public enum DateTimeFormat
    {
        FullDateTime,
        LongDate,
        LongTime,
        ShortDate,
        ShortTime,
        Custom
    }

    /// <summary>A text box whose text is kept in step with <see cref="Value"/> through the Convert methods.</summary>
    public abstract class UpDownBase<T> : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(T), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(default(T), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((UpDownBase<T>)d).SyncText()));

        protected UpDownBase()
        {
            TextBox = new TextBox();
            TextBox.TextChanged += (s, e) =>
            {
                var previous = text;
                text = TextBox.Text;
                OnTextChanged(previous, text);
            };
            AddVisualChild(TextBox);
        }

        private string text;

        public T Value
        {
            get => (T)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public bool IsReadOnly
        {
            get => TextBox.IsReadOnly;
            set => TextBox.IsReadOnly = value;
        }

        public TextAlignment TextAlignment
        {
            get => TextBox.TextAlignment;
            set => TextBox.TextAlignment = value;
        }

        protected TextBox TextBox { get; }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => TextBox;

        protected override Size MeasureOverride(Size constraint)
        {
            TextBox.Measure(constraint);
            return TextBox.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            TextBox.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        /// <summary>Takes the value the new text stands for.</summary>
        protected virtual void OnTextChanged(string previousValue, string currentValue)
        {
            Value = ConvertTextToValue(currentValue);
        }

        protected abstract T ConvertTextToValue(string text);

        protected abstract string ConvertValueToText();

        private void SyncText()
        {
            var shown = ConvertValueToText() ?? string.Empty;
            if (!Equals(ConvertTextToValue(TextBox.Text), Value))
            {
                TextBox.Text = shown;
            }
        }
    }

    public class TimeSpanUpDown : UpDownBase<TimeSpan?>
    {
        protected override TimeSpan? ConvertTextToValue(string text)
        {
            return TimeSpan.TryParse(text, CultureInfo.CurrentCulture, out var value) ? value : (TimeSpan?)null;
        }

        protected override string ConvertValueToText() => Value?.ToString();
    }

    /// <summary>Date and time entry; Format/FormatString give the text shown for <see cref="UpDownBase{T}.Value"/>.</summary>
    public class DateTimePicker : UpDownBase<DateTime?>
    {
        public DateTimeFormat Format { get; set; } = DateTimeFormat.FullDateTime;

        public string FormatString { get; set; }

        /// <summary>
        /// TimeFormat and TimeFormatString are stored but never read in this stub; in the toolkit
        /// they set the format of the time part of the picker's drop-down.
        /// </summary>
        public DateTimeFormat TimeFormat { get; set; } = DateTimeFormat.ShortTime;

        public string TimeFormatString { get; set; }

        protected override DateTime? ConvertTextToValue(string text)
        {
            var culture = CultureInfo.CurrentCulture;
            if (Format == DateTimeFormat.Custom && DateTime.TryParseExact(text, FormatString, culture, DateTimeStyles.None, out var exact))
            {
                return exact;
            }

            return DateTime.TryParse(text, culture, DateTimeStyles.None, out var value) ? value : (DateTime?)null;
        }

        protected override string ConvertValueToText()
        {
            var dtf = CultureInfo.CurrentCulture.DateTimeFormat;
            switch (Format)
            {
                case DateTimeFormat.Custom: return Value?.ToString(FormatString);
                case DateTimeFormat.LongDate: return Value?.ToString(dtf.LongDatePattern);
                case DateTimeFormat.LongTime: return Value?.ToString(dtf.LongTimePattern);
                case DateTimeFormat.ShortDate: return Value?.ToString(dtf.ShortDatePattern);
                case DateTimeFormat.ShortTime: return Value?.ToString(dtf.ShortTimePattern);
                default: return Value?.ToString(dtf.FullDateTimePattern);
            }
        }
    }
}

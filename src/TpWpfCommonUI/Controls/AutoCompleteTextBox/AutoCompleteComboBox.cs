/*
 * Turns an editable ComboBox into a search box that asks a caller-supplied filter for matching
 * items while the user types. Each keystroke or deletion queues a background wait of Latency
 * milliseconds. After the wait the typed prefix is compared again, and the filter runs only if it
 * is unchanged, so fast typing filters once for the last prefix. When the filter signals
 * completion, the UI thread opens the drop-down, picks a single match or restores the typed text,
 * and selects the completed rest. The typed prefix and the inner text box come from non-public
 * ComboBox members read by reflection.
 */
namespace TellaLin.Wpf.Common.UI.Controls.AutoCompleteTextBox
{
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Threading;

    public class AutoCompleteComboBox : ComboBox
    {
        public static readonly DependencyProperty AutoCompleteFilterProperty =
            DependencyProperty.Register("AutoCompleteFilter", typeof(AutoCompleteFilterDelegate), typeof(AutoCompleteComboBox), new PropertyMetadata(null));

        /// <summary>
        /// Wait in milliseconds before filtering, 300 unless set.
        /// </summary>
        public static readonly DependencyProperty LatencyProperty =
            DependencyProperty.Register("Latency", typeof(int), typeof(AutoCompleteComboBox), new PropertyMetadata(300));

        public AutoCompleteFilterDelegate AutoCompleteFilter
        {
            get
            {
                return (AutoCompleteFilterDelegate)GetValue(AutoCompleteFilterProperty);
            }

            set
            {
                SetValue(AutoCompleteFilterProperty, value);
            }
        }

        public int Latency
        {
            get
            {
                return (int)GetValue(LatencyProperty);
            }

            set
            {
                SetValue(LatencyProperty, value);
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Editing is forced on, since typing into the inner text box is what drives the
            // filtering.
            IsEditable = true;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            if (e.Key == Key.Delete || e.Key == Key.Back)
            {
                // Runs on key up, after the deletion has changed the text, so SearchText already
                // holds the shortened prefix.
                FilterEntries(SearchText);
            }

            if (e.Key == Key.Down
                && InternalEditableTextBoxSite == Keyboard.FocusedElement
                && !IsDropDownOpen)
            {
                IsDropDownOpen = true;
            }
        }

        /// <summary>
        /// Holds the text box content from just before the filter callback reset it to the typed
        /// prefix; stays empty until a filter with several results has run.
        /// </summary>
        private string storedTextboxValue = string.Empty;

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);

            // With an item selected, a box showing only a prefix of the stored text gets the full
            // text back: stored Berlin and shown Ber restore Berlin. An empty string is a prefix
            // of any text, so a cleared box also gets the stored text back.
            if (SelectedItem != null
                && storedTextboxValue.StartsWith(this.InternalEditableTextBoxSite.Text))
            {
                this.InternalEditableTextBoxSite.Text = storedTextboxValue;
            }
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);

            if (SelectedItem != null
                && storedTextboxValue.StartsWith(this.InternalEditableTextBoxSite.Text))
            {
                this.InternalEditableTextBoxSite.Text = storedTextboxValue;
            }
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);
            // Preview input arrives before the character is inserted, so the new prefix is built
            // here: SearchText Ber plus input l gives Berl.
            FilterEntries(SearchText + e.Text);
        }

        private void FilterEntries(string search)
        {
            if (AutoCompleteFilter == null)
            {
                return;
            }

            // Read on the UI thread, because the dependency property cannot be read from the pool
            // thread.
            int latency = Latency;

            ThreadPool.QueueUserWorkItem(searchValue =>
                {
                    Thread.Sleep(latency);

                    string validateSearch = string.Empty;
                    string completeText = string.Empty;
                    AutoCompleteFilterDelegate filter = null;

                    // SearchText and the filter delegate belong to the control, so they are read
                    // through the dispatcher on the UI thread.
                    Dispatcher.Invoke(() =>
                    {
                        completeText = SearchText;
                        validateSearch = SearchText;
                        filter = AutoCompleteFilter;
                    });

                    // A later keystroke changes SearchText during the wait, so this older request
                    // is dropped and only the newest one filters.
                    if (!searchValue.Equals(validateSearch))
                    {
                        return;
                    }

                    // The filter is called on the pool thread with the prefix and a completion
                    // callback. The callback marshals itself back to the UI thread, so the filter
                    // may invoke it from any thread.
                    filter(validateSearch, () =>
                        Dispatcher.Invoke(() =>
                    {
                        if (InternalEditableTextBoxSite == Keyboard.FocusedElement)
                        {
                            IsDropDownOpen = true;
                        }

                        var textbox = InternalEditableTextBoxSite;

                        // A single match is selected outright; otherwise the current text is kept
                        // in storedTextboxValue and the box goes back to the typed prefix.
                        if (Items.Count == 1)
                        {
                            SelectedItem = Items[0];
                        }
                        else
                        {
                            storedTextboxValue = textbox.Text;
                            textbox.Text = completeText;
                        }

                        // Selects everything past the typed prefix so the next key replaces it.
                        // With prefix Ber and text Berlin the selection starts at 3 and is 3 long;
                        // if the text is just Ber, the length is 0.
                        textbox.SelectionStart = Math.Min(textbox.Text.Length, completeText.Length);
                        textbox.SelectionLength = Math.Max(0, textbox.Text.Length - completeText.Length);
                    }));
                }, search);
            return;
        }

        private TextBox InternalEditableTextBoxSite
        {
            get
            {
                // EditableTextBoxSite is a non-public ComboBox property, looked up by reflection
                // on every access.
                var myPropInfo =
                    typeof(ComboBox).GetProperty("EditableTextBoxSite", BindingFlags.Instance |
                                                                                BindingFlags.NonPublic |
                                                                                BindingFlags.GetProperty);
                var textBox = myPropInfo.GetValue(this, null) as TextBox;
                return textBox;
            }
        }

        public string SearchText
        {
            // Takes the text before the selection start, which leaves out a highlighted
            // completion: Berlin with selection start 3 gives Ber.
            get { return Text.Substring(0, TextBoxSelectionStart); }
        }

        private int TextBoxSelectionStart
        {
            get
            {
                var textBoxSelectionStart = typeof(ComboBox).GetField("_textBoxSelectionStart", BindingFlags.Instance |
                                                                                                    BindingFlags.
                                                                                                        NonPublic |
                                                                                                    BindingFlags.
                                                                                                        GetField);
                var selectionStart = textBoxSelectionStart.GetValue(this);
                return (int)selectionStart;
            }
        }
    }
}

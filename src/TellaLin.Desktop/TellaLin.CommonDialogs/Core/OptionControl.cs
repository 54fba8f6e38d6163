namespace TellaLin.CommonDialogs.Core
{
    using TellaLin.Locale;

    public delegate void OnOkDelegate();

    /// <summary>
    /// One page of an OptionDialog; OnOkEvent runs when the dialog is confirmed.
    /// </summary>
    public class OptionControl : LocalizedControl
    {
        public event OnOkDelegate OnOkEvent;

        public OptionControl()
        {
        }

        public OptionControl(string localizationSource)
            : base(localizationSource)
        {
        }

        public void Ok()
        {
            if (OnOkEvent != null)
                OnOkEvent();
        }
    }
}

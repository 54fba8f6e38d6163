namespace TellaLin.CommonDialogs.Core
{
    using System.Windows.Forms;

    /// <summary>
    /// Label whose Text is a format pattern filled by SetLabelParameter.
    /// </summary>
    public class BoundLabel : Label
    {
        private string pattern;

        public override string Text
        {
            get { return base.Text; }
            set { pattern = value; base.Text = value; }
        }

        public void SetLabelParameter(params object[] parameters)
        {
            base.Text = string.Format(pattern ?? string.Empty, parameters);
        }
    }
}

namespace TellaLin.TelviLia.Controls.Controls.PasswortBox
{
    /// <summary>The Metro password binding under the name the client's windows use.</summary>
    public class PasswordBoxAssistant : TellaLin.Metro.Wpf.Helper.PasswordBoxAssistant
    {
    }
}

/*
 * Event payload carrying an email address, fixed at construction, for opening an email dialog.
 */
namespace TellaLin.TelviLia.Controls.Events
{
    public class OpenEmailDialogEvent
    {
        public OpenEmailDialogEvent(string emailAddress)
        {
            EmailAddress = emailAddress;
        }

        public string EmailAddress { get; private set; }
    }
}

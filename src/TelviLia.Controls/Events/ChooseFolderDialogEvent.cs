/*
 * Folder dialog event whose settable Folder and Result let a handler pass back the chosen folder
 * and the outcome.
 */
namespace TellaLin.TelviLia.Controls.Events
{
    public class ChooseFolderDialogEvent
    {
        public ChooseFolderDialogEvent(string folder = null)
        {
            Folder = folder;
        }

        public string Folder { get; set; }

        public bool Result { get; set; }
    }
}

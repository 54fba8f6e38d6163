namespace TellaLin.TelviLia.Controls.Events
{
    /// <summary>
    /// Request for a save-file dialog. DefaultExt and Filter are set only here, while FileName,
    /// Result and FilterIndex stay publicly writable. Until assigned, Result is null and
    /// FilterIndex is 0.
    /// </summary>
    public class SaveFileDialogEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SaveFileDialogEvent"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file</param>
        /// <param name="defaultExt">The default extension of the file</param>
        /// <param name="filter">The filter based on the file extension</param>
        public SaveFileDialogEvent(string fileName, string defaultExt, string filter)
        {
            FileName = fileName;
            DefaultExt = defaultExt;
            Filter = filter;
        }

        /// <summary>
        /// Gets or sets the file name
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets the default extension of the file
        /// </summary>
        public string DefaultExt { get; private set; }

        /// <summary>
        /// Gets the filter based on the file extension
        /// </summary>
        public string Filter { get; private set; }

        /// <summary>
        /// Gets or sets the result whether the result was OK
        /// </summary>
        public bool? Result { get; set; }

        /// <summary>
        /// Gets or sets the filter index which the user selected
        /// </summary>
        public int FilterIndex { get; set; }
    }
}

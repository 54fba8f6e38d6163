namespace TellaLin.Studio.NavigationEvents
{
    /// <summary>
    /// Event for the navigation to the studio closing view
    /// </summary>
    public class NavigateToStudioClosingView
    {
        #region Constructor

        /// <summary>
        /// Ctor of the class
        /// </summary>
        /// <param name="passwordForClosing">Password for closing</param>
        public NavigateToStudioClosingView(string passwordForClosing)
        {
            // Stored as given, so a null or empty password reaches the closing view unchanged. The
            // settings default is an empty string.
            PasswordForClosing = passwordForClosing;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Getter/Setter of the property PasswordForClosing
        /// </summary>
        public string PasswordForClosing { get; private set; }

        #endregion
    }
}

using PrilaVia.Utils.Registry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TellaLin.Studio.Entities
{
    /// <summary>
    /// Entries are read once in the constructor and held in the properties. Nothing is written back
    /// until Save is called.
    /// </summary>
    internal class RegStudioSettings : RegistryBase, IRegRentaVioSettings
    {
        #region Constructor

        /// <summary>
        /// Ctor of the class
        /// </summary>
        public RegStudioSettings()
            : base(Environment.SpecialFolder.ApplicationData, @"TellaLin\TellaLin.ini", "RentaVio", true)
        {
            ReadEntries();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Get font from registry
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="defaultFont">Default font type</param>
        /// <param name="defaultSize">Default font size</param>
        /// <param name="defaultStyle">Default style</param>
        /// <returns>Font</returns>
        private Font GetFont(string key, string defaultFont, int defaultSize, FontStyle defaultStyle)
        {
            // Each font uses three entries named as the key plus a suffix. For example,
            // "TitleFont" gives "TitleFontFamiliy", "TitleFontSize" and "TitleFontStyle". These
            // names must match SetFont exactly, or saved fonts are not found.
            string fontName = GetString(string.Format("{0}Familiy", key), defaultFont);
            int fontSize = GetInteger(string.Format("{0}Size", key), defaultSize);
            int fontStyle = GetInteger(string.Format("{0}Style", key), (int)defaultStyle);

            // The style is stored as the integer value of the FontStyle flags, so combinations
            // survive a round trip. For example, Bold | Italic is stored as 3.
            return new Font(fontName, fontSize, (FontStyle)fontStyle);
        }

        /// <summary>
        /// Save font to registry
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="font">Font</param>
        private void SetFont(string key, Font font)
        {
            SetString(string.Format("{0}Familiy", key), font.FontFamily.Name);
            // The point size is cast to int, so a fractional size is truncated. For example, 10.5
            // is saved as 10.
            SetInteger(string.Format("{0}Size", key), (int)font.SizeInPoints);
            SetInteger(string.Format("{0}Style", key), (int)font.Style);
        }

        /// <summary>
        /// Reads all settings entries
        /// </summary>
        protected void ReadEntries()
        {
            PasswordForClosing = GetString("PasswordForClosing", string.Empty);
            AnonymizeUserInformations = GetBoolean("AnonymizeUserInformations", false);

            TitleText = GetString("TitleText", string.Empty);
            SubTitleText = GetString("SubTitleText", string.Empty);
            ClosingCountdown = GetInteger("ClosingCountdown", 60);

            // A '|'-separated EnabledUserProfiles entry, if present, is moved into the numbered
            // entries and then cleared, so this happens only once. For example, "a||b" becomes
            // UserProfiles=2, UserProfile_0="a" and UserProfile_1="b".
            List<string> oldProfiles = GetString("EnabledUserProfiles", string.Empty).Split('|').ToList();
            // Splitting an empty string yields one empty item. Removing it keeps an absent entry
            // from counting as a profile.
            oldProfiles.RemoveAll(string.IsNullOrEmpty);
            if (oldProfiles.Any())
            {
                // This must run before the numbered list is read below, so the moved profiles load
                // in this same read. It replaces any numbered list already stored.
                SaveProfiles(oldProfiles);
                SetString("EnabledUserProfiles", string.Empty);
            }

            EnabledUserProfiles = new List<string>();
            // The count bounds the loop. Blank entries are skipped, so the list can be shorter
            // than the count, and stale entries beyond the count are ignored.
            int count = GetInteger("UserProfiles", 0);
            for (int i = 0; i < count; i++)
            {
                string profile = GetString($"UserProfile_{i}", string.Empty);
                if (!string.IsNullOrEmpty(profile))
                    EnabledUserProfiles.Add(profile);
            }

            TitleFont = GetFont("TitleFont", "Verdana", 22, FontStyle.Bold);
            SubTitleFont = GetFont("SubTitleFont", "Verdana", 16, FontStyle.Bold);
            InfoFont = GetFont("InfoFont", "Verdana", 10, FontStyle.Bold);
            TextFont = GetFont("TextFont", "Verdana", 12, FontStyle.Regular);

            // Colours are stored by name. Color.FromName does not throw on an unknown name; it
            // returns a colour that is not a known colour.
            TitleFontColor = Color.FromName(GetString("TitleFontColor", Color.Black.Name));
            SubTitleFontColor = Color.FromName(GetString("SubTitleFontColor", Color.Black.Name));
            InfoFontColor = Color.FromName(GetString("InfoFontColor", Color.Black.Name));
            TextFontColor = Color.FromName(GetString("TextFontColor", Color.Black.Name));

            // Defaults are 910 x 640 for the studio window and 670 x 470 for the project window.
            int width = GetInteger("RentaVioWindowWidth", 910);
            int height = GetInteger("RentaVioWindowHeight", 640);
            RentaVioWindowSize = new Size(width, height);
            RentaVioWindowSizeable = GetBoolean("RentaVioWindowSizeable", false);
            RentaVioWindowFullScreen = GetBoolean("RentaVioWindowFullScreen", false);
            RentaVioWindowBackground = GetString("RentaVioWindowBackground", "background.jpg");

            width = GetInteger("TpProjectWindowWidth", 670);
            height = GetInteger("TpProjectWindowHeight", 470);
            TpProjectWindowSize = new Size(width, height);
            TpProjectWindowSizeable = GetBoolean("TpProjectWindowSizeable", false);
            TpProjectWindowBackground = GetString("TpProjectWindowBackground", "project.jpg");
        }

        /// <summary>
        /// This removes empty items from the passed list itself; from Save, that list is
        /// EnabledUserProfiles. Numbered entries beyond the new count are left in place.
        /// </summary>
        private void SaveProfiles(List<string> profiles)
        {
            profiles.RemoveAll(string.IsNullOrEmpty);
            SetInteger("UserProfiles", profiles.Count);
            for (int i = 0; i < profiles.Count; i++)
            {
                SetString($"UserProfile_{i}", profiles[i]);
            }
        }

        #endregion

        #region Interface implementations

        /// <summary>
        /// Save all settings
        /// </summary>
        public void Save()
        {
            // Every property is written. A null Font property makes SetFont throw, and the entries
            // after it are not written.
            SetString("PasswordForClosing", PasswordForClosing);
            SetBoolean("AnonymizeUserInformations", AnonymizeUserInformations);

            SetString("TitleText", TitleText);
            SetString("SubTitleText", SubTitleText);
            SetInteger("ClosingCountdown", ClosingCountdown);
            SaveProfiles(EnabledUserProfiles);

            SetFont("TitleFont", TitleFont);
            SetFont("SubTitleFont", SubTitleFont);
            SetFont("InfoFont", InfoFont);
            SetFont("TextFont", TextFont);

            SetString("TitleFontColor", TitleFontColor.Name);
            SetString("SubTitleFontColor", SubTitleFontColor.Name);
            SetString("InfoFontColor", InfoFontColor.Name);
            SetString("TextFontColor", TextFontColor.Name);

            SetInteger("RentaVioWindowWidth", RentaVioWindowSize.Width);
            SetInteger("RentaVioWindowHeight", RentaVioWindowSize.Height);
            SetBoolean("RentaVioWindowSizeable", RentaVioWindowSizeable);
            SetBoolean("RentaVioWindowFullScreen", RentaVioWindowFullScreen);
            SetString("RentaVioWindowBackground", RentaVioWindowBackground);

            SetInteger("TpProjectWindowWidth", TpProjectWindowSize.Width);
            SetInteger("TpProjectWindowHeight", TpProjectWindowSize.Height);
            SetBoolean("TpProjectWindowSizeable", TpProjectWindowSizeable);
            SetString("TpProjectWindowBackground", TpProjectWindowBackground);
        }

        /// <summary>
        /// Password for closing
        /// </summary>
        public string PasswordForClosing { get; set; }

        /// <summary>
        /// Anonymize user informations
        /// </summary>
        public bool AnonymizeUserInformations { get; set; }

        /// <summary>
        /// List with enable user profile ids
        /// </summary>
        public List<string> EnabledUserProfiles { get; set; }

        /// <summary>
        /// Getter/Setter of the property ClosingCountDown 
        /// </summary>
        public int ClosingCountdown { get; set; }

        /// <summary>
        /// Title font
        /// </summary>
        public Font TitleFont { get; set; }

        /// <summary>
        /// Title font color
        /// </summary>
        public Color TitleFontColor { get; set; }

        /// <summary>
        /// Subtitle font
        /// </summary>
        public Font SubTitleFont { get; set; }

        /// <summary>
        /// Subtitle font color
        /// </summary>
        public Color SubTitleFontColor { get; set; }

        /// <summary>
        /// Info font for the logo panel
        /// </summary>
        public Font InfoFont { get; set; }

        /// <summary>
        /// Info font color for the logo panel
        /// </summary>
        public Color InfoFontColor { get; set; }

        /// <summary>
        /// Text font
        /// </summary>
        public Font TextFont { get; set; }

        /// <summary>
        /// Text font color
        /// </summary>
        public Color TextFontColor { get; set; }

        /// <summary>
        /// Main window size of TellaLin.Studio
        /// </summary>
        public Size RentaVioWindowSize { get; set; }

        /// <summary>
        /// Main window size of TellaLin.Studio resizable flag
        /// </summary>
        public bool RentaVioWindowSizeable { get; set; }

        /// <summary>
        /// Main window size of TellaLin.Studio full screen flag
        /// </summary>
        public bool RentaVioWindowFullScreen { get; set; }

        /// <summary>
        /// Filename of background image of the main window
        /// </summary>
        public string RentaVioWindowBackground { get; set; }

        /// <summary>
        /// Project main window size of TellaLin.Studio
        /// </summary>
        public Size TpProjectWindowSize { get; set; }

        /// <summary>
        /// Project main window size of TellaLin.Studio resizable flag
        /// </summary>
        public bool TpProjectWindowSizeable { get; set; }

        /// <summary>
        /// Filename of background image of the project main window
        /// </summary>
        public string TpProjectWindowBackground { get; set; }

        /// <summary>
        /// Title text for start screen
        /// </summary>
        public string TitleText { get; set; }

        /// <summary>
        /// Subtitle text for start screen
        /// </summary>
        public string SubTitleText { get; set; }

        #endregion
    }
}

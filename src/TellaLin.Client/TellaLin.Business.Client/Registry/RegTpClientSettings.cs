/*
 * Loads the client's general options from the "TpClient" section, applying defaults, and writes
 * them back in Save. The options cover close confirmation, standard report, product line key, view
 * mode, which day kinds to show, report footer and colors, highlight colors, last terminal sync
 * and search limit. Values are read once in the constructor, and the properties are plain state
 * until Save is called.
 */
using System;
using System.Drawing;
using System.Globalization;
using PrilaVia.Utils;
using TellaLin.Enums.Core;
using TellaLin.UIDataModel.Settings;

namespace TellaLin.Business.Client.Registry
{
	class RegTpClientSettings : RegistryBase, IRegTpClientSettings
	{
		public RegTpClientSettings() : base("TpClient")
		{
			ReadEntries();
		}

		public bool AskOnClose { get; set; }

		public string StandardReport { get; set; }

		/// <summary>
		/// Save writes this key only when a value is present, leaving any stored value otherwise.
		/// </summary>
		public bool? IsTouchSelectionEnabled { get; set; }

		public string ApplicationKey { get; set; }

		public ProductLine ProductLine {
			// Not stored itself. Reads and writes go through ApplicationKey via ProductLineHelper,
			// and that key string is what Save persists.
			get { return ProductLineHelper.ToProductLine(ApplicationKey); }
			set { ApplicationKey = ProductLineHelper.ToApplicationKey(value); }
		}

		public Enums.Settings.ViewingSystem ViewingSystem { get; set; }

		public bool ShowWeekends { get; set; }

		public bool ShowHolidays { get; set; }

		public bool ShowBreaks { get; set; }

		public bool ShowWeekdays { get; set; }

		public bool ShowMissingdays { get; set; }

		public bool ShowTimeEntryPopups { get; set; }

		public bool ShowChanges { get; set; }

		public string ReportFooter { get; set; }

		public bool ReportUseColors { get; set; }

		public DateTime LastTerminalSync { get; set; }

		/// <summary>
		/// Colors are kept as ARGB integers from Color.ToArgb, so Color.FromArgb turns them back
		/// into colors.
		/// </summary>
		public int BreakBackgroundColor { get; set; }
		public int BreakTextColor { get; set; }
		public int ActiveBackgroundColor { get; set; }
		public int ActiveTextColor { get; set; }
		public int MissingBackgroundColor { get; set; }
		public int MissingTextColor { get; set; }
		public int UpdatedBackgroundColor { get; set; }
		public int UpdatedTextColor { get; set; }
		public int DataPreviewBackgroundColor { get; set; }
		public int DataPreviewTextColor { get; set; }
		public int MaxSearchResults { get; set; }

		/// <summary>
		/// Marker that Save writes for a null or empty footer. On read it becomes a single space,
		/// so a cleared footer stays blank instead of getting the default text.
		/// </summary>
		private const string EMPTY_STRING_PLACEHOLDER = @"^";

		private void ReadEntries()
		{
			AskOnClose = GetBoolean("AskOnClose");
			StandardReport = GetString("StandardReport", "UserTimeSheet");
			IsTouchSelectionEnabled = GetBoolean("IsTouchSelectionEnabled");
			ApplicationKey = GetString("ApplicationKey", string.Empty);
			Enums.Settings.ViewingSystem viewingSystem;
			// Parses case-insensitively with System60 as the default name; an unrecognised name
			// gives the enum's default value.
			if (Enum.TryParse(GetString("ViewingSystem", "System60"), true, out viewingSystem))
				ViewingSystem = viewingSystem;
			else
				ViewingSystem = default(Enums.Settings.ViewingSystem);

			ShowWeekends = GetBoolean("ShowWeekends", true);
			ShowHolidays = GetBoolean("ShowHolidays", true);
			ShowBreaks = GetBoolean("ShowBreaks", true);
			ShowWeekdays = GetBoolean("ShowWeekdays", true);
			ShowMissingdays = GetBoolean("ShowMissingdays", false);
			ShowTimeEntryPopups = GetBoolean("ShowTimeEntryPopups", false);
			ShowChanges = GetBoolean("ShowChanges", false);
			ReportFooter = GetString("ReportFooter",
									 @"{{de:Erstellt mit TellaLin - die Zeiterfassung die Mehr kann!}{en:Printed with TellaLin - the time-recording, that can do more.}}".Translate());
			// Example: stored "^" gives " ", and stored "  Text " gives "Text". A footer of only
			// spaces trims to "", which Save then writes as the marker.
			ReportFooter = ReportFooter == EMPTY_STRING_PLACEHOLDER ? @" " : ReportFooter.Trim();
			ReportUseColors = GetBoolean("UseColors");
		    BreakBackgroundColor = GetInteger("BreakBackgroundColor", Color.Transparent.ToArgb());
		    BreakTextColor = GetInteger("BreakTextColor", Color.CornflowerBlue.ToArgb());
		    ActiveBackgroundColor = GetInteger("ActiveBackgroundColor", Color.Transparent.ToArgb());
		    ActiveTextColor = GetInteger("ActiveTextColor", Color.Firebrick.ToArgb());
		    MissingBackgroundColor = GetInteger("MissingBackgroundColor", Color.DarkKhaki.ToArgb());
		    MissingTextColor = GetInteger("MissingTextColor", Color.White.ToArgb());
		    UpdatedBackgroundColor = GetInteger("UpdatedBackgroundColor", Color.GreenYellow.ToArgb());
		    UpdatedTextColor = GetInteger("UpdatedTextColor", Color.Black.ToArgb());
		    DataPreviewBackgroundColor = GetInteger("DataPreviewBackgroundColor", Color.Honeydew.ToArgb());
		    DataPreviewTextColor = GetInteger("DataPreviewTextColor", Color.Chocolate.ToArgb());

		    DateTime timeValue;
		    // Stored in invariant format so it parses the same under any UI culture. A missing or
		    // unparsable value becomes today's date.
		    if (DateTime.TryParse(GetString("LastTerminalSync", DateTime.Today.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture, DateTimeStyles.None, out timeValue))
		        LastTerminalSync = timeValue;
		    else
		        LastTerminalSync = DateTime.Today;

			// 500 results are allowed when no limit is stored.
			MaxSearchResults = GetInteger("MaxSearchResults", 500);
		}

		public void Save()
		{
			SetBoolean("AskOnClose", AskOnClose);
			SetString("StandardReport", StandardReport);
			SetString("ApplicationKey", ApplicationKey);
            if (IsTouchSelectionEnabled.HasValue)
			    SetBoolean("IsTouchSelectionEnabled", IsTouchSelectionEnabled.Value);
			SetString("ViewingSystem", ViewingSystem.ToString());
			SetBoolean("ShowWeekends", ShowWeekends);
			SetBoolean("ShowHolidays", ShowHolidays);
			SetBoolean("ShowBreaks", ShowBreaks);
			SetBoolean("ShowWeekdays", ShowWeekdays);
			SetBoolean("ShowMissingdays", ShowMissingdays);
			SetBoolean("ShowTimeEntryPopups", ShowTimeEntryPopups);
			SetBoolean("ShowChanges", ShowChanges);
		    SetInteger("BreakBackgroundColor", BreakBackgroundColor);
		    SetInteger("BreakTextColor", BreakTextColor);
		    SetInteger("ActiveBackgroundColor", ActiveBackgroundColor);
		    SetInteger("ActiveTextColor", ActiveTextColor);
		    SetInteger("MissingBackgroundColor", MissingBackgroundColor);
		    SetInteger("MissingTextColor", MissingTextColor);
		    SetInteger("UpdatedBackgroundColor", UpdatedBackgroundColor);
		    SetInteger("UpdatedTextColor", UpdatedTextColor);
		    SetInteger("DataPreviewBackgroundColor", DataPreviewBackgroundColor);
		    SetInteger("DataPreviewTextColor", DataPreviewTextColor);
            // Keeps an empty footer distinguishable from a missing one; see
            // EMPTY_STRING_PLACEHOLDER.
            SetString("ReportFooter", string.IsNullOrEmpty(ReportFooter) ? EMPTY_STRING_PLACEHOLDER : ReportFooter);
			SetBoolean("UseColors", ReportUseColors);
			// Uses the invariant culture to match the parse in ReadEntries; fractions of a second
			// are not kept.
			SetString("LastTerminalSync", LastTerminalSync.ToString(CultureInfo.InvariantCulture));
			SetInteger("MaxSearchResults", MaxSearchResults);
		}
	}
}

/*
 * Holds two TpClient options in the "TpClient" section: whether to ask on close and the standard
 * report name. The constructor loads them with defaults, the properties change only the fields,
 * and nothing reaches the file until Save.
 */
namespace TellaLin.Registry{
    /// <summary>
    /// Stores misc. settings of the TpClient.exe in the "TpClient" section
    /// </summary>
    public class RegTpClientSettings : RegistryBase{
        private string standardReport;
        private  bool askOnClose;


        /// <summary>
        /// The way to store misc. settings for the TpClient.
        /// </summary>
        public RegTpClientSettings() : base("TpClient"){
            ReadEntries();
        }

        /// <summary>
        /// Should the TpClient ask, if data has to be saved when closing the application?
        /// </summary>
        public bool AskOnClose{
            get { return askOnClose; }
            set { askOnClose = value; }
        }

        /// <summary>
        /// Zeitnachweis (standard stimesheet name)
        /// </summary>
        public string StandardReport{
            get { return standardReport; }
            set { standardReport = value; }
        }

        private void ReadEntries(){
            // A missing or non-boolean entry yields true.
            AskOnClose = GetBoolean("AskOnClose", true);
            // "UserTimeSheet" is used when the entry is missing or empty.
            StandardReport = GetString("StandardReport", "UserTimeSheet");
        }

        public void Save(){
            SetBoolean("AskOnClose", AskOnClose);
            WriteString("StandardReport", StandardReport);
        }
    }
}

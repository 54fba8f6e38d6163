/*
 * The base class for connection input controls in a setup wizard. Reading IsValid creates a fresh
 * connection and lets a subclass fill it through StoreInHash. It then probes the database for
 * availability and version and checks the result against one flag, which DbmsMustExists and
 * DbmsMustNotExists read from opposite sides. The outcome stays in LatestVersion, DbConnection and
 * ErrorMessage for the caller to read.
 */
using System.Data.SqlClient;
using static TellaLin.Business.Factory;
using TellaLin.Interfaces.DatabaseProvider;
using TellaLin.Interfaces.Exceptions;
using TellaLin.Locale;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Flow.OpenDatabase
{
    public class DbmsConnection : LocalizedControl
    {
        private string errorMessage;
        private double latestVersion;
        private ITellaLinConnection dbConnection;
        private System.ComponentModel.IContainer components = null;

        private bool dbmsMustExists = true;

        public DbmsConnection() : base("TpFlow")
        {
            InitializeComponent();
        }

        public virtual bool IsValid
        {
            get
            {
                bool result = true;
                // Reset on each read, so a failed probe leaves 0 rather than an earlier version.
                latestVersion = 0;
                try
                {
                    dbConnection = TellaLin.Business.Factory.DatabaseProvider.CreateConnection();
                    StoreInHash(DbConnection);

                    // Any error from the availability or version calls is swallowed and leaves the
                    // version at 0. The existence rules below then decide the result.
                    try
                    {
                        DatabaseProvider.IsDatabaseAvailable(DbConnection);
                        latestVersion = DatabaseProvider.GetDatabaseVersion(DbConnection);
                    }
                    catch
                    {
                        //bool muss keine datenbank da sein
                    }

                    // Example: the version stays 0 and the database must exist, so the exception's
                    // message goes into ErrorMessage and the result is false.
                    if(latestVersion == 0 && DbmsMustExists)
                    {
                        throw new DatabaseNotInitializedException();
                    }

                    // Example: a version of 2 is found where no database may exist, so the result
                    // is false with an already-in-use message.
                    if (latestVersion > 0 && DbmsMustNotExists)
                    {
                        throw new DatabaseAlreadyInUseException();
                    }
                }
                catch (SqlException)
                {
                    // A SqlException from creating or filling the connection returns false and
                    // leaves ErrorMessage unchanged.
                    result = false;
                }
                catch (System.Exception ex)
                {
                    errorMessage = ex.Message;
                    result = false;
                }
                return result;
            }
        }

        public virtual bool DbmsMustExists
        {
            get
            {
                return dbmsMustExists;
            }
            set
            {
                dbmsMustExists = value;
            }
        }

        public double LatestVersion
        {
            get { return latestVersion; }
        }


        /// <summary>
        /// Null until IsValid is first read, and replaced on every read.
        /// </summary>
        public ITellaLinConnection DbConnection
        {
            get { return dbConnection; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        /// <summary>
        /// The inverse view of the same field, so setting either property changes the other.
        /// </summary>
        public bool DbmsMustNotExists
        {
            get
            {
                return !dbmsMustExists;
            }
            set
            {
                dbmsMustExists = !value;
            }
        }

        /// <summary>
        /// The base class adds nothing, so the connection stays as the provider created it.
        /// </summary>
        public virtual void StoreInHash(ITellaLinConnection assistentVo)
        {
            //Hier kann man nix einspeichern
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}

using PrilaVia.Windows;
using TellaLin.Flow.OpenDatabase;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Flow.CreateDatabase
{
    /// <summary>
    /// Choice of a database that must not exist yet; going on creates it and saves the connection.
    /// </summary>
    public class CreateChooseDatabase : ChooseDatabase
    {
        public CreateChooseDatabase()
        {
            Name = "CreateChooseDatabase";
            SqlDatabaseInputFields.DbmsMustExists = false;
            AccessDatabaseInputFields.DbmsMustExists = false;
        }

        protected override AssistentControl NextControl
        {
            get
            {
                TellaLin.Business.Factory.DatabaseProvider.CreateDatabase((ITellaLinConnection)Tag);
                return base.NextControl;
            }
        }
    }
}

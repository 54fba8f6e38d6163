/*
 * Reads the first stored TelnoRoettings row through a data mapper, or starts from a new object,
 * and hands it to one TelnoRoOptionsControl page. On OK the same object is saved after the page's
 * Ok() has run, and the mapper lives until the dialog is disposed.
 */
using System.Linq;
using TellaLin.Common.DataAccess;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao.Settings;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Profiles.Controls.Options;

namespace TellaLin.Profiles.Menu.Extras
{
    /// <summary>
    /// The profile manager's options (default rights of new profiles), read from and saved to the database.
    /// </summary>
    public class TelnoRoOptionsDialog : OptionDialog
    {
        public TelnoRoOptionsDialog(ITellaLinConnection connection)
            : base("TelnoRo")
        {
            Connection = connection;
            var mapper = new DataAccessBase().CreateMapper(connection);
            var settings = mapper.Select(typeof(TelnoRoettings)).Cast<ITelnoRoettings>().FirstOrDefault() ?? new TelnoRoettings();
            AddControl(new TelnoRoOptionsControl(settings));
            OnOkEvent += () => mapper.Save(settings);
            Disposed += (sender, e) => mapper.Dispose();
            Name = "TelnoRoOptionsDialog";
        }
    }
}

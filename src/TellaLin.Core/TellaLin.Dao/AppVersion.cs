/*
 * Maps one row of the GLOBAL table: an application key, its version string, the install date and a
 * flag marking the install as inconsistent. CreateNewObject lets the data layer create blank
 * instances of this type.
 */
using System;
using PrilaVia.Data;

namespace TellaLin.Common.DataAccess
{
    [Serializable, Table("GLOBAL")]
    public class AppVersion : Common.DataAccess.Entity, IAppVersion
    {
        private string appKey;
        private string version;
        private DateTime installDate;
        private bool isInconsistent;

        /// <summary>
        /// The declared column lengths are 3 characters for APPKEY and 20 for VERSION below.
        /// </summary>
        [PropertyName("APPKEY"), PropertyLength(3)]
        public string AppKey
        {
            get { return appKey; }
            set { appKey = value; }
        }

        [PropertyLength(20), PropertyName("VERSION")]
        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        [PropertyName("INSTALLDATE")]
        public DateTime InstallDate
        {
            get { return installDate; }
            set { installDate = value; }
        }

        [PropertyName("INCONSISTENT")]
        public bool IsInconsistent
        {
            get { return isInconsistent; }
            set { isInconsistent = value; }
        }

        /// <summary>
        /// Each new instance gets a fresh Guid Id and IsNew set to true from the Entity base class.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            return new AppVersion();
        }
    }
}

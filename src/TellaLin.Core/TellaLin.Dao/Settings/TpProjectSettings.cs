/*
 * Holds one boolean project setting, tagged with the table TP_PROJ_SETTINGS and the column
 * INSTANT_PROJECT, and creates blank instances through CreateNewObject.
 */
using System;
using PrilaVia.Data;
using TellaLin.Common;
using TellaLin.Common.DataAccess;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    [Table("TP_PROJ_SETTINGS")]
    public class TpProjectSettings : Entity, ITpProjectSettings
    {
        private bool instantProjectCreation;

        [PropertyName("INSTANT_PROJECT")]
        public bool InstantProjectCreation
        {
            get { return instantProjectCreation; }
            set { instantProjectCreation = value; }
        }

        /// <summary>
        /// Callers holding the base type get this concrete class; InstantProjectCreation starts
        /// false.
        /// </summary>
        public override PrilaVia.Data.IValueObject CreateNewObject()
        {
            return new TpProjectSettings();
        }
    }
}

/*
 * Entity for a language with a display name, an identifier string and an integer code, mapped by
 * its Table attribute to the Language table.
 */
using System;

using PrilaVia.Data;
using TellaLin.Dao.Core;

namespace TellaLin.Dao {

    #region Table
    [Serializable()]
    [Table("Language")]
    #endregion
    public class Language : Entity {

        #region Attributes

        private string name;
        private string identifier;
        private int code;

        #endregion

        #region Getters and Setters

        public string Name {
            get { return this.name; }
            set { this.name = value; }
        }

        public string Identifier {
            get { return this.identifier; }
            set { this.identifier = value; }
        }

        public int Code {
            get { return this.code; }
            set { this.code = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns Name as it is, so a language without a name shows as null.
        /// </summary>
        public override string ToString() {
            return this.Name;
        }

        /// <summary>
        /// Returns a blank Language with no values copied from this one.
        /// </summary>
        public override IValueObject CreateNewObject() {
            return new Language();
        }

        #endregion

    }

}

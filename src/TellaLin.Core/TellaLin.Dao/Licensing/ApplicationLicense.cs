using System;
using TellaLin.Common.DataAccess;
using PrilaVia.Data;

namespace TellaLin.Dao.Licensing
{
    /// <summary>Entity of an application license pack.</summary>
    [Serializable]
    [Table("TP_APPLICENSES")]
    public class ApplicationLicense : Entity, IApplicationLicense
    {
        /// <summary>
        /// AppKey is limited to three characters by PropertyLength; longer values do not fit the
        /// column.
        /// </summary>
        private string appKey;
        /// <summary>
        /// 3-digit application key which occures at the beginning of
        /// the serialnumber of a licencepack ie 101 for Tellalin
        /// </summary>
        [PropertyName("APPKEY")]
        [Required]
        [PropertyLength(3)]
        public string AppKey
        {
            get { return appKey; }
            set { appKey = value; }
        }

        private string licensedFor;
        /// <summary> Licensee </summary>
        [PropertyName("LICENSED_FOR")]
        [Required]
        [PropertyLength(100)]
        public string LicensedFor
        {
            get { return licensedFor; }
            set { licensedFor = value; }
        }

        /// <summary>
        /// LicenseCode is the only unique column here, so two packs with the same serial cannot
        /// both be stored.
        /// </summary>
        private string licenseCode;
        /// <summary>
        /// Serial number for the License. This is a unique number and
        /// identifies the license.
        /// </summary>
        [PropertyName("LICENSE_CODE")]
        [Required]
        [PropertyLength(100)]
        [Unique]
        public string LicenseCode
        {
            get { return licenseCode; }
            set { licenseCode = value; }
        }

        /// <summary>
        /// CountKeys, UsedKeys, ValidUntil and ValidForVersion are Ignore and never persisted; they
        /// must be filled in after loading, or they stay 0, min date and null.
        /// </summary>
        private int countKeys;
        /// <summary> number of licenses in licensepack </summary>
        [Ignore]
        public int CountKeys
        {
            get { return countKeys; }
            set { countKeys = value; }
        }

        private int usedKeys;
        /// <summary> number of licenses which are HANDED OUT, atm (i.e. to a user) </summary>
        [Ignore]
        public int UsedKeys
        {
            get { return usedKeys; }
            set { usedKeys = value; }
        }

        /// <summary> number of licenses which are still FREE to use </summary>
        [Ignore]
        public int FreeKeys
        {
            // Derived, never stored: 10 keys with 3 used gives 7. If UsedKeys exceeds CountKeys
            // the result is negative; nothing here clamps it.
            get { return this.CountKeys - this.UsedKeys; }
        }

        private DateTime validUntil;
        /// <summary> date until licensepack is valid for use </summary>
        [Ignore]
        public DateTime ValidUntil
        {
            get { return validUntil; }
            set { validUntil = value; }
        }

        private string validForVersion;
        /// <summary>
        /// version for precise product which is licensed.
        /// 3-digit string eg "105" is for TellaLin V5.1.0
        /// </summary>
        [Ignore]
        public string ValidForVersion
        {
            get { return validForVersion; }
            set { validForVersion = value; }
        }

        /// <see cref="PrilaVia.Data.ValueObject.CreateNewObject()" />
        public override IValueObject CreateNewObject()
        {
            return new ApplicationLicense();
        }
    } // End of class APPLICATIONLICENSE
}

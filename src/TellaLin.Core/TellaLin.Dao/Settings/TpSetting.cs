using System;
using System.ComponentModel;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Settings
{
    /// <summary>
    /// Class to save "Settings"
    /// </summary>
    [PrilaVia.Data.Table("TP_SETTINGS")]
    [Serializable]
    public class TpSetting : Entity, ITpSetting, IEntity, IComparable
    {
        /// <summary>
        /// Unique Group with GroupKey, UserId, Parameter and SequenceNr is Key
        /// </summary>
        const int UNIQUE_GROUP = 123;

        /// <summary>
        /// Creates new instance of <see cref="TpSetting"/>
        /// </summary>
        /// <returns>New instance of <see cref="TpSetting"/> as <see cref="IValueObject"/>.</returns>
        public override IValueObject CreateNewObject()
        {
            // Persistence calls this to create empty rows when loading, so it must return this
            // exact type.
            return new TpSetting();
        }

        /// <summary>
        /// Gets or sets the group key.
        /// </summary>
        /// <value>The group key.</value>
        [PrilaVia.Data.Required]
        [PrilaVia.Data.Unique(UNIQUE_GROUP)]
        [PrilaVia.Data.PropertyName("GROUPKEY")]
        [PrilaVia.Data.PropertyLength(255)]
        public string GroupKey { get; set; }

        /// <summary>
        /// Gets or sets the TellaLin user identifier.
        /// </summary>
        /// <value>
        /// The TellaLin user identifier.
        /// </value>
        [PrilaVia.Data.PropertyName("USER_ID")]
        [PrilaVia.Data.ForeignKey(typeof(User), "Id", PrilaVia.Data.DeleteCascade.NotSet)]
        [PrilaVia.Data.Unique(UNIQUE_GROUP)]
        public Guid? UserId { get; set; }
        
        /// <summary>
        /// Gets or sets the parameter name.
        /// </summary>
        /// <value>The parameter name.</value>
        [PrilaVia.Data.Required]
        [PrilaVia.Data.Unique(UNIQUE_GROUP)]
        [PrilaVia.Data.PropertyName("PARAMETER_NAME")]
        public string Parameter { get; set; }

        /// <summary>
        /// Gets or sets the type of the parameter.
        /// </summary>
        /// <value>The type of the parameter.</value>
        [PrilaVia.Data.PropertyName("PARAMETER_TYPE")]
        public string ParameterType { get; set; }

        /// <summary>
        /// Gets / Sets the sequence number. This is to be able to have a parameter multiple times.
        /// </summary>
        /// <value>The sequence number.</value>
        [PrilaVia.Data.Required]
        [PrilaVia.Data.Unique(UNIQUE_GROUP)]
        [PrilaVia.Data.PropertyName("SEQ_NR")]
        [System.ComponentModel.DefaultValue(0)]
        public int SequenceNr { get; set; }

        /// <summary>
        /// Gets or sets the string value.
        /// </summary>
        /// <value>The string value.</value>
        [PrilaVia.Data.PropertyName("STR_VALUE")]
        public string StringValue { get; set; }

        /// <summary>
        /// Gets or sets the int value.
        /// </summary>
        /// <value>The int value.</value>
        [PrilaVia.Data.PropertyName("INT_VALUE")]
        public int? IntValue { get; set; }

        /// <summary>
        /// Gets or sets the date time value.
        /// </summary>
        /// <value>The date time value.</value>
        [PrilaVia.Data.PropertyName("DAT_VALUE")]
        public DateTime? DateTimeValue { get; set; }

        /// <summary>
        /// Gets or sets the double value.
        /// </summary>
        /// <value>The double value.</value>
        [PrilaVia.Data.PropertyName("DBL_VALUE")]
        public double? DoubleValue { get; set; }

        /// <summary>
        /// Gets or sets the TimeSpan value.
        /// </summary>
        /// <value>The TimeSpan value.</value>
        [PrilaVia.Data.PropertyName("TSP_VALUE")]
        public TimeSpan? TimeSpanValue { get; set; }

        /// <summary>
        /// Gets or sets the boolean value.
        /// </summary>
        /// <value>The boolean value.</value>
        [PrilaVia.Data.PropertyName("BOL_VALUE")]
        public bool? BooleanValue { get; set; }

        /// <summary>
        /// Gets a value indicating whether [value is null].
        /// </summary>
        /// <value><c>true</c> if [value is null]; otherwise, <c>false</c>.</value>
        [Ignore]
        public bool IsNull
        {
            // An empty string counts as no value, so a row whose StringValue is empty and whose
            // other value columns are all null is reported as null.
            get { return (string.IsNullOrEmpty(StringValue) && IntValue == null && DateTimeValue == null && DoubleValue == null && TimeSpanValue == null && BooleanValue == null); }
        }

        /// <summary>
        /// Compares the string-values of two objects
        /// </summary>
        /// <param name="obj">The object to compare with.</param>
        public int CompareTo(object obj)
        {
            // Returns 0 when the members compare equal; otherwise the order comes only from hash
            // codes, so it is arbitrary and can even give 0 for unequal objects. The cast throws
            // if obj is not an ITpSetting.
            return ObjectHelper.MemberCompare(this, (ITpSetting)obj, true) ? 0 : GetHashCode().CompareTo(obj.GetHashCode());
        }
    }
}

/*
 * Defines three name orderings, numbered 0 to 2 in declaration order, whose labels come from
 * FullNameModeRes through UITypeConverter.
 */
using System.ComponentModel;
using TellaLin.Enums.Core;

namespace TellaLin.Enums.Settings {
    /// <summary>
    /// There is no Undefined member, so the default value 0 is FirstNameLastName.
    /// </summary>
    [TypeConverter(typeof(UITypeConverter))]
    public enum FullNameMode
    {

        [UIDescription(typeof(FullNameModeRes), "FirstNameLastName", UIAttributeUsage.Both)]
        FirstNameLastName,
            
        [UIDescription(typeof(FullNameModeRes), "LastNameFirstName", UIAttributeUsage.Both)]
        LastNameFirstName,

        [UIDescription(typeof(FullNameModeRes), "PrefixLastNameFirstName", UIAttributeUsage.Both)]
        PrefixLastNameFirstName,
        /// <summary>
        /// Each alias shares its target's value, so converting a value back to text may give either
        /// name; inserting a member above PrefixLastNameFirstName would renumber it and its
        /// aliases.
        /// </summary>
        Default = FirstNameLastName, Symbiosis = LastNameFirstName, SwitzerlandForFairStructured = PrefixLastNameFirstName,
        FirstnameLastname = FirstNameLastName, LastnameFirstname = LastNameFirstName, BrazilianDutchKaizer = PrefixLastNameFirstName

    }

}

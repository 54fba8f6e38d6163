/*
 * Lists confidentiality levels numbered from 0; only Undefined, Private and Public carry
 * UIDescription resource keys, while All (3) and GlobalPrivate (4) have none.
 */
using System.ComponentModel;
using TellaLin.Enums.Core;

namespace TellaLin.Enums.Core {

    [TypeConverter(typeof(UITypeConverter))]
    public enum Confidentiality
    {

        [UIDescription(typeof(ConfidentialityRes), "Undefined", UIAttributeUsage.Both)]
        Undefined,

        [UIDescription(typeof(ConfidentialityRes), "Private", UIAttributeUsage.Both)]
        Private,

        [UIDescription(typeof(ConfidentialityRes), "Public", UIAttributeUsage.Both)]
        Public,

        All,

        GlobalPrivate,

    }

}

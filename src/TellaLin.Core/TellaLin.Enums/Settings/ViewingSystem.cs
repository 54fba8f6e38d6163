/*
 * Lists two viewing systems, System60 = 0 and System100 = 1, plus Undefined = -1, with labels from
 * ViewingSystemRes.
 */
using System.ComponentModel;
using TellaLin.Enums.Core;

namespace TellaLin.Enums.Settings
{
    [TypeConverter(typeof(UITypeConverter))]
    public enum ViewingSystem
    {
        /// <summary>
        /// Undefined is -1, so a default value of 0 is System60 rather than unset.
        /// </summary>
        [UIDescription(typeof(ViewingSystemRes), "Undefined", UIAttributeUsage.Both)]
        Undefined = -1,

        [UIDescription(typeof(ViewingSystemRes), "System60", UIAttributeUsage.Both)]
        System60 = 0,

        [UIDescription(typeof(ViewingSystemRes), "System100", UIAttributeUsage.Both)]
        System100 = 1,

        /// <summary>
        /// Every member from here on is an alias, so parsing any of them yields 0 or 1, and a
        /// stored 0 or 1 may read back under any of its names.
        /// </summary>
        Time = System60,
        Decimal = System100,
        ViewingSystem60 = System60,
        ViewingSystem100 = System100,
        Buero = System60,
        OriginalSystem = System60, ByHours = System60, Local = System60,
        Industry = System100, Twelve = System100, TbdWeeks = System100, Date = System100, Person = System100, Client = System100, TpDesktopClient = System100
    }

}

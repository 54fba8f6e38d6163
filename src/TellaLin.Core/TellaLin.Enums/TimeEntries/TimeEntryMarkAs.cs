using System;
using System.ComponentModel;
using TellaLin.Enums.Core;

namespace TellaLin.Enums.TimeEntries
{
    /// <summary>
    /// No member has the value 0, so an entry with no marks has no label. Marks combine as bits,
    /// e.g. Paid | Onsite = 0x5.
    /// </summary>
    [Flags]
    [TypeConverter(typeof(UITypeConverter))]
    public enum TimeEntryMarkAs
    {

        // Specifies the paid time entry
        [UIDescription(typeof(TimeEntryMarkAsRes), "Paid", UIAttributeUsage.Both)]
        Paid = 0x1,

        // Specifies the time entry is important
        [UIDescription(typeof(TimeEntryMarkAsRes), "Important", UIAttributeUsage.Both)]
        Important = 0x2,

        // Specifies the time entry has been on site
        [UIDescription(typeof(TimeEntryMarkAsRes), "Onsite", UIAttributeUsage.Both)]
        Onsite = 0x4,

        // Specifies the time entry should not be invoiced
        [UIDescription(typeof(TimeEntryMarkAsRes), "NotInvoiced", UIAttributeUsage.Both)]
        NotInvoiced = 0x8,

        OnSite = Onsite,
        NONE = 0, PAID = Paid, Payed = Paid, IMPORTANT = Important, ON_SITE = Onsite, NOT_INVOICED = NotInvoiced, Unbilled = NotInvoiced

    }

}

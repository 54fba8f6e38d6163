/*
 * Carries the archive search filters from the client; UsePaging decides whether PageSize limits
 * the rows requested.
 */
using System;

namespace TellaLin.Datafox.Entities
{
    public class ArchiveTableSetSearchDto
    {
        public string SearchValue { get; set; }
        public bool UsePaging { get; set; }
        public int PageSize { get; set; }
        public DateTime? SearchFromDate { get; set; }
        public DateTime? SearchToDate { get; set; }
        public bool? ShowFaultyEntries { get; set; }
    }
}

/*
 * Navigation entry with display text, icon and font, an action run to open the page, and child
 * links that form a tree.
 */
using System;
using System.Collections.Generic;

namespace TellaLin.Wpf.Common.UI
{
    public class PageLink
    {
        public string Header { get; set; }
        public string Title { get; set; }
        public string Icon { get; set; }
        public Action GoToPage { get; set; }
        public string FontFamily { get; set; }
        public IEnumerable<PageLink> SubPages { get; set; }
    }
}

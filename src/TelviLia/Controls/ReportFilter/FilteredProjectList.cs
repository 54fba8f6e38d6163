/*
 * Presents a fixed set of project items as a bindable list that a text filter can narrow. The full
 * set is copied once at construction, and each change of Filter rebuilds the visible items from
 * that copy and signals a single reset to bound controls.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MoreLinq;
using TellaLin.Wpf.Common.UI.Entities;

namespace TellaLin.TelviLia.Controls.ReportFilter
{
    public class FilteredProjectList : BindingList<ProjectItem>, IBindingListView
    {
        private string filter;
        /// <summary>
        /// Unfiltered source for every rebuild; only items passed to the constructor are in it, so
        /// items added later through Add drop out at the next filter change.
        /// </summary>
        private readonly List<ProjectItem> originalList =  new List<ProjectItem>();

        public FilteredProjectList()
        {
        }

        public FilteredProjectList(IEnumerable<ProjectItem> searchProjects)
        {
            originalList = searchProjects.ToList();

            foreach (var p in originalList)
            {
                Add(p);
            }
        }

        public void ApplySort(ListSortDescriptionCollection sorts)
        {
        }

        public void RemoveFilter()
        {
            Filter = null;
        }

        public string Filter
        {
            get => this.filter;
            set
            {
                // Setting the same value again skips the rebuild and the reset event.
                if (this.filter != value)
                {
                    this.filter = value;

                    // Per-item change events stay off during Clear and the adds, so bound controls
                    // see just the one Reset raised below.
                    this.RaiseListChangedEvents = false;

                    this.Items.Clear();

                    // Null or empty shows all items; otherwise SaveAsName must contain the trimmed
                    // filter, ignoring case, so " ab " matches "Tab Report", and a filter of
                    // spaces trims to "" and matches every item.
                    this.originalList.Where(c => string.IsNullOrEmpty(this.filter) || c.SaveAsName.IndexOf(this.filter.Trim(), System.StringComparison.InvariantCultureIgnoreCase) >= 0)
                        .ForEach(c => { this.Items.Add(c); });

                    this.RaiseListChangedEvents = true;

                    this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
                }
            }
        }


        public ListSortDescriptionCollection SortDescriptions => new ListSortDescriptionCollection();

        public bool SupportsAdvancedSorting => false;

        public bool SupportsFiltering => true;
    }
}

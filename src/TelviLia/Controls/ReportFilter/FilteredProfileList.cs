/*
 * Bindable lists of user profiles that list-bound controls can filter by text through
 * IBindingListView. The constructor keeps a full copy sorted by SaveAsName, and setting Filter
 * rebuilds the visible items from that copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MoreLinq;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;

namespace TellaLin.TelviLia.Controls.ReportFilter {
    /// <summary>
    /// Closed generic forms of FilteredProfileList for plain user profiles and for project users.
    /// </summary>
    public class FilteredUserList : FilteredProfileList<UserProfileDto> {
        public FilteredUserList(IEnumerable<UserProfileDto> searchUser)
            : base(searchUser) {
        }
    }

    public class FilteredProjectUserList : FilteredProfileList<ProjectUserDto> {
        public FilteredProjectUserList(IEnumerable<ProjectUserDto> searchUser)
            : base(searchUser) {
        }
    }

    public abstract class FilteredProfileList<T> : BindingList<T>, IBindingListView where T : UserProfileDto {
        private string filter;
        private readonly List<T> originalList = new List<T>();

        #region Constructors

        protected FilteredProfileList(IEnumerable<T> searchUser) {
            // A null source gives an empty list rather than an exception.
            originalList = searchUser?.OrderBy(u => u.SaveAsName).ToList() ?? new List<T>();
            foreach (var item in originalList)
                Add(item);
        }

        #endregion Constructors

        #region IBindingListView Members

        /// <summary>
        /// Sort requests are ignored; the list keeps its constructor order.
        /// </summary>
        public void ApplySort(ListSortDescriptionCollection sorts) {
        }

        public void RemoveFilter() {
            Filter = null;
        }

        public string Filter {
            get { return filter; }

            set {
                if (filter == value) return;
                filter = value;
                // Per-item change events are off while Items is rebuilt, and a single Reset
                // afterwards tells bound controls to reload.
                RaiseListChangedEvents = false;
                Items.Clear();

                // Matching is a case-insensitive substring test on the trimmed filter, e.g. " ann
                // " keeps "Joanna"; a whitespace-only filter trims to empty, IndexOf of an empty
                // string returns 0, and every item stays.
                originalList.Where(
                    c =>
                        string.IsNullOrEmpty(filter) ||
                        c.SaveAsName.IndexOf(filter.Trim(), StringComparison.InvariantCultureIgnoreCase) >= 0).ForEach(Items.Add);

                RaiseListChangedEvents = true;
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }

        public ListSortDescriptionCollection SortDescriptions {
            get { return new ListSortDescriptionCollection(); }
        }

        public bool SupportsAdvancedSorting {
            get { return false; }
        }

        public bool SupportsFiltering {
            get { return true; }
        }

        #endregion
    }
}

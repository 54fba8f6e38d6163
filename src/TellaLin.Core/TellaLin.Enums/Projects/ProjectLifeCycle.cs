/*
 * Marks project life-cycle states as bit flags so they can be combined and masked. Aliases reuse
 * the same bits, and All and NotDeleted serve as ready-made masks.
 */
using System;
using System.ComponentModel;
using TellaLin.Enums.Core;

namespace TellaLin.Enums.Projects
{
    /// <summary>
    /// Represents the life cycle of the project
    /// </summary>
    [Flags]
    [TypeConverter(typeof(UITypeConverter))]
    public enum ProjectLifeCycle
    {

        [UIDescription(typeof(ProjectLifeCycleRes), "Undefined", UIAttributeUsage.Both)]
        Undefined = 0,

        // Planning status
        [UIDescription(typeof(ProjectLifeCycleRes), "Planning", UIAttributeUsage.Both)]
        Planning = 0x1,

        // Active status
        [UIDescription(typeof(ProjectLifeCycleRes), "Active", UIAttributeUsage.Both)]
        Active = 0x2,

        // Done status
        [UIDescription(typeof(ProjectLifeCycleRes), "Done", UIAttributeUsage.Both)]
        Done = 0x4,

        // Deleted status
        [UIDescription(typeof(ProjectLifeCycleRes), "Deleted", UIAttributeUsage.Both)]
        Deleted = 0x8,

        /// <summary>
        /// Archived and BulkImport have no UIDescription, and BulkImport (0x20) is left out of All.
        /// </summary>
        Archived = 0x10,
        BulkImport = 0x20,
        NotSet = Undefined, Any = All,

        New = Planning, InPlanning = Planning, Running = Active, Open = Active, Opened = Active, Concluded = Done,

        All = Planning | Active | Done | Deleted | Archived,
        /// <summary>
        /// NotDeleted removes Deleted from All: 0x1F &amp; ~0x8 = 0x17, which is Planning, Active,
        /// Done and Archived.
        /// </summary>
        None = Undefined, Finished = Done, Inactive = Done, Deactivated = Deleted, NotDeleted = All & ~Deleted

    }

}

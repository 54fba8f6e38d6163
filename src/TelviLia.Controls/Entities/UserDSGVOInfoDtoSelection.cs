/*
 * Wraps one UserDSGVOInfoDto as a selectable row. The values are copied into properties stored
 * through the TpViewModelBase accessors, and the DTO itself is kept in DSGVOBacking. Editing a
 * copied property here does not touch the DTO.
 */
using System;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.Entities
{
    public class UserDSGVOInfoDtoSelection : TpViewModelBase
    {
        #region Properties
        /// <summary>
        /// Plain auto-property that is not routed through GetPropertyValue/SetPropertyValue. It is
        /// null when the parameterless constructor is used or info was null.
        /// </summary>
        public UserDSGVOInfoDto DSGVOBacking { get; set; }

        public Guid Id
        {
            get => GetPropertyValue(() => Id);
            set => SetPropertyValue(() => Id, value);
        }

        public bool IsSelected
        {
            get => GetPropertyValue(() => IsSelected);
            set => SetPropertyValue(() => IsSelected, value);
        }

        public DateTime? FirstEntry
        {
            get => GetPropertyValue(() => FirstEntry);
            set => SetPropertyValue(() => FirstEntry, value);
        }

        public DateTime? DeleteUntil
        {
            get => GetPropertyValue(() => DeleteUntil);
            set => SetPropertyValue(() => DeleteUntil, value);
        }

        public string Team
        {
            get => GetPropertyValue(() => Team);
            set => SetPropertyValue(() => Team, value);
        }

        public string Department
        {
            get => GetPropertyValue(() => Department);
            set => SetPropertyValue(() => Department, value);
        }

        public string Branch
        {
            get => GetPropertyValue(() => Branch);
            set => SetPropertyValue(() => Branch, value);
        }

        public string SaveAsName
        {
            get => GetPropertyValue(() => SaveAsName);
            set => SetPropertyValue(() => SaveAsName, value);
        }
        #endregion

        public UserDSGVOInfoDtoSelection() : base(null, null, null)
        {
        }
        /// <summary>
        /// With a null info the constructor returns before any assignment. The row then keeps the
        /// defaults: Id is Guid.Empty, IsSelected is false and DSGVOBacking is null, and isSelected
        /// is ignored.
        /// </summary>
        public UserDSGVOInfoDtoSelection(UserDSGVOInfoDto info, bool isSelected) : base(null, null, null)
        {
            if (info == null)
            {
                return;
            }

            Id = info.Id;
            SaveAsName = info.SaveAsName;
            FirstEntry = info.FirstEntry;
            DeleteUntil = info.DeleteUntil;
            Team = info.Team;
            Department = info.Department;
            Branch = info.Branch;
            // The backing DTO and the selection flag are set after the copied fields, so a row
            // with a backing DTO always has those fields filled from it.
            DSGVOBacking = info;
            IsSelected = isSelected;
        }
    }
}

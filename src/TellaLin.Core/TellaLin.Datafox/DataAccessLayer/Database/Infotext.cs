/*
 * Persisted info text mapped to table DF_INFOS, with column names, lengths, defaults and required
 * flags declared by attributes. A text is limited by user context and a user list, by device
 * context and a device list, and by an optional date range. The IInfotext members expose the
 * concrete User and Device lists as ICoreUser and IDevice lists, building a new list on each get
 * and cloning incoming items on set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    [Table("DF_INFOS")]
    public class Infotext : Entity, IInfotext
    {
        [PropertyName("TYPE")]
        [DefaultValue(InfoType.Common)]
        [Required]
        public InfoType InfoType { get; set; }

        [PropertyName("TXT")]
        [Required]
        [PropertyLength(255)]
        public string Text { get; set; }

        [PropertyName("CONTEXT")]
        [DefaultValue(ValidFor.ValidForAll)]
        [Required]
        public ValidFor UserContext { get; set; }

        [PropertyName("USERS")]
        public List<User> Users
        {
            get { return users; }
            set { users = value; }
        }
        
        /// <summary>
        /// Explicit member: a null list stays null in both directions, unlike ValidPzeMasters,
        /// which turns null into an empty list.
        /// </summary>
        List<ICoreUser> IInfotext.Users
        {
            get
            {
                if (users == null)
                {
                    return null;
                }

                return users.Cast<ICoreUser>().ToList();
            }
            set => users = value != null ? value.CloneCollection<User, ICoreUser>() : null;
        }


        [PropertyName("VALID_SINCE")]
        public DateTime? ValidSince
        {
            get { return validSince; }
            // Only the date part is kept, e.g. a value at 14:30 is stored as 00:00 of the same
            // day; ValidUntil works the same way.
            set { validSince = value != null ? value.Value.Date : (DateTime?)null; }
        }

        private DateTime? validSince = null;

        [PropertyName("VALID_UNTIL")]
        public DateTime? ValidUntil
        {
            get { return validUntil; }
            set { validUntil = value != null ? value.Value.Date : (DateTime?)null; }
        }

        private DateTime? validUntil = null;

        [PropertyName("DEVICE_CONTEXT")]
        [DefaultValue(ValidFor.ValidForAll)]
        [Required]
        public ValidFor DeviceContext { get; set; }


        [PropertyName("DEVICE")]
        [BindPropertyTo(typeof(Device))]
        public List<Device> ValidDevices { get; set; } = new List<Device>();

        List<IDevice> IInfotext.ValidPzeMasters
        {
            get => ValidDevices?.Cast<IDevice>().ToList() ?? new List<IDevice>();
            // Assigning null stores an empty list, and the getter also returns an empty list if
            // ValidDevices was set to null directly.
            set => ValidDevices = value != null ? value.CloneCollection<Device, IDevice>() : new List<Device>();
        }
        
        /// <summary>
        /// Returns a new, empty Infotext whose list fields start empty.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            return new Infotext();
        }

        private List<User> users = new List<User>();
    }
}

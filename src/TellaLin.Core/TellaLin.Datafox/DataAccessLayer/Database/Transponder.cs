/*
 * Entity mapped to DF_TRANSPONDER that ties a transponder id to one user and a list of devices.
 * Setting User keeps UserId in step. The ITransponder view of the devices converts between Device
 * and IDevice lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    [Table("DF_TRANSPONDER")]
    public class Transponder : Entity, ITransponder
    {
        #region Fields

        /// <summary>
        /// Written only through the User setter. Setting UserId directly leaves this field alone,
        /// so User and UserId can disagree.
        /// </summary>
        private ICoreUser user;
        #endregion

        #region Properties

        [PropertyLength(64)]
        [PropertyName("TRANSPONDERID")]
        [Required, Unique]
        public string TransponderId { get; set; }

        [Ignore]
        public ICoreUser User
        {
            get => user;
            set
            {
                user = value;
                // A null user stores Guid.Empty.
                UserId = value?.Id ?? Guid.Empty;
            }
        }

        /// <summary>
        /// Marked Unique as well as required, so each user maps to at most one transponder row.
        /// </summary>
        [PropertyName("USERID")]
        [Required, Unique, ForeignKey(typeof(User), "Id")]
        public Guid UserId { get; set; }

        [PropertyName("CONTEXT")]
        [Required]
        public ValidFor Context { get; set; }

        [PropertyName("DEVICE")]
        [BindPropertyTo(typeof(Device))]
        public List<Device> ValidDevices { get; set; } = new List<Device>();

        List<IDevice> ITransponder.ValidPzeMasters
        {
            // Builds a new list on each read, so adding to the returned list does not change
            // ValidDevices. A null ValidDevices reads as an empty list.
            get => ValidDevices?.Cast<IDevice>().ToList() ?? new List<IDevice>();
            // Copies the items into Device objects via CloneCollection. A null value stores an
            // empty list.
            set => ValidDevices = value != null ? value.CloneCollection<Device, IDevice>() : new List<Device>();
        }
        #endregion

        public override IValueObject CreateNewObject()
        {
            return new Transponder();
        }
    }
}

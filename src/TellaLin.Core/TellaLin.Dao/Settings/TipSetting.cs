using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Users;
using User = TellaLin.Dao.Users.User;

namespace TellaLin.Dao.Settings
{
    /// <summary>
    /// Links a tip name to a user with that user's checked state, persisted in TP_TIPS.
    /// </summary>
    [Serializable]
    [Table("TP_TIPS")]
    public class TipSetting :
        Entity
    {
        private Guid userId;

        /// <summary> Get or sets the Id of the User the setting is linked to </summary>
        [PropertyName("USER"), ForeignKey(typeof(User), "Id", DeleteCascade.Undefined)]
        public Guid UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        private string tipName;

        /// <summary> Name  </summary>
        [PropertyName("TIP")]
        public string TipName
        {
            get { return tipName; }
            set { tipName = value; }
        }

        private bool tipChecked;

        /// <summary> Checked state of the tip </summary>
        [PropertyName("IS_CHECKED")]
        public bool TipChecked
        {
            get { return tipChecked; }
            set { tipChecked = value; }
        }

        /// <summary>
        /// Called to create a new object for data mapper.
        /// </summary>
        /// <returns>Newly created object</returns>
        public override IValueObject CreateNewObject()
        {
            // Returns an empty instance with an empty user Guid, a null tip name and the tip
            // unchecked; the mapper fills in the values.
            return new TipSetting();
        }
    }
}

/*
 * Entity mapped to the VWTP_SUMMARYLOCKS view with a single LOCKED date column, which is adjusted
 * on assignment; CreateNewObject supplies fresh instances of the same type.
 */
using System;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Common;
using TellaLin.Common.DataAccess;

namespace TellaLin.Dao.Users
{
    [ Serializable ]
    [ View( "VWTP_SUMMARYLOCKS" ) ]
    public class SummaryLock : Entity, ISummaryLock
    {
        private DateTime locked;

        [ PropertyName( "LOCKED" ) ]
        public DateTime Locked
        {
            get => locked;
            // Every assigned value goes through TimeHelper.LastDateInMonth before storage, so the
            // getter returns the adjusted date, not the raw input.
            set => locked = TimeHelper.LastDateInMonth( value );
        }

        /// <summary>
        /// Create a new value object
        /// </summary>
        /// <returns>A new value object</returns>
        public override IValueObject CreateNewObject() => new SummaryLock();
    }
}

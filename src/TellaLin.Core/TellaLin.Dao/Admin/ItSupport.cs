/*
 * Maps a support record onto the TP_SUPPORT table through attributes. Start time and support time
 * are required, end time may be null, and reason and signature have length limits of 4000 and 100.
 */
using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;

namespace TellaLin.Dao.Admin
{
    [Serializable]
    [Table("TP_SUPPORT")]
    public class ItSupport : Entity, IItSupport
    {
        /// <summary>
        /// Returns a blank ItSupport, so the Entity base can get new instances of this concrete
        /// type.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            return new ItSupport();
        }

        [PropertyName("START_TIME")]
        [Required]
        public DateTime StartTime { get; set; }

        [PropertyName("END_TIME")]
        public DateTime? EndTime { get; set; }

        [PropertyName("REASON")]
        [PropertyLength(4000)]
        public string Reason { get; set; }

        [PropertyName("SIGNATURE")]
        [PropertyLength(100)]
        public string Signature { get; set; }

        [PropertyName("SUPPORT_TIME")]
        [Required]
        public int SupportTime { get; set; }
    }
}

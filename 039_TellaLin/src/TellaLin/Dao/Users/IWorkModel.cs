using System;
using PrilaVia.Data;

namespace TellaLin.Dao.Users
{

    public interface IWorkModel : IValueObject
    {
        /// <summary>
        /// The PrilaVia.Data PrimaryKey attribute marks Id as the key by which models are stored
        /// and loaded.
        /// </summary>
        [PrimaryKey]
        Guid Id { get; set; }

        DateTime ValidSince { get; set; }

        /// <summary>
        ///   Returns the workday the model describes for the given day.
        /// </summary>
        Workday GetWorkday(DateTime day);

        int WorkdaysPerWeek { get; set; }
        double HoursPerWeek { get; set; }
    }
}

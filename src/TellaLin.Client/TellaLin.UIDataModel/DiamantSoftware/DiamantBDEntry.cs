/*
 * Builds one semicolon-separated BD record for a work-time export. The constructor passes each
 * text field through StringHelper.Limit, with bound 12 for personnel number and cost center and 16
 * for project code. ToString then writes the stored values at fixed field positions.
 */
using System;
using System.Globalization;

using PrilaVia.Utils;

namespace TellaLin.UIDataModel.DiamantSoftware
{
    public class DiamantBDEntry
    {
        public DiamantBDEntry(DateTime date, string personnelNumber, string costCenter, double workTime, string projectCode)
        {
            this.Date = date;
            this.PersonnelNumber = StringHelper.Limit(personnelNumber, 12);
            this.CostCenter = StringHelper.Limit(costCenter, 12);
            this.WorkTime = workTime;
            this.ProjectCode = StringHelper.Limit(projectCode, 16);
        }

        public string ProjectCode { get; }
        public double WorkTime { get; }
        public string CostCenter { get; }
        public string PersonnelNumber { get; }
        public DateTime Date { get; }

        public override string ToString()
        {
            // The record has 18 fields. The date (ddMMyyyy) is field 3, personnel number 6, cost
            // center 7, the literal Stunden 9, work time 14 and project code 18. The invariant N2
            // format gives 7.5 as "7.50".
            return $"BD;0;{this.Date:ddMMyyyy};;;{this.PersonnelNumber};{this.CostCenter};;Stunden;;;;;{WorkTime.ToString("N2", CultureInfo.InvariantCulture)};;;;{this.ProjectCode}";
        }
    }
}

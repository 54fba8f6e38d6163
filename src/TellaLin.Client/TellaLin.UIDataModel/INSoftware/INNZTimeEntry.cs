/*
 * Formats one time entry as a Z-record line for an export. One constructor takes a start and end
 * clock time, the other a work-time amount. Each leaves the other form's properties null. ToString
 * joins fixed-width segments in order: record letter and month, personnel number, day, clock
 * times, amount, task and project. A blank of the same width stands in for a missing segment, so
 * later segments stay in place.
 */
using System;

namespace TellaLin.UIDataModel.INSoftware
{
    public class INNZTimeEntry
    {
        public INNZTimeEntry(DateTime date, string personnelNumber, DateTime workTimeStart, DateTime workTimeEnd, string taskId, string projectId)
        {
            // Only the day is kept here. The second constructor stores the date as given, but
            // ToString prints only date parts, so both produce the same text.
            this.Date = date.Date;
            this.PersonnelNumber = personnelNumber;
            this.WorkTimeStart = workTimeStart;
            this.WorkTimeEnd = workTimeEnd;
            this.TaskId = taskId;
            this.ProjectId = projectId;
        }

        public INNZTimeEntry(DateTime date, string personnelNumber, double workTime, string taskId, string projectId)
        {
            this.Date = date;
            this.PersonnelNumber = personnelNumber;
            this.WorkTime = workTime;
            this.TaskId = taskId;
            this.ProjectId = projectId;
        }

        public DateTime Date { get; }
        public string PersonnelNumber { get; }
        public DateTime? WorkTimeStart { get; }
        public DateTime? WorkTimeEnd { get; }
        public double? WorkTime { get; }
        public string TaskId { get; }
        public string ProjectId { get; }

        public override string ToString()
        {
            // The personnel number is left-aligned and padded to 13 characters. A longer number is
            // not cut, so it pushes the later segments right.
            var result = string.Format("Z{0:yyyyMM}{1,-13}{2:dd.MM.yyyy}", this.Date, this.PersonnelNumber, this.Date);

            if (this.WorkTimeStart.HasValue && this.WorkTimeEnd.HasValue)
            {
                // Both clock times as HH:mm fill 10 characters, for example 08:0016:30.
                result += string.Format("{0:HH:mm}{1:HH:mm}", this.WorkTimeStart, this.WorkTimeEnd);
            }
            else
            {
                result += string.Empty.PadLeft(10);
            }

            if (this.WorkTime != null)
            {
                // A work time of 7.5 is written as "7.50" and padded on the right to 15
                // characters.
                result += string.Format("{0,-15:0.00}", this.WorkTime);
            }
            else
            {
                result += string.Empty.PadLeft(15);
            }

            result += string.Format("{0,-20}{1,-13}", this.TaskId, this.ProjectId);

            // With an empty task and project the 33 trailing pad characters are removed. The
            // leading Z means nothing is removed from the front.
            return result.Trim();
        }
    }
}

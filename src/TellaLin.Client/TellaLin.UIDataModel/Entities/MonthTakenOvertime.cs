/*
 * Immutable pair of an unparsed month label string and the overtime amount taken in it.
 */
namespace TellaLin.UIDataModel.Entities
{
    public class MonthTakenOvertime
    {
        public MonthTakenOvertime(string date, double takenOvertime)
        {
            this.Date = date;
            this.TakenOvertime = takenOvertime;
        }

        public string Date { get; }
        public double TakenOvertime { get; }
    }
}

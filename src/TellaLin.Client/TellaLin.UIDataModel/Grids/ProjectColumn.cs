/*
 * Grid column indices for project data, numbered explicitly from 0 to 30 with no gaps. Code that
 * reads cells by these numbers depends on the values staying stable, so new columns need new
 * numbers rather than shifted ones.
 */
namespace TellaLin.UIDataModel.Grids
{
    public enum ProjectColumn
    {
        ParentProject = 0,
        ProjectId = 1,
        ProjectDescription = 2,
        ProjectOwner = 3,
        ProjectLifeCycle = 4,
        TextColor = 5,
        BackgroundColor = 6,
        StartDate = 7,
        EndDate = 8,
        MaxWorkingTime = 9,
        /// <summary>
        /// Customer reference and name sit next to each other, at 10 and 11.
        /// </summary>
        CustomerRefNr = 10,
        CustomerName = 11,
        Status = 12,
        StatusDescription = 13,
        IsOnBlackList = 14,
        IsOrderBased = 15,
        CostCenter = 16,
        OrderType = 17,
        ContractId = 18,
        PlaceOfServiceProvision = 19,
        ChargingJourneyTime = 20,
        YellowTrafficLight = 21,
        RedTrafficLight = 22,
        Availability = 23,
        ProjectCode = 24,
        Account = 25,
        Price = 26,
        Vat = 27,
        Currency = 28,
        RoundPrecisionInMinutes = 29,
        Rounding = 30,
    }
}

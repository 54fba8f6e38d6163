/*
 * Paging window for searches: first row, last row and a row count.
 */
namespace TellaLin.Dao.Core
{
    public interface IPagingContext
    {
        int FirstRow { get; set; }
        int LastRow { get; set; }
        int RowCount { get; set; }
    }
}

/*
 * Immutable row for the terminal TASK table; the constructor passes project and task barcodes
 * through StringHelper.Limit with 32 and the name with 40.
 */
namespace TellaLin.Datafox.DataAccessLayer.Device
{
    using TellaLin.Datafox.DataAccessLayer.Datafox;

    public class TaskData
    {
        public string ProjectBarcode { get; }
        public string TaskBarcode { get; }
        public string Name { get; }

        public TaskData(string projectBarcode, string taskBarcode, string name)
        {
            this.ProjectBarcode = StringHelper.Limit(projectBarcode, 32);
            this.TaskBarcode = StringHelper.Limit(taskBarcode, 32);
            this.Name = StringHelper.Limit(name, 40);
        }
    }
}

/*
 * Declares customer clipboard exchange. ImportData turns text lines into CustomerDto objects, and
 * CreateClipboardData builds a Windows Forms IDataObject from the chosen columns, customers,
 * viewing system and clipboard command.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;
using TellaLin.UIDataModel.Grids;
using TellaLin.ClientInterfaces.Core;

namespace TellaLin.ClientInterfaces.ExportService
{
    public interface ICustomerExportImportService : ITellaLinService
    {
        List<CustomerDto> ImportData(IEnumerable<string> lines);

        IDataObject CreateClipboardData(IEnumerable<CustomerColumn> customerColumns, IEnumerable<CustomerDto> customers, ViewingSystem viewingSystem, ClipboardCommand command);
    }
}

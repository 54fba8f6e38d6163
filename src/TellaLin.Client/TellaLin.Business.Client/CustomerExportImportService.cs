/*
 * Converts customers to and from rows of strings for a column-based export and import. The
 * caller's list of CustomerColumn values sets the column order. ExportToLine and ImportFromLine
 * work as counterparts: a postal address is flattened to one line joined with ", " on export and
 * split back into lines on import. The deleted flag goes out as localized yes/no text and is read
 * back through the base class's TrueStrings. GetHeaderValue supplies the localized caption for
 * each column, so a header row and the data rows can be built from the same column list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.IoC;
using TellaLin.ClientInterfaces.ExportService;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Enums.Settings;
using TellaLin.UIDataModel.Grids;

namespace TellaLin.Business.Client {
  public class CustomerExportImportService : BaseExportImportService<CustomerColumn, CustomerDto>, ICustomerExportImportService {
    /// <summary>
    /// Binds the interface to one shared instance for IoC; when TryRegister returns false for this
    /// type name, nothing is bound.
    /// </summary>
    public static void InitBinding() {
      if (!PrilaVia.Utils.Mapping.Mapper.TryRegister(typeof(CustomerExportImportService).FullName)) {
        return;
      }
      IoC.Kernel.Bind<ICustomerExportImportService>().To(typeof(CustomerExportImportService)).InSingletonScope();
    }

    /// <summary>
    /// Produces one string per requested column, in the order of customerColumns, so the result
    /// lines up with a header built from the same list. Null arguments throw, and so does a column
    /// outside the handled set.
    /// </summary>
    public override List<string> ExportToLine(IEnumerable<CustomerColumn> customerColumns, CustomerDto customer, ViewingSystem viewingSystem) {
      if (customerColumns == null) {
        throw new ArgumentNullException("customerColumns");
      }
      if (customer == null) {
        throw new ArgumentNullException("customer");
      }
      var resultLine = new List<string>();

      foreach (var cc in customerColumns) {
        switch (cc) {
        case CustomerColumn.CustomerName:
          resultLine.Add(customer.CustomerName);
          break;
        case CustomerColumn.CustomerRefNr:
          resultLine.Add(customer.CustomerRefNr);
          break;
        case CustomerColumn.Website:
          resultLine.Add(customer.Website);
          break;
        case CustomerColumn.ContactPerson:
          resultLine.Add(customer.ContactPerson);
          break;
        case CustomerColumn.ContactPersonJobPosition:
          resultLine.Add(customer.ContactPersonJobPosition);
          break;
        case CustomerColumn.EMailAddress:
          resultLine.Add(customer.EMailAddress);
          break;
        case CustomerColumn.PostalAddress:
          // A null address is written back to the customer as empty, so the DTO passed in is
          // changed. Splitting on both CR and LF leaves empty pieces between them, which the
          // filter drops: "A\r\nB" becomes "A, B".
          customer.PostalAddress = customer.PostalAddress ?? string.Empty;
          resultLine.Add(string.Join(", ", customer.PostalAddress.Split(new[] { '\n', '\r' }).Where(e => !string.IsNullOrEmpty(e)).ToArray()));
          break;
        case CustomerColumn.PhoneNumber:
          resultLine.Add(customer.PhoneNumber);
          break;
        case CustomerColumn.MobileNumber:
          resultLine.Add(customer.MobileNumber);
          break;
        case CustomerColumn.FaxNumber:
          resultLine.Add(customer.FaxNumber);
          break;
        case CustomerColumn.Notes:
          resultLine.Add(customer.Notes);
          break;
        case CustomerColumn.CustomerCode:
          resultLine.Add(customer.CustomerCode);
          break;
        case CustomerColumn.IsCustomerDeleted:
          // The flag is exported as localized text rather than as a boolean, so import has to
          // recognize that text again through TrueStrings.
          resultLine.Add(customer.IsCustomerDeleted ? Resources.CoreResource.Yes : Resources.CoreResource.NoLined);
          break;
        default:
          throw new ArgumentOutOfRangeException();
        }
      }

      return resultLine;
    }

    /// <summary>
    /// Pairs header i with value i; surplus entries on the longer side are ignored. A field whose
    /// value is null or empty keeps its CustomerDto default. A column not handled here is skipped,
    /// whereas export throws for it.
    /// </summary>
    public override CustomerDto ImportFromLine(IEnumerable<CustomerColumn> headerColumns, IEnumerable<string> valueColumns) {
      if (headerColumns == null) {
        throw new ArgumentNullException("headerColumns");
      }

      if (valueColumns == null) {
        throw new ArgumentNullException("valueColumns");
      }

      var enumeratedHeaderColumns = headerColumns.ToArray();
      var enumeratedValueColumns = valueColumns.ToArray();

      int minArrayCount = Math.Min(enumeratedHeaderColumns.Length, enumeratedValueColumns.Length);

      var resultCustomer = new CustomerDto();
      for (int i = 0; i < minArrayCount; i++) {
        if (string.IsNullOrEmpty(enumeratedValueColumns[i])) {
          continue;
        }
        switch (enumeratedHeaderColumns[i]) {
        case CustomerColumn.CustomerName:
          resultCustomer.CustomerName = enumeratedValueColumns[i];
          break;
        case CustomerColumn.CustomerRefNr:
          resultCustomer.CustomerRefNr = enumeratedValueColumns[i];
          break;
        case CustomerColumn.Website:
          resultCustomer.Website = enumeratedValueColumns[i];
          break;
        case CustomerColumn.ContactPerson:
          resultCustomer.ContactPerson = enumeratedValueColumns[i];
          break;
        case CustomerColumn.ContactPersonJobPosition:
          resultCustomer.ContactPersonJobPosition = enumeratedValueColumns[i];
          break;
        case CustomerColumn.EMailAddress:
          resultCustomer.EMailAddress = enumeratedValueColumns[i];
          break;
        case CustomerColumn.PostalAddress:
          // Reverses the export join, so "A, B" becomes "A\nB". Any ", " inside a single original
          // line is also turned into a line break.
          resultCustomer.PostalAddress = enumeratedValueColumns[i].Replace(", ", "\n");
          break;
        case CustomerColumn.PhoneNumber:
          resultCustomer.PhoneNumber = enumeratedValueColumns[i];
          break;
        case CustomerColumn.MobileNumber:
          resultCustomer.MobileNumber = enumeratedValueColumns[i];
          break;
        case CustomerColumn.FaxNumber:
          resultCustomer.FaxNumber = enumeratedValueColumns[i];
          break;
        case CustomerColumn.CustomerCode:
          resultCustomer.CustomerCode = enumeratedValueColumns[i];
          break;
        case CustomerColumn.Notes:
          resultCustomer.Notes = enumeratedValueColumns[i];
          break;
        case CustomerColumn.IsCustomerDeleted:
          // The value is upper-cased with the invariant culture before the lookup, so the match
          // ignores case only as far as TrueStrings holds upper-case forms; any value not found
          // gives false.
          resultCustomer.IsCustomerDeleted = TrueStrings.Contains(enumeratedValueColumns[i].ToUpperInvariant());
          break;
        default:
          break;
        }
      }

      return resultCustomer;
    }

    /// <summary>
    /// Localized caption for the header row; an unhandled column throws and names columnEnum.
    /// </summary>
    protected override string GetHeaderValue(CustomerColumn columnEnum) {
      switch (columnEnum) {
      case CustomerColumn.CustomerRefNr:
        return Resources.CustomerResource.CustomerRefNr;
      case CustomerColumn.CustomerName:
        return Resources.CustomerResource.CustomerName;
      case CustomerColumn.Website:
        return Resources.CustomerResource.Website;
      case CustomerColumn.ContactPerson:
        return Resources.CustomerResource.ContactPerson;
      case CustomerColumn.ContactPersonJobPosition:
        return Resources.CustomerResource.ContactPersonJobPosition;
      case CustomerColumn.EMailAddress:
        return Resources.CustomerResource.EMailAddress;
      case CustomerColumn.PostalAddress:
        return Resources.CustomerResource.PostalAddress;
      case CustomerColumn.PhoneNumber:
        return Resources.CustomerResource.PhoneNumber;
      case CustomerColumn.MobileNumber:
        return Resources.CustomerResource.MobileNumber;
      case CustomerColumn.FaxNumber:
        return Resources.CustomerResource.FaxNumber;
      case CustomerColumn.Notes:
        return Resources.CustomerResource.Notes;
      case CustomerColumn.CustomerCode:
        return Resources.CustomerResource.CustomerCode;
      case CustomerColumn.IsCustomerDeleted:
        return Resources.CustomerResource.IsCustomerDeleted;
      default:
        throw new ArgumentOutOfRangeException("columnEnum", columnEnum, null);
      }
    }
  }
}

/*
 * Drives a customer list screen: it searches customers through a service delegate, lets the user
 * edit, deactivate, export and import them, and reloads the list when an UpdateCustomerList
 * message arrives. Initialize registers the commands, creates the selection collection and starts
 * the first load. After that, the active-only filter, the delayed search text, a deactivation and
 * an import each publish UpdateCustomerList instead of loading directly, so those reloads pass
 * through Handle. Each service call sets IsLoading before it begins and clears it in the callback,
 * and results are applied only when EvaluateFault reports success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using Ninject;
using TellaLin.ClientInterfaces.ExportService;
using TellaLin.ClientInterfaces.ImportService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.MVVM.Commands;
using TellaLin.MVVM.EventAggregation;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.UIDataModel.Grids;
using TellaLin.Utils;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.TelviLia.Controls.Events;

namespace TellaLin.TelviLia.Controls.ViewModels
{
	public class CustomerViewModel : TpViewModelBase, IHandleMessage<UpdateCustomerList>
	{
		/// <summary>
		/// Passing null makes the other constructor resolve the export/import service from the IoC
		/// kernel.
		/// </summary>
		public CustomerViewModel() : this(null)
		{
		}

		public CustomerViewModel(ICustomerExportImportService customerExportService) : base(null, null, null)
		{
			CustomerExportImportService = customerExportService ?? IoC.Kernel.Get<ICustomerExportImportService>();
		}

		public override void Initialize()
		{
			base.Initialize();
			SetupNewCustomerCommand = RegisterCommand(ExecuteSetupNewCustomerCommand, CanExecuteSetupNewCustomerCommand, true);
			EditCustomerCommand = RegisterCommand(ExecuteEditCustomerCommand, CanExecuteEditCustomerCommand, true);
			DeactivateCustomerCommand = RegisterCommand(ExecuteDeactivateCustomerCommand, CanExecuteDeactivateCustomerCommand, true);
			ExportCustomerCommand = RegisterCommand(ExecuteExportCustomerCommand, CanExecuteExportCustomerCommand, true);
			ImportCustomerCommand = RegisterCommand(ExecuteImportCustomerCommand, CanExecuteImportCustomerCommand, true);
			SelectedCustomers = new ObservableCollection<CustomerDto>();
			// Links SelectedCustomers changes to the edit and deactivate commands, whose
			// can-execute handlers depend on the selection.
			AddPropertyChangedNotification(() => SelectedCustomers, EditCustomerCommand, DeactivateCustomerCommand);
			// The setter publishes UpdateCustomerList only when SetPropertyValue reports a change,
			// so this can queue a reload in addition to the direct LoadCustomers call below.
			ShowOnlyActiveCustomers = true;
			LoadCustomers();
		}

		public override void InitializePage(object extraData)
		{
			// The customer list's message carries no authentication; the signed-in one is used,
			// as for the searches.
			Authentication = TpClientServiceLocator.Authentication;
		}

		private void LoadCustomers()
		{
			// When only active customers are shown, the search asks for IsCustomerDeleted false;
			// otherwise it sends null. Only one page of MaxPageSize rows is requested.
			var searchCustomers = new CustomerSearchDto
			{
				IsCustomerDeleted = (!ShowOnlyActiveCustomers) ? (bool?) null : false,
				GenericSearch = GenericSearch,
				UsePaging = true,
				PageSize = MaxPageSize
			};
			IsLoading = true;
			var customerServiceDelegate = IoC.Kernel.Get<CustomerServiceDelegate>();
			customerServiceDelegate.Invoke(service =>
			{
				// The authentication is captured once so that EvaluateFault receives the same
				// value the request was sent with.
				var authentication = TpClientServiceLocator.Authentication;
				service.BeginSearchCustomers(authentication, searchCustomers, async =>
				{
					List<CustomerDto> foundCustomers = null;
					TpFault fault = null;
					var succeed = SecuredWebCall(service, () => foundCustomers = service.EndSearchCustomers(out fault, async));
					IsLoading = false;
					// The retry action given to EvaluateFault simply runs the whole search again.
					if (EvaluateFault(succeed, fault, new DynamicCommand(x => LoadCustomers()), authentication))
					{
						Customers = foundCustomers.ToObservableCollection();
						// A full page suggests more rows exist: with a page size of 50, getting 50
						// back sets MoreResults to true, and getting 49 sets it to false.
						MoreResults = (Customers.Count >= MaxPageSize);
					}
				}, null);
			});
		}

		public bool MoreResults
		{
			get
			{
				return GetPropertyValue(() => MoreResults);
			}
			set
			{
				SetPropertyValue(() => MoreResults, value);
			}
		}

		public ICommand SetupNewCustomerCommand
		{
			get
			{
				return GetPropertyValue(() => SetupNewCustomerCommand);
			}
			set
			{
				SetPropertyValue(() => SetupNewCustomerCommand, value);
			}
		}

		public void CanExecuteSetupNewCustomerCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
		{
			eventArgs.CanExecute = true;
		}

		public void ExecuteSetupNewCustomerCommand(object sender, ExecutedRoutedEventArgs eventArgs)
		{
			EventAggregator.PublishMessage(new NavigateToAddCustomer(Authentication));
		}

		public ICommand EditCustomerCommand
		{
			get
			{
				return GetPropertyValue(() => EditCustomerCommand);
			}
			set
			{
				SetPropertyValue(() => EditCustomerCommand, value);
			}
		}

		public void CanExecuteEditCustomerCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
		{
			// Editing needs exactly one selected customer, because only one Id can be passed to
			// the edit page.
			eventArgs.CanExecute = SelectedCustomers != null && SelectedCustomers.Count() == 1;
		}

		public void ExecuteEditCustomerCommand(object sender, ExecutedRoutedEventArgs eventArgs)
		{
			// Guards against an empty selection if the command is executed without its can-execute
			// check.
			if (SelectedCustomers.Any())
			{
				EventAggregator.PublishMessage(new NavigateToEditCustomer(Authentication, SelectedCustomers.First().Id));
			}
		}

		public ICommand DeactivateCustomerCommand
		{
			get
			{
				return GetPropertyValue(() => DeactivateCustomerCommand);
			}
			set
			{
				SetPropertyValue(() => DeactivateCustomerCommand, value);
			}
		}

		public void CanExecuteDeactivateCustomerCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
		{
			eventArgs.CanExecute = SelectedCustomers.Any();
		}

		public void ExecuteDeactivateCustomerCommand(object sender, ExecutedRoutedEventArgs eventArgs)
		{
			IsLoading = true;
			var customerServiceDelegate = IoC.Kernel.Get<CustomerServiceDelegate>();
			customerServiceDelegate.Invoke(service =>
			{
				var authentication = TpClientServiceLocator.Authentication;
				// The Ids of every selected customer go in a single request.
				service.BeginMarkCustomersAsDeleted(authentication, SelectedCustomers.Select(c => c.Id).ToList(), async =>
				{
					TpFault fault = null;
					var succeed = SecuredWebCall(service, () => fault = service.EndMarkCustomersAsDeleted(async));
					IsLoading = false;
					// The command itself is passed as the retry action, so a retry re-runs the
					// whole deactivation.
					if (EvaluateFault(succeed, fault, DeactivateCustomerCommand, authentication))
					{
						EventAggregator.PublishMessage(new UpdateCustomerList());
					}
				}, null);
			});
		}

		public ICommand ExportCustomerCommand
		{
			get
			{
				return GetPropertyValue(() => ExportCustomerCommand);
			}
			set
			{
				SetPropertyValue(() => ExportCustomerCommand, value);
			}
		}

		public void CanExecuteExportCustomerCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
		{
			eventArgs.CanExecute = true;
		}

		public void ExecuteExportCustomerCommand(object sender, ExecutedRoutedEventArgs eventArgs)
		{
			try
			{
				// The order of the filter entries fixes FilterIndex: 1 is CSV, 2 is HTML and 3 is
				// text, matching the checks below.
				var saveFileDialogEvent = new SaveFileDialogEvent(Resources.CustomerView.CustomerFileName, ".csv", "Comma separated file (.csv)|*.csv|Hyper Text Markup Language file (*.html, *.htm)|*.html;*.htm|Text documents (.txt)|*.txt");
				saveFileDialogEvent = EventAggregator.PublishMessage(saveFileDialogEvent);
				if (saveFileDialogEvent.Result == true)
				{
					// Every CustomerColumn value is exported, in enum order.
					var columns = Enum.GetValues(typeof(CustomerColumn)).Cast<CustomerColumn>().ToList();
					var clipboardData = CustomerExportImportService.CreateClipboardData(columns, Customers, ViewingSystem.TpDesktopClient, ClipboardCommand.Copy);
					MemoryStream memoryStream = null;
					if (saveFileDialogEvent.FilterIndex == 1)
					{
						memoryStream = (clipboardData.GetData(DataFormats.CommaSeparatedValue) as MemoryStream);
					}
					if (saveFileDialogEvent.FilterIndex == 2)
					{
						memoryStream = (clipboardData.GetData(DataFormats.Html) as MemoryStream);
					}
					if (saveFileDialogEvent.FilterIndex == 3)
					{
						memoryStream = (clipboardData.GetData(DataFormats.Text) as MemoryStream);
					}
					// If the chosen format is missing from the clipboard data, or is not a
					// MemoryStream, nothing is written.
					if (memoryStream != null)
					{
						// Rewinds the stream so that the reader starts at the first byte.
						memoryStream.Seek(0L, SeekOrigin.Begin);
						var text = new StreamReader(memoryStream).ReadToEnd();
						if (saveFileDialogEvent.FilterIndex == 2)
						{
							// Drops everything before the first "<html>" tag so the file starts
							// with the markup. If the tag is absent, IndexOf returns -1, Substring
							// throws, and the catch below reports it.
							text = text.Substring(text.IndexOf("<html>", StringComparison.InvariantCultureIgnoreCase));
						}
						// Encoding.Default is also the encoding the import reads with.
						File.WriteAllText(saveFileDialogEvent.FileName, text, Encoding.Default);
					}
				}
			}
			catch (Exception ex)
			{
				// Failures are logged and shown through Error instead of propagating to the
				// command.
				TechLogService.LogException(GetType(), ex);
				Error = ex.Message;
			}
		}

		public ICommand ImportCustomerCommand
		{
			get
			{
				return GetPropertyValue(() => ImportCustomerCommand);
			}
			set
			{
				SetPropertyValue(() => ImportCustomerCommand, value);
			}
		}

		public void CanExecuteImportCustomerCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
		{
			eventArgs.CanExecute = true;
		}

		public void ExecuteImportCustomerCommand(object sender, ExecutedRoutedEventArgs eventArgs)
		{
			List<CustomerDto> customer;
			try
			{
				var openFileDialogEvent = new OpenFileDialogEvent(Resources.CustomerView.CustomerFileName, ".csv", "Comma separated file (.csv)|*.csv");
				openFileDialogEvent = EventAggregator.PublishMessage(openFileDialogEvent);
				if (openFileDialogEvent.Result == true)
				{
					// Reads with the same encoding the export writes with.
					var lines = FileHelper.ReadAllLinesUninterrupted(openFileDialogEvent.FileName, Encoding.Default);
					customer = CustomerExportImportService.ImportData(lines);
					// An empty import result sends no request and leaves IsLoading unchanged.
					if (customer.Any())
					{
						IsLoading = true;
						var customerServiceDelegate = IoC.Kernel.Get<CustomerServiceDelegate>();
						customerServiceDelegate.Invoke(service =>
						{
							var authentication = TpClientServiceLocator.Authentication;
							service.BeginImportCustomers(authentication, customer.ToList(), async =>
							{
								TpFault fault = null;
								var succeed = SecuredWebCall(service, () => service.EndImportCustomers(out fault, async));
								IsLoading = false;
								// On success, the list is refreshed through UpdateCustomerList
								// rather than by editing Customers locally.
								if (EvaluateFault(succeed, fault, ImportCustomerCommand, authentication))
								{
									EventAggregator.PublishMessage(new UpdateCustomerList());
								}
							}, null);
						});
					}
				}
			}
			catch (HeaderNotValidException hnEx)
			{
				TechLogService.LogException(GetType(), hnEx);
				Error = hnEx.Message;
			}
			catch (NoImportDataFoundException noDataEx)
			{
				TechLogService.LogException(GetType(), noDataEx);
				Error = noDataEx.Message;
			}
			catch (Exception exception)
			{
				TechLogService.LogException(GetType(), exception);
				Error = exception.Message;
			}
		}

		public bool ShowOnlyActiveCustomers
		{
			get
			{
				return GetPropertyValue(() => ShowOnlyActiveCustomers);
			}
			set
			{
				// Publishing only on a real change avoids reloading when the same value is
				// assigned again.
				if (SetPropertyValue(() => ShowOnlyActiveCustomers, value))
				{
					EventAggregator.PublishMessage(new UpdateCustomerList());
				}
			}
		}

		public ObservableCollection<CustomerDto> Customers
		{
			get
			{
				return GetPropertyValue(() => Customers);
			}
			set
			{
				SetPropertyValue(() => Customers, value);
			}
		}

		public ObservableCollection<CustomerDto> SelectedCustomers
		{
			get
			{
				return GetPropertyValue(() => SelectedCustomers);
			}
			set
			{
				SetPropertyValue(() => SelectedCustomers, value);
			}
		}

		public string GenericSearch
		{
			get
			{
				return GetPropertyValue(() => GenericSearch);
			}
			set
			{
				if (SetPropertyValue(() => GenericSearch, value))
				{
					// Works as a delay: after 300, the reload fires only if the text still equals
					// the value captured here. Typing "ab" and then "abc" within that delay
					// reloads once, for "abc".
					ExecuteAsync(() =>
					{
						if (value == GenericSearch)
						{
							EventAggregator.PublishMessage(new UpdateCustomerList());
						}
					}, 300);
				}
			}
		}

		public void Handle(UpdateCustomerList message)
		{
			// Once DialogResult has a value, the message is ignored and no search is started.
			if (DialogResult.HasValue)
			{
				return;
			}
			LoadCustomers();
		}

		/// <summary>
		/// Set only in the constructor, either from the argument or from the IoC kernel.
		/// </summary>
		protected ICustomerExportImportService CustomerExportImportService { get; private set; }
	}
}

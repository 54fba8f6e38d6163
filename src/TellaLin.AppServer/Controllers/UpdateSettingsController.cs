/*
 * Edits the automatic-update settings, which are split between AppSettings (email, client download
 * URL, backup folder) and UpdateSettings (behaviour, day, week of month, time, forced backup). The
 * GET builds the drop-down lists and preselects the stored values. The POST parses the posted
 * strings into UpdateSettings, saves the AppSettings values, and then asks the installation
 * service over WCF to restart the update provider. Communication, pipe and invalid-operation
 * failures of that restart are only logged; parse failures are not caught here and leave the
 * action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Web.Mvc;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.AppServer.Configuration;
using TellaLin.AppServer.Install;
using TellaLin.AppServer.Models;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Web.Infrastructure;
using TellaLin.Web.Infrastructure.Controller;
using UpdateSettingsRes = TellaLin.AppServer.Resources.UpdateSettings;

namespace TellaLin.AppServer.Controllers
{
	public class UpdateSettingsController : BaseController
	{
		[Authorize]
		public ActionResult Index()
		{
			var appSettings = IoC.Kernel.Get<AppSettings>();
			var updateSettings = IoC.Kernel.Get<UpdateSettings>();
			var mandantenConfigHandler = IoC.Kernel.Get<IMandantenConfigHandler>();

			var model = new UpdateSettingsModel
			{
				
				UpdateEmailAddress = appSettings.UpdateEmailAddress,
				ValidUpdateBehaviours = new List<SelectListItem>
				{
					new SelectListItem
					{
						// Values are enum names, which the POST turns back with Enum.Parse.
						Text = UpdateSettingsRes.UpdateBehaviour_Inform,
						Value = UpdateBehaviour.InformOnly.ToString()
					},
					new SelectListItem
					{
						Text = UpdateSettingsRes.UpdateBehaviour_Download,
						Value = UpdateBehaviour.DownloadAndInformOnly.ToString()
					},
					new SelectListItem
					{
						Text = UpdateSettingsRes.UpdateBehaviour_Install,
						Value = UpdateBehaviour.DownloadInstallAndInformOnly.ToString()
					}
				},
				ValidClientDownloadUrls = mandantenConfigHandler.GetAllMandantenConfigs().Select(c => new SelectListItem { Text = c.ApplicationBaseUrl, Value = c.ApplicationBaseUrl }).ToList(),
				SelectedClientDownloadUrl = appSettings.ClientDownloadUrl,
				SelectedUpdateBehaviour = updateSettings.UpdateBehaviour.ToString(),
				UpdateInstallationTime = updateSettings.UpdateTime.ToShortTimeString(),
				ValidDayOfWeeks = new List<SelectListItem>
				{
					new SelectListItem
					{
						// "-1" means every day. Enum.Parse accepts numeric strings, so it is
						// stored as DayOfWeek value -1; the named days show in the current UI
						// culture.
						Text = UpdateSettingsRes.UpdateDay_Every,
						Value = "-1"
					},
					new SelectListItem
					{
						Text = Thread.CurrentThread.CurrentUICulture.DateTimeFormat.GetDayName(DayOfWeek.Sunday),
						Value = DayOfWeek.Sunday.ToString()
					},
					new SelectListItem
					{
						Text = Thread.CurrentThread.CurrentUICulture.DateTimeFormat.GetDayName(DayOfWeek.Monday),
						Value = DayOfWeek.Monday.ToString()
					},
					new SelectListItem
					{
						Text = Thread.CurrentThread.CurrentUICulture.DateTimeFormat.GetDayName(DayOfWeek.Tuesday),
						Value = DayOfWeek.Tuesday.ToString()
					},
					new SelectListItem
					{
						Text = Thread.CurrentThread.CurrentUICulture.DateTimeFormat.GetDayName(DayOfWeek.Wednesday),
						Value = DayOfWeek.Wednesday.ToString()
					},
					new SelectListItem
					{
						Text = Thread.CurrentThread.CurrentUICulture.DateTimeFormat.GetDayName(DayOfWeek.Thursday),
						Value = DayOfWeek.Thursday.ToString()
					},
					new SelectListItem
					{
						Text = Thread.CurrentThread.CurrentUICulture.DateTimeFormat.GetDayName(DayOfWeek.Friday),
						Value = DayOfWeek.Friday.ToString()
					},
					new SelectListItem
					{
						Text = Thread.CurrentThread.CurrentUICulture.DateTimeFormat.GetDayName(DayOfWeek.Saturday),
						Value = DayOfWeek.Saturday.ToString()
					}
				},
				SelectedDayOfWeek = updateSettings.DayOfWeek.ToString(),
				ValidWeekOfMonths = new List<SelectListItem>
				{
					new SelectListItem
					{
						// "0" means every week and "1" to "4" pick a week of the month, read back
						// with int.Parse.
						Text = UpdateSettingsRes.UpdateWeek_Every,
						Value = "0"
					},
					new SelectListItem
					{
						Text = UpdateSettingsRes.UpdateWeek_First,
						Value = "1"
					},
					new SelectListItem
					{
						Text = UpdateSettingsRes.UpdateWeek_Second,
						Value = "2"
					},
					new SelectListItem
					{
						Text = UpdateSettingsRes.UpdateWeek_Thrid,
						Value = "3"
					},
					new SelectListItem
					{
						Text = UpdateSettingsRes.UpdateWeek_Fourth,
						Value = "4"
					}
				},
				SelectedWeekOfMonth = updateSettings.WeekOfMonth.ToString(),
				UpdateBackupFolder = appSettings.BackupFolder
			};
			// A blank first entry allows choosing no client download URL, which then posts an
			// empty value.
			model.ValidClientDownloadUrls.Insert(0, new SelectListItem());

			return View(model);
		}

		[Authorize]
		[HttpPost]
		public ActionResult Index(UpdateSettingsModel model)
		{
			var appSettings = IoC.Kernel.Get<AppSettings>();
			var updateSettings = IoC.Kernel.Get<UpdateSettings>();

			var exception = string.Empty;
			try
			{
				// Enum.Parse throws ArgumentException for a name that is not a member.
				updateSettings.UpdateBehaviour = (UpdateBehaviour)Enum.Parse(typeof(UpdateBehaviour), model.SelectedUpdateBehaviour);
				updateSettings.DayOfWeek = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), model.SelectedDayOfWeek);
				updateSettings.WeekOfMonth = int.Parse(model.SelectedWeekOfMonth);
				// Parsed with the current culture, so "14:30" gives today's date at 14:30.
				updateSettings.UpdateTime = DateTime.Parse(model.UpdateInstallationTime);
				// An empty folder is stored as "no backup" below, so it turns the backup off.
				updateSettings.ForceDatabaseBackup = !string.IsNullOrEmpty(model.UpdateBackupFolder);

				appSettings.SetUpdateEmailAddress(model.UpdateEmailAddress);
				appSettings.SetClientDownloadUrl(model.SelectedClientDownloadUrl);
				appSettings.SetBackupFolder(model.UpdateBackupFolder);

				// The using block disposes the WCF client after the restart call.
				using (var serviceClient = new InstallationServiceClient())
				{
					serviceClient.RestartTellaLinUpdateProvider();
				}
			}
			catch (CommunicationException ex)
			{
				// By this point both stores are already saved, so a failed restart only logs a
				// warning and the request still succeeds.
				TechLogService.LogWarning(GetType(), ex.Message);
			}
			catch (System.IO.PipeException ex)
			{
				TechLogService.LogWarning(GetType(), ex.Message);
			}
			catch (InvalidOperationException ex)
			{
				// Mono's WCF has no named-pipe client: the restart is only logged, as the settings are saved.
				TechLogService.LogWarning(GetType(), ex.Message);
			}

			if (string.IsNullOrEmpty(exception))
			{
				return RedirectToAction("Index");
			}

			model.Exception = exception;
			ModelState.AddModelError(nameof(model.Exception), model.Exception);
			return View("Index", model);
		}
	}
}

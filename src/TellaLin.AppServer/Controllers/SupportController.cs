/*
 * Lets an admin grant timed IT-support access to the customer database that matches the request,
 * list past sessions and end an active one. FillSupportModel fills the duration and admin-user
 * lists from the customer's authentication service and returns a connection for that customer. The
 * POST Index emails the chosen admin and the server admin, starts support through IAdminService to
 * get a password, and starts a thread that ends support after the chosen minutes. The password
 * reaches the Enabled view through TempData, and Deactivate ends support at once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Web.Mvc;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.AppServer.Configuration;
using TellaLin.AppServer.Core;
using TellaLin.AppServer.Models;
using TellaLin.AppServer.Validators;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.MailingService;
using TellaLin.Core.Services.MailingService.Dto;
using TellaLin.Core.Wcf.Client.Mandant;
using TellaLin.Dao;
using TellaLin.Dao.Admin;
using TellaLin.Enums.Mails;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.AdminService;
using TellaLin.Core.Wcf.Client;
using TellaLin.Module.Infrastructure;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Web.Infrastructure;
using TellaLin.Web.Infrastructure.Controller;
using TellaLin.Web.Infrastructure.Models;
using TpAuthService;

namespace TellaLin.AppServer.Controllers
{
	public class SupportController : ModuleController<SessionStore, AppSettings>
	{
		[Authorize]
		public ActionResult Index()
		{
			// "30" preselects the 30-minute entry of the list built in FillSupportModel.
			var supportModel = new SupportModel
			{
				SelectedTimeSpan = "30"
			};

			try
			{
				FillSupportModel(supportModel);
			}
			catch (MandantNotFoundException)
			{
				// A missing customer configuration gets a resource text; any other error shows its
				// raw message.
				supportModel.Error = Resources.Api.MissingConfiguration;
			}
			catch (Exception ex)
			{
				supportModel.Error = ex.Message;
			}

			return View(supportModel);
		}

		[Authorize]
		public ActionResult Protocol()
		{
			return View();
		}

		[Authorize]
		public ActionResult GetSupportProtocol()
		{
			try
			{
				// The customer's connection string is looked up from the request URL; the out
				// value is discarded.
				var connection = new TellaLinConnection(IoC.Kernel.Get<MandantenConfigHandler>().GetDbConnectionStringByUrl(Request.Url, out _));
				var supportProtocols =
					IoC.Kernel.Get<IAdminService>().GetItSupports(connection).Select(ToSupportModel).ToList();
				return Json(new { supportProtocols }, JsonRequestBehavior.AllowGet);
			}
			catch (Exception e)
			{
				return GetErrorResultForAjaxCall(e);
			}
		}

		private SupportProtocolModel ToSupportModel(IItSupport arg)
		{
			// A session without an end time shows an estimate, so a start of 10:00 with
			// SupportTime 30 reads "Estimated" plus 10:30. The reason is HTML-encoded before
			// newlines become <br/>, so those tags are the only markup it can carry.
			return new SupportProtocolModel
			{
				EndTime = arg.EndTime?.ToString(CultureInfo.CurrentUICulture) ??
						  Resources.Support.Estimated + " " + arg.StartTime
						  .AddMinutes(arg.SupportTime).ToString(CultureInfo.CurrentUICulture),
				StartTime = arg.StartTime.ToString(CultureInfo.CurrentUICulture),
				RequestText = System.Web.HttpUtility.HtmlEncode(arg.Reason).Replace("\n", "<br/>"),
				Signature = arg.Signature
			};
		}


		[Authorize]
		[HttpPost]
		public ActionResult Index(SupportModel supportModel)
		{
			TellaLinConnection connection = null;
			try
			{
				// The lists are rebuilt because they are not posted back; the same call supplies
				// the connection.
				connection = FillSupportModel(supportModel);
			}
			catch (Exception ex)
			{
				supportModel.Error = ex.Message;
				return View(supportModel);
			}

			// Any validation result sends the form back unchanged.
			if (supportModel.Validate().Any())
			{
				return View(supportModel);
			}

			try
			{
				// First throws if the posted value is not in the list; the catch below shows that
				// as the error.
				var timeSpanText = supportModel.TimeSpanList.First(ul => ul.Value == supportModel.SelectedTimeSpan).Text;

				var tc = AppSettings.CreateTechnicalUser();
				var emailBody = string.Format(Resources.Support.SupportAccessBody, timeSpanText);
				emailBody += "<br/><p><b>" + Resources.Support.SupportReason + "</b></p><br/>";
				emailBody += System.Web.HttpUtility.HtmlEncode(supportModel.RequestText).Replace("\n", "<br/>");
				// The link points to Deactivate, so a mail recipient can end the access.
				emailBody += "<p><b>" + Resources.Support.ProhibitAccess + "</b><br/><a href=" +
							 PathHelper.ToAbsoluteUrl("~/Support/Deactivate") + ">" + Resources.Support.DeactivateAccess +
							 "</a></p>";
				// SelectedUser has the form "Id|LogonName" as built in FillSupportModel; only the
				// Guid part is used, and a bad Guid throws into the catch.
				var splittedUser = supportModel.SelectedUser.Split('|');
				var mailAddresses = new List<UserMailAddressDto>
				{
					new UserMailAddressDto
					{
						MailAddressType = MailAddressType.TellaLin, UserId = Guid.Parse(splittedUser[0])
					}
				};
				var plainMailAddresses = new List<PlainMailAddressDto>
				{
					new PlainMailAddressDto
					{
						DisplayName = supportModel.Signature,
						MailAddress = AppSettings.EmailOfApplicationServerAdmin,
						MailAddressType = MailAddressType.Plain
					}
				};
				// The mail is sent as the technical user to the selected admin by user id, and to
				// the server admin address with the signature as display name.
				IoC.Kernel.Get<IMailingService>().SendMail(out TpFault fault, tc, Resources.Support.SupportAccess,
					emailBody, mailAddresses, plainMailAddresses);

				var adminService = IoC.Kernel.Get<IAdminService>();
				// The password returned here is later passed to EndItSupport to close this
				// session.
				var pwd = adminService.StartItSupport(connection, new ItSupportStub
				{
					SupportTime = int.Parse(supportModel.SelectedTimeSpan),
					Reason = supportModel.RequestText,
					Signature = supportModel.Signature
				});

				// The thread sleeps for the selected minutes, so "60" ends support one hour later.
				// It is a foreground thread by default and outlives the request.
				var thread = new Thread(() => { ActivateSupport(connection, pwd, supportTime: int.Parse(supportModel.SelectedTimeSpan)); });
				thread.Start();

				// The password goes through TempData so it stays out of the redirect URL.
				TempData["SupportNewPassword"] = pwd;
				var supportResultModel = new SupportResultModel
				{
					TimeSpanText = timeSpanText
				};
				// Properties of the result model travel as route values, while the password
				// travels only through TempData.
				return RedirectToAction(nameof(Enabled), supportResultModel);
			}
			catch (Exception ex)
			{
				supportModel.Error = ex.Message;
			}

			return View(supportModel);
		}
		/// <summary>
		/// Blocks for supportTime minutes, then ends the session identified by pwd.
		/// </summary>
		private void ActivateSupport(TellaLinConnection connection, string pwd, int supportTime)
		{
			Thread.Sleep(TimeSpan.FromMinutes(supportTime));
			IoC.Kernel.Get<IAdminService>().EndItSupport(connection, pwd);
		}

		/// <summary>
		/// Fills the duration choices, where Value is the number of minutes, and the admin user
		/// list. Returns a connection for the customer matched to the request, or null when no
		/// configuration is found.
		/// </summary>
		private TellaLinConnection FillSupportModel(SupportModel supportModel)
		{
			supportModel.TimeSpanList = new List<SelectListItem>
			{
				new SelectListItem {Text = string.Format(Resources.Support.Minutes, 5), Value = "5"},
				new SelectListItem {Text = string.Format(Resources.Support.Minutes, 10), Value = "10"},
				new SelectListItem {Text = string.Format(Resources.Support.Minutes, 30), Value = "30"},
				new SelectListItem {Text = string.Format(Resources.Support.Hours, 1), Value = "60"},
				new SelectListItem {Text = string.Format(Resources.Support.Hours, 2), Value = "120"},
				new SelectListItem {Text = string.Format(Resources.Support.Hours, 4), Value = "240"},
				new SelectListItem {Text = string.Format(Resources.Support.Hours, 8), Value = "480"}
			};

			var wcfCustomer = CreateTellaLinInstance(out Module.Infrastructure.Configuration.IMandantenConfiguration config);
			// With no configuration, UserList is left unset and null is returned.
			if (config == null)
			{
				return null;
			}

			var authService = wcfCustomer.CreateAuthenticationService();
			var tc = AppSettings.CreateTechnicalUser();

			var searchCriteria = new UserSearchDto
			{
				UsePaging = false,
				UserFiltering = UserFiltering.Undeleted
			};
			var searchUserLogonsRequest = new SearchUserLogonsRequest(tc, searchCriteria);

			var searchUserLogonsResponse = StaticServiceCallHelper.SecuredApiCall(() => authService.SearchUserLogons(searchUserLogonsRequest), out string fault, false);
			var userList = searchUserLogonsResponse?.SearchUserLogonsResult;
			// The list is filtered only when the call succeeded and returned users; only admins
			// with an email address are kept.
			if (StaticServiceCallHelper.EvaluateFault(searchUserLogonsResponse?.fault, searchUserLogonsResponse != null, ref fault) && userList != null)
			{
				userList = userList
					.Where(u => u.Rights == UserRights.Admin && !string.IsNullOrEmpty(u.Email))
					.ToList();

				supportModel.UserList = userList.Select(p => new SelectListItem
					{
						Text = p.SaveAsName,
						Value = $"{p.Id}|{p.LogonName}"
					})
					.ToList();
			}

			return new TellaLinConnection(config.ConnectionString);
		}

		[Authorize]
		public ActionResult Enabled(SupportResultModel supportModel)
		{
			// TempData is cleared once it is read, so reloading this page shows no password.
			if (TempData["SupportNewPassword"] is string newPassword)
			{
				supportModel.NewPassword = newPassword;
			}
			return View(supportModel);
		}

		/// <summary>
		/// Ends any active support for the customer matched by the request URL, as reached from the
		/// mail link; errors are shown in the model.
		/// </summary>
		public ActionResult Deactivate()
		{
			var supportModel = new SupportDeactivateModel();

			try
			{
				var connection = new TellaLinConnection(IoC.Kernel.Get<MandantenConfigHandler>().GetDbConnectionStringByUrl(Request.Url, out _));
				IoC.Kernel.Get<IAdminService>().ForceEndItSupport(connection);
			}
			catch (Exception ex)
			{
				supportModel.Exception = ex.Message;
			}

			return View(supportModel);
		}
	}
}

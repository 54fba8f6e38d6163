/*
 * Collects an upgrade-offer request from a signed-in user and sends it to each upgradeable
 * customer instance over WCF. The POST checks the model and builds one offer DTO. It then loops
 * over the customers from the update provider and authenticates each call as a technical user made
 * from that customer's token. Any exception, including an empty customer list or a service fault,
 * becomes a model error on the Index view.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.AppServer.Models;
using TellaLin.AppServer.Resources;
using TellaLin.AppServer.Services;
using TellaLin.Core.Services.LicensingService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Module.Infrastructure;

namespace TellaLin.AppServer.Controllers
{
	[Authorize]
	public class RequestUpgradeController : Controller
	{
		/// <summary>
		/// Resolved from the IoC kernel on every access; the controller holds no reference of its
		/// own.
		/// </summary>
		private IServerUpdateProvider ServerUpdateProvider
		{
			get { return IoC.Kernel.Get<IServerUpdateProvider>(); }
		}

		private Configuration.AppSettings AppSettings
		{
			get { return IoC.Kernel.Get<Configuration.AppSettings>(); }
		}

		public ActionResult Index()
		{
			return View(new RequestModel());
		}

		[HttpPost]
		public ActionResult Request(RequestModel model)
		{
			if (!ModelState.IsValid)
			{
				return View("Index", model);
			}

			try
			{
				var requestUpgradeOfferDto = new RequestUpgradeOfferDto
				{
					Company = (string.IsNullOrEmpty(model.CustomerRefNr) ? "NN" : model.CustomerRefNr) + ", " + model.Company,
					Email = model.Email,
					FullName = model.FullName,
					Phone = model.Phone
				};

				var customers = ServerUpdateProvider.GetUpgradeableMandanten();
				// Throwing here sends the resource message to the catch block below, which shows
				// it on the form.
				if (!customers.Any())
				{
					throw new Exception(Requests.NoCustomerForUpgradeException);
				}

				foreach (var customerConfig in customers)
				{
					var wcfCustomer = new Wcf.Api.TellaLinInstance(new Uri(customerConfig.ApplicationBaseUrl));
					var licensingSErvice = wcfCustomer.CreateLicensingService();
					var authentication = AppSettings.CreateTechnicalUser(customerConfig.CustomerToken);

					// The offer is requested for the application keys of the Classic product line
					// only.
					var request = new TpLicensingService.RequestUpgradeOfferRequest(authentication, Enums.Core.ProductLineHelper.ToApplicationKeys(Enums.Core.ProductLine.Classic).ToList(), requestUpgradeOfferDto);
					string fault;
					var response = StaticServiceCallHelper.SecuredApiCall(() => licensingSErvice.RequestUpgradeOffer(request), out fault, false);

					// EvaluateFault yields false when there is no response or the response carries
					// a fault; the throw then stops the loop, and customers already handled keep
					// their requests.
					if (!StaticServiceCallHelper.EvaluateFault(response?.fault, response != null, ref fault))
						throw new System.ServiceModel.FaultException(fault);
				}
			}
			catch(Exception e)
			{
				ModelState.AddModelError("Exception", e.Message);
				return View("Index", model);
			}

			// On success the view named after this action is rendered with the posted model.
			return View(model);
		}
				
	}
}

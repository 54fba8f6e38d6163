/*
 * Puts a TellaLinPrincipal on the current thread, reads its user, identity and permissions back,
 * shows logged message boxes and builds the main window title. InitTellaLinPrincipal loads the
 * user through Factory services, wraps it in a principal, installs it on the thread and copies the
 * principal's user id into the connection. SetTellaLinIdentity, Identity, Principal,
 * PrincipalLogon, IdentityLogon and PrincipalPermissions read that thread principal, so they need
 * InitTellaLinPrincipal to have run first. The product-line overload also stores the line in a
 * static field that GetProductLabel reads. Each dialog method logs its text and, when called off
 * the UI thread with a Control owner, re-runs itself through Control.Invoke.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

using TellaLin.Dao;
using TellaLin.Dao.Enums;
using TellaLin.Dao.Licensing;
using TellaLin.Dao.Security;
using TellaLin.Dao.Settings;
using TellaLin.Dao.Users;
using TellaLin.Business;
using TellaLin.Enums.Core;
using ModuleLicensingState = TellaLin.Module.Infrastructure.LicensingService.LicensingState;
using TellaLin.Interfaces;

using PrilaVia.Utils;
using PrilaVia.Utils.Localization;

namespace TellaLin.Utils
{
	/// <summary>
	/// ApplicationHelper
	/// </summary>
	public class ApplicationHelper
	{
		// localization reader and application settings used by SetApplicationLabel
		static private readonly ReadLocalization reader = Localization.Singleton.GetReader("TpCommonDialogs");
		/// <summary>
		/// Read once from the "uipAppSettings" configuration section; the as-cast yields null when
		/// the section is absent or has another type. Only the connection-based SetApplicationLabel
		/// reads it.
		/// </summary>
		static private readonly AppSettings appSettings = ConfigurationManager.GetSection("uipAppSettings") as AppSettings;

		/// <summary>
		/// InitTellaLinPrincipal
		/// </summary>
		static public void InitTellaLinPrincipal(TellaLinConnection connection)
		{
			// Cleared first and set again only at the end from the principal, so an exception in
			// between leaves the connection with no user id.
			connection.CurrentUserId = Guid.Empty;
			string errText = string.Empty;
			User user;
			// IsDatabaseAvailable turns any exception from the provider into false. In that case
			// nothing is loaded, and a new User with the process logon name and System rights is
			// used instead.
			if (IsDatabaseAvailable(connection, ref errText))
			{
				user = (User)Factory.UserService.GetCurrentUser(connection, EnvironmentHelper.LogonName);
			}
			else
			{
				// DB is not available so we need to create a fake identity
				user = new User();
				user.LogonName = EnvironmentHelper.LogonName;
				user.Rights = UserRights.System;
			}
			Factory.TechLogService.LogInformation(typeof(ApplicationHelper), "Set TellaLin principal to ", user.LogonName);
			// create principal object
			TellaLinPrincipal principal = Thread.CurrentPrincipal as TellaLinPrincipal;
			// Without a TellaLin principal a new one is created and installed both as the
			// AppDomain default for new threads and on this thread. Otherwise the existing
			// principal object is kept and updated in place.
			if (principal == null)
			{
				principal = new TellaLinPrincipal(user, new TellaLinIdentity(user));

				// set tellalin active logon identity
				System.AppDomain.CurrentDomain.SetThreadPrincipal(principal);
				Thread.CurrentPrincipal = principal; // workaround for Netmeeting using Singleton threads - when netmeeting is active the setting SetThreadPrincipal does not work
			}
			else
			{
				// Compared before LogonUser is replaced. When the same user is initialised again,
				// the current identity is kept, including one set by SetTellaLinIdentity for
				// another user; LogonUser is refreshed either way.
				if (principal.LogonUserId != user.Id)
					principal.Identity = new TellaLinIdentity(user);
				principal.LogonUser = user;
			}
			// set connection 
			connection.CurrentUserId = principal.LogonUserId;
		}
		/// <summary>
		/// The provider's return value is ignored: success means only that the call did not throw.
		/// The exception message goes to errText.
		/// </summary>
		static private bool IsDatabaseAvailable(ITellaLinConnection connection, ref string errText)
		{
			try
			{
				Factory.DatabaseProvider.IsDatabaseAvailable(connection);
				return true;
			}
			catch (Exception ex)
			{
				errText = ex.Message;
				return false;
			}
		}

		/// <summary>
		/// Sets the principal of the logged-on user with the permissions its rights give in the installed modules.
		/// </summary>
		static public void InitTellaLinPrincipal(ITellaLinConnection connection, string logonName, ProductLine productLine)
		{
			// Unlike the other overload, this one has no path for an unreachable database. It
			// always builds a new principal and carries over nothing from one already on the
			// thread.
			connection.CurrentUserId = Guid.Empty;
			var user = Factory.UserService.GetCurrentUser(connection, logonName);
			// Each installed module evaluates the allowed functions for the enum name of the
			// user's rights, and the lists are flattened into one. The same function from two
			// modules appears twice here; PrincipalPermissions collapses duplicates.
			var functions = Factory.TechModuleProvider.GetInstalledModules().SelectMany(m => m.EvaluateAllowedFunctions(user.Rights.ToString())).ToList();
			Factory.TechLogService.LogInformation(typeof(ApplicationHelper), "Set TellaLin principal to ", user.LogonName);
			// Remembered for later GetProductLabel calls made without an argument, including the
			// one SetApplicationLabel makes with an explicit line.
			currentProductLine = productLine;
			var principal = new TellaLinPrincipal(user, functions, new TellaLinIdentity(user));
			// The AppDomain default is set only when this thread has no TellaLin principal yet.
			// Thread.CurrentPrincipal is replaced on every call.
			if (!(Thread.CurrentPrincipal is TellaLinPrincipal))
				AppDomain.CurrentDomain.SetThreadPrincipal(principal);
			Thread.CurrentPrincipal = principal;
			connection.CurrentUserId = principal.LogonUserId;
		}

		/// <summary>
		/// Static and shared by all threads. It stays TellaLin until the product-line overload of
		/// InitTellaLinPrincipal runs.
		/// </summary>
		static private ProductLine currentProductLine = ProductLine.TellaLin;

		/// <summary>
		/// Logon name of the principal, null without a TellaLin principal.
		/// </summary>
		static public string PrincipalLogon
		{
			get { return (Thread.CurrentPrincipal as TellaLinPrincipal)?.LogonName; }
		}

		/// <summary>
		/// Logon name of the identity the principal acts for, null without one.
		/// </summary>
		static public string IdentityLogon
		{
			// The identity can belong to a different user than the principal after
			// SetTellaLinIdentity, so this value can differ from PrincipalLogon.
			get { return ((Thread.CurrentPrincipal as TellaLinPrincipal)?.Identity as TellaLinIdentity)?.Name; }
		}

		/// <summary>
		/// Permissions of the principal; empty without a TellaLin principal.
		/// </summary>
		static public HashSet<string> PrincipalPermissions
		{
			get
			{
				var principal = Thread.CurrentPrincipal as TellaLinPrincipal;
				// A new set is built on every call, so callers can change it without touching the
				// principal.
				return principal == null ? new HashSet<string>() : new HashSet<string>(principal.LogonUserFunctions);
			}
		}

		/// <summary>
		/// Product name of a product line (the one the principal was set for when none is given) with the version.
		/// </summary>
		static public string GetProductLabel(ProductLine? productLine = null)
		{
			// For the line TellaLin, the key "TellaLin" is looked up in the "ProductLine" section,
			// with the enum name also passed as the last argument. The localized name is followed
			// by " v" and Application.ProductVersion.
			var line = (productLine ?? currentProductLine).ToString();
			return Reader.GetRegisteredString("ProductLine", line, line) + " v" + Application.ProductVersion;
		}

		/// <summary>
		/// Shows the form on top of the other windows and gives it the focus.
		/// </summary>
		static public void BringFormToFront(Form form)
		{
			// Restored first, because a minimized form would otherwise stay minimized. Setting
			// TopMost to true and back raises the form above other windows without leaving it
			// always on top.
			if (form.WindowState == FormWindowState.Minimized)
				form.WindowState = FormWindowState.Normal;
			form.TopMost = true;
			form.Show();
			form.Activate();
			form.TopMost = false;
		}

		/// <summary>
		/// Sets the title: licensing state (unless licensed), product label of the line, connection name.
		/// </summary>
		static public void SetApplicationLabel(Form appForm, string connectionName, ModuleLicensingState state, ProductLine productLine)
		{
			// Demo, Live, LicenseValid and None add no state prefix; any other state puts its
			// localized name first. For example, Demo with connection "Prod" gives "{1} [{2}]",
			// which becomes "<product label> [Prod]". All three arguments are always passed, and
			// string.Format ignores the ones the pattern does not use.
			string labelPattern = string.Empty;
			switch (state)
			{
				case ModuleLicensingState.Demo:
				case ModuleLicensingState.Live:
				case ModuleLicensingState.LicenseValid:
				case ModuleLicensingState.None:
					break;
				default:
					labelPattern += "{0} - "; break;
			}
			labelPattern += "{1}";
			if (!string.IsNullOrEmpty(connectionName))
				labelPattern += " [{2}]";
			appForm.Text = string.Format(labelPattern,
				Reader.GetRegisteredString("ApplicationHelper", state.ToString(), state.ToString()),
				GetProductLabel(productLine),
				connectionName);
		}

		/// <summary>
		/// SetTellaLinIdentity
		/// </summary>
		static public void SetTellaLinIdentity(TellaLinConnection connection, User user)
		{
			// True when the identity already points at this user. The flag only chooses the log
			// text; a new identity object is assigned either way.
			bool updateIdentityOnly = (Identity.HasValue && Identity.Value == user.Id);

			// log tellalin principal
			if (!updateIdentityOnly)
				Factory.TechLogService.LogInformation(typeof(ApplicationHelper), "Set TellaLin Identity to ", user.LogonName);
			else
				Factory.TechLogService.LogInformation(typeof(ApplicationHelper), "Update TellaLin Identity");
			// create identity object
			TellaLinIdentity identity = new TellaLinIdentity(user);

			// get principal object
			TellaLinPrincipal principal = Thread.CurrentPrincipal as TellaLinPrincipal;
			// InitTellaLinPrincipal must have run on this thread. The connection then keeps the
			// logon user's id, not the identity's.
			if (principal == null)
				throw new InvalidOperationException("No TellaLin Principal has been set.");

			// set tellalin active logon identity
			principal.Identity = identity;
			// set connection 
			connection.CurrentUserId = principal.LogonUserId;
		}
		/// <summary>
		/// ShowQuestion
		/// </summary>
		static public DialogResult ShowQuestion(IWin32Window parentWindow, ReadLocalization parentReader, Enum resource, params string[] parameters)
		{
			//deal with Background Worker
			if (parentWindow is Control && (parentWindow as Control).InvokeRequired)
			{
				// From a worker thread, the call is re-run on the control's UI thread through
				// Invoke. That call blocks until the user answers, and its DialogResult is passed
				// back.
				return (DialogResult)(parentWindow as Control).Invoke(new ShowQuestionDelegate(ShowQuestion), new object[] { parentWindow, parentReader, resource, parameters });
			}

			// get localized question string
			string question = parentReader.GetRegisteredString(parentWindow, resource);
			// Formatting runs only when parameters are given, so a text containing braces but with
			// no parameters is shown unchanged.
			if (parameters != null && parameters.Length > 0)
				question = string.Format(question, parameters);

			// log question and display box
			Factory.TechLogService.LogInformation(parentWindow.GetType(), question);
			// The caption is ProductLabel, built from the application name, not the line-specific
			// GetProductLabel.
			return MessageBox.Show(parentWindow, question, ProductLabel, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
		}
		/// <summary>
		/// Same signature as the method, so Invoke can call back into this exact overload.
		/// </summary>
		private delegate DialogResult ShowQuestionDelegate(IWin32Window parentWindow, ReadLocalization parentReader, Enum resource, params string[] parameters);

		/// <summary>
		/// ShowException
		/// </summary>
		static public void ShowException(IWin32Window parentWindow, string preText, Exception exception)
		{
			//deal with Background Worker
			if (parentWindow is Control && (parentWindow as Control).InvokeRequired)
			{
				(parentWindow as Control).Invoke(new ShowExceptionDelegate(ShowException), new object[] { parentWindow, preText, exception });
				// Returns after the Invoke so the box is not shown a second time on the calling
				// thread.
				return;
			}

			// log exception and display box
			Type parentType = parentWindow != null ? parentWindow.GetType() : typeof(ApplicationHelper);
			Factory.TechLogService.LogException(parentType, exception);

			// ApplicationException and its subclasses get the Asterisk icon; all other exceptions
			// get Exclamation.
			MessageBoxIcon icon = MessageBoxIcon.Exclamation;
			if (exception is ApplicationException)
				icon = MessageBoxIcon.Asterisk;

			// For example, preText "Saving failed" and message "Disk full" give "Saving failed", a
			// blank line, then "Disk full".
			string description = !String.IsNullOrEmpty(preText) ? preText + "\n\n" + exception.Message : exception.Message;

			if (parentWindow != null)
				MessageBox.Show(parentWindow, description, ProductLabel, MessageBoxButtons.OK, icon);
			else
				MessageBox.Show(description, ProductLabel, MessageBoxButtons.OK, icon);
		}

		private delegate void ShowExceptionDelegate(IWin32Window parentWindow, string preText, Exception exception);

		/// <summary>
		/// ShowInformation
		/// </summary>
		static public void ShowInformation(IWin32Window parentWindow, ReadLocalization parentReader, Enum resource, params string[] parameters)
		{
			//deal with Background Worker
			if (parentWindow is Control && (parentWindow as Control).InvokeRequired)
			{
				(parentWindow as Control).Invoke(new ShowInformationDelegate(ShowInformation), new object[] { parentWindow, parentReader, resource, parameters });
				// Returns after the Invoke so the box is not shown a second time on the calling
				// thread.
				return;
			}

			// get localized resource
			string message = parentReader.GetRegisteredString(parentWindow, resource);
			// As in ShowQuestion, a localized text is run through string.Format only when
			// parameters are passed.
			if (parameters != null && parameters.Length > 0)
				message = string.Format(message, parameters);

			// log message and display box
			Factory.TechLogService.LogInformation(parentWindow.GetType(), message);
			MessageBox.Show(parentWindow, message, ProductLabel, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		private delegate void ShowInformationDelegate(IWin32Window parentWindow, ReadLocalization parentReader, Enum resource, params string[] parameters);

		/// <summary>
		/// Show the Information; utility function
		/// </summary>
		/// <param name="message">Information Message</param>
		static public void ShowInformation(IWin32Window parentWindow, string message)
		{
			// log message and display box
			Factory.TechLogService.LogInformation(parentWindow.GetType(), message);
			// Unlike the resource-based overload, this one does not check InvokeRequired and
			// formats nothing.
			MessageBox.Show(parentWindow, message, ProductLabel, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// return the actual Identity
		/// </summary>
		static public Guid? Identity
		{
			get
			{
				// get TellaLin principal
				TellaLinPrincipal principal = Thread.CurrentPrincipal as TellaLinPrincipal;
				// Null when the thread has no TellaLin principal or its identity is not a
				// TellaLinIdentity. Otherwise this is the identity's user, which may differ from
				// Principal.
				if (principal == null)
					return null;
				// get TellaLin identity
				TellaLinIdentity identity = principal.Identity as TellaLinIdentity;
				if (identity == null)
					return null;

				return identity.UserId;
			}
		}

		/// <summary>
		/// return the actual Principal
		/// </summary>
		static public Guid? Principal
		{
			// Null without a TellaLin principal; otherwise the logon user's id, whatever identity
			// is set.
			get
			{
				// get TellaLin principal
				TellaLinPrincipal principal = Thread.CurrentPrincipal as TellaLinPrincipal;
				if (principal == null)
					return null;
				// get logon user id
				return principal.LogonUserId;
			}
		}

		/// <summary>
		/// IsInRole
		/// </summary>
		public bool IsInRole(UserRights rights)
		{
			// The enum name of the rights is passed as the role string to whatever principal the
			// thread holds.
			return Thread.CurrentPrincipal.IsInRole(rights.ToString());
		}

		static public string ProductLabel
		{
			get
			{
				// Depends only on the application's product name and version, not on the stored
				// product line.
				return Application.ProductName + " v" + Application.ProductVersion;
			}
		}

		/// <summary>
		/// Localization reader for the "TpCommonDialogs" section, shared by both
		/// SetApplicationLabel overloads and GetProductLabel.
		/// </summary>
		static private ReadLocalization Reader
		{
			get
			{
				return reader;
			}
		}
		/// <summary>
		/// SetApplicationLabel
		/// </summary>
		static public void SetApplicationLabel(Form appForm, TellaLinConnection connection, LicensingState state)
		{
			// Only Demo and Live leave out the state prefix. A non-release build adds the
			// localized build info as " - {2}", and a connection adds " [{3}]". For example, Demo
			// on a non-release build with a connection gives "{1} - {2} [{3}]".
			string labelPattern = string.Empty;
			switch (state)
			{
				case LicensingState.Demo:
				case LicensingState.Live:
					break;
				default:
					labelPattern += "{0} - "; break;
			}
			labelPattern += "{1}";
			// appSettings comes from the configuration section read at type initialisation.
			if (appSettings.BuildInfo != AppBuildInfo.ReleaseBuild)
				labelPattern += " - {2}";
			if (connection != null)
				labelPattern += " [{3}]";

			// build and set the application title
			string formTitle = string.Format(labelPattern,
				Reader.GetRegisteredString("ApplicationHelper", state.ToString()),
				ProductLabel,
				Reader.GetRegisteredString("AppSettings", appSettings.BuildInfo.ToString()),
				(connection != null ? connection.DisplayName : string.Empty));
			// set application title bar
			appForm.Text = formTitle;
		}
		/// <summary>
		/// Reduce the principal
		/// </summary>
		/// <param name="rights">Max role that should be used</param>
		static public void DowngradePrincipal(UserRights rights)
		{
			// Does nothing without a TellaLin principal. The rights reduction itself is done by
			// the principal.
			TellaLinPrincipal principal = Thread.CurrentPrincipal as TellaLinPrincipal;
			if (principal != null)
				principal.DowngradePrincipal(rights);
		}
		/// <summary>
		/// ShowQuestion
		/// </summary>
		static public DialogResult ShowQuestion(IWin32Window parentWindow, string message)
		{
			//deal with Background Worker
			if (parentWindow is Control && (parentWindow as Control).InvokeRequired)
			{
				// Same UI-thread marshalling as the resource-based ShowQuestion: the call blocks
				// until the user answers and returns that result.
				return (DialogResult)(parentWindow as Control).Invoke(new ShowMessageQuestionDelegate(ShowQuestion), new object[] { parentWindow, message });
			}

			// log question and display box
			Factory.TechLogService.LogInformation(parentWindow.GetType(), message);
			return MessageBox.Show(parentWindow, message, ProductLabel, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
		}
		/// <summary>
		/// Separate delegate matching this two-argument overload, so Invoke calls back into it and
		/// not the resource-based one.
		/// </summary>
		private delegate DialogResult ShowMessageQuestionDelegate(IWin32Window parentWindow, string message);
	}
}

using System;
using System.Windows.Forms;
using System.ComponentModel;
using PrilaVia.Utils;
using System.Reflection;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using TellaLin.Core.Services.AuthenticationService.Dto;
using PrilaVia.Utils.IoC;

namespace CtrlState {
	/// <summary>
	/// Adds a ControlKey property in the designer to every component that CanExtend accepts. Values
	/// are read and written through GetControlKey and SetControlKey.
	/// </summary>
	[ProvideProperty("ControlKey",typeof(System.Object))]
	public class ControlStateExtender : System.ComponentModel.Component, System.ComponentModel.IExtenderProvider {

		#region Constructor

		/// <summary>
		/// Creates a new control state extender.
		/// </summary>
		public ControlStateExtender() { }

		/// <summary>
		/// Only controls with an entry here are handled by Refresh. A control whose key was never
		/// set is never touched, even though GetControlKey reports its name.
		/// </summary>
		private readonly Dictionary<object,string> ctrlKeys = new Dictionary<object,string>();

		#endregion

		#region Caches

		/// <summary>
		/// Shared by all extender instances. Each entry assembly's rules are read only once.
		/// </summary>
		private readonly static Cache configCache = new Cache(typeof(SerializableUIPConfigSection));
		/// <summary>
		/// The key is the controller type's full name plus the method name, so forms with equally
		/// named methods do not share entries.
		/// </summary>
		private readonly static Cache methodCache = new Cache(typeof(ControlStateExtender));

		#endregion

		#region Private Functions

		/// <summary>
		/// Gets the specified method info.
		/// </summary>
		/// <param name="method">The method name as string.</param>
		/// <returns></returns>
		private MethodInfo GetMethodInfo(string method){
			string methodKey = controllerTypeName + "." + method;
			if (methodCache.Contains(methodKey))
				return methodCache.Get(methodKey) as MethodInfo;
			// Only public instance methods are found. An overloaded name makes GetMethod throw
			// AmbiguousMatchException.
			MethodInfo methodInfo = controllerType.GetMethod(method, BindingFlags.InvokeMethod|BindingFlags.Instance|BindingFlags.Public);
			methodCache.Insert(methodKey, methodInfo, Cache.NoAbsoluteExpiration, Cache.NoSlidingExpiration);
			return methodInfo;
		}

		#endregion

		#region IExtenderProvider Implementation

		/// <summary>
		/// Checks if control can be extended. Controls and Tool Strip Items can be extended.
		/// </summary>
		/// <param name="extendee"></param>
		/// <returns></returns>
		public bool CanExtend(object extendee) {
			return (extendee is Control || extendee is ToolStripItem);
		}

		/// <summary>
		/// Gets the key of a control. If a key is explicitly set, the set one is returned.
		/// When a control isn't set (e.g control.Name is used as key), the name of the control
		/// or item is returned instead.
		/// </summary>
		/// <param name="control">The control or tool stip item.</param>
		/// <returns></returns>
		public string GetControlKey(object control) {
			Control  realControl  = control as Control;
			ToolStripItem realItem = control as ToolStripItem;
			// With no explicit key, the name is shown as the default. Any other object reports
			// "unkown".
			if (!ctrlKeys.ContainsKey(control))
				if (realControl != null)
					return realControl.Name;
				else if (realItem != null)
					return realItem.Name;
				else
					return "unkown";
			return ctrlKeys[control];
		}

		/// <summary>
		/// Sets the given key of a control. This key is used for determining
		/// the state (from config) the control shall get by default.
		/// </summary>
		/// <param name="control">The control or tool strip item.</param>
		/// <param name="key">The key., defaults to the name of the control or strip item</param>
		public void SetControlKey(object control, string key) {
			// The old entry is removed first because Dictionary.Add throws on a duplicate key.
			if (ctrlKeys.ContainsKey(control))
				ctrlKeys.Remove(control);
			ctrlKeys.Add(control, key);
		}

		#endregion

		#region Publique Properties

		/// <summary>
		/// Holds the section key that shall be used. The key references to section which defines
		/// which controls shall be state controlled, and the controlling informations.
		/// </summary>
		public string Section {
			get { return section; }
			set { section = value; }
		}

		#endregion

		#region Public Methoden

		/// <summary>
		/// Determines wheter the extender is currently in design mode.
		/// </summary>
		private static bool IsDesignMode {
			// True when the host process is the designer (devenv), where no rules are applied.
			get { return Path.GetFileNameWithoutExtension(Application.ExecutablePath).Equals("devenv"); }
		}

		/// <summary>
		/// Used when Section is not set. It must match a section name attribute in the rules file.
		/// </summary>
		private string section = "form";
		private bool isInitialized = false;
		private object controller;
		private Type   controllerType;
		private string controllerTypeName;
		private SerializableStateSection stateSection;

		/// <summary>
		/// Initializes the state controller.
		/// </summary>
		/// <param name="controllerParam">The controller or user control that uses the extender.
		/// Typically this parameter is <tt>this</tt> from the using user control. This
		/// object is used if rolebased state checking is required to resolve check methods for
		/// controlling the ctrl state.</param>
		public void Initialize(object controllerParam) {
			if(IsDesignMode)
				return;
			// Runs at most once per instance.
			if (isInitialized)
				return;
			// The finally block marks the instance initialized even when loading throws. A failed
			// load is then never retried, and Refresh is not reached because the exception
			// propagates.
			try {
				controller = controllerParam;
				controllerType = controller.GetType();
				controllerTypeName = controllerType.FullName;
				Assembly assembly = Assembly.GetEntryAssembly();
				SerializableUIPConfigSection section;
				// The parsed rules are cached per entry assembly, including the empty result when
				// no resource exists.
				if (configCache.Contains(assembly.FullName)) {
					section = (SerializableUIPConfigSection) configCache.Get(assembly.FullName); 
				} else {
					List<string> resourceNames = new List<string>(assembly.GetManifestResourceNames());
					// Matches any resource whose name contains the file name, so a namespace
					// prefix such as "MyApp.uiStates.config" is accepted. The first match wins.
					string configName = resourceNames.Find(delegate(string match) { return match.Contains(CONFIG_RESOURCE); });
					XmlSerializer serializer = new XmlSerializer(typeof(SerializableUIPConfigSection));
					Stream resource = string.IsNullOrEmpty(configName) ?
						null : assembly.GetManifestResourceStream(configName);
					section = resource != null ? 
						(SerializableUIPConfigSection) serializer.Deserialize(resource) :
						new SerializableUIPConfigSection();
					configCache.Insert(assembly.FullName, section, Cache.NoAbsoluteExpiration, Cache.NoSlidingExpiration);
				}
				// StateHash is null when the file has no StateSections. An unknown Section leaves
				// stateSection null, so Refresh does nothing.
				if (section.StateHash != null)
					section.StateHash.TryGetValue(Section, out stateSection);
			} finally {
				isInitialized = true;
			}
			Refresh();
		}

		private const string CONFIG_RESOURCE = "uiStates.config";

		/// <summary>
		/// Refreshes the state management of all registered controls. This method
		/// is performed automatically when the controller was set.
		/// <note>
		/// This method hasn't to be called by the user control. Call it only
		/// when the underlying control changes suddenly.
		/// </note>
		/// </summary>
		public void Refresh() {
			if (!isInitialized)
				return;
			if (stateSection == null)
				return;
			if (stateSection.ElementHash == null)
				return;
			// A single slot reused for every call. ExecuteMethods puts the current control into
			// it.
			object [] methodParams = new object [1];
			foreach (KeyValuePair<object,string> control in ctrlKeys) {
				if (!string.IsNullOrEmpty(control.Value)) {
					SerializableControlElement element;
					stateSection.ElementHash.TryGetValue(control.Value, out element);
					if (element != null) {
						// A fixed True or False state wins. Roles and methods are consulted only
						// when the state is None.
						if (!SetState(control, element.State, element.ChangeVisiblity)) {
							// determine via authentication service
							bool allowed = false;
							// If any listed role is in the user's permissions, the control is
							// enabled or shown. If none is, it is disabled or hidden, and the
							// check method is then skipped.
							if (!string.IsNullOrEmpty(element.Roles)) {
								bool isAuth = false;
								foreach (string role in element.RolesArray) {
									// The authentication object is resolved from the container for
									// each role tested.
									if (IoC.Kernel.Get<TpAuthentication>().Permissions.Contains(role)) {
										isAuth = true;
										EnableCtrl(control.Key, element.ChangeVisiblity);
										break;
									}
								}
							    if (!isAuth) {
									DisableCtrl(control.Key, element.ChangeVisiblity);
									allowed = true;
							    }
							}
							// determine via check method
							if (!allowed && !string.IsNullOrEmpty(element.CheckMethod)) {
								// Comma-separated method names. The control is allowed only if all
								// of them return true.
								string [] methodNames = element.CheckMethod.Split(',');
								bool allowAccess = ExecuteMethods(control, methodNames, methodParams);
								SetState(control, allowAccess ? TriState.True : TriState.False, element.ChangeVisiblity);
							}
							// determine via visibility method
							if (!string.IsNullOrEmpty(element.VisibilityMethod)) {
								string [] methodNames = element.VisibilityMethod.Split(',');
								bool visible = ExecuteMethods(control, methodNames, methodParams);
								SetState(control, visible ? TriState.True : TriState.False, true);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Every listed method is called, even after one returns false, because &amp;= does not
		/// short-circuit. Each must be a public instance method on the controller taking the
		/// control and returning bool. Otherwise a MethodAccessException is thrown or the cast
		/// fails. An empty entry such as "a,,b" also throws.
		/// </summary>
		private bool ExecuteMethods(KeyValuePair<object,string> ctrl, string[] methods, object [] parameter) {
			bool result = true;
			foreach (string method in methods) {
				MethodInfo methInfo = GetMethodInfo(method.Trim());
				if (methInfo == null)
					throw new System.MethodAccessException("Could not access method " + method.Trim());
				parameter[0] = ctrl.Key;
				result &= (bool) methInfo.Invoke(controller, parameter);
			}
			return result;
		}

		/// <summary>
		/// Returns false for None so the caller falls through to roles and methods.
		/// </summary>
		private bool SetState(KeyValuePair<object,string> control, TriState state, bool changeVisibility) {
			if (state == TriState.None)
				return false;
			if (state == TriState.True)
				EnableCtrl(control.Key, changeVisibility);
			else
				DisableCtrl(control.Key, changeVisibility);
			return true;
		}

		/// <summary>
		/// Tries to enable the given control. Only controls and tool strip items
		/// can be state controlled.
		/// </summary>
		/// <param name="control">The control or tool strip item.</param>
		/// <param name="changeVisiblity">The change visiblity param.</param>
		public void EnableCtrl(object control, bool changeVisiblity) {
			Control ctrl = control as Control;
			ToolStripItem item = control as ToolStripItem;
			// Disposed controls are skipped because Refresh can run after the form has closed
			// them.
			if ((ctrl != null && ctrl.IsDisposed) || (item != null && item.IsDisposed))
				return;
			// changeVisiblity selects Visible instead of Enabled. The other property is left as it
			// is.
			if (changeVisiblity) {
				if (ctrl != null)
					ctrl.Visible = true;
				if (item != null)
					item.Visible = true;
			} else {
				if (ctrl != null)
					ctrl.Enabled = true;
				if (item != null)
					item.Enabled = true;
			}
		}

		/// <summary>
		/// Disables the specified control.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="changeVisiblity">The change visiblity.</param>
		public void DisableCtrl(object control, bool changeVisiblity) {
			Control ctrl = control as Control;
			ToolStripItem item = control as ToolStripItem;
			if ((ctrl != null && ctrl.IsDisposed) || (item != null && item.IsDisposed))
				return;
			if (changeVisiblity) {
				if (ctrl != null)
					ctrl.Visible = false;
				if (item != null)
					item.Visible = false;
			} else {
				if (ctrl != null)
					ctrl.Enabled = false;
				if (item != null)
					item.Enabled = false;
			}
		}

		#endregion

	}
}

/*
 * Checks that the control state extender switches controls on or off from XML state rules. Each
 * test first places its rules straight into the extender's static cache through UseRules. It then
 * builds a form or control, initializes it, and checks the Enabled state of the keyed controls.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using CtrlState;
using PrilaVia.Utils;
using TellaLin.CommonDialogs.Common.Controls;
using TellaLin.Dao.Users;
using Xunit;

namespace TellaLin.Tests.Desktop
{
	public class ControlStateExtenderTests
	{
		/// <summary>
		/// A form with two keyed buttons and two check methods, CanEdit returning true and
		/// CanDelete false. Save starts disabled, so the test can see the rule switch it on.
		/// </summary>
		public class Host : Form
		{
			public readonly Button Save = new Button { Name = "cmdSave", Enabled = false };
			public readonly Button Delete = new Button { Name = "cmdDelete" };

			public bool CanEdit(Control control) { return true; }
			public bool CanDelete(Control control) { return false; }
		}

		[Fact]
		public void Initialize_SetsControlStatesFromTheRulesOfItsSection()
		{
			// cmdSave gets a fixed state of True, while cmdDelete names two checks that disagree.
			// The test expects Delete to end up disabled.
			const string rules = "<uipConfig><StateSections><section name=\"form\"><Elements>"
				+ "<add key=\"cmdSave\" state=\"True\" />"
				+ "<add key=\"cmdDelete\" check=\"CanEdit, CanDelete\" />"
				+ "</Elements></section></StateSections></uipConfig>";
			UseRules(rules);

			using (var host = new Host())
			{
				var extender = new ControlStateExtender();
				// The keys link each button to the rule entry with the same key attribute.
				extender.SetControlKey(host.Save, "cmdSave");
				extender.SetControlKey(host.Delete, "cmdDelete");

				extender.Initialize(host);

				Assert.True(host.Save.Enabled);
				Assert.False(host.Delete.Enabled);
			}
		}

		/// <summary>
		/// The profile's defaults page: a user with a locked month gets the counted defaults read-only by Initialize itself.
		/// </summary>
		[Fact]
		public void UserDefaultsAreReadOnlyRightAfterInitializeWithLockedData()
		{
			const string rules = "<uipConfig><StateSections><section name=\"UserDefaultsControl\"><Elements>"
				+ "<add key=\"txtPreviousSickdays\" check=\"IfNotDataLocked\" />"
				+ "</Elements></section></StateSections></uipConfig>";
			UseRules(rules);

			using (var control = new UserDefaultsControl())
			{
				control.Initialize(new User(), true);

				// The text box is a private field of the control, so it is read by reflection.
				Assert.False(((TextBox)typeof(UserDefaultsControl).GetField("txtPreviousSickdays", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control)).Enabled);
			}
		}

		/// <summary>
		/// The extender reads its rules once per entry assembly; the test host has no uiStates.config resource, so the
		/// rules are put into its cache.
		/// </summary>
		private static void UseRules(string rules)
		{
			// The XML is deserialized into the section type that the extender keeps in its cache.
			var section = (SerializableUIPConfigSection)new XmlSerializer(typeof(SerializableUIPConfigSection)).Deserialize(new StringReader(rules));
			var cache = (Cache)typeof(ControlStateExtender).GetField("configCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			// The entry is stored with neither absolute nor sliding expiration, so it stays for
			// the rest of the run.
			cache.Insert(Assembly.GetEntryAssembly().FullName, section, Cache.NoAbsoluteExpiration, Cache.NoSlidingExpiration);
		}
	}
}

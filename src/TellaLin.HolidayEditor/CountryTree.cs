/*
 * A tree view edits countries and their districts. A root node without a Tag holds country nodes,
 * whose Tag is an ICountry, and their district nodes, whose Tag is an IDistrict. SetCountries
 * builds the tree, GetCountries reads the countries back from the root's children, and Merge
 * combines both. A context menu built in OnCreateControl adds, edits and removes nodes; its items
 * are enabled per selected node and the "publicHolidays@manage" role. Dropping
 * HolidayClipboardData on a node copies or moves holidays into that district, and every edit sets
 * HasChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils.Localization;
using TellaLin.Dao;
using Application = System.Windows.Forms.Application;

namespace TellaLin.HolidayEditor
{
    public class CountryTree : TreeView
    {
        private ContextMenu ownRootMenu;
        private TreeNode rootNode;
        private ITellaLinConnection connection;
        private ReadLocalization reader;
        private string localizationSource;
        private bool hasChanged;

        public CountryTree()
        {
            InitReader();
        }

        public CountryTree(string localizationSourceParameter)
        {
            localizationSource = localizationSourceParameter;

            InitReader();
        }

        /// <summary>
        /// When running inside devenv, no reader is created. Otherwise the localization source
        /// defaults to the executable name.
        /// </summary>
        private void InitReader()
        {
            string executableFile = Path.GetFileNameWithoutExtension(Application.ExecutablePath);

            if (!executableFile.Equals("devenv"))
            {
                if (localizationSource == null)
                {
                    localizationSource = executableFile;
                }

                reader = Localization.Singleton.GetReader(localizationSource);
            }
        }

        /// <summary>
        /// Member names, via ToString(), are the keys passed to the localization reader.
        /// </summary>
        private enum Resources
        {
            AddNew,
            Edit,
            Remove,
            Title,
            RemoveQuestion
        }

        private static bool IsDesignMode
        {
            get { return Path.GetFileNameWithoutExtension(Application.ExecutablePath).Equals("devenv"); }
        }

        /// <summary>
        /// True only when the first node (the root after SetCountries) has at least one country
        /// under it.
        /// </summary>
        public bool HasData
        {
            get
            {
                if (Nodes.Count == 0)
                {
                    return false;
                }

                if (Nodes[0].Nodes.Count == 0)
                {
                    return false;
                }

                return true;
            }
        }

        public bool HasChanged
        {
            get { return hasChanged; }
            set { hasChanged = value; }
        }

        /// <summary>
        /// The menu indexes 0, 1 and 3 are used by OnMouseUp, and index 2 is the separator.
        /// SetCountries also calls this method, so a new menu is built on each call. Sorted keeps
        /// sibling nodes ordered by their text.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            if (IsDesignMode)
            {
                return;
            }

            ownRootMenu = new ContextMenu();

            ownRootMenu.MenuItems.Add(reader.GetRegisteredString(this, Resources.AddNew.ToString()), AddDistrict);
            ownRootMenu.MenuItems.Add(reader.GetRegisteredString(this, Resources.Edit.ToString()), EditDistrict);
            ownRootMenu.MenuItems.Add("-");
            ownRootMenu.MenuItems.Add(reader.GetRegisteredString(this, Resources.Remove.ToString()), RemoveDistrict);

            Sorted = true;
        }

        /// <summary>
        /// A country can be added only under the root and a district only under a country, and both
        /// need the manage role.
        /// </summary>
        public bool CanAddNew()
        {
            if (SelectedNode == null || !Thread.CurrentPrincipal.IsInRole("publicHolidays@manage"))
            {
                return false;
            }

            return SelectedNode == rootNode || SelectedNode.Parent == rootNode;
        }

        /// <summary>
        /// Editing is allowed on any node except the root, whatever the user's role.
        /// </summary>
        public bool CanEdit()
        {
            return SelectedNode != rootNode;
        }

        public bool CanRemove()
        {
            if (!Thread.CurrentPrincipal.IsInRole("publicHolidays@manage"))
            {
                return false;
            }

            return SelectedNode != rootNode;
        }

        /// <summary>
        /// Walks the root's direct children with NextNode, in display order. SetCountries must have
        /// run first so that rootNode is set.
        /// </summary>
        public List<ICountry> GetCountries()
        {
            var countries = new List<ICountry>();
            var node = rootNode.FirstNode;

            if (node != null)
            {
                while (node != null)
                {
                    countries.Add((ICountry) node.Tag);

                    node = node.NextNode;
                }
            }

            return countries;
        }

        public IDistrict GetSelectedDistrict()
        {
            IDistrict district = null;

            if (SelectedNode != null)
            {
                district = (IDistrict) SelectedNode.Tag;
            }

            return district;
        }

        /// <summary>
        /// A right-click on a node selects it before the menu states are computed; right-clicks on
        /// empty space show nothing.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && GetNodeAt(e.X, e.Y) != null)
            {
                SelectedNode = GetNodeAt(e.X, e.Y);

                ownRootMenu.MenuItems[0].Enabled = CanAddNew();
                ownRootMenu.MenuItems[1].Enabled = CanEdit();
                ownRootMenu.MenuItems[3].Enabled = CanRemove();

                ownRootMenu.Show(this, new Point(e.X, e.Y));
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            if (SelectedNode != rootNode)
            {
                EditDistrict(null, null);
            }
        }

        /// <summary>
        /// Only HolidayClipboardData is accepted. KeyState bit 8 is the Ctrl key, so holding Ctrl
        /// copies and otherwise the holidays move. Nodes without a Tag, such as the root, refuse
        /// the drop. The hovered node is selected and expanded.
        /// </summary>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);

            if (!drgevent.Data.GetDataPresent(HolidayClipboardData.GetClipboardType()))
            {
                return;
            }

            TreeNode selectNode = GetNodeAt(PointToClient(new Point(drgevent.X, drgevent.Y)));

            if (selectNode != null && selectNode.Tag != null)
            {
                drgevent.Effect = (drgevent.KeyState & 8) == 8 ? DragDropEffects.Copy : DragDropEffects.Move;

                if (selectNode != SelectedNode)
                {
                    SelectedNode = selectNode;
                }

                if (!selectNode.IsExpanded)
                {
                    selectNode.Expand();
                }
            }
            else
            {
                drgevent.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Without Ctrl the data is marked as cut. After inserting, OnAfterSelect is raised again
        /// so AfterSelect handlers reload the target's holidays.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);

            if (!drgevent.Data.GetDataPresent(HolidayClipboardData.GetClipboardType()))
            {
                return;
            }

            var data = (HolidayClipboardData) drgevent.Data.GetData(HolidayClipboardData.GetClipboardType());
            TreeNode selectNode = GetNodeAt(PointToClient(new Point(drgevent.X, drgevent.Y)));

            if (selectNode != null && selectNode.Tag != null)
            {
                data.MarkedAsCut = !((drgevent.KeyState & 8) == 8);

                InsertObject((IDistrict) selectNode.Tag, data);
                HasChanged = true;

                OnAfterSelect(new TreeViewEventArgs(SelectedNode));
            }
        }

        /// <summary>
        /// With the root selected a CountryStub is created, and otherwise a DistrictStub. Under a
        /// country, the new district goes into both country.Districts and the tree only if no other
        /// district there has the same name and a different Id; otherwise it is dropped, but
        /// HasChanged is still set. A new country is only added as a node, which is enough because
        /// GetCountries reads from the nodes.
        /// </summary>
        public void AddDistrict(object sender, EventArgs e)
        {
            IDistrict district;

            if (SelectedNode != rootNode)
            {
                district = new DistrictStub();
            }
            else
            {
                district = new CountryStub();
            }

            var dialog = new DistrictForm(district);

            dialog.ShowDialog(Parent);

            if (dialog.DialogResult == DialogResult.OK)
            {
                district = dialog.GetData();

                var districtNode = new TreeNode(district.Name, 0, 1);

                districtNode.Tag = district;

                var country = SelectedNode == null ? null : SelectedNode.Tag as ICountry;

                if (country != null)
                {
                    if (FindDistinctDistrictWithName(country, district) == null)
                    {
                        country.Districts.Add(district);

                        SelectedNode.Nodes.Add(districtNode);
                    }
                }
                else
                {
                    SelectedNode.Nodes.Add(districtNode);
                }

                HasChanged = true;
            }
        }

        /// <summary>
        /// If the parent country holds another district with the new name and a different Id, the
        /// name is reset. Example: renaming "North" to "South" when "South" already exists keeps
        /// "North". The node text then shows the resulting name.
        /// </summary>
        private void EditDistrict(object sender, EventArgs e)
        {
            var oldDistrict = (IDistrict) SelectedNode.Tag;
            var oldName = oldDistrict.Name;
            var dialog = new DistrictForm(oldDistrict);

            if (dialog.ShowDialog(Parent) != DialogResult.OK)
            {
                return;
            }

            var newDistrict = dialog.GetData();

            var country = SelectedNode.Parent != null ? SelectedNode.Parent.Tag as ICountry : null;

            if (country != null)
            {
                if (FindDistinctDistrictWithName(country, newDistrict) != null)
                {
                    newDistrict.Name = oldName;
                }
            }

            SelectedNode.Text = newDistrict.Name;

            HasChanged = true;
        }

        /// <summary>
        /// After the user confirms, a district is removed from its parent's Districts (the first
        /// match by name) and from the tree. A country node is only removed from the tree, since
        /// GetCountries rebuilds the list from the nodes.
        /// </summary>
        private void RemoveDistrict(object sender, EventArgs e)
        {
            if (MessageBox.Show(
                this, reader.GetRegisteredString(this, Resources.RemoveQuestion.ToString()),
                Application.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                var district = (IDistrict) SelectedNode.Tag;

                if (!(district is ICountry))
                {
                    var parent = (ICountry) SelectedNode.Parent.Tag;
                    var find = FindDistrictWithName(parent, district.Name);
                    if (find != null)
                    {
                        parent.Districts.Remove(find);
                    }

                    SelectedNode.Remove();
                }
                else
                {
                    SelectedNode.Remove();
                }

                HasChanged = true;
            }
        }

        private static IDistrict FindDistrictWithName(ICountry country, string name)
        {
            return country.Districts.Find(target => target.Name == name);
        }

        /// <summary>
        /// The district itself is excluded by its Id, so only a different district with the same
        /// name counts as a clash.
        /// </summary>
        private static IDistrict FindDistinctDistrictWithName(ICountry country, IDistrict district)
        {
            return country.Districts.Find(
                target => target.Name == district.Name && target.Id != district.Id);
        }

        private static ICountry FindCountryWithName(List<ICountry> countries, string name)
        {
            return countries.Find(country => country.Name == name);
        }

        private static ICountry FindCountryWithId(List<ICountry> countries, Guid id)
        {
            return countries.Find(country => country.Id == id);
        }

        /// <summary>
        /// When cutting, the holiday is removed from the source only if the target has none with
        /// the same name, so a holiday that is not added stays where it was. Copies are inserted so
        /// the source and target never share an instance.
        /// </summary>
        private static void InsertObject(IDistrict district, HolidayClipboardData data)
        {
            foreach (IOfficialHoliday holiday in data.Holidays)
            {
                if (HolidayView.FindHolidayWithName(district, holiday.Name) == null)
                {
                    if (data.MarkedAsCut)
                    {
                        data.Parent.OfficialHolidays.Remove(holiday);
                    }

                    district.OfficialHolidays.Add(holiday.Copy());
                }
            }
        }

        /// <summary>
        /// Calls OnCreateControl so the menu exists before the control is created. The tree is
        /// cleared and rebuilt from scratch. The connection is kept only so Merge can pass it back
        /// in, and HasChanged is left untouched.
        /// </summary>
        public void SetCountries(ITellaLinConnection _connection, List<ICountry> countries)
        {
            OnCreateControl();

            connection = _connection;
            rootNode = new TreeNode(reader.GetRegisteredString(this, Resources.Title.ToString()), 0, 1);

            Nodes.Clear();
            Nodes.Add(rootNode);

            foreach (ICountry country in countries)
            {
                var countryNode = new TreeNode(country.Name, 0, 1);

                countryNode.Tag = country;

                foreach (IDistrict item in country.Districts)
                {
                    var districtNode = new TreeNode(item.Name, 0, 1);
                    districtNode.Tag = item;

                    countryNode.Nodes.Add(districtNode);
                }

                rootNode.Nodes.Add(countryNode);
            }

            rootNode.Expand();
        }

        /// <summary>
        /// Each incoming country replaces the current one that matches by name, or else by Id, and
        /// countries with no match are appended. Replaced countries lose their old districts.
        /// Example: current {A, B} and incoming {B', C} give {A, B', C}, after which the whole tree
        /// is rebuilt.
        /// </summary>
        public void Merge(List<ICountry> countries)
        {
            List<ICountry> currentcountries = GetCountries();

            foreach (ICountry readCountry in countries)
            {
                ICountry searchCountry = FindCountryWithName(currentcountries, readCountry.Name) ??
                    FindCountryWithId(currentcountries, readCountry.Id);

                if (searchCountry != null)
                {
                    currentcountries.Remove(searchCountry);
                }

                currentcountries.Add(readCountry);
            }

            SetCountries(connection, currentcountries);
        }
    }
}

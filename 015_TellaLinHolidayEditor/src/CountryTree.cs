/*
 * Shows countries and their districts as a three-level tree under a localized root node, keeping
 * each model object in its node's Tag, so the tree itself is the list that GetCountries reads
 * back. SetCountries and Merge rebuild the nodes; the right-click menu, double-click and
 * drag-and-drop change them through DistrictForm dialogs and HolidayClipboardData. Adding and
 * removing require the current principal to be in the "Full" role. Every change sets HasChanged,
 * which only callers reset. Under the devenv executable no localization reader is created, and
 * OnCreateControl returns early there.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao;
using PrilaVia.Model.PublicHolidays;
using System.Windows.Forms;
using System.IO;
using PrilaVia.Windows;
using System.Threading;
using PrilaVia.Data;

namespace TellaLin.HolidayEditor {
    public class CountryTree : TreeView {
        private enum Resources {
            AddNew,
            Edit,
            Remove,
            Title,
            RemoveQuestion
        }

        ContextMenu ownRootMenu;
        TreeNode rootNode;
        TellaLinConnection connection;
        private ReadLocalization reader;
        private string localizationSource = null;
        private bool hasChanged;

		public CountryTree() {
			InitReader();
        }

        public CountryTree(string localizationSourceParameter) {
            localizationSource = localizationSourceParameter;
            InitReader();
        }

        /// <summary>
        /// Under devenv, reader stays null. Otherwise the source defaults to the executable name: a
        /// "HolidayEditor.exe" reads from "HolidayEditor".
        /// </summary>
        private void InitReader() {
            string execName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            if(!execName.Equals("devenv")) {
                if(localizationSource == null) {
                    localizationSource = execName;
                }
                reader = Localization.Singleton.GetReader(localizationSource);
            }            
        }

        private static bool IsDesignMode {
            get {
                string execName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
                return execName.Equals("devenv");
            }
        }

        /// <summary>
        /// True only when the first top-level node, the root built by SetCountries, has at least
        /// one country under it.
        /// </summary>
        public bool HasData{
            get{
                if(Nodes.Count == 0) {
                    return false; 
                }
                TreeNode root = Nodes[0];
                if(root.Nodes.Count == 0) {
                    return false;
                }
                return true;
            }
        }

        public bool HasChanged {
            get {
                return this.hasChanged;
            }
            set {
                this.hasChanged = value;
            }
        }

        /// <summary>
        /// Item order matters because OnMouseUp enables items by index 0, 1 and 3, with index 2
        /// being the separator. SetCountries calls this again, so each call replaces the menu.
        /// </summary>
        protected override void OnCreateControl() {
            base.OnCreateControl();
            if(IsDesignMode) {
                return;
            }
			ownRootMenu = new ContextMenu();
			ownRootMenu.MenuItems.Add(reader.GetRegisteredString(this, Resources.AddNew.ToString()), new EventHandler(AddDistrict));
			ownRootMenu.MenuItems.Add(reader.GetRegisteredString(this, Resources.Edit.ToString()), new EventHandler(EditDistrict));
            ownRootMenu.MenuItems.Add("-");
            ownRootMenu.MenuItems.Add(reader.GetRegisteredString(this, Resources.Remove.ToString()), new EventHandler(RemoveDistrict));
            this.Sorted = true;
        }

        /// <summary>
        /// New nodes go only under the root (a country) or under a country (a district), which
        /// keeps the tree at three levels. A null selection or a principal outside "Full" blocks
        /// adding.
        /// </summary>
        public bool CanAddNew() {
            if (SelectedNode == null || !Thread.CurrentPrincipal.IsInRole("Full")) {
                return false;
            
            }
            return SelectedNode == rootNode || SelectedNode.Parent == rootNode;
        }

        public bool CanEdit() {
            return SelectedNode != rootNode;
        }

        public bool CanRemove() {
            if (!Thread.CurrentPrincipal.IsInRole("Full")) {
                return false;
            }
            return SelectedNode != rootNode;
        }

        /// <summary>
        /// Casts each direct child of the root to Country in node order. SetCountries must have run
        /// first, since rootNode is null until then.
        /// </summary>
        public List<Country> GetCountries() {
            TreeNode tempNode = rootNode.FirstNode;
            List<Country> result = new List<Country>();
            while(tempNode != null) {
                result.Add((Country)tempNode.Tag);
                tempNode = tempNode.NextNode;
            }
            return result;
        }

        /// <summary>
        /// Returns null both for no selection and for the root, whose Tag is null. A country node
        /// also comes back, typed as District.
        /// </summary>
        public District GetSelectedDistrict() {
            District result = null;
            if(SelectedNode != null) {
                result = (District)SelectedNode.Tag;
            }
            return result;
        }

        /// <summary>
        /// Selects the node under the cursor before enabling items, so the Can* checks judge that
        /// node rather than the previous selection.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e) {
            if (e.Button == MouseButtons.Right && GetNodeAt(e.X, e.Y) != null) {
                SelectedNode = GetNodeAt(e.X, e.Y);
                ownRootMenu.MenuItems[0].Enabled = CanAddNew();
                ownRootMenu.MenuItems[1].Enabled = CanEdit();
                ownRootMenu.MenuItems[3].Enabled = CanRemove();
                ownRootMenu.Show(this, new System.Drawing.Point(e.X,e.Y));
            }
        }

        protected override void OnDoubleClick(EventArgs e) {
            base.OnDoubleClick(e);
            if(SelectedNode != rootNode) {
                EditDistrict(null, null);
            }
        }

        /// <summary>
        /// Accepts only holiday clipboard data over a node that carries a model object, which
        /// excludes the root. Bit 8 of KeyState is set while Ctrl is held: Ctrl means copy,
        /// otherwise move. The target is selected and expanded so the user sees where the drop
        /// lands.
        /// </summary>
        protected override void OnDragOver(DragEventArgs drgevent) {
            base.OnDragOver(drgevent);
            if(!drgevent.Data.GetDataPresent(HolidayClipboardData.GetClipboardType())) {
                return;
            }
            TreeNode node = GetNodeAt(PointToClient(new System.Drawing.Point(drgevent.X, drgevent.Y)));
            if(node != null && node.Tag != null) {
                drgevent.Effect = ((drgevent.KeyState & 8) == 8) ? DragDropEffects.Copy : DragDropEffects.Move;
                if(node != SelectedNode) {
                    SelectedNode = node;
                }
                if(!node.IsExpanded) {
                    node.Expand();
                }
            }
            else {
                drgevent.Effect = DragDropEffects.None;
            }
        }

        protected override void OnDragDrop(DragEventArgs drgevent) {
            base.OnDragDrop(drgevent);
            if (!drgevent.Data.GetDataPresent(HolidayClipboardData.GetClipboardType())) {
                return;
            }
            HolidayClipboardData data = (HolidayClipboardData)drgevent.Data.GetData(HolidayClipboardData.GetClipboardType());
            TreeNode node = GetNodeAt(PointToClient(new System.Drawing.Point(drgevent.X, drgevent.Y)));                        
            if(node != null && node.Tag != null) {
                // Uses the same Ctrl rule as OnDragOver: without Ctrl the data counts as cut, so
                // InsertObject removes the holidays from their source.
                data.MarkedAsCut = !((drgevent.KeyState & 8) == 8);
                District district = (District)node.Tag;
                InsertObject(district, data);
                hasChanged = true;
                // Raises AfterSelect for the unchanged selection so that listeners reload the
                // target's holidays.
                OnAfterSelect(new TreeViewEventArgs(SelectedNode, TreeViewAction.Unknown));
            }
        }

        /// <summary>
        /// With the root selected this creates a Country, otherwise a District, and the dialog
        /// edits that object in place. Under a country, a district whose name is already used by a
        /// different Id is added to neither the tree nor the list, yet HasChanged is still set. A
        /// new country goes only into the tree, which is where GetCountries finds it.
        /// </summary>
        public void AddDistrict(object sender, EventArgs e) {
            District district = SelectedNode == rootNode ? new Country() : new District();
            DistrictForm frm = new DistrictForm(district);
            frm.ShowDialog(Parent);
            if (frm.DialogResult == DialogResult.OK) {
                district = frm.GetData();
                TreeNode districtNode = new TreeNode(district.Name,0,1);
                districtNode.Tag = district;

                Country country = SelectedNode != null ? SelectedNode.Tag as Country : null;
                if(country != null) {
                    if(FindDistinctDistrictWithName(country, district) == null) {
                        country.Districts.Add(district);
                        SelectedNode.Nodes.Add(districtNode);
                    }
                }
                else {
                    SelectedNode.Nodes.Add(districtNode);
                }
                hasChanged = true;
            }
        }

        /// <summary>
        /// DistrictForm writes the new name straight into the node's object, so GetData returns
        /// that same object. If a sibling district already has the name, the old name is written
        /// back. Example: with A (Id 1) and B (Id 2), renaming A to "B" finds B, so A keeps "A".
        /// Country names are not checked.
        /// </summary>
        private void EditDistrict(object sender, EventArgs e) {
            District district = (District)SelectedNode.Tag;
            string previousName = district.Name;
            DistrictForm frm = new DistrictForm(district);
            if (frm.ShowDialog(Parent) != DialogResult.OK) {
                return;
            }
            District newDistrict = frm.GetData();
            Country country = SelectedNode.Parent != null ? SelectedNode.Parent.Tag as Country : null;
            if(country != null) {
                District distinctDstr = FindDistinctDistrictWithName(country, newDistrict);
                if(distinctDstr != null) {
                    newDistrict.Name = previousName;
                }
            }
            SelectedNode.Text = newDistrict.Name;
            hasChanged = true;
        }

        private void RemoveDistrict(object sender, EventArgs e) {
            if (MessageBox.Show(this, reader.GetRegisteredString(this, Resources.RemoveQuestion.ToString()), Application.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes) {
                District district = (District)SelectedNode.Tag;
                // A district also leaves its parent's Districts list, matched by name, so the
                // first district with that name goes. A country only loses its node, which is
                // enough to drop it from GetCountries.
                if(!(district is Country)) {
                    Country country = (Country)SelectedNode.Parent.Tag;
                    District theOneToRemove = FindDistrictWithName(country, district.Name);
                    if(theOneToRemove != null) {
                        country.Districts.Remove(theOneToRemove);
                    }
                    SelectedNode.Remove();
                }
                else {
                    SelectedNode.Remove();                
                }
                hasChanged = true;
            }
        }

        static private District FindDistrictWithName(Country country, String name) {
            return country.Districts.Find(delegate(District target) {
                return target.Name == name;
            });
        }
        /// <summary>
        /// Requires the same name under a different Id, so an edited district never conflicts with
        /// itself.
        /// </summary>
        static private District FindDistinctDistrictWithName(Country country, District district) {
            return country.Districts.Find(delegate(District target) {
                return target.Name == district.Name && target.Id != district.Id;
            });
        }

        static private Country FindCountryWithName(List<Country> countries, String name) {
            return countries.Find(delegate(Country country) {
                return ((District)country).Name == name;
            });
        }

        static private Country FindCountryWithId(List<Country> countries, Guid id) {
            return countries.Find(delegate(Country country) {
                return country.Id == id;
            });
        }

        /// <summary>
        /// On a cut, each holiday first leaves the source district's list. A copy is then added to
        /// the target unless the lookup finds a holiday of that name there.
        /// </summary>
        static private void InsertObject(District district, HolidayClipboardData data) {
            foreach (OfficialHoliday holiday in data.Holidays) {
                if (data.MarkedAsCut) {
                    data.Parent.OfficialHolidays.Remove(holiday);
                }
                if(HolidayView.FindHolidayWithName(district, holiday.Name) == null) {
                    district.OfficialHolidays.Add(holiday.Copy());
                }
            }
        }

        /// <summary>
        /// Rebuilds every node: the localized root, then one node per country with its districts as
        /// children, each tagged with its model object. OnCreateControl runs first so the context
        /// menu exists even before the handle is created.
        /// </summary>
        public void SetCountries(TellaLinConnection _connection, List<Country> countries) {
            OnCreateControl();
            connection = _connection;
            rootNode = new TreeNode(reader.GetRegisteredString(this, Resources.Title.ToString()), 0, 1);
            Nodes.Clear();
            Nodes.Add(rootNode);            
            foreach (Country country in countries) {
                TreeNode countryNode = new TreeNode(country.Name, 0, 1);
                countryNode.Tag = country;
                foreach (District district in country.Districts) {
                    TreeNode districtNode = new TreeNode(district.Name, 0, 1);
                    districtNode.Tag = district;
                    countryNode.Nodes.Add(districtNode);
                }
                rootNode.Nodes.Add(countryNode);
            }
            rootNode.Expand();            
        }

        /// <summary>
        /// Each incoming country replaces an existing one matched by name first, then by Id, and is
        /// otherwise appended. Example: own A (Id 1) and B (Id 2); incoming "A" (Id 9) replaces A,
        /// and C (Id 2) replaces B, leaving the new A and C.
        /// </summary>
        public void Merge(List<Country> countries) {
            List<Country> own = GetCountries();
            foreach(Country country in countries) {
                Country theOne = FindCountryWithName(own, country.Name) ?? FindCountryWithId(own, country.Id);
                if(theOne != null) {
                    own.Remove(theOne);
                }
                own.Add(country);
            }
            SetCountries(connection, own);
        }
    }
}

// The example host: does the Act! program's part for the five add-ons and no more. It opens a copy
// of the demo database, loads the menu plug-in, logs on, and shows the Tools menu, the contacts, the
// opportunities and a layout holding the four custom-control buttons.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Act.Framework.Contacts;
using Act.Framework.Opportunities;
using Act.UI;

namespace ExampleHost
{
    /// <summary>
    /// Grid selections are written into ApplicationState, which is how the add-ons learn the
    /// current contact and opportunities. Their later refreshes come back through ViewRefreshed.
    /// </summary>
    public class HostForm : Form
    {
        private readonly ActApplication _app;
        /// <summary>
        /// The cell arrays built in ReadLists fill columns by position, so the order of these names
        /// must match them.
        /// </summary>
        private readonly DataGridView _contacts = Grid("Contact", "Company", "Province", "Country");
        private readonly DataGridView _opportunities = Grid("Opportunity", "Region", "Contacts");
        private readonly TextBox _newName = new TextBox { Width = 200 };

        public HostForm(ActApplication app)
        {
            _app = app;
            Text = "Example host - " + app.ActFramework.CurrentUser.Contact;
            Width = 1000;
            Height = 600;
            // Grid makes every grid single-select; only the opportunities grid allows several
            // rows, to feed CurrentOpportunities.
            _opportunities.MultiSelect = true;

            MenuStrip menu = new MenuStrip();
            // Open has already loaded the plug-in, so its entries exist here. Items added later
            // under an existing control still appear, because that control's MenuItem is the same
            // object placed in this strip.
            foreach (var control in app.Explorer.CommandBarCollection["Connected Menus"].ControlCollection)
                menu.Items.Add(control.MenuItem);

            Button newOpportunity = new Button { Text = "New Opportunity", AutoSize = true };
            newOpportunity.Click += (s, e) => NewOpportunity();
            FlowLayoutPanel layout = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40 };
            layout.Controls.AddRange(new Control[]
            {
                new EVLEVAN.SupportButton.EVLEVANSupportButton(),
                new Norreren.ActSubSetupButton.ActSubSetupButton { Text = "ActSub Setup", AutoSize = true },
                new VIPSetupButton.APFWWizard { Text = "APFW" },
                new CustomControl.RegionButton { Text = "Region" },
                new Label { Text = "New opportunity name:", AutoSize = true, Margin = new Padding(20, 8, 0, 0) },
                _newName, newOpportunity
            });
            _opportunities.Dock = DockStyle.Right;
            _opportunities.Width = 480;
            // The last control added is docked first, so the menu takes the top, then the buttons
            // the bottom, then opportunities the right. The Fill-docked contacts grid, added
            // first, gets what is left.
            Controls.Add(_contacts);
            Controls.Add(_opportunities);
            Controls.Add(layout);
            Controls.Add(menu);
            MainMenuStrip = menu;

            // With no row selected FirstOrDefault gives null, which the add-ons and NewOpportunity
            // treat as no current contact.
            _contacts.SelectionChanged += (s, e) => _app.ApplicationState.CurrentContact = Selected<Contact>(_contacts).FirstOrDefault();
            _opportunities.SelectionChanged += (s, e) =>
            {
                // Selected returns rows top to bottom, so CurrentOpportunity is the highest
                // selected row, not the one clicked last.
                _app.ApplicationState.CurrentOpportunities = new OpportunityList(Selected<Opportunity>(_opportunities));
                _app.ApplicationState.CurrentOpportunity = _app.ApplicationState.CurrentOpportunities.FirstOrDefault();
            };
            // When an add-on calls RefreshView, both grids are read again and show its saved
            // changes.
            _app.ViewRefreshed += (s, e) => ReadLists();
            // Logoff handlers are raised from FormClosing, while the window and its data still
            // exist.
            FormClosing += (s, e) => _app.OnBeforeLogoff();
            ReadLists();
        }

        private static DataGridView Grid(params string[] columns)
        {
            DataGridView grid = new DataGridView
            {
                Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            foreach (string column in columns)
                grid.Columns.Add(column, column);
            return grid;
        }

        private static T[] Selected<T>(DataGridView grid)
        {
            // Tag holds the entity stored by Fill. Sorting by Index gives top-to-bottom order,
            // whatever order the rows were selected in.
            return grid.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index).Select(r => (T)r.Tag).ToArray();
        }

        /// <summary>Reads both lists again from the database, keeping what was selected.</summary>
        private void ReadLists()
        {
            Fill(_contacts, _app.ActFramework.Contacts.GetContacts(), c => new object[] { c.ToString(), c.Company, c.Fields["Province"], c.Fields["Country"] });
            // The contacts column joins each linked contact's text with ", ", so an opportunity
            // with two contacts shows both in one cell.
            Fill(_opportunities, _app.ActFramework.Opportunities.GetOpportunities(), o => new object[] { o.ToString(), o.Fields["Region"], string.Join(", ", o.GetContacts()) });
        }

        /// <summary>
        /// Rebuilds every row from freshly read entities and selects the rows whose ID was selected
        /// before. Records that have gone simply drop out of the selection. For example, if the
        /// second of three rows was selected and a new record is added, that same record is
        /// selected again after the reload.
        /// </summary>
        private static void Fill<T>(DataGridView grid, System.Collections.Generic.IEnumerable<T> entities, Func<T, object[]> cells) where T : Act.Framework.Entities.Entity
        {
            // The IDs must be taken before Rows.Clear, since the old rows and their Tags are gone
            // afterwards.
            Guid[] selected = Selected<T>(grid).Select(e => e.ID).ToArray();
            grid.Rows.Clear();
            foreach (T entity in entities)
            {
                // Rows.Add returns the new row's index, which is used to reach the row and attach
                // its entity.
                DataGridViewRow row = grid.Rows[grid.Rows.Add(cells(entity))];
                row.Tag = entity;
                row.Selected = selected.Contains(entity.ID);
            }
        }

        /// <summary>Saves a new opportunity with the typed name, linked to the current contact.</summary>
        private void NewOpportunity()
        {
            // Without a current contact the opportunity is saved with no contact linked. ReadLists
            // then shows it in the grid.
            Opportunity opportunity = _app.ActFramework.Opportunities.CreateOpportunity();
            opportunity.Fields["Opportunity Name"] = _newName.Text;
            if (_app.ApplicationState.CurrentContact != null)
                opportunity.SetContacts(_app.ActFramework.Contacts.GetContactAsContactList(_app.ApplicationState.CurrentContact));
            opportunity.Update();
            ReadLists();
        }

        /// <summary>Does what the program does on a database file: creates the application, loads the
        /// menu plug-in, shows the window and logs on.</summary>
        public static HostForm Open(string databasePath)
        {
            // The plug-in is loaded before the form is built, so the menu strip can pick up its
            // entries. Logon is raised only after the form exists, so any refresh a logon handler
            // asks for reaches grids that are already subscribed to ViewRefreshed.
            ActApplication app = new ActApplication(databasePath) { CurrentViewName = "Opportunity List" };
            new Norreren.Util.ContactRegion.MainClass().OnLoad(app);
            HostForm form = new HostForm(app);
            app.OnAfterLogon();
            return form;
        }

        [STAThread]
        public static void Main()
        {
            string database = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "database.xml");
            // The demo file is copied over database.xml on every start, so each run begins from
            // the demo data and saves never reach demo-database.xml.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "demo-database.xml"), database, true);
            Application.Run(Open(database));
        }
    }
}

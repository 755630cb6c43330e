/*
 * Walks the ActSub setup wizard page by page from its host button and checks the Software, ACTSUB,
 * Contact and Activity records it saves. Press and Next build Ui.Run steps that fill the current
 * page, note its title in pages and click a button. pages therefore lists, in order, the page on
 * which each button was pressed. Saved serves as a step that waits for the save to log its end.
 * The tests cover a new subscription with follow-ups, linking to an existing one, pages that
 * refuse to advance, and the class preselected for a contact.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraWizard;
using Norreren.ActSubSetupButton;
using Xunit;

namespace Tests
{
    /// <summary>The ActSub setup wizard, walked page by page from its button.</summary>
    public class ActSubTests
    {
        private const string Marie = "00000000-0000-0000-0001-000000000004";
        private const string TremblayConseil = "00000000-0000-0000-0002-000000000002";
        /// <summary>
        /// xUnit makes a new instance for each test, so the list starts empty every time.
        /// </summary>
        private readonly List<string> pages = new List<string>();

        /// <summary>A step: fills the page, notes its title and presses a button.</summary>
        private Func<bool> Press(string button, Action<ActSubSetupWizard> fill = null)
        {
            return Ui.On<ActSubSetupWizard>(w =>
            {
                if (fill != null)
                    fill(w);
                // The title is read before the click, so it names the page the button was pressed
                // on, not the page it leads to.
                pages.Add(Ui.All<WizardControl>(w).Single().SelectedPage.Text);
                Ui.Click(w, button);
            });
        }

        private Func<bool> Next(Action<ActSubSetupWizard> fill = null)
        {
            return Press("Next >", fill);
        }

        /// <summary>A step: waits for the save to end.</summary>
        private static bool Saved()
        {
            // Returns false, so Run retries it on the next tick, until the log box asks for Next,
            // which the tests take as the end of the save.
            return Application.OpenForms.OfType<ActSubSetupWizard>().Any(w => Ui.Named<TextBox>(w, "tbLog").Text.Contains("Please press Next"));
        }

        private static void Details(ActSubSetupWizard w)
        {
            // These drive the totals checked below: 5 licenses at 49.99 give 249.95, and 20
            // percent of that is 49.99.
            Ui.Named<NumericUpDown>(w, "nudNumLicenses").Value = 5;
            Ui.Named<NumericUpDown>(w, "nudPricePerLic").Value = 49.99m;
            Ui.Named<NumericUpDown>(w, "nudPercentageCost").Value = 20;
        }

        private static Dictionary<string, string> New(Host host, string table)
        {
            // Single throws unless exactly one row lacks the zero prefix of the fixed IDs, so this
            // both finds and checks the one new record.
            return host.Saved(table).Single(r => !r["id"].StartsWith("00000000-"));
        }

        /// <summary>Runs with the cross-thread check on, as under a debugger.</summary>
        [Fact]
        public void CreateNewRecordsTheSaleAndSchedulesTheFollowUps()
        {
            // This switch is static and process-wide. With it on, any control access from a thread
            // other than the one that created the control throws, and that fails the run. The
            // finally block turns it off again so later tests are unaffected.
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                using (Host host = new Host())
                {
                    host.Contact("Marie Tremblay");
                    string[] users = null;
                    // Starts true, so the assertion passes only if the probe saw Next disabled or
                    // the save already finished.
                    bool nextWhileSaving = true;
                    Ui.Run(() => host.Find<ActSubSetupButton>().PerformClick(),
                        Next(), Next(), Next(Details),
                        Next(w =>
                        {
                            Ui.Named<CheckEdit>(w, "ckbCreateFollowups").Checked = true;
                            // Captured from the first schedule box before any choice; all three
                            // boxes then get the same user.
                            users = Ui.Named<ComboBox>(w, "cbSched24").Items.Cast<string>().ToArray();
                            foreach (string name in new[] { "cbSched24", "cbSched30", "cbSched10" })
                                Ui.Named<ComboBox>(w, name).SelectedItem = "Chris Huffman";
                        }),
                        Ui.Answer(DialogResult.No), Next(),
                        Ui.On<ActSubSetupWizard>(w => nextWhileSaving = Ui.All<Button>(w).Single(b => b.Text == "Next >").Enabled && !Saved()),
                        Saved, Next(), Press("Finish"));

                    Assert.False(nextWhileSaving);
                    // Seven titles in all: the four presses before the message box, Confirmation,
                    // the saving page, and Finish. The probe presses nothing, so it adds no title.
                    Assert.Equal(new[] { "Welcome to the ACTSUB setup wizard", "Subscription Record Type", "Subscription Details", "Follow-ups", "Confirmation", "Creating ActSub Record", "Wizard Complete" }, pages);
                    Assert.Equal(new[] { "Chris Huffman", "Jack Dalton" }, users);
                    Assert.Equal("Customer", host.Saved("Contact").Single(c => c["id"] == Marie)["ID/Status"]);
                    Dictionary<string, string> software = New(host, "Software"), actSub = New(host, "ACTSUB");
                    Assert.Equal("ACT!SUB", software["SW Type"]);
                    Assert.Equal("5", software["Num Licenses"]);
                    // 5 × 49.99 = 249.95, and the profit of 199.96 is that total less the 49.99
                    // cost.
                    Assert.Equal(249.95m, decimal.Parse(software["Total Price"]));
                    Assert.Equal(49.99m, decimal.Parse(software["Dollar Cost"]));
                    Assert.Equal(199.96m, decimal.Parse(software["Profit"]));
                    Assert.Equal("Quebec", software["Class"]);
                    Assert.Equal("French", software["Language"]);
                    Assert.Equal("A-1001", software["Order Number"]);
                    // Compared as dates, so the renewal must fall exactly one year from today.
                    Assert.Equal(DateTime.Today.AddYears(1), DateTime.Parse(software["Renewal Date"]));
                    Assert.Equal(actSub["id"], software["ActSub"]);
                    Assert.Equal(Marie, software["contact"]);
                    Assert.Equal(TremblayConseil, actSub["company"]);
                    Assert.Equal("Quebec", actSub["End User"]);
                    Assert.Equal(249.95m, decimal.Parse(actSub["Total Price"]));
                    // One follow-up for each of the three schedule boxes, at 2 days, 30 days and
                    // 10 months out, in saved order.
                    Assert.Equal(new[] { DateTime.Today.AddDays(2), DateTime.Today.AddDays(30), DateTime.Today.AddMonths(10) },
                        host.Saved("Activity").Select(a => DateTime.Parse(a["Start Time"]).Date));
                    // Every activity must be a call for the chosen user, linked to Marie.
                    Assert.All(host.Saved("Activity"), a => Assert.Equal(new[] { "Call", "Chris Huffman", Marie }, new[] { a["Type"], a["Scheduled For"], a["contact"] }));
                }
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = false;
            }
        }

        [Fact]
        public void AddToExistingLinksTheSoftwareToTheActSubAndTotalsTheApfwLicenses()
        {
            using (Host host = new Host())
            {
                host.Contact("Marie Tremblay");
                string[] columns = null;
                Ui.Run(() => host.Find<ActSubSetupButton>().PerformClick(),
                    Next(), Next(w => Ui.Named<RadioButton>(w, "rbLinkTo").Checked = true), Next(),
                    Next(w =>
                    {
                        DataGridView grid = Ui.Named<DataGridView>(w, "dgv");
                        columns = grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray();
                        // Selects the first listed subscription; the Yes below answers the message
                        // box that this Next opens.
                        grid.Rows[0].Selected = true;
                    }),
                    Ui.Answer(DialogResult.Yes), Next(), Saved, Next(), Press("Finish"));

                Assert.Equal(new[] { "SW Version Type", "SW Version", "End User Company", "Renewal Date", "Num Licenses", "Total Price", "Total Cost" }, columns);
                // pages[3] is the title noted on the fourth press, the one that filled the grid.
                Assert.Equal("Link ACTSUB", pages[3]);
                Dictionary<string, string> software = New(host, "Software");
                Assert.Equal("00000000-0000-0000-0006-000000000001", software["ActSub"]);
                Assert.Equal("00000000-0000-0000-0007-000000000001", software["APFW"]);
                // Single also checks that no second APFW record was created; only the existing
                // one's License QTY changes.
                Assert.Equal("4", host.Saved("APFW").Single()["License QTY"]);
                // On this path no ACTSUB record is added and no follow-up activities are
                // scheduled.
                Assert.Single(host.Saved("ACTSUB"));
                Assert.Empty(host.Saved("Activity"));
            }
        }

        [Fact]
        public void AClearedRenewalDateOrNoActSubRowKeepsThePage()
        {
            using (Host host = new Host())
            {
                host.Contact("Marie Tremblay");
                Ui.Run(() => host.Find<ActSubSetupButton>().PerformClick(),
                    Next(), Next(w => Ui.Named<RadioButton>(w, "rbLinkTo").Checked = true),
                    Next(w => Ui.Named<DateEdit>(w, "dtpRenewalDate").Text = ""), Ui.Answer(),
                    Next(w => Ui.Named<DateEdit>(w, "dtpRenewalDate").DateTime = DateTime.Today),
                    Next(w => Ui.Named<DataGridView>(w, "dgv").ClearSelection()), Ui.Answer(DialogResult.No), Ui.Answer(),
                    Press("Cancel"));

                Assert.Equal(new[] { "Please enter a renewal date.", "Do you wish to link to software records to the existing APFW record?", "Please select an existing ACTSUB record." }, Ui.Messages);
                // Skip(2) drops the Welcome and record type titles; each refused Next repeats the
                // same title.
                Assert.Equal(new[] { "Subscription Details", "Subscription Details", "Link ACTSUB", "Link ACTSUB" }, pages.Skip(2));
                // The table still holds four records, so nothing was saved before Cancel.
                Assert.Equal(4, host.Saved("Software").Count);
            }
        }

        [Theory]
        [InlineData("John Smith", "USA")]
        [InlineData("Karen Brown", "CAN-Anglo")]
        public void ClassFollowsCountryThenProvince(string contact, string expected)
        {
            using (Host host = new Host())
            {
                host.Contact(contact);
                string chosen = null;
                Ui.Run(() => host.Find<ActSubSetupButton>().PerformClick(),
                    Ui.On<ActSubSetupWizard>(w => { chosen = Ui.Named<ComboBox>(w, "cbClass").Text; Ui.Click(w, "Cancel"); }));
                Assert.Equal(expected, chosen);
            }
        }
    }
}

/*
 * Drives the APFW wizard from its host button through Ui.Run steps and reads back what it saved.
 * Each step waits for the visible wizard, fills the page and clicks a button, while message boxes
 * are answered and their texts collected. One test selects every Software row and checks the new
 * APFW record and its links. The other checks that an empty selection keeps the page and that a
 * missing contact only shows a message.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Wizard = Norreren.APFWWizard.APFWWizard;

namespace Tests
{
    /// <summary>The APFW wizard, opened by its button.</summary>
    public class APFWWizardTests
    {
        private const string Marie = "00000000-0000-0000-0001-000000000004";
        private const string TremblayConseil = "00000000-0000-0000-0002-000000000002";

        /// <summary>
        /// Returns false until a wizard is visible, then posts fill and the click to the wizard's
        /// thread.
        /// </summary>
        private static Func<bool> Press(string button, Action<Wizard> fill = null)
        {
            return Ui.On<Wizard>(w =>
            {
                if (fill != null)
                    fill(w);
                Ui.Click(w, button);
            });
        }

        [Fact]
        public void LinksTheSelectedSoftwareToANewApfwRecordWithTheirLicenses()
        {
            using (Host host = new Host())
            {
                host.Contact("Marie Tremblay");
                // Stays null until the second Next step has run.
                string[][] rows = null;
                Ui.Run(() => host.Find<VIPSetupButton.APFWWizard>().PerformClick(),
                    Press("Next >"),
                    Press("Next >", w =>
                    {
                        DataGridView grid = Ui.Named<DataGridView>(w, "dgv");
                        // The cell texts are taken before the rows are selected, so they show what
                        // the grid listed.
                        rows = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.FormattedValue.ToString()).ToArray()).ToArray();
                        foreach (DataGridViewRow row in grid.Rows)
                            row.Selected = true;
                    }),
                    Press("Next >"), Press("Finish"));

                Assert.Equal(new[] { "ACT!", "ACT!SUB" }, rows.Select(r => r[0]));
                Assert.Equal(new[] { "Act! Pro", "24", "3" }, rows[0].Skip(1).Take(3));
                // Single throws unless exactly one record lacks the zero prefix of the fixed IDs,
                // so this also checks that one APFW was added.
                var apfw = host.Saved("APFW").Single(r => !r["id"].StartsWith("00000000-"));
                Assert.Equal("5", apfw["License QTY"]);
                Assert.Equal(Marie, apfw["contact"]);
                Assert.Equal(TremblayConseil, apfw["company"]);
                // Both selected ACT! rows must now point at the new record.
                Assert.Equal(new[] { apfw["id"], apfw["id"] }, host.Saved("Software").Where(s => s["contact"] == Marie && s["SW Type"].StartsWith("ACT!")).Select(s => s["APFW"]));
            }
        }

        [Fact]
        public void NoSelectionKeepsThePageAndNoContactClosesTheWizard()
        {
            using (Host host = new Host())
            {
                host.Contact("Marie Tremblay");
                Ui.Run(() => host.Find<VIPSetupButton.APFWWizard>().PerformClick(),
                    Press("Next >"), Press("Next >", w => Ui.Named<DataGridView>(w, "dgv").ClearSelection()), Ui.Answer(),
                    () => Ui.All<DevExpress.XtraWizard.WizardControl>(Application.OpenForms.OfType<Wizard>().Single()).Single().SelectedPage.Text == "Software Records",
                    Press("Cancel"));
                host.App.ApplicationState.CurrentContact = null;
                Ui.Run(() => host.Find<VIPSetupButton.APFWWizard>().PerformClick(), Ui.Answer());

                Assert.Equal(new[] { "Please select at least one Software record.", "Your current Contact could not be found. Please navigate to a Contact in detail view before running this command." }, Ui.Messages);
                // The table keeps its one record, so neither run saved an APFW.
                Assert.Single(host.Saved("APFW"));
            }
        }
    }
}

/*
 * Checks the Region that opportunities take from a linked contact's Province. It goes through the
 * host's Region button, a Tools menu command and the saving of a new opportunity. Each test sets
 * the current contact or opportunity lookup on a fresh database copy, triggers the command and
 * reads Region back from the saved Opportunity table. Calls that open a message box run through
 * Ui.Run with Answer steps so their texts can be compared; the others are clicked directly.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Act.UI.Core;
using CustomControl;
using Xunit;

namespace Tests
{
    /// <summary>An opportunity's Region from its first contact's Province.</summary>
    public class RegionTests
    {
        /// <summary>
        /// Key of the command in the Connected Menus collection; the last test expects this key to
        /// be gone once the host form closes.
        /// </summary>
        private const string Urn = "act-ui://com.act/application/menus/tools/KS:CR.Region";

        private static string Region(Host host, string opportunity)
        {
            string region;
            // TryGetValue leaves region null when the saved record has no Region value, which the
            // tests treat as not set.
            host.Saved("Opportunity").Single(o => o["Opportunity Name"] == opportunity).TryGetValue("Region", out region);
            return region;
        }

        [Fact]
        public void RegionButtonFillsAnEmptyRegionAndRefreshesTheView()
        {
            using (Host host = new Host())
            {
                host.Opportunities("Maple Leaf seats");
                host.Find<RegionButton>().PerformClick();
                Assert.Equal("ON", Region(host, "Maple Leaf seats"));
                // The host grid with a Region column must already show ON, so the view was
                // refreshed after the save.
                DataGridView list = Ui.All<DataGridView>(host.Form).Single(g => g.Columns.Contains("Region"));
                Assert.Contains(list.Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[0].Value == "Maple Leaf seats" && (string)r.Cells["Region"].Value == "ON");
            }
        }

        [Fact]
        public void RegionButtonKeepsASetRegionAndReportsWhatIsMissing()
        {
            using (Host host = new Host())
            {
                host.Opportunities("Smith upgrade");
                host.Find<RegionButton>().PerformClick();
                // The button keeps an existing Region; the menu command in the next test
                // overwrites the same one with NY.
                Assert.Equal("East", Region(host, "Smith upgrade"));

                host.Opportunities("Trade show lead");
                Ui.Run(() => host.Find<RegionButton>().PerformClick(), Ui.Answer());
                // An empty lookup leaves no current opportunity, which produces the second
                // message.
                host.Opportunities();
                Ui.Run(() => host.Find<RegionButton>().PerformClick(), Ui.Answer());
                Assert.Equal(new[] { "Please link at least one Contact to the current Opportunity.", "Your current Opp could not be loaded." }, Ui.Messages);
            }
        }
    
        [Fact]
        public void MenuCommandOverwritesTheRegionOfEachOpportunityInTheLookupAndLogsIt()
        {
            using (Host host = new Host())
            {
                CommandBarControlCollection menus = host.App.Explorer.CommandBarCollection["Connected Menus"].ControlCollection;
                Assert.Equal("Opportunity: Update Region Based on Contact's Province", menus[Urn].MenuItem.Text);

                host.Opportunities("Tremblay renewal", "Smith upgrade", "Trade show lead");
                // Yes answers the command's first box and the plain OK closes the final report.
                // Trade show lead has no linked contact, so it gets no Region.
                Ui.Run(() => menus[Urn].MenuItem.PerformClick(), Ui.Answer(DialogResult.Yes), Ui.Answer());
                Assert.Equal("QC", Region(host, "Tremblay renewal"));
                Assert.Equal("NY", Region(host, "Smith upgrade"));
                Assert.Null(Region(host, "Trade show lead"));
                Assert.Equal("Finished processing Opportunities.", Ui.Messages.Last());
                // The log name carries today's date as month-day-year without leading zeros.
                string log = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Norreren", "Norreren.Util.ContactRegion",
                    "Norreren.Util.ContactRegion_LogFile_" + System.DateTime.Now.ToString("M-d-yyyy") + ".log");
                Assert.Contains("Processing OPP: Smith upgrade", File.ReadAllText(log));

                host.Opportunities();
                Ui.Run(() => menus[Urn].MenuItem.PerformClick(), Ui.Answer());
                Assert.Equal("Please do a lookup of one or more Opportunities before running this command.", Ui.Messages.Last());

                host.Form.Close();
                // Closing the form removes the command and leaves the Tools menu with no items.
                Assert.Null(menus[Urn]);
                Assert.Empty(menus["act-ui://com.act/application/menus/tools"].MenuItem.DropDownItems);
            }
        }

        [Fact]
        public void NewOpportunityGetsItsContactsProvinceUnlessARegionIsSet()
        {
            using (Host host = new Host())
            {
                host.Contact("Marie Tremblay");
                // The first TextBox on the host form supplies the new opportunity's name.
                host.Find<TextBox>().Text = "Tremblay add-on";
                host.Find<Button>("New Opportunity").PerformClick();
                Assert.Equal("QC", Region(host, "Tremblay add-on"));

                Act.Framework.Opportunities.Opportunity preset = host.App.ActFramework.Opportunities.CreateOpportunity();
                preset.Fields["Opportunity Name"] = "Preset";
                preset.Fields["Region"] = "West";
                // Region is set before the contact is linked and Update saves, so the West read
                // back shows that a set Region is not replaced.
                preset.SetContacts(host.App.ActFramework.Contacts.GetContactAsContactList(host.Contact("Marie Tremblay")));
                preset.Update();
                Assert.Equal("West", Region(host, "Preset"));
            }
        }
    }
}

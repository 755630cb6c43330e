using System;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using A4S;
using Act.Framework.CustomEntities;
using EVLEVAN.SupportButton;
using TicketApi;
using Xunit;

namespace Tests
{
    /// <summary>The Ticket button's Create Ticket form and the ticket web API.</summary>
    public class TicketTests
    {
        /// <summary>
        /// Ids the tests expect in the saved ticket's contact, company and Support fields, and the
        /// id used to load the Support record.
        /// </summary>
        private const string Marie = "00000000-0000-0000-0001-000000000004";
        private const string TremblayConseil = "00000000-0000-0000-0002-000000000002";
        private const string BlockHours = "00000000-0000-0000-0004-000000000002";

        /// <summary>Points the form at a free loopback port, where the ticket API stand-in serves
        /// or nothing does. Mono reads the configuration once, so its cached copy is changed.</summary>
        private static TicketApiServer UseTicketApi(bool serve)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // Reaches the already loaded Configuration object through non-public members, so the
            // new URL is seen without the file being read again.
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Configuration config = (Configuration)system.GetType().GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(system);
            // Removing first leaves the key with only this URL, whatever it held before.
            config.AppSettings.Settings.Remove("TicketWebApiUrl");
            config.AppSettings.Settings.Add("TicketWebApiUrl", "http://127.0.0.1:" + port + "/act4support");
            // With serve false, null is returned and nothing listens on the port, so requests to
            // the API fail to connect.
            return serve ? new TicketApiServer(port, 500) : null;
        }

        /// <summary>Clicks Ticket for the contact, fills the form, picks a Support row (or none),
        /// creates the ticket and takes the steps that follow.</summary>
        private static void CreateTicket(Host host, string contact, string description, int supportRow, params Func<bool>[] then)
        {
            // Sets the current contact, which the Ticket button reads; the second test shows a
            // null contact failing.
            host.Contact(contact);
            // The form step is a Func<bool>, so it can be chained with other steps as
            // CloseWhenNoMessageIsOpen does.
            Func<bool> fill = Ui.On<CreateTicketForm>(form =>
            {
                Ui.Named<TextBox>(form, "tbDescription").Text = description;
                DataGridView grid = Ui.Named<DataGridView>(form, "dgv");
                // Clearing first means a negative supportRow leaves no row selected, and a given
                // row is the only one selected.
                grid.ClearSelection();
                if (supportRow >= 0)
                    grid.Rows[supportRow].Selected = true;
                Ui.Click(form, "Create Ticket");
            });
            // The fill step always runs first, then the caller's steps in the order given.
            Ui.Run(() => host.Find<EVLEVANSupportButton>("Ticket").PerformClick(), new[] { fill }.Concat(then).ToArray());
        }

        /// <summary>A step: closes the form once no message box is open over it.</summary>
        private static readonly Func<bool> CloseWhenNoMessageIsOpen = () =>
            Ui.OpenMessageBox() == null && Ui.On<CreateTicketForm>(form => form.Close())();

        /// <summary>Runs under a culture whose decimal separator is a comma.</summary>
        [Fact]
        public void CreatesANumberedServiceRecordLinkedToContactCompanyAndSupport()
        {
            TicketApiServer api = UseTicketApi(true);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE the decimal separator is a comma, yet the duration below must be saved
            // as "0.1".
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (Host host = new Host())
                {
                    // Row 1 of the Support grid is picked, and the created-ticket message is
                    // answered.
                    CreateTicket(host, "Marie Tremblay", "Printer sync fails", 1, Ui.Answer());
                    var ticket = host.Saved("Service").Single();
                    Assert.Equal("0.1", ticket["Incident Duration"]);
                    Assert.Equal(new[] { "Ticket #500 has been created." }, Ui.Messages);
                    Assert.Equal("500", ticket["Ticket Number"]);
                    Assert.Equal("Open", ticket["Status"]);
                    Assert.Equal("Jack Dalton", ticket["Ticket Owner"]);
                    Assert.Equal("Printer sync fails", ticket["Incident Description"]);
                    Assert.StartsWith("*** Jack Dalton *** ", ticket["Customer Notes"]);
                    Assert.Equal(DateTime.Today, DateTime.Parse(ticket["Incident Date"]).Date);
                    Assert.Equal(Marie, ticket["contact"]);
                    Assert.Equal(TremblayConseil, ticket["company"]);
                    Assert.Equal(BlockHours, ticket["Support"]);
                }
            }
            finally
            {
                // Restored in finally so that a failed assert doesn't leave the culture changed
                // for later tests.
                Thread.CurrentThread.CurrentCulture = culture;
            }
            api.Stop();
        }

        [Fact]
        public void AnEmptyFieldOrNoContactCreatesNothing()
        {
            using (Host host = new Host())
            {
                // A description of one space counts as empty and raises the required-fields
                // message; the form is then closed by hand.
                CreateTicket(host, "Marie Tremblay", " ", 0, Ui.Answer(), Ui.On<CreateTicketForm>(form => form.Close()));
                host.App.ApplicationState.CurrentContact = null;
                // Only a message is answered here and no form step is given, because the click
                // with no contact ends in an error message.
                Ui.Run(() => host.Find<EVLEVANSupportButton>("Ticket").PerformClick(), Ui.Answer());
                Assert.Equal("Please fill out all the required fields.", Ui.Messages[0]);
                // The second message comes from the click made with no current contact.
                Assert.Contains("NullReferenceException", Ui.Messages[1]);
                Assert.Empty(host.Saved("Service"));
            }
        }

        /// <summary>The API down, then a duration that the Service table's Integer field can't
        /// take: only the error is shown, nothing is saved and the form stays open.</summary>
        [Fact]
        public void WithTheApiDownOrAFailedSaveNoTicketIsReportedOrSaved()
        {
            UseTicketApi(false);
            using (Host host = new Host())
            {
                CreateTicket(host, "Marie Tremblay", "Printer sync fails", -1, Ui.Answer(), CloseWhenNoMessageIsOpen);
                Assert.StartsWith("Error while generating ticket number.", Ui.Messages.Single());
                Assert.Empty(host.Saved("Service"));
            }
            TicketApiServer api = UseTicketApi(true);
            // The database is changed so that Incident Duration is an Integer field, which makes
            // saving the duration text fail to parse.
            using (Host host = new Host(db => db.Descendants("field").Single(f => (string)f.Attribute("name") == "Incident Duration").SetAttributeValue("type", "Integer")))
            {
                CreateTicket(host, "Marie Tremblay", "Printer sync fails", -1, Ui.Answer(), CloseWhenNoMessageIsOpen);
                Assert.Equal("Input string was not in a correct format.", Ui.Messages.Single());
                Assert.Empty(host.Saved("Service"));
            }
            api.Stop();
        }

        [Fact]
        public void WriteStringToActConvertsTheTextToTheFieldsType()
        {
            using (Host host = new Host())
            using (CreateTicketForm form = new CreateTicketForm())
            {
                // WriteStringToAct is private, so it is found and invoked through reflection.
                MethodInfo write = typeof(CreateTicketForm).GetMethod("WriteStringToAct", BindingFlags.NonPublic | BindingFlags.Instance);
                // Loads the Support record whose id is BlockHours, and it becomes the target of
                // each write below.
                CustomSubEntity support = form.SupportCustomTable.GetCustomEntitiesByID(new Act.Shared.Collections.SortCriteria[0], new[] { Guid.Parse(BlockHours) })[0];
                // Writes the text into the field of that record, then reads the value back so its
                // converted type can be checked.
                Func<string, CustomEntityFieldDescriptor, object> written = (text, field) =>
                {
                    write.Invoke(form, new object[] { text, field, support });
                    return field.GetValue(support);
                };
                // "Yes" and "1" both become true, "no" becomes false, and each value comes back as
                // a bool, not as text.
                Assert.Equal(true, written("Yes", form.cefdSPCompleted));
                Assert.Equal(true, written("1", form.cefdSPCompleted));
                Assert.Equal(false, written("no", form.cefdSPCompleted));
                // Numbers come back as decimal or int, depending on the field's type.
                Assert.Equal(7.5m, written("7.5", form.cefdSPRemainingHours));
                Assert.Equal(12, written("12", form.cefdSPIncidentCount));
                // Date text comes back as a DateTime, while status text is kept as a string.
                Assert.Equal(new DateTime(2027, 4, 1), written("2027-04-01", form.cefdSPRenewalDate));
                Assert.Equal("Closed", written("Closed", form.cefdSPSupportStatus));
            }
        }
    }
}

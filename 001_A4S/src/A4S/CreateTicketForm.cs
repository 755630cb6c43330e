/*
 * Creates a service ticket record for the current contact in the Act custom tables and links it to
 * a support record chosen from a grid. On construction the form resolves the Service and Support
 * custom tables and looks up their field descriptors by display name. Loading fills the owner
 * list, and fills the grid with support records tied to the contact or its company. Clicking
 * Create validates the inputs, fetches a ticket number from a web API, and writes a new service
 * record field by field through WriteStringToAct. It then stores the selected support record's ID
 * in that ticket's Support field, and failures along the way end in a message box.
 */
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Companies;
using Act.Framework.CustomEntities;
using Act.Framework.MutableEntities;
using Act.Shared.Collections;
using Act.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Act.Framework.Users;
using System.Net;
using EVLEVAN.SupportButton;

namespace A4S
{
    public partial class CreateTicketForm : Form
    {
        /// <summary>
        /// The descriptors and managers below are set by GetCustomTable and stay null when a table
        /// or its manager cannot be found. cefdSR* fields belong to the Service table and cefdSP*
        /// fields to the Support table, except cefdSRCustomerNotes and cefdSRCategory, which are
        /// declared among the Support ones but resolved from Service.
        /// </summary>
        public CustomEntityDescriptor cedServiceCustomTable;
        public CustomEntityDescriptor cedSupportCustomTable;
        public CustomSubEntityManager<CustomSubEntity> ServiceCustomTable;
        public CustomSubEntityManager<CustomSubEntity> SupportCustomTable;
        public CustomEntityFieldDescriptor cefdSRSupportID;
        public CustomEntityFieldDescriptor cefdSRIncidentDate;
        public CustomEntityFieldDescriptor cefdSRIncidentDescription;
        public CustomEntityFieldDescriptor cefdSRIncidentDuration;
        public CustomEntityFieldDescriptor cefdSRIncidentMemo;
        public CustomEntityFieldDescriptor cefdSRResolvedYN;
        public CustomEntityFieldDescriptor cefdSRCompleted;
        public CustomEntityFieldDescriptor cefdSRServiceID;
        public CustomEntityFieldDescriptor cefdSRBilled;
        public CustomEntityFieldDescriptor cefdSRBillable;
        public CustomEntityFieldDescriptor cefdSRInvoiceNumber;
        public CustomEntityFieldDescriptor cefdSRTicketNumber;
        public CustomEntityFieldDescriptor cefdSRStatus;
        public CustomEntityFieldDescriptor cefdSRTicketOwner;
        public CustomEntityFieldDescriptor cefdSRFollowupActivity;

        public CustomEntityFieldDescriptor cefdSPCompleted;
        public CustomEntityFieldDescriptor cefdSPSupportName;
        public CustomEntityFieldDescriptor cefdSPContractHours;
        public CustomEntityFieldDescriptor cefdSPRemainingHours;
        public CustomEntityFieldDescriptor cefdSPRenewalDate;
        public CustomEntityFieldDescriptor cefdSPHoursUsed;
        public CustomEntityFieldDescriptor cefdSRCustomerNotes;
        public CustomEntityFieldDescriptor cefdSRCategory;
        public CustomEntityFieldDescriptor cefdSPSupportStatus;
        public CustomEntityFieldDescriptor cefdSPIncidentCount;
        public CustomEntityFieldDescriptor cefdSPContractType;
        /// <summary>
        /// Taken from ActApplication.Instance in the constructor and not refreshed when _actApp is
        /// later reassigned by the caller.
        /// </summary>
        ActFramework _actFwk;
        public ActApplication _actApp { get; set; }
        public Contact CurrentContact { get; set; }
        public string ContactName { get; internal set; }
        public string EMail { get; internal set; }
        public string Company { get; internal set; }
        public bool CodeOnly { get; internal set; }
        public string SessionCode { get; internal set; }
        
        /// <summary>
        /// Descriptors are resolved here, before the caller sets CurrentContact and the other
        /// properties, so they do not depend on the contact; _actFwk must be set before
        /// GetCustomTable uses it.
        /// </summary>
        public CreateTicketForm()
        {
            _actApp = ActApplication.Instance;
            _actFwk = _actApp.ActFramework;
            InitializeComponent();
            GetCustomTable();
        }

        public CustomEntityFieldDescriptor[] GetServiceFields()
        {
            return ServiceCustomTable.GetCustomEntityFieldDescriptors();
        }

        /// <summary>
        /// Matches a Service field by display name ignoring case and returns the first match, so
        /// "incident date" finds "Incident Date". Returns null when nothing matches or when the
        /// lookup throws, including when ServiceCustomTable was never set, so callers get null
        /// rather than an exception.
        /// </summary>
        public CustomEntityFieldDescriptor GetCFD(string DisplayName)
        {
            try
            {
                CustomEntityFieldDescriptor[] FDs = ServiceCustomTable.GetCustomEntityFieldDescriptors();
                foreach (var fd in FDs)
                {
                    if (fd.DisplayName.ToLower() == DisplayName.ToLower())
                    {
                        return fd;
                    }
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Each early return comes before any field descriptor is resolved, so a missing Service or
        /// Support table, or a missing manager for either, leaves every cefd field null.
        /// </summary>
        private void GetCustomTable()
        {
            cedServiceCustomTable = this._actFwk.CustomEntities.GetEntityDescriptor("Service");
            cedSupportCustomTable = this._actFwk.CustomEntities.GetEntityDescriptor("Support");
            if (cedServiceCustomTable == null)
                return;
            ServiceCustomTable = this._actFwk.CustomEntities.GetSubEntityManager<CustomSubEntity>(cedServiceCustomTable);
            if (ServiceCustomTable == null)
                return;
            if (cedSupportCustomTable == null)
                return;
            SupportCustomTable = this._actFwk.CustomEntities.GetSubEntityManager<CustomSubEntity>(cedSupportCustomTable);
            if (SupportCustomTable == null)
                return;
            cefdSRIncidentDate = this.GetCFD("Incident Date");
            cefdSRIncidentDescription = this.GetCFD("Incident Description");
            cefdSRSupportID = this.GetCFD("Support");
            cefdSRIncidentDuration = this.GetCFD("Incident Duration");
            cefdSRIncidentMemo = this.GetCFD("Incident Memo");
            cefdSRResolvedYN = this.GetCFD("Resolved YN");
            cefdSRCompleted = this.GetCFD("Completed");
            cefdSRServiceID = this.GetCFD("Session ID");
            cefdSRBilled = this.GetCFD("Billed");
            cefdSRBillable = this.GetCFD("Billable");
            cefdSRTicketNumber = this.GetCFD("Ticket Number");
            cefdSRStatus = this.GetCFD("Status");
            cefdSRTicketOwner = this.GetCFD("Ticket Owner");
            cefdSRInvoiceNumber = this.GetCFD("Invoice Number");
            cefdSRCustomerNotes = this.GetCFD("Customer Notes");
            cefdSRCategory = this.GetCFD("Category");
            cefdSRFollowupActivity = this.GetCFD("Followup Activity");

            cefdSPCompleted = GetSupportCFD("Completed");
            cefdSPSupportStatus = GetSupportCFD("Support Status");
            cefdSPSupportName = GetSupportCFD("Support Name");
            cefdSPContractHours = GetSupportCFD("Contracted Hours");
            cefdSPRemainingHours = GetSupportCFD("Remaining Hours Support");
            cefdSPHoursUsed = GetSupportCFD("Used Hours Support");
            cefdSPIncidentCount = GetSupportCFD("Incident Count");
            cefdSPContractType = GetSupportCFD("Support Contract Type");
            cefdSPRenewalDate = GetSupportCFD("Renewal Date");
        }

        /// <summary>
        /// Same case-insensitive, first-match lookup as GetCFD, but against the Support table's
        /// fields.
        /// </summary>
        private CustomEntityFieldDescriptor GetSupportCFD(string DisplayName)
        {
            try
            {
                CustomEntityFieldDescriptor[] FDs = SupportCustomTable.GetCustomEntityFieldDescriptors();
                foreach (var fd in FDs)
                {
                    if (fd.DisplayName.ToLower() == DisplayName.ToLower())
                    {
                        return fd;
                    }
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Closing from Load when no contact is set ends the dialog before it is used, and the
        /// caller's ShowDialog returns.
        /// </summary>
        private void CreateTicketForm_Load(object sender, EventArgs e)
        {
            if (CurrentContact == null)
            {
                MessageBox.Show("Your current Contact could not be found. Please navigate to a Contact in detail view before running this command.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
                return;
            }
            
            this.Text = "Create Ticket";

            // Prefills the notes with a header of the form "*** <user's contact> *** <short date>
            // at <short time>" plus a newline, in the current culture's short formats; a user
            // without a contact gives an empty name. Because of this header, the notes box is not
            // blank when Create is clicked unless the user clears it.
            tbNotes.Text = "*** " + _actApp.ActFramework.CurrentUser.Contact?.ToString() + " *** " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString() + Environment.NewLine;
            LoadUsers();
            DataTable records = FindContactSupportRecords(CurrentContact);
            dgv.DataSource = records;
            // Column 0 is the ID column from FindContactSupportRecords; it stays hidden but
            // AttachToSupportRecord reads it back from the selected row.
            if (dgv.Columns.Count > 0)
            {
                dgv.Columns[0].Visible = false;
            }
            // Preselects a fixed owner name in the list, which needs LoadUsers to have filled the
            // items first.
            cbOwner.Text = "Jack Dalton";
        }

        /// <summary>
        /// Fills the owner list with the active users' contact names; the box is sorted, so the
        /// shown order follows the names rather than the user list.
        /// </summary>
        private void LoadUsers()
        {
            // A user with no linked contact has no name to offer and is left out.
            foreach (User u in _actApp.ActFramework.Users.ActiveUsers)
            {
                if (u.Contact != null)
                    cbOwner.Items.Add(u.Contact.ToString());
            }
        }

        /// <summary>
        /// Gathers the IDs of support records linked to the contact and to the contact's company
        /// into a set, so a record linked to both appears once. It then loads those records in one
        /// query and returns one all-text row per record. With LoadActiveOnly, the contact query
        /// keeps records with Completed true, Support Status equal to "Active" and Remaining Hours
        /// above "0". The company query instead requires Support Status not equal to "Closed".
        /// </summary>
        public DataTable FindContactSupportRecords(Contact contact, bool LoadActiveOnly = false)
        {
            DataTable datTable = new DataTable();
            HashSet<Guid> supports = new HashSet<Guid>();
            CompanyList companies = null;
            Company company = null;
            datTable.Columns.Add("ID");
            datTable.Columns.Add("Name");
            datTable.Columns.Add("ContractType");
            datTable.Columns.Add("RenewalDate");
            datTable.Columns.Add("Status");
            datTable.Columns.Add("ContractHours");
            datTable.Columns.Add("RemainingHours");

            CustomEntityList<CustomSubEntity> customsubentities = null;
            if (LoadActiveOnly)
                customsubentities = this.SupportCustomTable.GetCustomSubEntities(contact, new SortCriteria[] { }, new IFilterCriteria[] 
                {
                    new ComparisonFilterCriteria(this.cefdSPCompleted, ComparisonFilterCriteria.Operation.Equal, true),
                    new ComparisonFilterCriteria(this.cefdSPSupportStatus, ComparisonFilterCriteria.Operation.Equal, "Active"),
                    new ComparisonFilterCriteria(this.cefdSPRemainingHours, ComparisonFilterCriteria.Operation.GreaterThan, "0")
                });
            else
                customsubentities = this.SupportCustomTable.GetCustomSubEntities(contact, new SortCriteria[] { }, new IFilterCriteria[] { });
            if (customsubentities != null)
            {
                foreach (CustomSubEntity cse in customsubentities)
                {
                    supports.Add(cse.ID);
                }
            }

            // The company is looked up by the contact's CompanyID; when none is found, only the
            // contact's own support records are listed.
            companies = this._actFwk.Companies.GetCompaniesByID(new SortCriteria[] { }, new Guid[] { contact.CompanyID });
            if (companies != null && companies.Count > 0)
            {
                company = companies[0];
                if (LoadActiveOnly)
                    customsubentities = this.SupportCustomTable.GetCustomSubEntities(company, new SortCriteria[] { }, new IFilterCriteria[] 
                {
                    new ComparisonFilterCriteria(this.cefdSPCompleted, ComparisonFilterCriteria.Operation.Equal, true),
                    new ComparisonFilterCriteria(this.cefdSPSupportStatus, ComparisonFilterCriteria.Operation.NotEqual, "Closed"),
                    new ComparisonFilterCriteria(this.cefdSPRemainingHours, ComparisonFilterCriteria.Operation.GreaterThan, "0")
                });
                else
                    customsubentities = this.SupportCustomTable.GetCustomSubEntities(company, new SortCriteria[] { }, new IFilterCriteria[] { });
                if (customsubentities != null)
                {
                    foreach (CustomSubEntity cse in customsubentities)
                    {
                        supports.Add(cse.ID);
                    }
                }
            }

            // Rows are built from this second fetch by ID rather than from the per-link lists, and
            // GetValue turns every value into text.
            customsubentities = this.SupportCustomTable.GetCustomEntitiesByID(new SortCriteria[] { }, supports.ToArray<Guid>());
            if (customsubentities != null)
            {
                foreach (CustomSubEntity cse in customsubentities)
                {
                    DataRow newRow = datTable.NewRow();
                    newRow["ID"] = cse.ID.ToString();
                    newRow["Name"] = this.GetValue(this.cefdSPSupportName, cse);
                    newRow["ContractType"] = this.GetValue(this.cefdSPContractType, cse);
                    newRow["Status"] = this.GetValue(this.cefdSPSupportStatus, cse);
                    newRow["ContractHours"] = this.GetValue(this.cefdSPContractHours, cse);
                    newRow["RemainingHours"] = this.GetValue(this.cefdSPRemainingHours, cse);
                    newRow["RenewalDate"] = this.GetValue(this.cefdSPRenewalDate, cse);
                    datTable.Rows.Add(newRow);
                }
            }
            return datTable;
        }

        /// <summary>
        /// Reads a field and turns the value into text, mapping null to an empty string; for
        /// example, a record with no renewal date shows a blank cell.
        /// </summary>
        public string GetValue(MutableEntityFieldDescriptor fd, Act.Framework.Entities.Entity en)
        {
            object objValue = fd.GetValue(en);
            if (objValue == null)
                return "";
            return objValue.ToString();
        }
        /// <summary>
        /// Description, owner and notes are all required. Any exception from creation or linking is
        /// shown in full in a message box and the form stays open; a ticket already saved at that
        /// point is not removed.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(tbDescription.Text) || string.IsNullOrWhiteSpace(cbOwner.Text) || string.IsNullOrWhiteSpace(tbNotes.Text))
                {
                    MessageBox.Show("Please fill out all the required fields.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // With no ticket number, or a save that failed, CreateTicket returns Guid.Empty as
                // the ID after its own error box; nothing is reported as created and the form stays
                // open.
                TicketObject nextTicket = CreateTicket();
                if (nextTicket.TicketId == Guid.Empty)
                    return;
                // When no grid row is selected, the ticket is left unlinked but is still reported
                // as created.
                AttachToSupportRecord(nextTicket.TicketId);

                MessageBox.Show("Ticket #" + nextTicket.TicketNumber + " has been created.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.Close();
            }catch(Exception ex)
            {
                MessageBox.Show(ex.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Re-queries the support records only to confirm the contact has any, then takes the ID
        /// from hidden column 0 of the selected grid row; Guid.Parse throws on a value that is not
        /// a GUID. Nothing is written when there are no records or no selection.
        /// </summary>
        public void AttachToSupportRecord(Guid ticketID)
        {
            if (CurrentContact != null)
            {
                DataTable records = FindContactSupportRecords(CurrentContact);
                if (records != null && records.Rows.Count > 0)
                {
                    DataGridViewSelectedRowCollection selectedrows = dgv.SelectedRows;
                    Guid supportid = Guid.Empty;
                    if(selectedrows != null && selectedrows.Count > 0)
                    {
                        string id = selectedrows[0].Cells[0].Value.ToString();
                        supportid = Guid.Parse(id);
                    }
                    if (supportid != Guid.Empty)
                    {
                        AttachServiceToSupportRecord(ticketID, supportid);
                    }
                }
            }
        }
        /// <summary>
        /// Writes the support ID as text into the ticket's Support field and saves;
        /// WriteStringToAct converts the text to whatever type that field has. An empty support ID
        /// writes an empty string instead.
        /// </summary>
        public void AttachServiceToSupportRecord(Guid serviceid, Guid supportid)
        {
            // Assumes the ID matches a saved service record; otherwise indexing [0] throws, which
            // btnCreate_Click reports.
            CustomEntityList<CustomSubEntity> ces = ServiceCustomTable.GetCustomEntitiesByID(new SortCriteria[] { }, new Guid[] { serviceid });
            CustomSubEntity se = ces[0];
            if (supportid == Guid.Empty)
                WriteStringToAct("", cefdSRSupportID, se);
            else
                WriteStringToAct(supportid.ToString(), cefdSRSupportID, se);
            se.Update();
        }

        /// <summary>
        /// Gets the ticket number first, because the number is written into the new record; the
        /// ticket created here gets priority "Medium" and category "Project".
        /// </summary>
        private TicketObject CreateTicket()
        {
            TicketObject TicketInfo = new TicketObject();
            string sTicketNumber = GetNextTicketNumber();
            // Without a number no ticket is saved and TicketId stays Guid.Empty.
            if (sTicketNumber == "")
                return TicketInfo;
            TicketInfo.TicketId = CreateServiceTicket(sTicketNumber, "Medium", "Project");
            TicketInfo.TicketNumber = sTicketNumber;
            return TicketInfo;
        }

        /// <summary>
        /// Uses the form's contact and description text; priority and category come from the
        /// caller.
        /// </summary>
        private Guid CreateServiceTicket(string sTicketNumber, string defaultPriority, string category)
        {
            return CreateServiceRecord(CurrentContact, sTicketNumber, tbDescription.Text, defaultPriority, category);
        }

        /// <summary>
        /// Converts text to the field's Act data type before setting it. Text-like types take it
        /// unchanged, dates go through DateTime.Parse, currency and decimal through
        /// Convert.ToDecimal, and integers through Convert.ToInt32. A field type not listed is left
        /// unset without error. Parse failures throw, as does a null descriptor left by a
        /// display-name lookup that found nothing.
        /// </summary>
        private void WriteStringToAct(string Value, MutableEntityFieldDescriptor FD, Act.Framework.Entities.Entity en)
        {

            switch (FD.ACTFieldType)
            {
                case Act.Framework.Database.FieldDataType.Text:
                case Act.Framework.Database.FieldDataType.MemoText:
                case Act.Framework.Database.FieldDataType.Image:
                case Act.Framework.Database.FieldDataType.Hyperlink:
                case Act.Framework.Database.FieldDataType.EmailDataType:
                case Act.Framework.Database.FieldDataType.HTML:
                case Act.Framework.Database.FieldDataType.Phone:
                case Act.Framework.Database.FieldDataType.Security:
                    {
                        FD.SetValue(en,Value);
                        break;
                    }
                case Act.Framework.Database.FieldDataType.Date:
                case Act.Framework.Database.FieldDataType.DateTime:
                case Act.Framework.Database.FieldDataType.StartDateTime:
                case Act.Framework.Database.FieldDataType.EndDateTime:
                    {
                        DateTime? tValue = DateTime.Parse(Value);
                        FD.SetValue(en,tValue);
                        break;
                    }
                case Act.Framework.Database.FieldDataType.Currency:
                case Act.Framework.Database.FieldDataType.Decimal:
                    {
                        decimal dcrValue = Convert.ToDecimal(Value);
                        FD.SetValue(en,dcrValue);
                        break;
                    }
                case Act.Framework.Database.FieldDataType.Integer:
                    {
                        int intValue = Convert.ToInt32(Value);
                        FD.SetValue(en,intValue);
                        break;
                    }
                case Act.Framework.Database.FieldDataType.Boolean:
                    {
                        // For example, "Yes" and "TRUE" give true, while "y", "0" or an empty
                        // string give false.
                        if (Value.ToUpper().Equals("YES") || Value.ToUpper().Equals("TRUE") || Value.Equals("1"))
                        {
                            FD.SetValue(en,true);
                        }
                        else
                        {
                            FD.SetValue(en,false);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Builds a new service record linked to the contact and its company, fills its fields, and
        /// saves it with Update; the returned ID identifies the saved record. Any exception, such
        /// as a failed conversion or a field not found by display name, shows its message and
        /// yields Guid.Empty, which btnCreate_Click treats as nothing created.
        /// </summary>
        public Guid CreateServiceRecord(Contact contact, string TicketNumber, 
            string Description, string defaultPriority, string defaultcategory)
        {
            try
            {
                CompanyList companies = null;
                CustomSubEntity se = this.ServiceCustomTable.CreateCustomEntity();
                if (contact != null)
                    se.SetContacts(this._actFwk.Contacts.GetContactAsContactList(contact));
                companies = this._actFwk.Companies.GetCompaniesByID(new SortCriteria[] { }, new Guid[] { contact.CompanyID });
                if (companies != null && companies.Count > 0)
                    se.SetCompanies(companies);
                // The date is written as current-culture text, which DateTime.Parse reads back in
                // the same culture.
                this.WriteStringToAct(DateTime.Now.ToString(), cefdSRIncidentDate, se);
                this.WriteStringToAct(Description, cefdSRIncidentDescription, se);
                // Initial duration 0.1 goes through the numeric branch when the field is Decimal
                // or Currency; it is written in the current culture, which Convert.ToDecimal reads.
                this.WriteStringToAct(0.1m.ToString(), cefdSRIncidentDuration, se);
                this.WriteStringToAct(TicketNumber, cefdSRTicketNumber, se);
                this.WriteStringToAct(cbOwner.Text, cefdSRTicketOwner, se);
                // cefdSRStatus was resolved by the same display name as the GetCFD("Status") call
                // below, so that later "Open" replaces this "New" before the save.
                this.WriteStringToAct("New", cefdSRStatus, se);
                this.WriteStringToAct(defaultcategory, cefdSRCategory, se);
                // Priority has no descriptor field, so it is looked up by display name at write
                // time.
                this.WriteStringToAct(defaultPriority, this.GetCFD("Priority"), se);
                this.WriteStringToAct(tbNotes.Text, this.GetCFD("Customer Notes"), se);
                this.WriteStringToAct("Open", this.GetCFD("Status"), se);

                se.Update();
                return se.ID;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return Guid.Empty;
        }
        /// <summary>
        /// Asks the ticket web API for the next number with a GET request. The base address comes
        /// from the TicketWebApiUrl app setting, or a built-in fallback when the setting is absent,
        /// and is given a trailing slash before the method path is appended.
        /// </summary>
        private string GetNextTicketNumber()
        {
            try
            {
                using (WebClient wc = new WebClient())
                {
                    wc.Headers[HttpRequestHeader.ContentType] = "application/json";
                    string api = ParseAPIAddress(System.Configuration.ConfigurationManager.AppSettings["TicketWebApiUrl"] ?? @"https://sync.example/act4support");
                    string actMethod = "api/Ticket?passcode=YOUR_PASSCODE";
                    string strURL = api + actMethod;
                    string retVal = wc.DownloadString(strURL);
                    if (!string.IsNullOrEmpty(retVal))
                    {
                        // The reply may arrive as a quoted JSON value, so quotes are stripped and
                        // the rest is parsed as an integer; a reply of "\"0042\"" becomes "42". A
                        // non-numeric reply throws and is reported by the catch below.
                        retVal = retVal.Replace("\"", "");
                        int ticketNumber = Int32.Parse(retVal);
                        return ticketNumber.ToString();
                    }
                    else
                    {
                        MessageBox.Show("The ticketing web api failed to generate a new ticket number. Please contact your Administrator.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error while generating ticket number. Please ensure the corrent API endpoint URL and passcode are provided. " + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Any failure returns "" after showing a message.
            return "";
        }

        /// <summary>
        /// Appends "/" only when it is missing, so "base" and "base/" both become "base/", and
        /// joining with the method path neither doubles nor drops the separator.
        /// </summary>
        private string ParseAPIAddress(string ticketWebAPIURL)
        {
            if (ticketWebAPIURL.EndsWith("/"))
                return ticketWebAPIURL;
            else
                return ticketWebAPIURL + @"/";
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            
        }
    }
}

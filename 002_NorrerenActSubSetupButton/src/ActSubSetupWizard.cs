/*
 * Runs a wizard for the current contact in the host application. It always creates a Software
 * custom record, and it either creates a new ACTSUB record (with optional follow-up calls) or
 * links the Software record to an existing ACTSUB row picked from a grid. On load, the form fills
 * its pickers from picklists and contact fields and resolves three custom table managers. The
 * page-changing handler chooses which branch page shows, validates the input and records the APFW
 * and ACTSUB choices in fields. Entering the progress page starts a BackgroundWorker running
 * Worker_DoWork, which reads those fields and the controls, saves the records in a fixed order and
 * reports through Log, which marshals onto the form's thread.
 */
using Act.Framework;
using Act.Framework.Activities;
using Act.Framework.CalendarDelegates;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Entities;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;
using Act.Framework.PickLists;
using Act.Framework.SupplementalFiles;
using Act.Framework.Users;
using Act.Shared.Collections;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraWizard;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Act.UI;
using Ribbon = DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Repository;
using System.IO;
using DevExpress.XtraBars;

namespace Norreren.ActSubSetupButton
{
    /// <summary>
    /// The creator must assign _actApp before the form loads, because the Load handler calls
    /// through it at once.
    /// </summary>
    public class ActSubSetupWizard : Ribbon.RibbonForm
    {
        /// <summary>
        /// Every framework call in the form goes through this host handle.
        /// </summary>
        internal ActApplication _actApp;
        /// <summary>
        /// Descriptor and manager pairs for the ACTSUB, Software and APFW custom tables, resolved
        /// once in Load. The worker and GetAPFWRecord use the managers without checking them, so
        /// they need Load to have finished.
        /// </summary>
        private CustomEntityDescriptor cedActSubTable;
        private CustomSubEntityManager<CustomSubEntity> _ActSubTable;
        private CustomEntityDescriptor cedSoftware;
        private CustomSubEntityManager<CustomSubEntity> _SoftwareTable;
        private CustomEntityDescriptor cedAPFW;
        private CustomSubEntityManager<CustomSubEntity> _APFWTable;
        /// <summary>
        /// Either set from the grid row when the Confirmation page is entered in link mode, or
        /// created by the worker in create mode. In both cases the worker finally writes its ID
        /// into the Software record.
        /// </summary>
        private CustomSubEntity SelectedActSub;
        /// <summary>
        /// Set on the form's thread when the Confirmation page is entered and read later by the
        /// worker. True only if APFW rows exist for the contact and the user answered Yes.
        /// </summary>
        private bool bLinkToAPFW;
        /// <summary>
        /// A new worker is built for each save, and only DoWork is attached to it.
        /// </summary>
        private BackgroundWorker worker;

        private IContainer components = null;
        private WizardControl wizardControl1;
        private WelcomeWizardPage welcomeWizardPage1;
        private WizardPage wpType;
        private CompletionWizardPage completionWizardPage1;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
        private Label label1;
        private WizardPage wpDetails;
        private WizardPage wpConfirm;
        private Label label6;
        private WizardPage wpProgress;
        private Label label12;
        private ProgressBar progressBar1;
        private TextBox tbLog;
        private Label label13;
        private NumericUpDown nudPricePerLic;
        private NumericUpDown nudNumLicenses;
        private ComboBox cbSupportLevel;
        private ComboBox cbSubscriptionType;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label20;
        private Label label22;
        private Label label23;
        private Label label2;
        private RadioButton rbLinkTo;
        private RadioButton rbCreateNew;
        private NumericUpDown nudPercentageCost;
        private Label label14;
        private TextBox tbLicenseNote;
        private TextBox tbAccountNumber;
        private Label label16;
        private Label label15;
        private DevExpress.XtraEditors.DateEdit dtpRenewalDate;
        private DevExpress.XtraEditors.DateEdit dtpPurchaseDate;
        private WizardPage wpLink;
        private Label label17;
        private DataGridView dgv;
        private NumericUpDown nudDollarCost;
        private Label label7;
        private ComboBox cbLanguage;
        private Label label8;
        private ComboBox cbClass;
        private Label label9;
        private WizardPage wpCalls;
        private GroupBox groupBox1;
        private ComboBox cbSched24;
        private Label label10;
        private GroupBox groupBox3;
        private ComboBox cbSched10;
        private Label label18;
        private GroupBox groupBox2;
        private ComboBox cbSched30;
        private Label label11;
        private DevExpress.XtraEditors.GroupControl grpFollowups;
        private DevExpress.XtraEditors.CheckEdit ckbCreateFollowups;
        private Label label19;
        private ComboBox cbReseller;
        private Label label24;
        private ComboBox cbBillingCycle;
        private Label label25;
        private ComboBox cbRenewalStatus;

        public ActSubSetupWizard()
        {
            InitializeComponent();
            this.Text = "Act Sub Setup Wizard v1.7";
        }

        /// <summary>
        /// Returns the item values in the picklist's own order as strings. An unknown picklist name
        /// throws, and the exception leaves the Load handler uncaught.
        /// </summary>
        private string[] GetPicklistItems(string PickListName)
        {
            List<string> lsPicklists = new List<string>();

            PickList pl = _actApp.ActFramework.PickLists.GetPickListByName(PickListName);
            if (pl == null)
                throw new Exception("Error in GetPicklistItems - The supplied picklist is null. Picklist name: " + PickListName);

            foreach (PickListItem pli in pl.Items)
            {
                lsPicklists.Add(pli.Value.ToString());
            }

            return lsPicklists.ToArray();
        }

        /// <summary>
        /// Fills every picker before it sets any selection, since FindString and SelectedIndex need
        /// items present. It then binds the ACTSUB grid and the follow-up user lists.
        /// </summary>
        private void ActSubSetupWizard_Load(object sender, EventArgs e)
        {
            Contact ct = _actApp.ApplicationState.CurrentContact;

            cbSubscriptionType.Items.AddRange(GetPicklistItems("Subscription Type"));
            cbSupportLevel.Items.AddRange(GetPicklistItems("Support Level"));
            cbLanguage.Items.AddRange(GetPicklistItems("Language"));
            cbClass.Items.AddRange(GetPicklistItems("Class"));
            cbRenewalStatus.Items.AddRange(GetPicklistItems("ACTSUB Renewal"));


            string country = "";
            string province = "";
            // GetCFD returns null for an unknown field, and GetCFDValue then throws on the null
            // descriptor.
            province = GetCFDValue(GetCFD("Province"), ct);
            country = GetCFDValue(GetCFD("Country"), ct);
            // Comparisons are lower-cased. For example, country "United States" selects the first
            // Class item beginning with "USA". Province "QC" selects "Quebec" only when the
            // country is not USA. If no prefix matches, FindString gives -1, which clears the
            // selection.
            if(country.ToLower() == "usa" || country.ToLower() == "united states")
            {
                cbClass.SelectedIndex = cbClass.FindString("USA");
            }
            else
            {
                if(province.ToLower() == "qc" || province.ToLower() == "quebec" || province.ToLower() == "québec")
                {
                    cbClass.SelectedIndex = cbClass.FindString("Quebec");
                }
                else if(country.ToLower() == "canada")
                {
                    cbClass.SelectedIndex = cbClass.FindString("CAN-Anglo");
                }
            }
            
            // The default renewal date is the same day one year ahead. From Feb 29 the next year
            // has no such day, so the constructor throws and the fallback gives Feb 28.
            DateTime DefaultRenewalDate;
            try
            {
                DefaultRenewalDate = new DateTime(DateTime.Now.Year + 1, DateTime.Now.Month, DateTime.Now.Day);
            }
            catch
            {
                DefaultRenewalDate = new DateTime(DateTime.Now.Year + 1, DateTime.Now.Month, DateTime.Now.Day - 1);
            }
            dtpRenewalDate.DateTime = DefaultRenewalDate;
            dtpPurchaseDate.DateTime = DateTime.Now.Date;
            // Both lists are sorted, so index 2 is the third item alphabetically. With fewer than
            // three items the assignment throws, and the empty catch leaves the level unselected.
            try
            {
                cbSubscriptionType.SelectedIndex = 0;
                cbSupportLevel.SelectedIndex = 2;
            }
            catch
            { }
            // A field with no value yields an empty string, not null, through GetCFDValue.
            tbAccountNumber.Text = GetCFDValue(_actApp.ActFramework.Contacts.GetMutableEntityFieldDescriptor("Act Customer Number"), ct);
            
            string language = GetCFDValue(_actApp.ActFramework.Contacts.GetMutableEntityFieldDescriptor("C_Top_Langue"), ct);
            // Maps the French label to the English one so the text can match an item in the
            // Language list.
            if (language == "Français")
                language = "French";

            cbLanguage.Text = language;

            cedActSubTable = _actApp.ActFramework.CustomEntities.GetEntityDescriptor("ACTSUB");
            cedAPFW = _actApp.ActFramework.CustomEntities.GetEntityDescriptor("APFW");

            // Each failure below logs and returns early. That leaves the grid, the schedule lists,
            // Reseller and Billing Cycle unfilled, and the message is visible only on the progress
            // page's log box.
            if (cedActSubTable == null)
            {
                Log("Error - Unable to load custom table.");
                return;
            }

            _ActSubTable = _actApp.ActFramework.CustomEntities.GetSubEntityManager<CustomSubEntity>(cedActSubTable);

            if (_ActSubTable == null)
            {
                Log("Error - Unable to load custom table.");
                return;
            }

            _APFWTable = _actApp.ActFramework.CustomEntities.GetSubEntityManager<CustomSubEntity>(cedAPFW);
            if(_APFWTable == null)
            {
                Log("Error - Unable to load custom table. APFW");
                return;
            }

            cedSoftware = _actApp.ActFramework.CustomEntities.GetEntityDescriptor("Software");

            if (cedSoftware == null)
            {
                Log("Error - Unable to load custom table.");
                return;
            }

            _SoftwareTable = _actApp.ActFramework.CustomEntities.GetSubEntityManager<CustomSubEntity>(cedSoftware);

            if (_SoftwareTable == null)
            {
                Log("Error - Unable to load custom table.");
                return;
            }            

            // These are the ACTSUB rows linked to the current contact. The field descriptors added
            // next are the ones the grid is meant to show.
            CustomEntityList<CustomSubEntity> lstActSubRecords = _ActSubTable.GetCustomSubEntities(ct);

            lstActSubRecords.FieldDescriptors.Add(_ActSubTable.GetMutableEntityFieldDescriptor("SW Version Type"));
            lstActSubRecords.FieldDescriptors.Add(_ActSubTable.GetMutableEntityFieldDescriptor("SW Version"));
            lstActSubRecords.FieldDescriptors.Add(_ActSubTable.GetMutableEntityFieldDescriptor("End User Company"));
            lstActSubRecords.FieldDescriptors.Add(_ActSubTable.GetMutableEntityFieldDescriptor("Renewal Date"));
            lstActSubRecords.FieldDescriptors.Add(_ActSubTable.GetMutableEntityFieldDescriptor("Num Licenses"));
            lstActSubRecords.FieldDescriptors.Add(_ActSubTable.GetMutableEntityFieldDescriptor("Total Price"));
            lstActSubRecords.FieldDescriptors.Add(_ActSubTable.GetMutableEntityFieldDescriptor("Total Cost"));


            dgv.DataSource = lstActSubRecords;

            // Spreads all columns across the grid width.
            foreach (DataGridViewColumn col in dgv.Columns)
            {
                col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }

            // Only active users with a linked contact are offered. CreateActivity matches the chosen
            // text against all users, not just active ones.
            foreach (User u in _actApp.ActFramework.Users.ActiveUsers)
            {
                if (u.Contact == null)
                    continue;
                cbSched24.Items.Add(u.Contact.ToString());
                cbSched30.Items.Add(u.Contact.ToString());
                cbSched10.Items.Add(u.Contact.ToString());
            }

            // Nothing is preselected. An empty choice matches no user in CreateActivity, which
            // then shows its error and skips that call.
            cbSched24.Text = "";
            cbSched30.Text = "";
            cbSched10.Text = "";

            // These two lists are filled after the early returns above, so they stay empty if any
            // custom table failed to load.
            cbReseller.Items.AddRange(GetPicklistItems("Reseller"));
            cbBillingCycle.Items.AddRange(GetPicklistItems("Billing Cycle"));

        }

        private void wizardControl1_SelectedPageChanged(object sender, WizardPageChangedEventArgs e)
        {
        }

        /// <summary>
        /// Page order comes from InitializeComponent: Welcome, Type, Details, Follow-ups, Link,
        /// Confirmation, Progress, Completion. Leaving the Type page forward leaves only one of
        /// Follow-ups and Link visible, depending on the radio choice.
        /// </summary>
        private void wizardControl1_SelectedPageChanging(object sender, WizardPageChangingEventArgs e)
        {
            if(e.PrevPage == wpType && e.Direction == Direction.Forward)
            {
                if (rbCreateNew.Checked)
                {
                    wpCalls.Visible = true;
                    wpLink.Visible = false;
                }
                else
                {
                    wpCalls.Visible = false;
                    wpLink.Visible = true;
                }
            }

            // The check treats DateTime.MinValue as "no date". Cancelling keeps the user on
            // Details.
            if(e.PrevPage == wpDetails && e.Direction == Direction.Forward)
            {
                if(dtpRenewalDate.DateTime == DateTime.MinValue)
                {
                    ValidationError("Please enter a renewal date.");
                    e.Cancel = true;
                    return;
                }
            }

            // Runs when arriving at Confirmation, so the APFW question is asked again on every
            // forward pass. Each pass sets the flag afresh, so a later No undoes an earlier Yes.
            if(e.Page == wpConfirm && e.Direction == Direction.Forward)
            {
                bLinkToAPFW = false;
                CustomEntityList<CustomSubEntity> lstAPRecords = GetAPFWRecord();
                if (lstAPRecords != null && lstAPRecords.Count > 0)
                    if (MessageBox.Show("Do you wish to link to software records to the existing APFW record?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        bLinkToAPFW = true;

                // With no selected row, SelectedRows[0] throws. The catch turns that into a prompt
                // and cancels the move, so the worker never starts in link mode without a row.
                if (rbLinkTo.Checked)
                {
                    try
                    {
                        this.SelectedActSub = (CustomSubEntity)dgv.SelectedRows[0].DataBoundItem;
                    }
                    catch
                    {
                        ValidationError("Please select an existing ACTSUB record.");
                        e.Cancel = true;
                    }
                }
            }
            else if (e.Page == wpProgress && e.Direction == Direction.Forward)
            {
                // Moving to Progress starts the save. Next stays locked on the progress page until
                // the worker finishes, and the completion page is locked.
                wpProgress.AllowNext = false;
                completionWizardPage1.AllowBack = false;
                completionWizardPage1.AllowNext = false;

                // Completion is handled inside DoWork itself through Invoke, since no
                // RunWorkerCompleted handler is attached.
                worker = new BackgroundWorker();
                worker.DoWork += Worker_DoWork;
                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Queries the APFW rows of whichever contact is current at call time. Both the
        /// Confirmation step and the worker call it, and the worker takes element 0.
        /// </summary>
        private CustomEntityList<CustomSubEntity> GetAPFWRecord()
        {
            Contact ct = _actApp.ApplicationState.CurrentContact;
            return _APFWTable.GetCustomSubEntities(ct);
        }

        /// <summary>
        /// The short sleep and DoEvents let the log box repaint between steps. Each entry adds
        /// about 50 ms. Called from the save worker, it runs on the form's thread.
        /// </summary>
        private void Log(string msg)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string>(Log), msg);
                return;
            }
            // The timestamp uses DateTime.ToString with the current culture's format.
            tbLog.AppendText("[" + DateTime.Now.ToString() + "]: " + msg + Environment.NewLine);
            Thread.Sleep(50);
            Application.DoEvents();
        }

        /// <summary>
        /// Steps run in this order: contact status, the Software record, the optional APFW total,
        /// then a new ACTSUB record with calls in create mode, and finally the Software-to-ACTSUB
        /// link. Each Update is saved at once, so an exception halfway leaves the earlier steps
        /// saved.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                #region Write contact fields
                // If GetCFD finds no such field it returns null. SetValue then throws, and the
                // outer catch logs the error before any custom record is made.
                ContactFieldDescriptor cfdIDStatus = GetCFD("ID/Status");
                ContactFieldDescriptor cfdVIP = GetCFD("VIP");
                Contact ct = _actApp.ApplicationState.CurrentContact;

                cfdIDStatus.SetValue(ct, "Customer");
                // The contact is saved as a Customer before any custom record exists.
                ct.Update();
                #endregion
                #region Software Record
                Log("Creating Software record...");
                // The record is saved once with its contact and company links, then again after
                // the field values are written.
                CustomSubEntity newSoftware = _SoftwareTable.CreateCustomEntity();

                newSoftware.SetContacts(_actApp.ActFramework.Contacts.GetContactAsContactList(ct));

                // Looks up the contact's company by ID with no sort order. If none is found, the
                // record simply has no company link.
                CompanyList cpList = _actApp.ActFramework.Companies.GetCompaniesByID(new SortCriteria[0], ct.CompanyID);
                if (cpList != null)
                {
                    if (cpList.Count > 0)
                    {
                        newSoftware.SetCompanies(cpList);
                    }
                }

                newSoftware.Update();
                Log("Software record created successfully.");

                Log("Writing field values...");
                newSoftware.CustomEntityFields["SW Type"] = "ACT!SUB";
                newSoftware.CustomEntityFields["Order Number"] = tbAccountNumber.Text;
                newSoftware.CustomEntityFields["SW Version"] = cbSupportLevel.Text;
                newSoftware.CustomEntityFields["SW Version Type"] = cbSubscriptionType.Text;
                // The license count control allows 1 to 9999 with no decimals, so the conversion
                // to int is exact.
                newSoftware.CustomEntityFields["Num Licenses"] = Convert.ToInt32(nudNumLicenses.Value);
                newSoftware.CustomEntityFields["EU Price Per Lic"] = nudPricePerLic.Value;
                newSoftware.CustomEntityFields["Purchase Date"] = dtpPurchaseDate.DateTime;
                newSoftware.CustomEntityFields["Renewal Date"] = dtpRenewalDate.DateTime;
                newSoftware.CustomEntityFields["Percentage Cost"] = nudPercentageCost.Value;
                newSoftware.CustomEntityFields["License Note"] = tbLicenseNote.Text;
                newSoftware.CustomEntityFields["Dollar Cost"] = nudDollarCost.Value;
                newSoftware.CustomEntityFields["Language"] = cbLanguage.Text;
                newSoftware.CustomEntityFields["Class"] = cbClass.Text;
                newSoftware.CustomEntityFields["Contact Company"] = ct.Company;
                // For example, 3 licenses at 120.00 give a Total Price of 360.00. With a Dollar
                // Cost of 72.00, Profit is 288.00.
                newSoftware.CustomEntityFields["Total Price"] = nudNumLicenses.Value * nudPricePerLic.Value;
                newSoftware.CustomEntityFields["Profit"] = (nudNumLicenses.Value * nudPricePerLic.Value) - nudDollarCost.Value;
                newSoftware.CustomEntityFields["Reseller"] = cbReseller.Text;

                newSoftware.Update();
                Log("Fields written.");

                // Links to the contact's first APFW row and then recounts licenses. All of the
                // contact's Software rows are reloaded, and Num Licenses is summed over those
                // whose APFW field equals the row ID, ignoring case. The new record was saved just
                // before, so it counts: an existing 5 plus a new 3 writes 8 to License QTY. A null
                // count converts to 0.
                if (bLinkToAPFW)
                {
                    int iCount = 0;
                    CustomSubEntity cseEntityToLinkTo = GetAPFWRecord()[0];

                    newSoftware.CustomEntityFields["APFW"] = cseEntityToLinkTo.ID.ToString();
                    newSoftware.Update();
                    CustomEntityList<CustomSubEntity> lstSoftware = _SoftwareTable.GetCustomSubEntities(ct);

                    foreach (CustomSubEntity cse in lstSoftware)
                    {
                        object o = cse.CustomEntityFields["APFW"];
                        if (o != null)
                        {
                            if (o.ToString().ToLower() == cseEntityToLinkTo.ID.ToString().ToLower())
                            {
                                iCount = iCount + Convert.ToInt32(cse.CustomEntityFields["Num Licenses"]);
                            }
                        }
                    }

                    cseEntityToLinkTo.CustomEntityFields["License QTY"] = iCount;
                    cseEntityToLinkTo.Update();
                }

                Log("Saving record...");



                Log("Record saved.");
                #endregion

                #region ActSub Record
                // Runs in create mode only. In link mode SelectedActSub already holds the grid row
                // chosen on the Confirmation step.
                if (rbCreateNew.Checked)
                {
                    Log("Creating new ActSub table record..");
                    this.SelectedActSub = _ActSubTable.CreateCustomEntity();


                    SelectedActSub.SetContacts(_actApp.ActFramework.Contacts.GetContactAsContactList(ct));

                    CompanyList cpList2 = _actApp.ActFramework.Companies.GetCompaniesByID(new SortCriteria[0], ct.CompanyID);
                    if (cpList2 != null)
                    {
                        if (cpList2.Count > 0)
                        {
                            SelectedActSub.SetCompanies(cpList2);
                        }
                    }

                    SelectedActSub.Update();
                    Log("Actsub record created successfully.");

                    Log("Copying field values.");

                    SelectedActSub.CustomEntityFields["Order Number"] = tbAccountNumber.Text;
                    SelectedActSub.CustomEntityFields["SW Version"] = cbSupportLevel.Text;
                    SelectedActSub.CustomEntityFields["SW Version Type"] = cbSubscriptionType.Text;
                    SelectedActSub.CustomEntityFields["Purchase Date"] = dtpPurchaseDate.DateTime;
                    SelectedActSub.CustomEntityFields["Renewal Date"] = dtpRenewalDate.DateTime;
                    SelectedActSub.CustomEntityFields["ActiveYN"] = true;
                    SelectedActSub.CustomEntityFields["License Note"] = tbLicenseNote.Text;
                    SelectedActSub.CustomEntityFields["Language"] = cbLanguage.Text;
                    // The Class choice is stored in the ACTSUB End User field.
                    SelectedActSub.CustomEntityFields["End User"] = cbClass.Text;
                    SelectedActSub.CustomEntityFields["Renewal"] = cbRenewalStatus.Text;
                    SelectedActSub.CustomEntityFields["Contact Company"] = ct.Company;
                    // Uses the same licenses times price product as the Software record. No cost
                    // or profit is stored here.
                    SelectedActSub.CustomEntityFields["Total Price"] = nudNumLicenses.Value * nudPricePerLic.Value;
                    SelectedActSub.CustomEntityFields["Reseller"] = cbReseller.Text;
                    SelectedActSub.CustomEntityFields["Billing Cycle"] = cbBillingCycle.Text;

                    SelectedActSub.Update();
                    Log("Values copied successfully.");

                    Log("Creating follow-up calls");
                    if(ckbCreateFollowups.Checked)
                    {
                        // The first argument is a code that CreateActivity maps to a start time:
                        // 48 means two days, 30 means thirty days and 10 means ten months.
                        CreateActivity(48, cbSched24.Text, "Post purchase follow-up - 48-hours");
                        CreateActivity(30, cbSched30.Text, "Post Purchase Follow-up - 30 Days");
                        CreateActivity(10, cbSched10.Text, "Pre-Renewal follow-up 60-days");
                    }
                }
                #endregion                

                // Runs in both modes and links the Software record to the ACTSUB row by its ID as
                // text.
                newSoftware.CustomEntityFields["ActSub"] = SelectedActSub.ID.ToString();
                newSoftware.Update();
            }
            catch (Exception ex)
            {
                // Any exception is logged in full, and records already saved stay as they are.
                Log("Error - " + ex.ToString());
            }

            // Reached after success or error, so the user can always move on and read the log. The
            // page and the progress bar are set on the form's thread.
            Invoke(new MethodInvoker(delegate
            {
                wpProgress.AllowNext = true;
                wpProgress.AllowFinish = true;

                progressBar1.Visible = false;
            }));
            // Logged after the Invoke so this prompt appears last in the box.
            Log("Please press Next to continue..");
        }

        /// <summary>
        /// Appends a backslash when the workgroup template path lacks one; for example
        /// "...\Templates" becomes "...\Templates\". An empty path makes Substring throw.
        /// </summary>
        private string GetTemplatesFolder()
        {
            string value = "";
            value = _actApp.ActFramework.SupplementalFileManager.Workgroup.GetTypePath(SupplementalType.Template, true);

            if (!value.Substring(value.Length - 1, 1).Equals(@"\"))
            {
                value = value + @"\";
            }

            return value;
        }

        /// <summary>
        /// Start times depend on the code. 48 gives now plus 2 days and 30 gives now plus 30 days,
        /// both keeping the current time of day. 10 gives now plus 10 months, and AddMonths clamps
        /// the day to the month's end. Any other code keeps today at 9:00. The end time is always
        /// five minutes after the start.
        /// </summary>
        private void CreateActivity(int Day, string scheduleWith, string regarding)
        {
            Log("Creating activity: " + regarding);

            // Create the activity
            ActivityTemplate at = this._actApp.ActFramework.Activities.CreateActivity();

            CalendarDelegateGrantor cdgDelegate = null;

            Guid gScheduleForId = Guid.Empty;
            
            DateTime StartDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 9, 0, 0);
            DateTime EndDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 9, 0, 0);
            if (Day == 48)
            {
                StartDateTime = DateTime.Now + TimeSpan.FromDays(2);
            }
            else if (Day == 30)
            {
                StartDateTime = DateTime.Now + TimeSpan.FromDays(30);
            }
            else if (Day == 10)
            {
                StartDateTime = DateTime.Now.AddMonths(10);
            }
            EndDateTime = StartDateTime + TimeSpan.FromMinutes(5);

            // Searches all users for the first whose linked contact's display text equals the
            // chosen text, ignoring case.
            foreach (User u in _actApp.ActFramework.Users.Users)
            {
                if (u.Contact != null && u.Contact.ToString().ToLower() == scheduleWith.ToLower())
                {
                    gScheduleForId = u.ID;
                    break;
                }
            }

            // When no user matches, a message is shown and the method returns without saving. The
            // caller then goes on to the next call.
            if(gScheduleForId == Guid.Empty)
            {
                MessageBox.Show("Could not set activity user. Please contact " + scheduleWith + " and ask them to grant you calendar access.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The activity is organised through the calendar delegate grantor for the matched
            // user's ID.
            cdgDelegate = this._actApp.ActFramework.CalendarDelegates.GetCalendarDelegateGrantorByAccessorId(gScheduleForId);

            at.Organizer = cdgDelegate;
            at.StartTime = StartDateTime;
            at.EndTime = EndDateTime;
            at.IsTimeless = true;
            at.Regarding = regarding;
            // Attaches the contact that is current now, read again from the application state.
            at.ActivityContacts.Add(_actApp.ApplicationState.CurrentContact);

            at.IsAlarmed = false;
            at.LeadMinutes = 0;
            at.Type = this._actApp.ActFramework.Activities.GetActivityType(StandardActivityType.Call);
            at.Priority = this._actApp.ActFramework.Activities.GetActivityPriority(StandardActivityPriority.Medium);

            Log("Creating activity...");
            at.Update();
            Log("Activity created successfully.");
        }

        /// <summary>
        /// Read the template from supplemental files
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private string ReadTemplate(string type)
        {
            string msgbody = "";

            string tpath = "";

            if (type.ToLower().StartsWith("vip") || type.ToLower().StartsWith("!vip"))
            {
                tpath = Path.Combine(GetTemplatesFolder(), @"VIP Welcome Email.html");
            }
            else
            {
                tpath = Path.Combine(GetTemplatesFolder(), @"Annual Support Welcome Email.html");
            }

            try
            {
                if (!File.Exists(tpath))
                {
                    return "";
                }

                msgbody = System.IO.File.ReadAllText(tpath, Encoding.Default);
            }
            catch (Exception ex)
            {
                Log("Error - Error while trying to read template file. " + ex.Message);
            }

            return msgbody;
        }

        /// <summary>
        /// Grab the message body
        /// </summary>
        /// <param name="contact"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetMessageBody(Contact contact, Entity CustomEntity, string type)
        {
            string msgbody = ReadTemplate(type);
            ActHelper ah = new ActHelper(_actApp.ActFramework);
            if (String.IsNullOrEmpty(msgbody))
            {
                Log("Error - Couldn't load message body from template.");
                return "";
            }

            CFieldDescriptorCollection cfdc = new CFieldDescriptorCollection(this._actApp.ActFramework);

            for (int i = 0; i < msgbody.Length; i++)
            {
                int j = i;
                char c = msgbody[i];
                string stuffToUpdate = "";
                if (c == '[')
                {
                    do
                    {
                        j++;
                    } while (j < msgbody.Length && msgbody[j] != ']');

                    stuffToUpdate = msgbody.Substring(i + 1, j - i - 1);

                    string[] props = stuffToUpdate.Split(':');
                    string RecordType = props[0];
                    string FieldName = props[1];

                    MutableEntityFieldDescriptor FieldToRead = null;
                    ActFramework af = this._actApp.ActFramework;
                    CustomTableManager ctm = new CustomTableManager(ref af, "Support");

                    if (RecordType.ToLower() == "contact")
                    {
                        FieldToRead = ah.GetFD(FieldName, Act.Framework.RecordType.Contact);
                    }
                    else
                    {
                        FieldToRead = ctm.GetCFD(FieldName);
                    }

                    if (FieldToRead == null)
                    {
                        msgbody = msgbody.Replace("[" + stuffToUpdate + "]", "");
                    }
                    else
                    {
                        string value = "";
                        if (RecordType.ToLower() == "contact")
                        {
                            value = ah.GetFDValue(FieldToRead, contact);
                        }
                        else
                        {
                            value = ah.GetFDValue(FieldToRead, CustomEntity);
                        }

                        msgbody = msgbody.Replace("[" + stuffToUpdate + "]", value);
                    }
                }
            }

            return msgbody;
        }

        /// <summary>
        /// Writes our preset information for VIP contacts
        /// </summary>
        private void WriteVIPASPPresets(string Hours, string Rate, bool WriteRenewalDate, CustomSubEntity en)
        {
            Log("Writing purchase date");
            if (dtpPurchaseDate.DateTime != DateTime.MinValue)
            {
                en.Fields["Support Initiation Date"] = dtpPurchaseDate.DateTime;
                en.Fields["Paid"] = dtpPurchaseDate.DateTime;
            }

            if(WriteRenewalDate)
            {
                Log("Writing renewal date");
                if (dtpRenewalDate.DateTime != DateTime.MinValue)
                {
                    en.Fields["Renewal Date"] = dtpRenewalDate.DateTime;
                }
            }

            Log("Writing support status");
            en.Fields["Support Status"] = "Active";

            Log("Writing Contract Hours");
            en.Fields["Contracted Hours"] = Hours.ToString();

            Log("Writing Contract Hours");
            en.Fields["Remaining Hours Support"] = Hours.ToString();

            Log("Writing Contract Fee");
            en.Fields["Contract Fee"] = Rate.ToString();

            Log("Saving changes..");
            en.Update();
            Log("Changes saved!");
        }

        /// <summary>
        /// Gets a value from a field descriptor
        /// </summary>
        /// <param name="fd"></param>
        /// <param name="en"></param>
        /// <returns></returns>
        private string GetCFDValue(MutableEntityFieldDescriptor fd, Entity en)
        {
            object o = fd.GetValue(en);

            if (o != null)
            {
                return o.ToString();
            }

            return "";
        }

        /// <summary>
        /// Gets a contact field descriptor by name
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        private ContactFieldDescriptor GetCFD(string v)
        {
            foreach (ContactFieldDescriptor cfd in _actApp.ActFramework.Contacts.GetContactFieldDescriptors())
            {
                if (cfd.DisplayName.ToLower() == v.ToLower())
                {
                    return cfd;
                }
            }

            Log("Error - Unable to load contact field: " + v);
            return null;
        }

        /// <summary>
        /// Displays a validation error message prompt
        /// </summary>
        /// <param name="msg"></param>
        private void ValidationError(string msg)
        {
            MessageBox.Show(msg, "ActSub Setup Wizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Each of the three inputs recomputes the dollar cost, so a hand-typed Dollar Cost is
        /// overwritten by the next change to any of them.
        /// </summary>
        private void nudPercentageCost_ValueChanged(object sender, EventArgs e)
        {
            CalculateDollarCost();
        }

        /// <summary>
        /// For example, 3 licenses at 120.00 and 20 percent give 360.00 times 0.20, which is 72.00.
        /// If the result falls outside the control's range, the setter throws and the cost is set
        /// to 0.
        /// </summary>
        private void CalculateDollarCost()
        {
            try
            {
                nudDollarCost.Value = (nudNumLicenses.Value * nudPricePerLic.Value) * (nudPercentageCost.Value / 100);
            }
            catch
            {
                nudDollarCost.Value = 0;
            }
        }

        private void nudNumLicenses_ValueChanged(object sender, EventArgs e)
        {
            CalculateDollarCost();
        }

        private void nudPricePerLic_ValueChanged(object sender, EventArgs e)
        {
            CalculateDollarCost();
        }

        /// <summary>
        /// The schedule pickers can be used only while follow-ups are ticked. The worker checks the
        /// same box before creating calls.
        /// </summary>
        private void ckbCreateFollowups_CheckedChanged(object sender, EventArgs e)
        {
            grpFollowups.Enabled = ckbCreateFollowups.Checked;
        }

        private void cbSubscriptionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            CalcTotal();
        }

        private void CalcTotal()
        {
            if(cbSubscriptionType.Text.StartsWith("Growth Suite"))
            {
                switch(cbSupportLevel.Text)
                {
                    case "Regular":
                    {
                        break;
                    }
                    case "Premier":
                    {
                        break;
                    }
                    case "Ultimate":
                    {
                        break;
                    }
                }
            }
        }

        private void cbSupportLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            CalcTotal();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires the handlers. The order in Pages.AddRange
        /// sets the sequence that the page-changing handler relies on.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ActSubSetupWizard));
            this.wizardControl1 = new WizardControl();
            this.welcomeWizardPage1 = new WelcomeWizardPage();
            this.label1 = new Label();
            this.wpType = new WizardPage();
            this.rbLinkTo = new RadioButton();
            this.rbCreateNew = new RadioButton();
            this.label2 = new Label();
            this.completionWizardPage1 = new CompletionWizardPage();
            this.label13 = new Label();
            this.wpDetails = new WizardPage();
            this.label25 = new Label();
            this.label24 = new Label();
            this.label19 = new Label();
            this.cbRenewalStatus = new ComboBox();
            this.cbBillingCycle = new ComboBox();
            this.cbReseller = new ComboBox();
            this.cbClass = new ComboBox();
            this.cbLanguage = new ComboBox();
            this.dtpRenewalDate = new DevExpress.XtraEditors.DateEdit();
            this.ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.dtpPurchaseDate = new DevExpress.XtraEditors.DateEdit();
            this.tbLicenseNote = new TextBox();
            this.tbAccountNumber = new TextBox();
            this.nudDollarCost = new NumericUpDown();
            this.nudPercentageCost = new NumericUpDown();
            this.nudPricePerLic = new NumericUpDown();
            this.nudNumLicenses = new NumericUpDown();
            this.cbSupportLevel = new ComboBox();
            this.label7 = new Label();
            this.cbSubscriptionType = new ComboBox();
            this.label14 = new Label();
            this.label9 = new Label();
            this.label3 = new Label();
            this.label8 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label20 = new Label();
            this.label16 = new Label();
            this.label22 = new Label();
            this.label15 = new Label();
            this.label23 = new Label();
            this.wpConfirm = new WizardPage();
            this.label6 = new Label();
            this.wpProgress = new WizardPage();
            this.tbLog = new TextBox();
            this.progressBar1 = new ProgressBar();
            this.label12 = new Label();
            this.wpLink = new WizardPage();
            this.dgv = new DataGridView();
            this.label17 = new Label();
            this.wpCalls = new WizardPage();
            this.ckbCreateFollowups = new DevExpress.XtraEditors.CheckEdit();
            this.grpFollowups = new DevExpress.XtraEditors.GroupControl();
            this.groupBox1 = new GroupBox();
            this.cbSched24 = new ComboBox();
            this.label10 = new Label();
            this.groupBox3 = new GroupBox();
            this.cbSched10 = new ComboBox();
            this.label18 = new Label();
            this.groupBox2 = new GroupBox();
            this.cbSched30 = new ComboBox();
            this.label11 = new Label();
            ((ISupportInitialize)(this.wizardControl1)).BeginInit();
            this.wizardControl1.SuspendLayout();
            this.welcomeWizardPage1.SuspendLayout();
            this.wpType.SuspendLayout();
            this.completionWizardPage1.SuspendLayout();
            this.wpDetails.SuspendLayout();
            ((ISupportInitialize)(this.dtpRenewalDate.Properties.CalendarTimeProperties)).BeginInit();
            ((ISupportInitialize)(this.dtpRenewalDate.Properties)).BeginInit();
            ((ISupportInitialize)(this.ribbonControl1)).BeginInit();
            ((ISupportInitialize)(this.dtpPurchaseDate.Properties.CalendarTimeProperties)).BeginInit();
            ((ISupportInitialize)(this.dtpPurchaseDate.Properties)).BeginInit();
            ((ISupportInitialize)(this.nudDollarCost)).BeginInit();
            ((ISupportInitialize)(this.nudPercentageCost)).BeginInit();
            ((ISupportInitialize)(this.nudPricePerLic)).BeginInit();
            ((ISupportInitialize)(this.nudNumLicenses)).BeginInit();
            this.wpConfirm.SuspendLayout();
            this.wpProgress.SuspendLayout();
            this.wpLink.SuspendLayout();
            ((ISupportInitialize)(this.dgv)).BeginInit();
            this.wpCalls.SuspendLayout();
            ((ISupportInitialize)(this.ckbCreateFollowups.Properties)).BeginInit();
            ((ISupportInitialize)(this.grpFollowups)).BeginInit();
            this.grpFollowups.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizardControl1
            // 
            this.wizardControl1.Controls.Add(this.welcomeWizardPage1);
            this.wizardControl1.Controls.Add(this.wpType);
            this.wizardControl1.Controls.Add(this.completionWizardPage1);
            this.wizardControl1.Controls.Add(this.wpDetails);
            this.wizardControl1.Controls.Add(this.wpConfirm);
            this.wizardControl1.Controls.Add(this.wpProgress);
            this.wizardControl1.Controls.Add(this.wpLink);
            this.wizardControl1.Controls.Add(this.wpCalls);
            this.wizardControl1.Dock = DockStyle.Fill;
            this.wizardControl1.Name = "wizardControl1";
            this.wizardControl1.Pages.AddRange(new BaseWizardPage[] {
            this.welcomeWizardPage1,
            this.wpType,
            this.wpDetails,
            this.wpCalls,
            this.wpLink,
            this.wpConfirm,
            this.wpProgress,
            this.completionWizardPage1});
            this.wizardControl1.Size = new Size(688, 541);
            this.wizardControl1.Text = "ACTSUB Setup Wizard";
            this.wizardControl1.SelectedPageChanged += new WizardPageChangedEventHandler(this.wizardControl1_SelectedPageChanged);
            this.wizardControl1.SelectedPageChanging += new WizardPageChangingEventHandler(this.wizardControl1_SelectedPageChanging);
            // 
            // welcomeWizardPage1
            // 
            this.welcomeWizardPage1.Controls.Add(this.label1);
            this.welcomeWizardPage1.IntroductionText = "";
            this.welcomeWizardPage1.Name = "welcomeWizardPage1";
            this.welcomeWizardPage1.Size = new Size(471, 409);
            this.welcomeWizardPage1.Text = "Welcome to the ACTSUB setup wizard";
            // 
            // label1
            // 
            this.label1.BackColor = SystemColors.Control;
            this.label1.Location = new Point(7, 6);
            this.label1.Name = "label1";
            this.label1.Size = new Size(450, 77);
            this.label1.TabIndex = 0;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // wpType
            // 
            this.wpType.Controls.Add(this.rbLinkTo);
            this.wpType.Controls.Add(this.rbCreateNew);
            this.wpType.Controls.Add(this.label2);
            this.wpType.Name = "wpType";
            this.wpType.Size = new Size(656, 398);
            this.wpType.Text = "Subscription Record Type";
            // 
            // rbLinkTo
            // 
            this.rbLinkTo.AutoSize = true;
            this.rbLinkTo.Location = new Point(23, 65);
            this.rbLinkTo.Name = "rbLinkTo";
            this.rbLinkTo.Size = new Size(243, 17);
            this.rbLinkTo.TabIndex = 2;
            this.rbLinkTo.Text = "Add additional subscription to existing ActSub";
            this.rbLinkTo.UseVisualStyleBackColor = true;
            // 
            // rbCreateNew
            // 
            this.rbCreateNew.AutoSize = true;
            this.rbCreateNew.Checked = true;
            this.rbCreateNew.Location = new Point(23, 42);
            this.rbCreateNew.Name = "rbCreateNew";
            this.rbCreateNew.Size = new Size(152, 17);
            this.rbCreateNew.TabIndex = 1;
            this.rbCreateNew.TabStop = true;
            this.rbCreateNew.Text = "Create new ActSub record";
            this.rbCreateNew.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(20, 14);
            this.label2.Name = "label2";
            this.label2.Size = new Size(648, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Please select whether you wish to create a new primary ActSub record, or link an additional subscription to an existing ActSub record.";
            // 
            // completionWizardPage1
            // 
            this.completionWizardPage1.Controls.Add(this.label13);
            this.completionWizardPage1.Name = "completionWizardPage1";
            this.completionWizardPage1.Size = new Size(471, 409);
            this.completionWizardPage1.Text = "Wizard Complete";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new Point(3, 15);
            this.label13.Name = "label13";
            this.label13.Size = new Size(190, 13);
            this.label13.TabIndex = 0;
            this.label13.Text = "Please press Finish to exit the Wizard.";
            // 
            // wpDetails
            // 
            this.wpDetails.Controls.Add(this.label25);
            this.wpDetails.Controls.Add(this.label24);
            this.wpDetails.Controls.Add(this.label19);
            this.wpDetails.Controls.Add(this.cbRenewalStatus);
            this.wpDetails.Controls.Add(this.cbBillingCycle);
            this.wpDetails.Controls.Add(this.cbReseller);
            this.wpDetails.Controls.Add(this.cbClass);
            this.wpDetails.Controls.Add(this.cbLanguage);
            this.wpDetails.Controls.Add(this.dtpRenewalDate);
            this.wpDetails.Controls.Add(this.dtpPurchaseDate);
            this.wpDetails.Controls.Add(this.tbLicenseNote);
            this.wpDetails.Controls.Add(this.tbAccountNumber);
            this.wpDetails.Controls.Add(this.nudDollarCost);
            this.wpDetails.Controls.Add(this.nudPercentageCost);
            this.wpDetails.Controls.Add(this.nudPricePerLic);
            this.wpDetails.Controls.Add(this.nudNumLicenses);
            this.wpDetails.Controls.Add(this.cbSupportLevel);
            this.wpDetails.Controls.Add(this.label7);
            this.wpDetails.Controls.Add(this.cbSubscriptionType);
            this.wpDetails.Controls.Add(this.label14);
            this.wpDetails.Controls.Add(this.label9);
            this.wpDetails.Controls.Add(this.label3);
            this.wpDetails.Controls.Add(this.label8);
            this.wpDetails.Controls.Add(this.label4);
            this.wpDetails.Controls.Add(this.label5);
            this.wpDetails.Controls.Add(this.label20);
            this.wpDetails.Controls.Add(this.label16);
            this.wpDetails.Controls.Add(this.label22);
            this.wpDetails.Controls.Add(this.label15);
            this.wpDetails.Controls.Add(this.label23);
            this.wpDetails.Name = "wpDetails";
            this.wpDetails.Size = new Size(656, 398);
            this.wpDetails.Text = "Subscription Details";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new Point(22, 167);
            this.label25.Name = "label25";
            this.label25.Size = new Size(82, 13);
            this.label25.TabIndex = 16;
            this.label25.Text = "Renewal Status";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new Point(190, 220);
            this.label24.Name = "label24";
            this.label24.Size = new Size(62, 13);
            this.label24.TabIndex = 16;
            this.label24.Text = "Billing Cycle";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new Point(22, 220);
            this.label19.Name = "label19";
            this.label19.Size = new Size(45, 13);
            this.label19.TabIndex = 16;
            this.label19.Text = "Reseller";
            // 
            // cbRenewalStatus
            // 
            this.cbRenewalStatus.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbRenewalStatus.FormattingEnabled = true;
            this.cbRenewalStatus.Location = new Point(20, 186);
            this.cbRenewalStatus.Name = "cbRenewalStatus";
            this.cbRenewalStatus.Size = new Size(159, 21);
            this.cbRenewalStatus.Sorted = true;
            this.cbRenewalStatus.TabIndex = 15;
            // 
            // cbBillingCycle
            // 
            this.cbBillingCycle.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbBillingCycle.FormattingEnabled = true;
            this.cbBillingCycle.Location = new Point(188, 239);
            this.cbBillingCycle.Name = "cbBillingCycle";
            this.cbBillingCycle.Size = new Size(159, 21);
            this.cbBillingCycle.Sorted = true;
            this.cbBillingCycle.TabIndex = 15;
            // 
            // cbReseller
            // 
            this.cbReseller.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbReseller.FormattingEnabled = true;
            this.cbReseller.Location = new Point(20, 239);
            this.cbReseller.Name = "cbReseller";
            this.cbReseller.Size = new Size(159, 21);
            this.cbReseller.Sorted = true;
            this.cbReseller.TabIndex = 15;
            // 
            // cbClass
            // 
            this.cbClass.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbClass.FormattingEnabled = true;
            this.cbClass.Location = new Point(362, 89);
            this.cbClass.Name = "cbClass";
            this.cbClass.Size = new Size(160, 21);
            this.cbClass.TabIndex = 14;
            // 
            // cbLanguage
            // 
            this.cbLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbLanguage.FormattingEnabled = true;
            this.cbLanguage.Location = new Point(362, 37);
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.Size = new Size(160, 21);
            this.cbLanguage.TabIndex = 14;
            // 
            // dtpRenewalDate
            // 
            this.dtpRenewalDate.EditValue = null;
            this.dtpRenewalDate.Location = new Point(362, 139);
            this.dtpRenewalDate.MenuManager = this.ribbonControl1;
            this.dtpRenewalDate.Name = "dtpRenewalDate";
            this.dtpRenewalDate.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.dtpRenewalDate.Properties.CalendarTimeProperties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.dtpRenewalDate.Size = new Size(164, 20);
            this.dtpRenewalDate.TabIndex = 7;
            // 
            // ribbonControl1
            // 
            this.ribbonControl1.ExpandCollapseItem.Id = 0;
            this.ribbonControl1.Items.AddRange(new BarItem[] {
            this.ribbonControl1.ExpandCollapseItem,
            this.ribbonControl1.SearchEditItem});
            this.ribbonControl1.Location = new Point(0, 0);
            this.ribbonControl1.MaxItemId = 1;
            this.ribbonControl1.Name = "ribbonControl1";
            this.ribbonControl1.OptionsPageCategories.ShowCaptions = false;
            this.ribbonControl1.ShowApplicationButton = DefaultBoolean.False;
            this.ribbonControl1.ShowExpandCollapseButton = DefaultBoolean.False;
            this.ribbonControl1.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Show;
            this.ribbonControl1.ShowQatLocationSelector = false;
            this.ribbonControl1.ShowToolbarCustomizeItem = false;
            this.ribbonControl1.Size = new Size(688, 32);
            this.ribbonControl1.Toolbar.ShowCustomizeItem = false;
            // 
            // dtpPurchaseDate
            // 
            this.dtpPurchaseDate.EditValue = null;
            this.dtpPurchaseDate.Location = new Point(188, 137);
            this.dtpPurchaseDate.MenuManager = this.ribbonControl1;
            this.dtpPurchaseDate.Name = "dtpPurchaseDate";
            this.dtpPurchaseDate.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.dtpPurchaseDate.Properties.CalendarTimeProperties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.dtpPurchaseDate.Size = new Size(166, 20);
            this.dtpPurchaseDate.TabIndex = 3;
            // 
            // tbLicenseNote
            // 
            this.tbLicenseNote.Location = new Point(22, 289);
            this.tbLicenseNote.Name = "tbLicenseNote";
            this.tbLicenseNote.Size = new Size(500, 21);
            this.tbLicenseNote.TabIndex = 10;
            // 
            // tbAccountNumber
            // 
            this.tbAccountNumber.Location = new Point(22, 36);
            this.tbAccountNumber.Name = "tbAccountNumber";
            this.tbAccountNumber.Size = new Size(159, 21);
            this.tbAccountNumber.TabIndex = 0;
            // 
            // nudDollarCost
            // 
            this.nudDollarCost.DecimalPlaces = 2;
            this.nudDollarCost.Location = new Point(362, 187);
            this.nudDollarCost.Maximum = new decimal(new int[] {
            -1486618625,
            232830643,
            0,
            0});
            this.nudDollarCost.Name = "nudDollarCost";
            this.nudDollarCost.Size = new Size(166, 21);
            this.nudDollarCost.TabIndex = 9;
            // 
            // nudPercentageCost
            // 
            this.nudPercentageCost.Location = new Point(188, 187);
            this.nudPercentageCost.Name = "nudPercentageCost";
            this.nudPercentageCost.Size = new Size(166, 21);
            this.nudPercentageCost.TabIndex = 4;
            this.nudPercentageCost.ValueChanged += new EventHandler(this.nudPercentageCost_ValueChanged);
            // 
            // nudPricePerLic
            // 
            this.nudPricePerLic.DecimalPlaces = 2;
            this.nudPricePerLic.Location = new Point(188, 90);
            this.nudPricePerLic.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.nudPricePerLic.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudPricePerLic.Name = "nudPricePerLic";
            this.nudPricePerLic.Size = new Size(166, 21);
            this.nudPricePerLic.TabIndex = 6;
            this.nudPricePerLic.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudPricePerLic.ValueChanged += new EventHandler(this.nudPricePerLic_ValueChanged);
            // 
            // nudNumLicenses
            // 
            this.nudNumLicenses.Location = new Point(22, 138);
            this.nudNumLicenses.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.nudNumLicenses.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudNumLicenses.Name = "nudNumLicenses";
            this.nudNumLicenses.Size = new Size(157, 21);
            this.nudNumLicenses.TabIndex = 2;
            this.nudNumLicenses.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudNumLicenses.ValueChanged += new EventHandler(this.nudNumLicenses_ValueChanged);
            // 
            // cbSupportLevel
            // 
            this.cbSupportLevel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbSupportLevel.FormattingEnabled = true;
            this.cbSupportLevel.Location = new Point(188, 37);
            this.cbSupportLevel.Name = "cbSupportLevel";
            this.cbSupportLevel.Size = new Size(166, 21);
            this.cbSupportLevel.Sorted = true;
            this.cbSupportLevel.TabIndex = 5;
            this.cbSupportLevel.SelectedIndexChanged += new EventHandler(this.cbSupportLevel_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(365, 171);
            this.label7.Name = "label7";
            this.label7.Size = new Size(59, 13);
            this.label7.TabIndex = 7;
            this.label7.Text = "Dollar Cost";
            // 
            // cbSubscriptionType
            // 
            this.cbSubscriptionType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbSubscriptionType.FormattingEnabled = true;
            this.cbSubscriptionType.Location = new Point(22, 85);
            this.cbSubscriptionType.Name = "cbSubscriptionType";
            this.cbSubscriptionType.Size = new Size(159, 21);
            this.cbSubscriptionType.Sorted = true;
            this.cbSubscriptionType.TabIndex = 1;
            this.cbSubscriptionType.SelectedIndexChanged += new EventHandler(this.cbSubscriptionType_SelectedIndexChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new Point(187, 171);
            this.label14.Name = "label14";
            this.label14.Size = new Size(109, 13);
            this.label14.TabIndex = 7;
            this.label14.Text = "Percentage Cost (%)";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(365, 72);
            this.label9.Name = "label9";
            this.label9.Size = new Size(32, 13);
            this.label9.TabIndex = 8;
            this.label9.Text = "Class";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(365, 120);
            this.label3.Name = "label3";
            this.label3.Size = new Size(83, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Renewal Date *";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(365, 20);
            this.label8.Name = "label8";
            this.label8.Size = new Size(54, 13);
            this.label8.TabIndex = 8;
            this.label8.Text = "Language";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(187, 21);
            this.label4.Name = "label4";
            this.label4.Size = new Size(73, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Support Level";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(187, 121);
            this.label5.Name = "label5";
            this.label5.Size = new Size(77, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Purchase Date";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new Point(187, 74);
            this.label20.Name = "label20";
            this.label20.Size = new Size(87, 13);
            this.label20.TabIndex = 10;
            this.label20.Text = "Price Per License";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new Point(19, 273);
            this.label16.Name = "label16";
            this.label16.Size = new Size(68, 13);
            this.label16.TabIndex = 13;
            this.label16.Text = "License Note";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new Point(22, 122);
            this.label22.Name = "label22";
            this.label22.Size = new Size(135, 13);
            this.label22.TabIndex = 12;
            this.label22.Text = "Number of Billable Licenses";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new Point(17, 20);
            this.label15.Name = "label15";
            this.label15.Size = new Size(86, 13);
            this.label15.TabIndex = 13;
            this.label15.Text = "Account Number";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new Point(22, 69);
            this.label23.Name = "label23";
            this.label23.Size = new Size(92, 13);
            this.label23.TabIndex = 13;
            this.label23.Text = "Subscription Type";
            // 
            // wpConfirm
            // 
            this.wpConfirm.Controls.Add(this.label6);
            this.wpConfirm.Name = "wpConfirm";
            this.wpConfirm.Size = new Size(656, 398);
            this.wpConfirm.Text = "Confirmation";
            // 
            // label6
            // 
            this.label6.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.label6.Location = new Point(3, 10);
            this.label6.Name = "label6";
            this.label6.Size = new Size(650, 42);
            this.label6.TabIndex = 0;
            this.label6.Text = "Press the Next button to create the ActSub record. Otherwise, press the back button and make any changes.";
            // 
            // wpProgress
            // 
            this.wpProgress.Controls.Add(this.tbLog);
            this.wpProgress.Controls.Add(this.progressBar1);
            this.wpProgress.Controls.Add(this.label12);
            this.wpProgress.Name = "wpProgress";
            this.wpProgress.Size = new Size(656, 398);
            this.wpProgress.Text = "Creating ActSub Record";
            // 
            // tbLog
            // 
            this.tbLog.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.tbLog.BackColor = SystemColors.Control;
            this.tbLog.Location = new Point(6, 56);
            this.tbLog.Multiline = true;
            this.tbLog.Name = "tbLog";
            this.tbLog.ReadOnly = true;
            this.tbLog.Size = new Size(644, 339);
            this.tbLog.TabIndex = 2;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.progressBar1.Location = new Point(3, 38);
            this.progressBar1.MarqueeAnimationSpeed = 20;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(647, 10);
            this.progressBar1.Style = ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 1;
            this.progressBar1.Value = 100;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new Point(3, 13);
            this.label12.Name = "label12";
            this.label12.Size = new Size(252, 13);
            this.label12.TabIndex = 0;
            this.label12.Text = "Please wait while the operation is being performed.";
            // 
            // wpLink
            // 
            this.wpLink.Controls.Add(this.dgv);
            this.wpLink.Controls.Add(this.label17);
            this.wpLink.Name = "wpLink";
            this.wpLink.Size = new Size(656, 398);
            this.wpLink.Text = "Link ACTSUB";
            // 
            // dgv
            // 
            this.dgv.AllowUserToAddRows = false;
            this.dgv.AllowUserToDeleteRows = false;
            this.dgv.AllowUserToResizeRows = false;
            this.dgv.BackgroundColor = SystemColors.Control;
            this.dgv.BorderStyle = BorderStyle.None;
            this.dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv.Cursor = Cursors.Hand;
            this.dgv.Location = new Point(6, 47);
            this.dgv.Name = "dgv";
            this.dgv.ReadOnly = true;
            this.dgv.RowHeadersVisible = false;
            this.dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgv.Size = new Size(630, 297);
            this.dgv.TabIndex = 1;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new Point(3, 15);
            this.label17.Name = "label17";
            this.label17.Size = new Size(375, 13);
            this.label17.TabIndex = 0;
            this.label17.Text = "Please select an existing record from the ACTSUB Table to link this record to:";
            // 
            // wpCalls
            // 
            this.wpCalls.Controls.Add(this.ckbCreateFollowups);
            this.wpCalls.Controls.Add(this.grpFollowups);
            this.wpCalls.Name = "wpCalls";
            this.wpCalls.Size = new Size(656, 398);
            this.wpCalls.Text = "Follow-ups";
            // 
            // ckbCreateFollowups
            // 
            this.ckbCreateFollowups.Location = new Point(3, 14);
            this.ckbCreateFollowups.MenuManager = this.ribbonControl1;
            this.ckbCreateFollowups.Name = "ckbCreateFollowups";
            this.ckbCreateFollowups.Properties.Caption = "Create follow-up activities";
            this.ckbCreateFollowups.Size = new Size(269, 20);
            this.ckbCreateFollowups.TabIndex = 5;
            this.ckbCreateFollowups.CheckedChanged += new EventHandler(this.ckbCreateFollowups_CheckedChanged);
            // 
            // grpFollowups
            // 
            this.grpFollowups.Controls.Add(this.groupBox1);
            this.grpFollowups.Controls.Add(this.groupBox3);
            this.grpFollowups.Controls.Add(this.groupBox2);
            this.grpFollowups.Enabled = false;
            this.grpFollowups.Location = new Point(3, 53);
            this.grpFollowups.Name = "grpFollowups";
            this.grpFollowups.Size = new Size(622, 228);
            this.grpFollowups.TabIndex = 4;
            this.grpFollowups.Text = "Followups";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbSched24);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Location = new Point(5, 30);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(595, 54);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "2 day follow-up";
            // 
            // cbSched24
            // 
            this.cbSched24.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbSched24.FormattingEnabled = true;
            this.cbSched24.Location = new Point(104, 20);
            this.cbSched24.Name = "cbSched24";
            this.cbSched24.Size = new Size(200, 21);
            this.cbSched24.Sorted = true;
            this.cbSched24.TabIndex = 1;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(19, 23);
            this.label10.Name = "label10";
            this.label10.Size = new Size(76, 13);
            this.label10.TabIndex = 0;
            this.label10.Text = "Schedule For: ";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cbSched10);
            this.groupBox3.Controls.Add(this.label18);
            this.groupBox3.Location = new Point(5, 150);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(595, 54);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "10 month follow-up";
            // 
            // cbSched10
            // 
            this.cbSched10.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbSched10.FormattingEnabled = true;
            this.cbSched10.Location = new Point(104, 20);
            this.cbSched10.Name = "cbSched10";
            this.cbSched10.Size = new Size(200, 21);
            this.cbSched10.Sorted = true;
            this.cbSched10.TabIndex = 1;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new Point(19, 23);
            this.label18.Name = "label18";
            this.label18.Size = new Size(76, 13);
            this.label18.TabIndex = 0;
            this.label18.Text = "Schedule For: ";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbSched30);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Location = new Point(5, 90);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(595, 54);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "30 day follow-up";
            // 
            // cbSched30
            // 
            this.cbSched30.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbSched30.FormattingEnabled = true;
            this.cbSched30.Location = new Point(104, 20);
            this.cbSched30.Name = "cbSched30";
            this.cbSched30.Size = new Size(200, 21);
            this.cbSched30.Sorted = true;
            this.cbSched30.TabIndex = 1;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new Point(19, 23);
            this.label11.Name = "label11";
            this.label11.Size = new Size(76, 13);
            this.label11.TabIndex = 0;
            this.label11.Text = "Schedule For: ";
            // 
            // ActSubSetupWizard
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(688, 573);
            this.Controls.Add(this.wizardControl1);
            this.Controls.Add(this.ribbonControl1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActSubSetupWizard";
            this.Ribbon = this.ribbonControl1;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ACTSUB Setup Wizard";
            this.Load += new EventHandler(this.ActSubSetupWizard_Load);
            ((ISupportInitialize)(this.wizardControl1)).EndInit();
            this.wizardControl1.ResumeLayout(false);
            this.welcomeWizardPage1.ResumeLayout(false);
            this.wpType.ResumeLayout(false);
            this.wpType.PerformLayout();
            this.completionWizardPage1.ResumeLayout(false);
            this.completionWizardPage1.PerformLayout();
            this.wpDetails.ResumeLayout(false);
            this.wpDetails.PerformLayout();
            ((ISupportInitialize)(this.dtpRenewalDate.Properties.CalendarTimeProperties)).EndInit();
            ((ISupportInitialize)(this.dtpRenewalDate.Properties)).EndInit();
            ((ISupportInitialize)(this.ribbonControl1)).EndInit();
            ((ISupportInitialize)(this.dtpPurchaseDate.Properties.CalendarTimeProperties)).EndInit();
            ((ISupportInitialize)(this.dtpPurchaseDate.Properties)).EndInit();
            ((ISupportInitialize)(this.nudDollarCost)).EndInit();
            ((ISupportInitialize)(this.nudPercentageCost)).EndInit();
            ((ISupportInitialize)(this.nudPricePerLic)).EndInit();
            ((ISupportInitialize)(this.nudNumLicenses)).EndInit();
            this.wpConfirm.ResumeLayout(false);
            this.wpProgress.ResumeLayout(false);
            this.wpProgress.PerformLayout();
            this.wpLink.ResumeLayout(false);
            this.wpLink.PerformLayout();
            ((ISupportInitialize)(this.dgv)).EndInit();
            this.wpCalls.ResumeLayout(false);
            ((ISupportInitialize)(this.ckbCreateFollowups.Properties)).EndInit();
            ((ISupportInitialize)(this.grpFollowups)).EndInit();
            this.grpFollowups.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * Lets the user link chosen Software records of the current contact to a newly created APFW custom
 * record, and records their combined licence count on it. The caller must set _actApp before the
 * form is shown. The Load handler then builds ctm and binds the contact's Software records to dgv.
 * Leaving the Software page forward copies the grid selection into SelectedSoftware. Arriving on
 * the progress page then runs CreateAPFWRecord once, which reads ctm, cfdLicenseQTY and
 * SelectedSoftware and logs each step to tbLog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Shared.Collections;
using Act.UI;
using DevExpress.XtraWizard;
using Ribbon = DevExpress.XtraBars.Ribbon;

namespace Norreren.APFWWizard
{
    /// <summary>
    /// Wizard that links Software records of the current contact to a new APFW record. The user picks
    /// ACT! and ACT!SUB Software records; each gets the new record's ID in its APFW field, and the APFW
    /// record's License QTY becomes the sum of their Num Licenses.
    /// </summary>
    public class APFWWizard : Ribbon.RibbonForm
    {
        /// <summary>
        /// Must be assigned before the form is shown, because APFWWizard_Load and CreateAPFWRecord
        /// read it at once.
        /// </summary>
        internal ActApplication _actApp;
        /// <summary>
        /// Built in APFWWizard_Load; all later steps use it, so they depend on Load having got past
        /// its checks.
        /// </summary>
        private CustomTableManager ctm;
        private CustomEntityFieldDescriptor cfdLicenseQTY;
        /// <summary>
        /// Set only when leaving wpSoftware forward with at least one row selected, which is the
        /// only way to reach wpProgress, so CreateAPFWRecord always finds it filled.
        /// </summary>
        private List<CustomSubEntity> SelectedSoftware;

        private IContainer components = null;
        private WizardControl wizardControl1;
        private WelcomeWizardPage welcomeWizardPage1;
        private WizardPage wpSoftware;
        private WizardPage wpProgress;
        private CompletionWizardPage completionWizardPage1;
        private Ribbon.RibbonControl ribbonControl1;
        private Label label1;
        private Label label2;
        private Label label3;
        private DataGridView dgv;
        private TextBox tbLog;

        public APFWWizard()
        {
            InitializeComponent();
        }

        private void APFWWizard_Load(object sender, EventArgs e)
        {
            // The form needs a contact both to list Software records and to link the new APFW
            // record, so without one it shows the message and closes.
            Contact ct = _actApp.ApplicationState.CurrentContact;
            if (ct == null)
            {
                ValidationError("Your current Contact could not be found. Please navigate to a Contact in detail view before running this command.");
                this.Close();
                // Returning after Close keeps the rest of Load from running on a null contact or
                // an unloaded manager.
                return;
            }

            ActFramework af = _actApp.ActFramework;
            ctm = new CustomTableManager(ref af);
            cfdLicenseQTY = ctm.GetCFD("License QTY");
            if (!ctm.LoadedCustomTable || !ctm.LoadedFields)
            {
                ValidationError("Unable to load the APFW, Software and Support tables.");
                this.Close();
                return;
            }

            // The descriptors added here decide which columns the grid shows; each row's
            // DataBoundItem is the Software record.
            CustomEntityList<CustomSubEntity> lstSoftware = ctm.GetSoftwareRecordsForContact(ct);
            lstSoftware.FieldDescriptors.Add(ctm.fdSWType);
            lstSoftware.FieldDescriptors.Add(ctm.fdSWVersionType);
            lstSoftware.FieldDescriptors.Add(ctm.fdSWVersion);
            lstSoftware.FieldDescriptors.Add(ctm.fdNumLicenses);
            lstSoftware.FieldDescriptors.Add(ctm.fdPurchaseDate);
            dgv.DataSource = lstSoftware;

            // Columns exist only after DataSource is set, one per descriptor added above, so Fill
            // here makes them share the grid's width.
            foreach (DataGridViewColumn col in dgv.Columns)
            {
                col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
        }

        /// <summary>
        /// Fires before the page switches, so setting e.Cancel keeps the user on wpSoftware. Going
        /// Back is not checked and leaves SelectedSoftware as it was.
        /// </summary>
        private void wizardControl1_SelectedPageChanging(object sender, WizardPageChangingEventArgs e)
        {
            if (e.PrevPage == wpSoftware && e.Direction == Direction.Forward)
            {
                // The cast holds because the grid is bound to a list of CustomSubEntity. Only
                // whole rows can be selected, because of FullRowSelect.
                SelectedSoftware = dgv.SelectedRows.Cast<DataGridViewRow>().Select(r => (CustomSubEntity)r.DataBoundItem).ToList();
                if (SelectedSoftware.Count == 0)
                {
                    ValidationError("Please select at least one Software record.");
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Fires after wpProgress is shown, so the log box is visible while the record is built.
        /// The work runs synchronously on the UI thread.
        /// </summary>
        private void wizardControl1_SelectedPageChanged(object sender, WizardPageChangedEventArgs e)
        {
            if (e.Page == wpProgress && e.Direction == Direction.Forward)
            {
                CreateAPFWRecord();
            }
        }

        /// <summary>
        /// Every Update saves at once; an error stops the remaining steps, keeps what was saved and is
        /// logged, and the user can move on either way.
        /// </summary>
        private void CreateAPFWRecord()
        {
            // The APFW record is saved with its contact and company first, and only then are the
            // Software records pointed at its ID. Its License QTY is written by a second Update.
            // For example, two selected records with Num Licenses 3 and 5 give iCount 8, and
            // License QTY is set to 8.
            try
            {
                Contact ct = _actApp.ApplicationState.CurrentContact;
                Log("Creating APFW record...");
                CustomSubEntity newAPFW = ctm._APFWCustomTable.CreateCustomEntity();
                newAPFW.SetContacts(_actApp.ActFramework.Contacts.GetContactAsContactList(ct));
                // Asks for the companies with the contact's CompanyID using no sorting; the record
                // gets companies only when that query returns at least one.
                CompanyList cpList = _actApp.ActFramework.Companies.GetCompaniesByID(new SortCriteria[0], ct.CompanyID);
                if (cpList != null && cpList.Count > 0)
                {
                    newAPFW.SetCompanies(cpList);
                }
                newAPFW.Update();
                Log("APFW record created successfully.");

                int iCount = 0;
                foreach (CustomSubEntity cse in SelectedSoftware)
                {
                    Log("Linking Software record: " + ctm.GetValue(ctm.fdSWVersionType, cse) + " " + ctm.GetValue(ctm.fdSWVersion, cse));
                    // The link is the new record's ID as a string in the Software record's APFW
                    // field, saved right away by the Update below.
                    cse.CustomEntityFields["APFW"] = newAPFW.ID.ToString();
                    cse.Update();
                    // Convert.ToInt32 gives 0 for a null value. A value that is not a number
                    // throws, so later records stay unlinked and License QTY is not written.
                    iCount = iCount + Convert.ToInt32(ctm.fdNumLicenses.GetValue(cse));
                }

                Log("Writing License QTY: " + iCount);
                cfdLicenseQTY.SetValue(newAPFW, iCount);
                newAPFW.Update();
                Log("Record saved.");
            }
            catch (Exception ex)
            {
                // ex.ToString() includes the exception type and stack trace, so the log shows
                // where the failure happened.
                Log("Error - " + ex.ToString());
            }

            // Reached after success or failure alike, so the user can always move on to the
            // completion page.
            wpProgress.AllowNext = true;
            Log("Please press Next to continue..");
        }

        private void Log(string msg)
        {
            // Each line is prefixed with the local time in the current culture's format.
            tbLog.AppendText("[" + DateTime.Now.ToString() + "]: " + msg + Environment.NewLine);
        }

        private void ValidationError(string msg)
        {
            MessageBox.Show(msg, "APFW Wizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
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
        /// The order of Pages gives the wizard's sequence: welcome, software, progress, completion.
        /// AllowBack is false on both the progress and completion pages, so wpProgress cannot be
        /// entered a second time and CreateAPFWRecord runs at most once per run of the wizard. The
        /// grid is read-only, multi-select and full-row.
        /// </summary>
        private void InitializeComponent()
        {
            this.wizardControl1 = new WizardControl();
            this.welcomeWizardPage1 = new WelcomeWizardPage();
            this.label1 = new Label();
            this.wpSoftware = new WizardPage();
            this.dgv = new DataGridView();
            this.label2 = new Label();
            this.wpProgress = new WizardPage();
            this.tbLog = new TextBox();
            this.completionWizardPage1 = new CompletionWizardPage();
            this.label3 = new Label();
            this.ribbonControl1 = new Ribbon.RibbonControl();
            ((ISupportInitialize)(this.wizardControl1)).BeginInit();
            this.wizardControl1.SuspendLayout();
            ((ISupportInitialize)(this.dgv)).BeginInit();
            ((ISupportInitialize)(this.ribbonControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // wizardControl1
            // 
            this.wizardControl1.Controls.Add(this.welcomeWizardPage1);
            this.wizardControl1.Controls.Add(this.wpSoftware);
            this.wizardControl1.Controls.Add(this.wpProgress);
            this.wizardControl1.Controls.Add(this.completionWizardPage1);
            this.wizardControl1.Dock = DockStyle.Fill;
            this.wizardControl1.Name = "wizardControl1";
            this.wizardControl1.Pages.AddRange(new BaseWizardPage[] {
            this.welcomeWizardPage1,
            this.wpSoftware,
            this.wpProgress,
            this.completionWizardPage1});
            this.wizardControl1.Text = "APFW Wizard";
            this.wizardControl1.SelectedPageChanged += new WizardPageChangedEventHandler(this.wizardControl1_SelectedPageChanged);
            this.wizardControl1.SelectedPageChanging += new WizardPageChangingEventHandler(this.wizardControl1_SelectedPageChanging);
            // 
            // welcomeWizardPage1
            // 
            this.welcomeWizardPage1.Controls.Add(this.label1);
            this.welcomeWizardPage1.IntroductionText = "";
            this.welcomeWizardPage1.Name = "welcomeWizardPage1";
            this.welcomeWizardPage1.Text = "Welcome to the APFW wizard";
            // 
            // label1
            // 
            this.label1.Location = new Point(7, 6);
            this.label1.Name = "label1";
            this.label1.Size = new Size(450, 77);
            this.label1.Text = "This wizard creates an APFW record for the current contact and links the ACT! and ACT!SUB Software records you select to it.";
            // 
            // wpSoftware
            // 
            this.wpSoftware.Controls.Add(this.dgv);
            this.wpSoftware.Controls.Add(this.label2);
            this.wpSoftware.Name = "wpSoftware";
            this.wpSoftware.Text = "Software Records";
            // 
            // dgv
            // 
            this.dgv.AllowUserToAddRows = false;
            this.dgv.AllowUserToDeleteRows = false;
            this.dgv.AllowUserToResizeRows = false;
            this.dgv.BackgroundColor = SystemColors.Control;
            this.dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv.Location = new Point(6, 47);
            this.dgv.MultiSelect = true;
            this.dgv.Name = "dgv";
            this.dgv.ReadOnly = true;
            this.dgv.RowHeadersVisible = false;
            this.dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgv.Size = new Size(630, 297);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(3, 15);
            this.label2.Name = "label2";
            this.label2.Text = "Please select the Software records to link to the new APFW record:";
            // 
            // wpProgress
            // 
            this.wpProgress.AllowBack = false;
            this.wpProgress.Controls.Add(this.tbLog);
            this.wpProgress.Name = "wpProgress";
            this.wpProgress.Text = "Creating APFW Record";
            // 
            // tbLog
            // 
            this.tbLog.BackColor = SystemColors.Control;
            this.tbLog.Location = new Point(6, 6);
            this.tbLog.Multiline = true;
            this.tbLog.Name = "tbLog";
            this.tbLog.ReadOnly = true;
            this.tbLog.Size = new Size(644, 339);
            // 
            // completionWizardPage1
            // 
            this.completionWizardPage1.AllowBack = false;
            this.completionWizardPage1.Controls.Add(this.label3);
            this.completionWizardPage1.Name = "completionWizardPage1";
            this.completionWizardPage1.Text = "Wizard Complete";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(3, 15);
            this.label3.Name = "label3";
            this.label3.Text = "Please press Finish to exit the Wizard.";
            // 
            // ribbonControl1
            // 
            this.ribbonControl1.Name = "ribbonControl1";
            this.ribbonControl1.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl1.Size = new Size(688, 32);
            // 
            // APFWWizard
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(688, 573);
            this.Controls.Add(this.wizardControl1);
            this.Controls.Add(this.ribbonControl1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "APFWWizard";
            this.Ribbon = this.ribbonControl1;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "APFW Wizard";
            this.Load += new EventHandler(this.APFWWizard_Load);
            ((ISupportInitialize)(this.wizardControl1)).EndInit();
            this.wizardControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.dgv)).EndInit();
            ((ISupportInitialize)(this.ribbonControl1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

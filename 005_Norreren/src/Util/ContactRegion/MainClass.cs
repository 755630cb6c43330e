/*
 * Adds an Act menu command and a new-opportunity hook that both copy the Province value of an
 * opportunity's first linked contact into that opportunity's Region field. OnLoad only subscribes
 * to logon and logoff. The menu item, the AddOpportunity subscription and the two field
 * descriptors are all set up in AfterLogon, so the copy code relies on a logon having run first.
 * The menu command overwrites Region on every opportunity in the current lookup, while the add
 * hook fills Region only when it is empty. Errors go to the shared Logger instead of propagating.
 */
using System;
using System.Windows.Forms;
using Act.UI;
using Act.Framework.Contacts;
using Act.Framework.Opportunities;
using Act.Framework.Entities;
using Act.Framework.Companies;
using Act.Framework.MutableEntities;

namespace Norreren.Util.ContactRegion
{
    public class MainClass : IPlugin
    {
        private ActApplication _actApp;
        /// <summary>
        /// Set by display name in AfterLogon, and null before that or when no contact field named
        /// Province exists; a null descriptor makes the later GetValue calls throw, and the
        /// surrounding catch blocks log that.
        /// </summary>
        private ContactFieldDescriptor cfdProvince;
        /// <summary>
        /// Found the same way as cfdProvince, but among the opportunity fields and under the name
        /// Region.
        /// </summary>
        private MutableEntityFieldDescriptor ofdRegion;

        Norreren.Utilities.Logger logger = Norreren.Utilities.Logger.GetInstance;

        #region IPlugin Members

        public void OnLoad(ActApplication actApp)
        {
            _actApp = actApp;
            _actApp.AfterLogon += new EventHandler(AfterLogon);
            _actApp.BeforeLogoff += new EventHandler(BeforeLogoff);
        }

        private void AfterLogon(object Sender,
            System.EventArgs e)
        {
            AddMenuItem(Resource.URN_Main,
                Resource.CAP_Main,
                null,
                false,
                new CommandHandler(MainMethod));

            // From here on, newly added opportunities get Region filled; the handler reads
            // cfdProvince and ofdRegion, which the next two lines assign.
            _actApp.ActFramework.Opportunities.AddOpportunity += new OpportunityManager.AddOpportunityEvent(Opportunities_AddOpportunity);
            cfdProvince = GetCfd("Province");
            ofdRegion = GetOfd("Region");
        }

        private void BeforeLogoff(object Sender, System.EventArgs e)
        {
            RemoveMenuItem(Resource.URN_Main);
        }

        #region Common Methods
        private void AddMenuItem(string urn, string MenuText, System.Drawing.Icon icon, bool HasSeparator, CommandHandler Handler)
        {
            try
            {
                // Removing an item with the same URN first means a second logon in one session
                // does not leave two copies of the command.
                if (MenuItemExists(urn))
                    RemoveMenuItem(urn);

                // The button goes under the control whose URN is the given URN minus its last
                // segment, so that parent must already exist in the Connected Menus bar.
                Act.UI.Core.CommandBarControl cmdControl = _actApp.Explorer.CommandBarCollection
                    ["Connected Menus"].ControlCollection[GetParentControlURN(urn)];
                Act.UI.Core.CommandBarButton cmdMenu =
                    new Act.UI.Core.CommandBarButton(MenuText, MenuText, null, urn, null, null);

                cmdMenu.DisplayStyle = Act.UI.Core.CommandBarControl.ItemDisplayStyle.DisplayTextForMenu;
                if (icon != null)
                    cmdMenu.Icon = icon;
                cmdMenu.HasSeparator = HasSeparator;

                // The handler is registered under the same URN as the button, which is how a click
                // reaches MainMethod; RemoveMenuItem revokes it by that URN.
                _actApp.RegisterCommand(urn, new CommandHandler(Handler), RegisterType.ContextMenu);
                cmdControl.AddSubItem(cmdMenu);
            }
            catch (Exception exp)
            {
                logger.Log(exp.ToString(), Norreren.Utilities.LogLevel.ERROR);
            }
        }

        private bool MenuItemExists(string urn)
        {
            return _actApp.Explorer.CommandBarCollection["Connected Menus"].ControlCollection[urn] != null;
        }

        private string GetParentControlURN(string urn)
        {
            // The parent is everything before the last slash, e.g. "a/b/c" gives "a/b"; a URN with
            // no slash makes Substring throw, which AddMenuItem's catch logs.
            return urn.Substring(0, urn.LastIndexOf("/"));
        }

        private void RemoveMenuItem(string urn)
        {
            // The command is revoked before the button is detached, so the URN has no handler once
            // the item is gone.
            _actApp.RevokeCommand(urn);
            Act.UI.Core.CommandBarControl cmdMenu = _actApp.Explorer.CommandBarCollection
                ["Connected Menus"].ControlCollection[urn];
            _actApp.Explorer.CommandBarCollection
                    ["Connected Menus"].ControlCollection[GetParentControlURN(urn)].RemoveSubItem(cmdMenu);
        }
        #endregion Common Methods

        public void OnUnLoad()
        {
        }
        #endregion

        private void MainMethod(string strDummy)
        {
            OpportunityList currentOpportunities = _actApp.ApplicationState.CurrentOpportunities;
            // A null or empty lookup stops here, before any confirmation prompt.
            if (currentOpportunities == null || currentOpportunities.Count <= 0)
            {

                MessageBox.Show("Please do a lookup of one or more Opportunities before running this command.", Resource.AddonTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (MessageBox.Show(currentOpportunities.Count + " Opportunities' Region field will be modified and existing values will be overwritten. Continue?", Resource.AddonTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                int iErrors = 0;
                foreach (Opportunity CurrentOpp in currentOpportunities)
                {
                    // Each opportunity has its own try block, so one failing record is logged and
                    // counted, and the loop continues with the next.
                    try
                    {
                        logger.Log("Processing OPP: " + CurrentOpp.ToString());
                        ContactList cList = CurrentOpp.GetContacts();
                        // Opportunities with no linked contacts are left unchanged and are not
                        // counted as errors.
                        if(cList!=null && cList.Count >0)
                        {
                            // Only the first contact in the list supplies Province; any further
                            // contacts are ignored.
                            Contact cContact = cList[0];
                            string sState = GetFDValue(cfdProvince, cContact);
                            // Region is overwritten even when it already has a value, and becomes
                            // an empty string when Province is null, because GetFDValue returns ""
                            // for null.
                            ofdRegion.SetValue(CurrentOpp,sState);
                            CurrentOpp.Update();
                        }
                    }
                    catch (Exception exp)
                    {
                        logger.Log(exp.ToString(), Norreren.Utilities.LogLevel.ERROR);
                        // For example, ten opportunities with two throwing give a closing message
                        // saying 2 could not be updated.
                        iErrors++;
                    }
                }
                MessageBox.Show("Finished processing Opportunities." + (iErrors > 0 ? " " + iErrors + " could not be updated; see the log file." : ""), Resource.AddonTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void Opportunities_AddOpportunity(string opportunityName, Guid opportunityID)
        {
            try
            {
                OpportunityManager mgr = _actApp.ActFramework.Opportunities;
                // The event gives only an ID, so the opportunity is fetched as a one-element list.
                OpportunityList ol = mgr.GetOpportunities(new Guid[] { opportunityID });
                if (ol != null && ol.Count > 0)
                {
                    Opportunity CurrentOpp = ol[0];
                    ContactList cList = CurrentOpp.GetContacts();
                    if (cList != null && cList.Count > 0)
                    {
                        Contact cContact = cList[0];
                        string sState = GetFDValue(cfdProvince, cContact);
                        string sRegion = GetFDValue(ofdRegion, CurrentOpp);
                        // Unlike MainMethod, this keeps an existing Region value and fills only an
                        // empty or missing one.
                        if (string.IsNullOrEmpty(sRegion))
                        {
                            ofdRegion.SetValue(CurrentOpp, sState);
                           CurrentOpp.Update();
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                logger.Log(exp.ToString(), Norreren.Utilities.LogLevel.ERROR);
            }
        }

        /// <summary>
        /// Reads a field through its descriptor and returns it as text, with a null value turned
        /// into "" so callers need no null checks. Both the contact and the opportunity descriptors
        /// are passed in here.
        /// </summary>
        private string GetFDValue(MutableEntityFieldDescriptor fd, Entity en)
        {
            object ob = fd.GetValue(en);
            return ob == null ? "" : ob.ToString();
        }

        private ContactFieldDescriptor GetCfd(string displayName)
        {
            ContactFieldDescriptor[] contactSchema = _actApp.ActFramework.Contacts.GetContactFieldDescriptors();

            foreach (ContactFieldDescriptor d in contactSchema)
            {
                // Both sides are lowercased, so "province" and "PROVINCE" both match a field named
                // Province; the first match in schema order wins.
                if (d.DisplayName.ToLower() == displayName.ToLower())
                    return d;
            }
            logger.Log("CFD Not Found: " + displayName);

            // AfterLogon stores this null as is, and later reads fail inside their catch blocks.
            return null;
        }

        private MutableEntityFieldDescriptor GetOfd(string displayName)
        {

            MutableEntityFieldDescriptor[] opportunitySchema = _actApp.ActFramework.Opportunities.GetMutableEntityFieldDescriptors();

            foreach (MutableEntityFieldDescriptor d in opportunitySchema)
            {
                if (d.DisplayName.ToLower() == displayName.ToLower())
                    return d;
            }
            logger.Log("CFD Not Found: " + displayName);

            return null;
        }

    }
}

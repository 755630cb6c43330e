/*
 * Copies the Province of the first contact linked to the current opportunity into that
 * opportunity's Region field when Region is blank, then saves and refreshes the view. On each
 * click it looks up both field descriptors by display name and reads values through a helper that
 * turns null into an empty string. A missing opportunity, no linked contacts or any thrown
 * exception is reported in a message box.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Act.Shared.ComponentModel;
using Act.UI;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Opportunities;
using Act.Framework.Entities;
using Act.Framework.MutableEntities;

namespace CustomControl
{
	[CustomControl(true)]
    public class RegionButton : Button
    {
        ContactFieldDescriptor cfdProvince;
        MutableEntityFieldDescriptor ofdRegion;

        private ActApplication actApp;
        public ActApplication _actApp
        {
            get { return actApp; }
            set { actApp = value; }
        }

        protected override void OnClick(EventArgs e)
        {
            
            try
            {
                // The instance is fetched on every click, before the descriptor lookups, because
                // GetCfd and GetOfd read fields through it.
                _actApp = ActApplication.Instance;
                cfdProvince = GetCfd("Province");
                ofdRegion = GetOfd("Region");

                 Opportunity opp = _actApp.ApplicationState.CurrentOpportunity;
                 if(opp != null)
                 {
                     ContactList contacts = opp.GetContacts();
                     if(contacts != null && contacts.Count > 0) 
                     {
                         // Only the first contact in the list is used, even when several are
                         // linked.
                         Contact aContact = contacts[0];
                         string province = GetFDValue(cfdProvince, aContact);
                         
                         string oppRegion = GetFDValue(ofdRegion, opp);
                         // An existing region is left untouched; only an empty or null region
                         // receives the province, which may itself be empty.
                         if (string.IsNullOrEmpty(oppRegion))
                         {
                             ofdRegion.SetValue(opp, province);
                             // Update saves the change, and RefreshView then redraws the current
                             // view so the new value shows.
                             opp.Update();
                             _actApp.RefreshView(_actApp.CurrentViewName);
                         }
                     }
                     else MessageBox.Show("Please link at least one Contact to the current Opportunity.", "Contact Region Loader", MessageBoxButtons.OK, MessageBoxIcon.Error);
                 }
                 else MessageBox.Show("Your current Opp could not be loaded.", "Contact Region Loader", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.Exception ex)
            {
                // ex.ToString() includes the exception type, message and stack trace.
                MessageBox.Show(ex.ToString(), "Contact Region Loader", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        string GetFDValue(MutableEntityFieldDescriptor fd, Entity en) {
            object value = fd.GetValue(en);
            // Null becomes an empty string so callers can test it with IsNullOrEmpty.
            return (value == null) ? "" : value.ToString();
        }
        ContactFieldDescriptor GetCfd(string displayName) {
            // Both names are lowercased, so "province" matches "Province"; the first match wins,
            // and null is returned if none match.
            foreach (ContactFieldDescriptor c in _actApp.ActFramework.Contacts.GetContactFieldDescriptors())
	            if (c.DisplayName.ToLower() == displayName.ToLower()) return c;
            return null;
        }
        MutableEntityFieldDescriptor GetOfd(string displayName) {
            foreach (MutableEntityFieldDescriptor c in _actApp.ActFramework.Opportunities.GetMutableEntityFieldDescriptors())
                if (c.DisplayName.ToLower() == displayName.ToLower()) return c;
            return null;
        }
	}
}

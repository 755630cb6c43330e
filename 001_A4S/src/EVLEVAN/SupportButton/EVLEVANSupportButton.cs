/*
 * Supplies a button, captioned Ticket once its control is created, that opens the ticket form
 * modally for the contact the application currently shows. It passes that contact's name, email
 * and company, and any exception is shown in a message box. TicketObject carries a created
 * ticket's number and ID out of the form's creation step.
 */
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.UI;
using A4S;
using System;
using System.Windows.Forms;

namespace EVLEVAN.SupportButton
{
    [Act.Shared.ComponentModel.CustomControl(true)]
    public class EVLEVANSupportButton : System.Windows.Forms.Button
    {
        Act.UI.ActApplication ActApp { get; set; }
        protected override void OnCreateControl()
        {
            ActApp = Act.UI.ActApplication.Instance;
            this.Text = "Ticket";
        }

        protected override void OnClick(EventArgs e)
        {
            try 
            {
                Contact currentContact = this.ActApp.ApplicationState.CurrentContact;
                // The using block disposes the form once the modal dialog closes, whether or not a
                // ticket was created.
                using (CreateTicketForm frm = new CreateTicketForm())
                {
                    frm.CurrentContact = currentContact;
                    frm.ContactName = currentContact.ToString();
                    frm.EMail = currentContact.ValidEmailAddress;
                    frm.Company = currentContact.Company;
                    frm._actApp = ActApp;
                    frm.ShowDialog();
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
    }

    class TicketObject
    {
        public string TicketNumber { get; set; }
        public Guid TicketId { get; set; }
    }
}

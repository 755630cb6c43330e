using Act.Shared.ComponentModel;
using System;
using System.Windows.Forms;
using Act.UI;
using VIPSetupButton;

namespace VIPSetupButton
{
    [CustomControl(true)]
    public class APFWWizard : Button
    {
        protected override void OnClick(EventArgs e)
        {
            // Each click opens a new wizard modally, handing it the running Act! application
            // instance, and disposes it once closed.
            using (Norreren.APFWWizard.APFWWizard wizard = new Norreren.APFWWizard.APFWWizard()
            {
                _actApp = ActApplication.Instance
            })
                wizard.ShowDialog();
        }
    }
}

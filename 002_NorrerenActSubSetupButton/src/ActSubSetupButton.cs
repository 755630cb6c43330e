/*
 * Button for Act forms that, when clicked, opens the setup wizard as a modal dialog bound to the
 * running Act application.
 */
using System;
using System.Windows.Forms;
using Norreren.ActSubSetupButton;
using Act.Shared.ComponentModel;
using Act.UI;

namespace Norreren.ActSubSetupButton
{
	[CustomControl(true)]
	public class ActSubSetupButton : Button
	{
		protected override void OnClick(EventArgs e)
		{
            using (ActSubSetupWizard wizCopy = new ActSubSetupWizard())
            {
                wizCopy._actApp = ActApplication.Instance;
                wizCopy.ShowDialog();
            }
  		}
	}
}

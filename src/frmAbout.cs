using System;
using System.Windows.Forms;

namespace AIAudioPlayer
{
	public partial class frmAbout : Form
	{
		public frmAbout(string appName, string version)
		{
			InitializeComponent();

			lblAppName.Text = appName;
			lblVersion.Text = "Version " + version;
		}
	}
}

using System;
using System.Windows.Forms;

namespace AIAudioPlayer
{
	public partial class frmAbout : Form
	{
		public frmAbout(string appName, string version)
		{
			// Laid out for Segoe UI 9, like frmDeReverb.
			Font = new Font("Segoe UI", 9F);
			InitializeComponent();

			lblAppName.Text = appName;
			lblVersion.Text = "Version " + version;
		}
	}
}

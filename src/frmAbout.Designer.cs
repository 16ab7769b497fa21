namespace AIAudioPlayer
{
	partial class frmAbout
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			lblAppName = new Label();
			lblVersion = new Label();
			btnOK = new Button();
			SuspendLayout();
			// 
			// lblAppName
			// 
			lblAppName.AutoSize = true;
			lblAppName.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
			lblAppName.Location = new Point(12, 15);
			lblAppName.Name = "lblAppName";
			lblAppName.Size = new Size(84, 17);
			lblAppName.TabIndex = 0;
			lblAppName.Text = "lblAppName";
			// 
			// lblVersion
			// 
			lblVersion.AutoSize = true;
			lblVersion.Location = new Point(12, 42);
			lblVersion.Name = "lblVersion";
			lblVersion.Size = new Size(48, 15);
			lblVersion.TabIndex = 1;
			lblVersion.Text = "Version";
			// 
			// btnOK
			// 
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(207, 76);
			btnOK.Name = "btnOK";
			btnOK.Size = new Size(75, 23);
			btnOK.TabIndex = 2;
			btnOK.Text = "OK";
			btnOK.UseVisualStyleBackColor = true;
			// 
			// frmAbout
			// 
			AcceptButton = btnOK;
			AutoScaleDimensions = new SizeF(7F, 15F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btnOK;
			ClientSize = new Size(294, 111);
			Controls.Add(btnOK);
			Controls.Add(lblVersion);
			Controls.Add(lblAppName);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "frmAbout";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "About";
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		private Label lblAppName;
		private Label lblVersion;
		private Button btnOK;
	}
}

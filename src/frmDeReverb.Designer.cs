namespace DeReverbAI
{
	partial class frmDeReverb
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
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDeReverb));
			tabControl1 = new TabControl();
			tabLoadFile = new TabPage();
			linkSite = new LinkLabel();
			label2 = new Label();
			lblLoadStatus = new Label();
			btnLoadFile = new Button();
			progressBar1 = new ProgressBar();
			tabListen = new TabPage();
			lblFilePath = new Label();
			groupBox1 = new GroupBox();
			label1 = new Label();
			trkAddNoise = new TrackBar();
			radioPlayOriginal = new RadioButton();
			radioPlayProcessed = new RadioButton();
			btnZoomOut = new Button();
			btnZoomIn = new Button();
			lblPlaybackPosition = new Label();
			btnPlay_stop = new Button();
			btnPlay_start = new Button();
			waveformControl1 = new Controls.WaveformControl();
			tabSave = new TabPage();
			btnSave = new Button();
			openFileDialog1 = new OpenFileDialog();
			tmrLoad = new System.Windows.Forms.Timer(components);
			tmrPlayback = new System.Windows.Forms.Timer(components);
			saveFileDialog1 = new SaveFileDialog();
			tmrLoadModel = new System.Windows.Forms.Timer(components);
			tabControl1.SuspendLayout();
			tabLoadFile.SuspendLayout();
			tabListen.SuspendLayout();
			groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)trkAddNoise).BeginInit();
			tabSave.SuspendLayout();
			SuspendLayout();
			// 
			// tabControl1
			// 
			tabControl1.Controls.Add(tabLoadFile);
			tabControl1.Controls.Add(tabListen);
			tabControl1.Controls.Add(tabSave);
			tabControl1.Dock = DockStyle.Fill;
			tabControl1.Location = new Point(0, 0);
			tabControl1.Name = "tabControl1";
			tabControl1.SelectedIndex = 0;
			tabControl1.Size = new Size(800, 450);
			tabControl1.TabIndex = 0;
			tabControl1.Selecting += tabControl1_Selecting;
			// 
			// tabLoadFile
			// 
			tabLoadFile.Controls.Add(linkSite);
			tabLoadFile.Controls.Add(label2);
			tabLoadFile.Controls.Add(lblLoadStatus);
			tabLoadFile.Controls.Add(btnLoadFile);
			tabLoadFile.Controls.Add(progressBar1);
			tabLoadFile.Location = new Point(4, 24);
			tabLoadFile.Name = "tabLoadFile";
			tabLoadFile.Padding = new Padding(3);
			tabLoadFile.Size = new Size(792, 422);
			tabLoadFile.TabIndex = 0;
			tabLoadFile.Text = "Load file";
			tabLoadFile.UseVisualStyleBackColor = true;
			// 
			// linkSite
			// 
			linkSite.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			linkSite.AutoSize = true;
			linkSite.Location = new Point(735, 402);
			linkSite.Name = "linkSite";
			linkSite.Size = new Size(49, 15);
			linkSite.TabIndex = 4;
			linkSite.TabStop = true;
			linkSite.Text = "About...";
			linkSite.LinkClicked += linkSite_LinkClicked;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
			label2.Location = new Point(146, 81);
			label2.Name = "label2";
			label2.Size = new Size(397, 17);
			label2.TabIndex = 3;
			label2.Text = "Click the load audio file button  to select a file to be processed";
			// 
			// lblLoadStatus
			// 
			lblLoadStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			lblLoadStatus.AutoSize = true;
			lblLoadStatus.Location = new Point(38, 222);
			lblLoadStatus.Name = "lblLoadStatus";
			lblLoadStatus.Size = new Size(59, 15);
			lblLoadStatus.TabIndex = 2;
			lblLoadStatus.Text = "Loading...";
			lblLoadStatus.Visible = false;
			// 
			// btnLoadFile
			// 
			btnLoadFile.Location = new Point(34, 66);
			btnLoadFile.Name = "btnLoadFile";
			btnLoadFile.Size = new Size(96, 45);
			btnLoadFile.TabIndex = 1;
			btnLoadFile.Text = "Load audio file";
			btnLoadFile.UseVisualStyleBackColor = true;
			btnLoadFile.Click += btnLoadFile_Click;
			// 
			// progressBar1
			// 
			progressBar1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			progressBar1.Location = new Point(34, 251);
			progressBar1.Maximum = 1000;
			progressBar1.Name = "progressBar1";
			progressBar1.Size = new Size(725, 39);
			progressBar1.TabIndex = 0;
			progressBar1.Visible = false;
			// 
			// tabListen
			// 
			tabListen.Controls.Add(lblFilePath);
			tabListen.Controls.Add(groupBox1);
			tabListen.Controls.Add(radioPlayOriginal);
			tabListen.Controls.Add(radioPlayProcessed);
			tabListen.Controls.Add(btnZoomOut);
			tabListen.Controls.Add(btnZoomIn);
			tabListen.Controls.Add(lblPlaybackPosition);
			tabListen.Controls.Add(btnPlay_stop);
			tabListen.Controls.Add(btnPlay_start);
			tabListen.Controls.Add(waveformControl1);
			tabListen.Location = new Point(4, 24);
			tabListen.Name = "tabListen";
			tabListen.Padding = new Padding(3);
			tabListen.Size = new Size(792, 422);
			tabListen.TabIndex = 1;
			tabListen.Tag = "disabled";
			tabListen.Text = "Compare/Listen";
			tabListen.UseVisualStyleBackColor = true;
			// 
			// lblFilePath
			// 
			lblFilePath.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			lblFilePath.AutoSize = true;
			lblFilePath.Location = new Point(6, 402);
			lblFilePath.Name = "lblFilePath";
			lblFilePath.Size = new Size(55, 15);
			lblFilePath.TabIndex = 9;
			lblFilePath.Text = "Filepath: ";
			// 
			// groupBox1
			// 
			groupBox1.Controls.Add(label1);
			groupBox1.Controls.Add(trkAddNoise);
			groupBox1.Location = new Point(16, 113);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new Size(151, 103);
			groupBox1.TabIndex = 8;
			groupBox1.TabStop = false;
			groupBox1.Text = "Processed audio options";
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new Point(6, 70);
			label1.Name = "label1";
			label1.Size = new Size(110, 15);
			label1.TabIndex = 7;
			label1.Text = "Add removed noise";
			// 
			// trkAddNoise
			// 
			trkAddNoise.Location = new Point(6, 22);
			trkAddNoise.Name = "trkAddNoise";
			trkAddNoise.Size = new Size(132, 45);
			trkAddNoise.TabIndex = 6;
			trkAddNoise.Scroll += trkAddNoise_Scroll;
			// 
			// radioPlayOriginal
			// 
			radioPlayOriginal.AutoSize = true;
			radioPlayOriginal.Location = new Point(16, 56);
			radioPlayOriginal.Name = "radioPlayOriginal";
			radioPlayOriginal.Size = new Size(90, 19);
			radioPlayOriginal.TabIndex = 5;
			radioPlayOriginal.Text = "Play original";
			radioPlayOriginal.UseVisualStyleBackColor = true;
			radioPlayOriginal.CheckedChanged += radioPlayOriginal_CheckedChanged;
			// 
			// radioPlayProcessed
			// 
			radioPlayProcessed.AutoSize = true;
			radioPlayProcessed.Checked = true;
			radioPlayProcessed.Location = new Point(16, 81);
			radioPlayProcessed.Name = "radioPlayProcessed";
			radioPlayProcessed.Size = new Size(103, 19);
			radioPlayProcessed.TabIndex = 5;
			radioPlayProcessed.TabStop = true;
			radioPlayProcessed.Text = "Play processed";
			radioPlayProcessed.UseVisualStyleBackColor = true;
			radioPlayProcessed.CheckedChanged += radioPlayProcessed_CheckedChanged;
			// 
			// btnZoomOut
			// 
			btnZoomOut.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnZoomOut.Location = new Point(681, 323);
			btnZoomOut.Name = "btnZoomOut";
			btnZoomOut.Size = new Size(75, 23);
			btnZoomOut.TabIndex = 4;
			btnZoomOut.Text = "Zoom out";
			btnZoomOut.UseVisualStyleBackColor = true;
			btnZoomOut.Click += btnZoomOut_Click;
			// 
			// btnZoomIn
			// 
			btnZoomIn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnZoomIn.Location = new Point(600, 323);
			btnZoomIn.Name = "btnZoomIn";
			btnZoomIn.Size = new Size(75, 23);
			btnZoomIn.TabIndex = 4;
			btnZoomIn.Text = "Zoom in";
			btnZoomIn.UseVisualStyleBackColor = true;
			btnZoomIn.Click += btnZoomIn_Click;
			// 
			// lblPlaybackPosition
			// 
			lblPlaybackPosition.AutoSize = true;
			lblPlaybackPosition.Location = new Point(461, 28);
			lblPlaybackPosition.Name = "lblPlaybackPosition";
			lblPlaybackPosition.Size = new Size(53, 15);
			lblPlaybackPosition.TabIndex = 3;
			lblPlaybackPosition.Text = "Position:";
			// 
			// btnPlay_stop
			// 
			btnPlay_stop.Location = new Point(287, 20);
			btnPlay_stop.Name = "btnPlay_stop";
			btnPlay_stop.Size = new Size(61, 30);
			btnPlay_stop.TabIndex = 2;
			btnPlay_stop.Text = "Stop";
			btnPlay_stop.UseVisualStyleBackColor = true;
			btnPlay_stop.Click += btnPlay_stop_Click;
			// 
			// btnPlay_start
			// 
			btnPlay_start.Location = new Point(220, 20);
			btnPlay_start.Name = "btnPlay_start";
			btnPlay_start.Size = new Size(61, 30);
			btnPlay_start.TabIndex = 1;
			btnPlay_start.Text = "Play";
			btnPlay_start.UseVisualStyleBackColor = true;
			btnPlay_start.Click += btnPlay_start_Click;
			// 
			// waveformControl1
			// 
			waveformControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			waveformControl1.DisplayMode = DeReverbAI.Controls.DrawMode.Both;
			waveformControl1.DisplayRuler = true;
			waveformControl1.DisplayTitle = true;
			waveformControl1.DrawBorder = true;
			waveformControl1.FollowPlaybackCursor = true;
			waveformControl1.Location = new Point(222, 56);
			waveformControl1.Name = "waveformControl1";
			waveformControl1.PlaybackCursorPosition = -1L;
			waveformControl1.RulerIntervalPx = 100;
			waveformControl1.SamplesPerPixel = 256;
			waveformControl1.Size = new Size(534, 256);
			waveformControl1.Source = null;
			waveformControl1.StartSample = 0L;
			waveformControl1.TabIndex = 0;
			waveformControl1.Text = "waveformControl1";
			waveformControl1.WaveformTitles = new string[]
	{
    "Original",
    "Processed"
	};
			waveformControl1.PlaybackCursorMove += waveformControl1_PlaybackCursorMove;
			// 
			// tabSave
			// 
			tabSave.Controls.Add(btnSave);
			tabSave.Location = new Point(4, 24);
			tabSave.Name = "tabSave";
			tabSave.Padding = new Padding(3);
			tabSave.Size = new Size(792, 422);
			tabSave.TabIndex = 2;
			tabSave.Text = "Save...";
			tabSave.UseVisualStyleBackColor = true;
			// 
			// btnSave
			// 
			btnSave.Location = new Point(8, 17);
			btnSave.Name = "btnSave";
			btnSave.Size = new Size(134, 51);
			btnSave.TabIndex = 0;
			btnSave.Text = "Save processed file";
			btnSave.UseVisualStyleBackColor = true;
			btnSave.Click += btnSave_Click;
			// 
			// openFileDialog1
			// 
			openFileDialog1.FileName = "openFileDialog1";
			openFileDialog1.Title = "Load audio file";
			// 
			// tmrLoad
			// 
			tmrLoad.Tick += tmrLoad_Tick;
			// 
			// tmrPlayback
			// 
			tmrPlayback.Tick += tmrPlayback_Tick;
			// 
			// tmrLoadModel
			// 
			tmrLoadModel.Enabled = true;
			tmrLoadModel.Interval = 500;
			tmrLoadModel.Tick += tmrLoadModel_Tick;
			// 
			// frmDeReverb
			// 
			AutoScaleDimensions = new SizeF(7F, 15F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(800, 450);
			Controls.Add(tabControl1);
			Icon = (Icon)resources.GetObject("$this.Icon");
			Name = "frmDeReverb";
			Text = "frmDeReverb";
			tabControl1.ResumeLayout(false);
			tabLoadFile.ResumeLayout(false);
			tabLoadFile.PerformLayout();
			tabListen.ResumeLayout(false);
			tabListen.PerformLayout();
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)trkAddNoise).EndInit();
			tabSave.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion

		private TabControl tabControl1;
		private TabPage tabLoadFile;
		private TabPage tabListen;
		private Button btnLoadFile;
		private ProgressBar progressBar1;
		private OpenFileDialog openFileDialog1;
		private Label lblLoadStatus;
		private System.Windows.Forms.Timer tmrLoad;
		private Controls.WaveformControl waveformControl1;
		private Button btnPlay_stop;
		private Button btnPlay_start;
		private Label lblPlaybackPosition;
		private System.Windows.Forms.Timer tmrPlayback;
		private Button btnZoomOut;
		private Button btnZoomIn;
		private Label label1;
		private TrackBar trkAddNoise;
		private RadioButton radioPlayProcessed;
		private RadioButton radioPlayOriginal;
		private GroupBox groupBox1;
		private Label lblFilePath;
		private TabPage tabSave;
		private Button btnSave;
		private SaveFileDialog saveFileDialog1;
		private Label label2;
		private System.Windows.Forms.Timer tmrLoadModel;
		private LinkLabel linkSite;
	}
}

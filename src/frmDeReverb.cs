/*
 * Drives the de-reverb workflow on one form. A one-shot timer loads the model shortly after
 * startup, and the load button then creates a Session for the chosen file and starts loading it
 * asynchronously. A polling timer copies the session's status and progress to the load tab until
 * the state passes Processing. On Ready, the listen tab is unlocked through its Tag and the
 * waveform and player controls are bound to the session, while a second timer moves the playback
 * cursor and position label. Saving requires the Ready state too.
 */
using NAudio.Wave;
using System;
using System.Windows.Forms;

namespace DeReverbAI
{
	public partial class frmDeReverb : Form
	{
		public readonly string AppName = "Contoso Labs DeReverb AI";
		public readonly string Version = "0.1";
		/// <summary>
		/// Display zoom in milliseconds per pixel; converted to samples per pixel for the loaded
		/// file's sample rate when applied to the waveform.
		/// </summary>
		public double MsPerPixel = 50;

		/// <summary>
		/// The current session; replaced on each file load and read by the playback, zoom, noise
		/// and save handlers.
		/// </summary>
		public Session? session = null; 

		/// <summary>
		/// Zoom bounds: starting from 50 ms, zoom in goes 25 then 12.5 and stops; zoom out goes
		/// 100, 200, 400 and stops.
		/// </summary>
		private double _MsPerPixel_min = 12.5;
		private double _MsPerPixel_max = 400;

		/// <summary>
		/// Set only when Init succeeds in tmrLoadModel_Tick; while null, file loading is refused.
		/// </summary>
		private AIAudioPlayer.ML.OpenVINOModelWrapper? _model = null;


		public frmDeReverb()
		{
			// The designer laid the form out for Segoe UI 9, the default font of .NET 6 and later.
			Font = new Font("Segoe UI", 9F);
			InitializeComponent();


			openFileDialog1.Filter = "Audio files (*.wav;*.mp3;*.aiff;*.aif;*.wma;*.aac;*.flac;*.ogg;*.m4a)|*.wav;*.mp3;*.aiff;*.aif;*.wma;*.aac;*.flac;*.ogg;*.m4a|All files (*.*)|*.*";
			openFileDialog1.FileName = "";
			saveFileDialog1.Filter = "Wave file (*.wav)|*.wav|MP3 file (*.mp3)|*.mp3|AAC/MP4 file (*.m4a)|*.m4a";

			this.Text = AppName;
		}

		private void btnLoadFile_Click(object sender, EventArgs e)
		{
			//check if model is loaded
			if (_model == null) return;

			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				// The old session is disposed and the playback timer stopped before the
				// replacement is created, so the timer stops reading the old player.
				if (session != null) session.Dispose();
				SessionClose();
				session = new Session();
				session.model = _model;
				// Polling starts together with the asynchronous load, and the listen tab stays
				// locked until tmrLoad_Tick sees Ready.
				tmrLoad.Enabled = true;
				tabListen.Tag = "disabled";
				session.LoadFileAsync(openFileDialog1.FileName);
				progressBar1.Visible = true;
				lblLoadStatus.Visible = true;				
			}
		}

		private void tmrLoad_Tick(object sender, EventArgs e)
		{
			if(session!=null)
			{
				lblLoadStatus.Text = session.Status;
				Session.SessionState state = session.GetSessionState();
				if (state == Session.SessionState.Processing)
				{
					int currentSamples = 0, totalSamples = 0;
					if(session.GetProcessedSamples(ref currentSamples, ref totalSamples))
					{
						// GetProcessedSamples may report a total of zero before processing starts;
						// that counts as no progress, since 0 / 0 gives NaN, which the clamp passes.
						float progress = totalSamples > 0 ? (float)currentSamples / totalSamples : 0f;
						progress = Math.Clamp(progress, 0.0f, 1.0f);
						// With Maximum 1000, 30000 of 120000 samples gives 0.25, so the bar shows
						// 250.
						progressBar1.Value = (int)(progressBar1.Maximum * progress);
					}
				}
				else if(state > Session.SessionState.Processing)
				{
					// Any state ordered after Processing ends polling; only Ready unlocks the
					// listen tab, other final states leave it locked.
					tmrLoad.Enabled = false;
					if(state == Session.SessionState.Ready)
					{
						tabListen.Tag = "enabled";
						SessionUpdate();
					}
					else
					{
						tabListen.Tag = "disabled";
					}
					progressBar1.Visible = false;
					lblLoadStatus.Visible = false;
				}
			}
		}

		private void SessionUpdate()
		{
			if(session != null)
			{
				waveformControl1.SamplesPerPixel = _get_samplesPerPixel_for_session();
				waveformControl1.Source = session;
				waveformControl1.PlaybackCursorPosition = 0;
				waveformControl1.Invalidate();
				radioPlayProcessed.Checked = true;
				tabControl1.SelectedTab = tabListen;
				tmrPlayback.Enabled = true;
				trkAddNoise.Value = 0;
				lblFilePath.Text = "File: " + session.FilePath;
			}
		}

		private int _get_samplesPerPixel_for_session()
		{
			// At 50 ms per pixel and 44100 Hz this gives 0.05 * 44100 = 2205 samples per pixel,
			// truncated by the cast; it needs a non-null session.
			return (int)(MsPerPixel /1000.0 * (session!.SampleRate));
		}

		private void SessionClose()
		{
			tmrPlayback.Enabled = false;
		}

		private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
		{
			// The Tag is compared case-insensitively; a tab with no Tag can always be selected.
			if (e.TabPage.Tag != null && (e.TabPage.Tag as string).ToLower() == "disabled")
			{
				MessageBox.Show("You need to load a file.\nPlease click on the load audio file button.");
				e.Cancel = true;
			}
		}

		private void tmrPlayback_Tick(object sender, EventArgs e)
		{
			if(session != null && session.Player != null)
			{
				if(session.Player.isPlaying())
				{
					int pos_samples = session.Player.GetPositionSamples();
					waveformControl1.PlaybackCursorPosition = pos_samples;
				}
				// The cursor counts interleaved samples, so dividing by channels then rate gives
				// seconds: 176400 in stereo at 44100 Hz is 2 s.
				float currSeconds = waveformControl1.PlaybackCursorPosition / session.Channels;
				currSeconds /= session.SampleRate;
				lblPlaybackPosition.Text = "Position: " + FormatTime(currSeconds);
			}
		}

		public static string FormatTime(float totalSeconds)
		{
			if (totalSeconds < 0)
				return "00:00:00.0";

			int hours = (int)(totalSeconds / 3600);
			int minutes = (int)((totalSeconds % 3600) / 60);
			int seconds = (int)(totalSeconds % 60);
			// 75.37 s gives hours 0, minutes 1, seconds 15, tenths 3, shown as 00:01:15.3.
			int deciSeconds = (int)((totalSeconds - (int)totalSeconds) * 10) % 10;

			return $"{hours:00}:{minutes:00}:{seconds:00}.{deciSeconds}";
		}

		private void btnPlay_start_Click(object sender, EventArgs e)
		{
			session?.Player?.Start();
		}

		private void btnPlay_stop_Click(object sender, EventArgs e)
		{
			session?.Player?.Stop();
		}

		private void waveformControl1_PlaybackCursorMove(float newPositionSecs, ref bool cancel)
		{
			// The waveform control reports the new cursor position in seconds, which is passed
			// straight to the player.
			session?.Player?.Seek(newPositionSecs, false);
		}

		private void btnZoomIn_Click(object sender, EventArgs e)
		{
			// The session's sample rate turns the clamped milliseconds into samples per pixel
			// again.
			MsPerPixel = Math.Clamp((MsPerPixel / 2), _MsPerPixel_min, _MsPerPixel_max);
			waveformControl1.SamplesPerPixel = _get_samplesPerPixel_for_session();
		}

		private void btnZoomOut_Click(object sender, EventArgs e)
		{
			MsPerPixel = Math.Clamp((MsPerPixel *2), _MsPerPixel_min, _MsPerPixel_max);
			waveformControl1.SamplesPerPixel = _get_samplesPerPixel_for_session();
		}

		private void radioPlayOriginal_CheckedChanged(object sender, EventArgs e)
		{
			if(session != null && session.Player != null)
				session.Player.PlayProcessed = false;
		}

		private void radioPlayProcessed_CheckedChanged(object sender, EventArgs e)
		{
			if (session != null && session.Player != null)
				session.Player.PlayProcessed = true;
		}

		private void trkAddNoise_Scroll(object sender, EventArgs e)
		{			
			// With the TrackBar default maximum of 10, a value of 4 gives 0.4: noise is added back
			// at factor 0.2, and 0 turns it off.
			float factor = (float)trkAddNoise.Value / trkAddNoise.Maximum;
			session!.Player!.AddRemovedNoise = factor>0;
			session.Player.RemovedNoiseFactor = factor/2;
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			if (session != null && session.GetSessionState()== Session.SessionState.Ready && saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				// Save returns false on failure, and LastError then holds the message shown.
				if (session.Save(saveFileDialog1.FileName, 160000))
					MessageBox.Show("File saved correctly to: \n" + saveFileDialog1.FileName, "Save", MessageBoxButtons.OK, MessageBoxIcon.Information);
				else
					MessageBox.Show(session.LastError, "Save", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void tmrLoadModel_Tick(object sender, EventArgs e)
		{
			if (_model == null)
			{
				lblLoadStatus.Text = "Loading model...";
				lblLoadStatus.Visible = true;
				// DoEvents lets the status label paint before model construction and Init block
				// the UI thread.
				Application.DoEvents();
				_model = new AIAudioPlayer.ML.OpenVINOModelWrapper();
				_model.SetModelSettings("", 1, 1, 49152, 44100, true, "", 0, 0);
				if (_model.Init(""))
				{
					_model.Fit(null);
					lblLoadStatus.Text = "Model loaded correctly...";
				}
				else
					_model = null;
			}
			// The timer is disabled after its first tick whether or not Init succeeded, so a
			// failure leaves _model null and the load button does nothing.
			tmrLoadModel.Enabled = false;
		}

		private void linkSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			new AIAudioPlayer.frmAbout(AppName, Version).ShowDialog();
		}
	}
}

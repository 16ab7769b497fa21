/*
 * Drives frmDeReverb and frmAbout without a user: reflection reads private fields and calls
 * private event handlers directly, passing the form as sender and EventArgs.Empty. The tests cover
 * model loading, locking of the listen tab, zoom limits and the about box's text.
 */
using AIAudioPlayer;
using DeReverbAI.Controls;
using System.Reflection;
using Xunit;

namespace DeReverbAI.Tests
{
    public class FormTests
    {
        private static T Field<T>(Form form, string name)
        {
            // The field name must match exactly; a missing field makes the null-forgiving
            // dereference throw, which fails the test.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(form)!;
        }

        private static void Handle(Form form, string handler)
        {
            // Handlers run synchronously on the test thread, so a timer's Tick handler runs once
            // at once, with no wait for its interval.
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, new object[] { form, EventArgs.Empty });
        }

        [Fact]
        public void The_window_loads_its_resources_and_the_model()
        {
            using var form = new frmDeReverb();
            Handle(form, "tmrLoadModel_Tick");
            Assert.Equal("Model loaded correctly...", Field<Label>(form, "lblLoadStatus").Text);
        }

        [Fact]
        public void The_listen_tab_stays_locked_until_a_file_is_ready()
        {
            using var form = new frmDeReverb();
            form.Show();
            var tabs = Field<TabControl>(form, "tabControl1");
            var tabListen = Field<TabPage>(form, "tabListen");
            bool messageShown = false;
            // This timer closes every open form other than the main one every 100 ms and records
            // that one appeared, so a window raised by the refused tab switch cannot block the
            // test.
            using var closer = new System.Windows.Forms.Timer { Interval = 100, Enabled = true };
            closer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                {
                    messageShown = true;
                    open.Close();
                }
            };
            tabs.SelectedTab = tabListen;
            // The switch is refused and the tab control keeps its previous page.
            Assert.NotSame(tabListen, tabs.SelectedTab);
            Assert.True(messageShown);

            form.session = TestAudio.Load(TestAudio.Wav(44100, 1, (f, c) => 0.1f));
            // After a loaded session is set and the load timer ticks, the listen tab is selected
            // and the waveform shows that session.
            Handle(form, "tmrLoad_Tick");
            Assert.Same(tabListen, tabs.SelectedTab);
            Assert.Same(form.session, Field<WaveformControl>(form, "waveformControl1").Source);
        }

        [Fact]
        public void Zoom_halves_and_doubles_the_milliseconds_per_pixel_within_limits()
        {
            using var form = new frmDeReverb();
            form.session = TestAudio.Load(TestAudio.Wav(1000, 1, (f, c) => 0.1f));
            var waveform = Field<WaveformControl>(form, "waveformControl1");
            Handle(form, "btnZoomIn_Click");
            // The view keeps milliseconds per pixel and converts them at 44100 Hz: 25 ms is 1102.5
            // samples, giving 1102; halving stops at 12.5 ms (551) and doubling stops at 400 ms
            // (17640). Doubling 551 samples five times would give 17632 instead.
            Assert.Equal(1102, waveform.SamplesPerPixel);
            for (int i = 0; i < 4; i++)
                Handle(form, "btnZoomIn_Click");
            Assert.Equal(551, waveform.SamplesPerPixel);
            for (int i = 0; i < 8; i++)
                Handle(form, "btnZoomOut_Click");
            Assert.Equal(17640, waveform.SamplesPerPixel);
        }

        [Fact]
        public void About_names_the_program_and_its_version()
        {
            using var about = new frmAbout("Contoso Labs DeReverb AI", "0.1");
            var texts = about.Controls.Cast<Control>().Select(c => c.Text).ToList();
            Assert.Contains("Contoso Labs DeReverb AI", texts);
            Assert.Contains("Version 0.1", texts);
            // One OK button is both the Accept and the Cancel button, so Enter and Esc both close
            // the dialog.
            Assert.Same(about.AcceptButton, about.CancelButton);
        }
    }
}

/*
 * Saves loaded sessions as WAV files and reads them back. The file must be 16-bit and hold the
 * processed track, or the original once the player is switched to it, while playback keeps
 * running. Unknown extensions and sessions that are not Ready are refused with a LastError
 * message.
 */
using NAudio.Wave;
using Xunit;

namespace DeReverbAI.Tests
{
    public class SaveTests
    {
        private static float[] Saved(Session session)
        {
            // Each save goes to a new temp file, so two saves in one test do not collide.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");
            // LastError is passed as the assertion message, so a failed save shows its reason.
            Assert.True(session.Save(path), session.LastError);
            using var reader = new WaveFileReader(path);
            Assert.Equal(16, reader.WaveFormat.BitsPerSample);
            float[] samples = new float[session.OriginalPcm!.Length];
            // The read must return as many samples as the original track holds, in the same
            // interleaved layout.
            Assert.Equal(samples.Length, reader.ToSampleProvider().Read(samples, 0, samples.Length));
            return samples;
        }

        [Fact]
        public void Save_writes_what_the_player_would_play_as_16_bit_wav()
        {
            // Thirty seconds, so that playback runs on while the file is written.
            string path = TestAudio.Wav(30 * 44100, 2, (f, c) => 0.5f * (float)Math.Sin(f * 0.01 + c));
            using var session = TestAudio.Load(path);
            session.Player!.Start();
            // 16-bit rounding is under 2/32768; the model's added noise is up to 1e-4.
            Assert.InRange(TestAudio.MaxDifference(session.ProcessedPcm!, Saved(session)), 0f, 6.2e-5f);
            session.Player.PlayOriginal = true;
            Assert.InRange(TestAudio.MaxDifference(session.OriginalPcm!, Saved(session)), 0f, 6.2e-5f);
            // Saving must leave playback running.
            Assert.True(session.Player.isPlaying());
        }

        [Fact]
        public void Save_refuses_an_unknown_format_and_a_session_that_is_not_ready()
        {
            using var session = TestAudio.Load(TestAudio.Wav(1000, 1, (f, c) => 0.1f));
            // The output format follows the extension, so .xyz is refused.
            Assert.False(session.Save(Path.Combine(Path.GetTempPath(), "out.xyz")));
            Assert.Equal("Unsupported output format '.xyz'", session.LastError);

            using var empty = new Session();
            Assert.False(empty.Save(Path.Combine(Path.GetTempPath(), "out.wav")));
            // A new session with no file loaded is not Ready, so Save refuses it.
            Assert.Equal("Session is not Ready.", empty.LastError);
        }
    }
}

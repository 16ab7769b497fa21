/*
 * Loads generated WAV files through the shipped model and checks that each session ends Ready with
 * output matching its input. The cases cover a file whose end falls inside a block and a file that
 * fits in one block. A second test checks that loading resamples to 44100 Hz and refuses a missing
 * file or a second load.
 */
using Xunit;

namespace DeReverbAI.Tests
{
    public class ProcessingTests
    {
        [Theory]
        [InlineData(125000, 1)] // the last input block starts less than a hop before the end
        [InlineData(100000, 2)]
        [InlineData(30000, 1)]  // one block, both first and last
        public void Processed_track_keeps_the_level_of_the_pass_through_model(int frames, int channels)
        {
            // Channel 0 is a constant 0.25 and channel 1 is a sine, so a level error shows on both
            // a flat and a moving signal.
            string path = TestAudio.Wav(frames, channels, (f, c) => (c == 0 ? 0.25f : 0.5f * (float)Math.Sin(f * 0.01)));
            using var session = TestAudio.Load(path);
            Assert.Equal(Session.SessionState.Ready, session.GetSessionState());
            Assert.Equal(frames * channels, session.OriginalPcm!.Length);
            // Because the model returns its input, the processed track must stay within 0.001 of
            // the original everywhere, block joins included.
            Assert.InRange(TestAudio.MaxDifference(session.OriginalPcm, session.ProcessedPcm!), 0f, 1e-3f);
        }

        [Fact]
        public void Load_resamples_to_the_model_rate_and_fails_on_a_missing_file_or_a_second_load()
        {
            string path = TestAudio.Wav(48000, 1, (f, c) => 0.1f, sampleRate: 48000);
            using var session = TestAudio.Load(path);
            Assert.Equal(44100, session.SampleRate);
            // One second at 48 kHz becomes about 44100 frames at 44.1 kHz; the range allows some
            // frames either way.
            Assert.InRange(session.OriginalPcm!.Length, 44000, 44200);

            Assert.False(session.LoadFile(path));
            Assert.Equal("Error: Session already initialized.", session.Status);

            // A missing file leaves the session in the Error state rather than throwing.
            using var missing = new Session { model = TestAudio.Model() };
            Assert.False(missing.LoadFile(path + ".missing"));
            Assert.Equal(Session.SessionState.Error, missing.GetSessionState());
        }
    }
}

/*
 * Tests Player over one five-second test buffer shared by all tests: start and stop, seeks clamped
 * to the buffer, and what the wave provider delivers for the original, processed and removed-noise
 * settings.
 */
using NAudio.Wave;
using Xunit;

namespace DeReverbAI.Tests
{
    public class PlayerTests
    {
        private static readonly TestPcmProvider Pcm = new TestPcmProvider(44100, 5 * 44100, 2, 440f);

        [Fact]
        public void Start_plays_on_and_Stop_halts_the_position()
        {
            using var player = new Player(Pcm);
            player.Start();
            Assert.True(player.isPlaying());
            Thread.Sleep(500);
            player.Stop();
            Assert.False(player.isPlaying());
            int stoppedAt = player.GetPositionSamples();
            // Positions count interleaved samples, two per frame here, so the bounds 8820 and
            // 176400 are 0.1 s and 2 s around the 0.5 s sleep.
            Assert.InRange(stoppedAt, 44100 / 10 * 2, 44100 * 2 * 2);
            Thread.Sleep(300);
            // Once stopped, the position must not move.
            Assert.Equal(stoppedAt, player.GetPositionSamples());
        }

        [Fact]
        public void Start_in_the_last_second_rewinds_and_Seek_stays_in_the_buffer()
        {
            using var player = new Player(Pcm);
            // Seek clamps to the range 0 to 5 s and returns where it settled.
            Assert.Equal(0f, player.Seek(-1f));
            Assert.Equal(5f, player.Seek(60f));
            // A relative seek of -4.5 s from 5 s lands at 0.5 s.
            player.Seek(-4.5f, isRelative: true);
            Assert.Equal(0.5f, player.GetPositionSecs(), 3);
            player.Seek(4.5f);
            // Starting at 4.5 s, inside the last second, rewinds, so the position afterwards is
            // under 1 s.
            player.Start();
            player.Stop();
            Assert.InRange(player.GetPositionSecs(), 0f, 1f);
        }

        [Fact]
        public void WaveProvider_reads_the_chosen_track_and_the_removed_noise_mix()
        {
            using var player = new Player(Pcm);
            float[] Read()
            {
                player.Seek(0f);
                float[] buffer = new float[1000];
                // The provider reads from the current position, which is why each read seeks to 0
                // first; all 1000 floats must come back.
                Assert.Equal(1000, player.WaveProvider.ToSampleProvider().Read(buffer, 0, 1000));
                return buffer;
            }
            float[] processed = Pcm.ProcessedPcm.Take(1000).ToArray();
            float[] original = Pcm.OriginalPcm.Take(1000).ToArray();

            Assert.Equal(processed, Read());
            player.PlayOriginal = true;
            Assert.Equal(original, Read());
            player.PlayProcessed = true;
            player.AddRemovedNoise = true;
            player.RemovedNoiseFactor = 0.25f;
            // Each mixed sample is processed plus factor times (original minus processed): with
            // processed 0.2, original 0.6 and factor 0.25 it is 0.3. Setting PlayProcessed
            // switches playback back from the original.
            float[] mixed = processed.Select((p, i) => p + 0.25f * (original[i] - p)).ToArray();
            Assert.InRange(TestAudio.MaxDifference(mixed, Read()), 0f, 1e-6f);
        }
    }
}

/*
 * Builds a synthetic pair of buffers for testing playback. The original holds a tone at freq plus
 * its second harmonic, and the processed copy holds only the fundamental, with the same value
 * written to every channel of a frame. totalSamples counts frames, so each buffer has totalSamples
 * × channels entries.
 */
using System;

namespace DeReverbAI
{
    public class TestPcmProvider : IPcmProvider
    {
        public float[] OriginalPcm { get; }
        public float[] ProcessedPcm { get; }

        public int SampleRate { get; }
        public int Channels { get; }

        public TestPcmProvider(int sampleRate, long totalSamples, int channels, float freq)
        {
            if (sampleRate <= 0) throw new ArgumentOutOfRangeException(nameof(sampleRate));
            if (totalSamples <= 0) throw new ArgumentOutOfRangeException(nameof(totalSamples));
            if (channels <= 0) throw new ArgumentOutOfRangeException(nameof(channels));
            if (freq <= 0) throw new ArgumentOutOfRangeException(nameof(freq));

            SampleRate = sampleRate;
            Channels = channels;

            // For example, 44100 frames in stereo give 88200 entries per buffer.
            long totalInterleavedSamples = totalSamples * channels;
            OriginalPcm = new float[totalInterleavedSamples];
            ProcessedPcm = new float[totalInterleavedSamples];

            double twoPi = 2.0 * Math.PI;

            for (long i = 0; i < totalSamples; i++)
            {
                double t = (double)i / sampleRate;

                // Original: harmonic tone
                float fundamental = (float)Math.Sin(twoPi * freq * t);
                float secondHarmonic = (float)Math.Sin(twoPi * (freq * 2.0) * t);
                // Original minus processed leaves just the second harmonic, so the player's blend
                // adds back factor times that harmonic.
                float harmonicTone = fundamental + secondHarmonic;

                // Processed: fundamental only
                float cleanTone = fundamental;

                // Fill all channels
                for (int ch = 0; ch < channels; ch++)
                {
                    long index = i * channels + ch;
                    OriginalPcm[index] = harmonicTone;
                    ProcessedPcm[index] = cleanTone;
                }
            }
        }

        /// <summary>
        /// Nothing to release; both buffers are managed arrays.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

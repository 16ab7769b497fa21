using System;

namespace DeReverbAI
{
    /// <summary>
    /// Supplies both signals for drawing; Channels must be at least 1, since it is used as a
    /// divisor.
    /// </summary>
    public interface IPcmProvider : IDisposable
    {
        /// <summary>Original PCM samples (interleaved, range −1…1).</summary>
        float[] OriginalPcm { get; }

        /// <summary>Processed PCM samples (same layout).</summary>
        float[] ProcessedPcm { get; }

        /// <summary>Samples per second (e.g. 44 100).</summary>
        int SampleRate { get; }

        /// <summary>Number of interleaved channels (e.g. 2 for stereo).</summary>
        int Channels { get; }
    }
}

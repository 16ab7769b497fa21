using System;

namespace DeReverbAI
{
    /// <summary>
    /// An AI model that processes fixed-size chunks of audio.
    /// </summary>
    public interface IModelWrapper : IDisposable
    {
        int SampleRate { get; }

        int Channels { get; }

        /// <summary>
        /// Chunk lengths in interleaved floats for Process.
        /// </summary>
        int InputSize { get; }

        int OutputSize { get; }

        /// <summary>
        /// Process a chunk of audio.
        /// </summary>
        /// <param name="input">Interleaved float audio input.</param>
        /// <param name="output">Interleaved float audio output.</param>
        /// <returns>True if processing was successful, false otherwise.</returns>
        bool Process(float[] input, ref float[] output);
    }

}

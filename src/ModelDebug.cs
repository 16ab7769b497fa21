/*
 * Implements the model interface without running any network, as a mono pass-through at 44100 Hz
 * with fixed 48000-sample blocks. Process checks the block length and can sleep first. It then
 * writes the input into result, either scaled by a gain that changes on each call or copied
 * unchanged.
 */
using System;

namespace DeReverbAI
{
    public class ModelDebug: IDisposable, IModelWrapper
    {
        private bool disposedValue;

        public int SampleRate { get; } = 44100;
        public int Channels { get; } = 1;
        public int InputSize { get; } = 48000;
        public int OutputSize { get; } = 48000;

        /// <summary>
        /// Zero skips the sleep; any positive value delays every Process call by that many
        /// milliseconds.
        /// </summary>
        private int debug_blockThread_ms = 0;

        private bool debug_use_gainfactor = true;
        private int debug_mul_counter = 0;
        /// <summary>
        /// Per-call gains cycled by the counter above; the mask keeps it in 0..3, matching these
        /// four entries.
        /// </summary>
        float[] debugMul = new float[] { 1.0f, 0.25f, 0.25f, 1.0f };

        public bool Process(float[] samples, ref float[] result)
        {
            // The length must be exactly InputSize × Channels, 48000 here; shorter blocks are not
            // padded and throw.
            if( samples.Length != InputSize * Channels )
            { 
                throw new Exception("Incorrect input size"); 
            }
            // simulate long processing times
            if (debug_blockThread_ms > 0)
            {
                System.Threading.Thread.Sleep(debug_blockThread_ms);
            }

            if( debug_use_gainfactor )
            {
                for (int i = 0; i < samples.Length; i++)
                {
                    // result is written in place, so the caller must pass an array of at least
                    // samples.Length entries.
                    result[i] = samples[i] * debugMul[debug_mul_counter];
                }
                // Successive calls therefore scale by 1, 0.25, 0.25, 1 and then repeat.
                debug_mul_counter = (debug_mul_counter + 1) & 0x3;
                return true;
            }

            Array.Copy(samples, result, samples.Length);
            return true;
        }

        /// <summary>
        /// There is nothing to release; this only records that disposal happened.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
      }
}

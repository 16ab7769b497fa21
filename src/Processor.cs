using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using System.Diagnostics;
namespace DeReverbAI
{
    /// <summary>
    /// Loads a file into interleaved float PCM at the model's rate and fills a same-size processed
    /// buffer block by block per channel.
    /// </summary>
    public class Processor : IPcmProvider
    {
        // Exposed buffers implementing IPcmProvider
        public float[] OriginalPcm { get; private set; }
        public float[] ProcessedPcm { get; private set; }

        public int SampleRate { get; private set; }
        public int Channels { get; private set; }

        private readonly IModelWrapper _model;

        private string _lastError;
        public string LastError
        {
            get => _lastError;
        }

        private int _totalSamples = 0;
        /// <summary>
        /// Restarts with each ProcessFile call and counts the new frames each block reaches, over all
        /// channels, so it ends at the total.
        /// </summary>
        private int _processedSamples = 0;
        public int Status_GetTotalSamples()
        {
            return _totalSamples;
        }
        public int Status_GetProcessedSamples()
        {
            return _processedSamples;
        }

        private bool _isProcessing = false;

        /// <summary>
        /// Fraction of each model output dropped at both block edges; 0.05 of 48000 is 2400 samples
        /// per side.
        /// </summary>
        private float option_removeFactor = 0.05f;
        private float option_fadeLength = 0.1f;  // overlap between n and n+1 output block, in % of length after stripping

        public Processor(IModelWrapper model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));

            if (model.Channels != 1)
                throw new ArgumentException("Only mono models supported");
        }
        
        public bool LoadFile(string path)
        {
            try
            {
                using (var reader = new AudioFileReader(path))
                {
                    ISampleProvider provider = reader;

                    // Resample if necessary (AudioFileReader does not do automatic resampling)
                    if (reader.WaveFormat.SampleRate != _model.SampleRate)
                    {
                        // Only the rate is changed; the channel count is kept and each channel is
                        // later fed to the mono model separately.
                        provider = new WdlResamplingSampleProvider(reader, _model.SampleRate);
                    }
                    SampleRate = _model.SampleRate;
                    Channels = reader.WaveFormat.Channels;
                    
                    // Read all samples into buffer
                    List<float> buffer = new();
                    // Read chunk holds one second of interleaved samples across all channels.
                    float[] temp = new float[SampleRate * Channels];  // 1 sec
                    int read;

                    while ((read = provider.Read(temp, 0, temp.Length)) > 0)
                    {
                        for (int i = 0; i < read; i++)
                            buffer.Add(temp[i]);
                    }

                    OriginalPcm = buffer.ToArray();

                    // make sure the buffer to write to is the right size
                    ProcessedPcm = new float[OriginalPcm.Length];

                    return true;
                }
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                return false;
            }
        }

        public bool ProcessFile()
        {
            // debug settings for testing
            bool   debug_AddSmallNoise = true;

            _isProcessing = true;

            if (OriginalPcm == null)
            {
                _lastError = "No audio loaded. Call LoadFile first.";
                _isProcessing = false;
                return false;
            }

            // for progress reporting - in samples
            _totalSamples = OriginalPcm.Length;
            _processedSamples = 0;

            int inputSize = _model.InputSize;
            int outputSize = _model.OutputSize;
            if(inputSize != outputSize)
            {
                throw new Exception("Only models with same input/output size supported");
            }

            // E.g. output 48000: remove 2400, left 43200, fade 4320, hop 38880, so consecutive
            // blocks overlap by exactly one fade.
            int removeSize = (int)(outputSize * option_removeFactor);
            int leftOutputSize = outputSize - 2 * removeSize;
            int fadeSize = (int)(leftOutputSize * option_fadeLength);
            int hopSize = leftOutputSize - fadeSize;

            // The checks run after the sizes are computed and must stay before the block loop uses
            // them.
            if(removeSize * 2 >= outputSize)
            {
                _lastError = "removeFactor too large for model output size.";
                _isProcessing = false;
                return false;
            }
            if(fadeSize * 2 > leftOutputSize) 
            {
                _lastError = "fadeLength too large for remaining block size.";
                _isProcessing = false;
                return false;
            }
            if(hopSize <= 0)
            {
                _lastError = "fadeLength too large, hopSize is non-positive.";
                _isProcessing = false;
                return false;
            }

            try
            {
                // Interleaved layout: frame f of channel c is at f * Channels + c.
                int frames = OriginalPcm.Length / Channels;

                // Cleared because output is accumulated with +=, so a second run would otherwise
                // add onto the first.
                Array.Clear(ProcessedPcm, 0, ProcessedPcm.Length);

                float[] inputBlock = new float[inputSize];   //buffer for reading input to
                float[] outputBlock = new float[outputSize];   //buffer for reading output to
                // One noise pattern is generated and reused for every block and channel.
                float[] noiseBlock = new float[inputSize];
                Random rnd = new Random();

                float noise_amplitude = 0.0001f;  // Adjust as needed (e.g. 0.0001 ~ -80dB)

                if( debug_AddSmallNoise )
                {
                    // Generate low-amplitude white noise block
                    for (int i = 0; i < inputSize; i++)
                    {
                        noiseBlock[i] = ((float)rnd.NextDouble() * 2f - 1f) * noise_amplitude;
                    }
                }

                for (int channel = 0; channel < Channels; channel++)
                {
                    bool firstBlock = true;

                    for (int i = 0; i < frames; i += hopSize)
                    {
                        int framesLeft = frames - i;

                        // Set when this input reaches the end of the file; the final partial input
                        // is zero-padded.
                        bool lastInput = i + inputSize >= frames;

                        int framesToProcess = Math.Min(inputSize, framesLeft);

                        // clear input buffer
                        Array.Clear(inputBlock, 0, inputSize);

                        for (int j = 0; j < framesToProcess; j++)
                        {
                            inputBlock[j] = OriginalPcm[(i + j) * Channels + channel];
                        }

                        // Add small noise to input block
                        if (debug_AddSmallNoise)
                        {
                            for (int j = 0; j < inputSize; j++)
                            {
                                inputBlock[j] += noiseBlock[j];
                            }
                        }

                        _model.Process(inputBlock, ref outputBlock);

                        int outputStart, copyLength, outputIndex;
                        if (firstBlock)
                        {
                            // The first block keeps its leading edge because no earlier block
                            // overlaps it; its end fades out like every later block.
                            outputStart = 0;
                            copyLength = lastInput ? outputSize : removeSize + leftOutputSize;
                        }
                        else if (lastInput)
                        {
                            // last input block
                            // Apply fades only in fade region (excluding final removeFactor)
                            outputStart = removeSize;
                            // Ends the copy at the file end; samples past the frame count are
                            // dropped by the check below.
                            copyLength = framesLeft + removeSize;
                        }
                        else
                        {
                            // usual cases
                            // Apply fades only in fade region (excluding final removeFactor)
                            outputStart = removeSize;
                            copyLength = leftOutputSize;
                        }
                        outputIndex = i + outputStart;

                        // Apply fade-in and fade-out to the valid region
                        // No fade-in for the first block, no fade-out for the last block.
                        // Fade-in and fade-out are linear over the same length, so in the
                        // overlap of two blocks the gains sum to 1.
                        ApplyFades(outputBlock, outputStart, copyLength, fadeSize, !firstBlock, !lastInput);

                        // Overlap-add directly into ProcessedPcm with overwriting protection
                        for (int j = 0; j < copyLength; j++)
                        {
                           int idx = outputIndex + j;
                           if (idx < 0) continue;
                           if (idx >= frames) break;

                           int outIdx = idx * Channels + channel;
                           // Overlap-add: regions covered by two blocks are summed, which is why
                           // the buffer was cleared first.
                           ProcessedPcm[outIdx] += outputBlock[outputStart + j];
                        }
                        _processedSamples += lastInput ? framesLeft : hopSize;

                        firstBlock = false;
                        if (lastInput) break;
                    }
                }

                _isProcessing = false;

                return true;
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                _isProcessing = false;
                return false;
            }
        }

        // Helper method to apply fades
        private void ApplyFades(float[] buffer, int offset, int length, int fadeSamples, bool fadeIn = true, bool fadeOut = true)
        {
            // Fade-in
            for (int i = 0; fadeIn && i < fadeSamples && i < length; i++)
            {
                // Starts at 0, so the first sample of every faded block is silenced.
                float fadeFactor = (float)i / fadeSamples;
                buffer[offset + i] *= fadeFactor;
            }

            // Fade-out
            if (fadeOut)
            {
                for (int i = 0; i < fadeSamples && i < length; i++)
                {
                    float fadeFactor = (float)(fadeSamples - i) / fadeSamples;
                    int bufferIndex = offset + (length - fadeSamples) + i;
                    // Keeps the fade-out inside the region when length is shorter than
                    // fadeSamples.
                    if (bufferIndex < offset + length)
                    {
                        buffer[bufferIndex] *= fadeFactor;
                    }
                }
            }

        }
        public void Dispose()
        {}

    }
}

/*
 * Plays two equal-length interleaved PCM buffers from an IPcmProvider through a WaveOutEvent
 * device and can switch between the original and the processed buffer while playing. Property
 * setters copy each setting into a nested WaveProvider32 under _settingsLock. The device thread
 * pulls audio from that provider's Read, which snapshots the position and settings under a lock on
 * the provider and then advances the shared position. Seek and the position getters go through the
 * same provider, and the device is initialised lazily on the first Start.
 */
using NAudio.Wave;
using System;

namespace DeReverbAI;

/// <summary>
/// Simple audio player using WaveOutEvent for audio playback.
/// </summary>
public class Player : IDisposable
{
    /// <summary>
    /// Supplies both buffers, and the rate and channel count used to convert positions between
    /// samples and seconds.
    /// </summary>
    private readonly IPcmProvider _pcmProvider;

    private readonly WaveOutEvent _waveOut;
    private readonly SwitchableWaveProvider _waveProvider;
    private bool _isInitialized;
    public IWaveProvider WaveProvider => _waveProvider;

    private readonly object _settingsLock = new();

    public bool AutoRewindOnStart = true;

    private bool _playProcessed = true;
    public bool PlayProcessed
    {
        get => _playProcessed;
        // The setter updates the local field and the provider's copy together, and Read picks up
        // the change on its next call.
        set { lock(_settingsLock) { _playProcessed = value; _waveProvider.PlayProcessed = value; } }
    }

    /// <summary>
    /// This is only the inverse of PlayProcessed; setting it to true selects the original buffer.
    /// </summary>
    public bool PlayOriginal
    {
        get => !PlayProcessed;
        set => PlayProcessed = !value;
    }

    /// <summary>
    /// False here means the mix is skipped entirely and the processed buffer is played as
    /// is.
    /// </summary>
    private bool _addRemovedNoise = false;  // take the noise which was taken out and add it again
    public bool AddRemovedNoise
    {
        get => _addRemovedNoise;
        set { lock(_settingsLock) { _addRemovedNoise = value; _waveProvider.OptionAddRemovedNoise = value; } }
    }
    /// <summary>
    /// The player starts at 0 and overrides the provider's default of 1 in the constructor. At 0,
    /// Read copies the processed buffer unchanged even when AddRemovedNoise is on.
    /// </summary>
    private float _removedNoiseFactor = 0f;    // range: 0..1
    public float RemovedNoiseFactor
    {
        get => _removedNoiseFactor;
        set { lock(_settingsLock) { _removedNoiseFactor = value; _waveProvider.RemovedNoiseFactor = value; } }
    }

    /// <summary>Custom WaveProvider that allows runtime track switching</summary>
    private class SwitchableWaveProvider : WaveProvider32
    {
        private readonly float[] _original;
        private readonly float[] _processed;
        /// <summary>
        /// Index into the interleaved buffers, counted in samples across all channels and kept
        /// between 0 and the original buffer's length.
        /// </summary>
        private long _position;

        public bool PlayProcessed { get; set; }
        public bool OptionAddRemovedNoise { get; set; }
        public float RemovedNoiseFactor { get; set; } = 1f;

        public long Position => _position;

        public SwitchableWaveProvider(float[] originalBuffer, float[] processedBuffer, int sampleRate, int channels)
            : base(sampleRate, channels)
        {
            _original = originalBuffer ?? throw new ArgumentNullException(nameof(originalBuffer));
            // Read indexes _processed with positions bounded by _original's length, so the
            // processed buffer needs at least that many entries.
            _processed = processedBuffer ?? throw new ArgumentNullException(nameof(processedBuffer));
            _position = 0;
        }

        public override int Read(float[] buffer, int offset, int sampleCount)
        {
            float[] source;
            long pos;
            bool playProcessed;
            bool optionAddRemovedNoise;
            float removedNoiseFactor;

            // lock to get consistent snapshot of position + settings
            lock (this)
            {
                // The original buffer sets the read range in every mode; the processed buffer is
                // read at the same indices.
                source = _original;
                pos = _position;
                playProcessed = PlayProcessed;
                optionAddRemovedNoise = OptionAddRemovedNoise;
                removedNoiseFactor = RemovedNoiseFactor;
            }

            long remaining = source.Length - pos;
            // At the end this is 0, so nothing is copied and the whole request becomes
            // silence.
            int toRead = (int)Math.Min(sampleCount, remaining);
            int readPos = (int)pos;

            var originalSpan = source.AsSpan(readPos, toRead);
            var outSpan = buffer.AsSpan(offset, toRead);
            
            if (!playProcessed)
            {
                originalSpan.CopyTo(outSpan);
            }
            else
            {
               if (!optionAddRemovedNoise || removedNoiseFactor == 0f )
               {
                  var processedSpan = _processed.AsSpan(readPos, toRead);
                  processedSpan.CopyTo(outSpan);
               }
               else
               {
                  // Example: with factor 0.25, processed 0.2 and original 0.6, the output is 0.2 +
                  // 0.25 × 0.4 = 0.3, so a quarter of the removed part comes back.
                  for (int i = 0; i < toRead; i++)
                  {
                     float processedSample = _processed[readPos + i];
                     float originalSample = source[readPos + i];
                     // processed + factor * (original - processed)
                     outSpan[i] = processedSample + removedNoiseFactor * (originalSample - processedSample);
                  }
               }
            }

            // Fill remainder with silence
            for (int i = toRead; i < sampleCount; i++)
            {
                buffer[offset + i] = 0f;
            }

            // Advance position under lock
            lock (this)
            {
                // Added rather than assigned, so a Seek that ran during the copy is shifted by
                // toRead instead of being overwritten; kept inside the buffer, as Seek keeps it.
                _position = Math.Min(_position + toRead, _original.Length);
            }

            // The count excludes the silence padding, so once the position reaches the end this
            // returns 0.
            return toRead;
        }

        public void Seek(float seconds, bool isRelative = false)
        {
            // At 44100 Hz stereo, 1.5 s gives 1.5 × 44100 × 2 = 132300 samples. The cast truncates
            // any fraction toward zero, and negative values move backwards when relative.
            long sampleOffset = (long)(seconds * WaveFormat.SampleRate * WaveFormat.Channels);
            lock (this)
            {
                if (isRelative)
                {
                    // Clamping to 0..Length makes a seek past either end stop at the start or the
                    // end instead of throwing.
                    _position = Math.Clamp(_position + sampleOffset, 0, _original.Length);
                } else
                {
                    _position = Math.Clamp(sampleOffset, 0, _original.Length);
                }
            }
        }
    }

    /// <summary>
    /// The provider's buffers are taken at construction, so they must already be loaded. Latency
    /// and buffer count go straight to the device.
    /// </summary>
    public Player(IPcmProvider pcmProvider, int desiredLatencyMs = 100, int numberOfBuffers = 3)
    {
        _pcmProvider = pcmProvider ?? throw new ArgumentNullException(nameof(pcmProvider));

        _waveProvider = new SwitchableWaveProvider(_pcmProvider.OriginalPcm, _pcmProvider.ProcessedPcm, _pcmProvider.SampleRate, _pcmProvider.Channels);
        // Pushes the player's initial settings into the provider, replacing the provider's own
        // defaults.
        _waveProvider.PlayProcessed = _playProcessed;
        _waveProvider.OptionAddRemovedNoise = _addRemovedNoise;
        _waveProvider.RemovedNoiseFactor = _removedNoiseFactor;

        _waveOut = new WaveOutEvent()
        {
            DesiredLatency = desiredLatencyMs,
            NumberOfBuffers = numberOfBuffers
        };
    }

    /// <summary>
    /// Init binds the device to the provider only once; later Starts reuse that binding.
    /// </summary>
    private void InitIfNeeded()
    {
        if (!_isInitialized)
        {
            _waveOut.Init(_waveProvider);
            _isInitialized = true;
        }
    }

    // -------------------------
    // Transport controls
    // -------------------------

    public float Volume
    {
        get => _waveOut.Volume;
        // Values outside 0..1 are clamped; for example, 1.5 becomes 1.
        set => _waveOut.Volume = Math.Clamp(value, 0f, 1f);
    }

    public bool isPlaying()
    {
        if (_waveOut != null)
            if(_waveOut.PlaybackState == PlaybackState.Playing)
                return true;

        return false;
    }

    public void Start()
    {
        InitIfNeeded();

        if( _waveOut.PlaybackState != PlaybackState.Playing)
        {
            // remaining time < 1 sec?
            if( GetPositionSamples() > _pcmProvider.OriginalPcm.Length - (_pcmProvider.SampleRate * _pcmProvider.Channels) )
            {
                Seek(0, false);
            }
        }
        _waveOut.Play();
    }

    public void Stop()
    {
        _waveOut.Stop();
    }

    public float Seek(float seconds, bool isRelative = false)
    {
        _waveProvider.Seek(seconds, isRelative);
        return GetPositionSecs();
    }

    public float GetPositionSecs()
    {
        // Divides the interleaved sample index by samples per second; for example, 88200 samples
        // at 44100 Hz stereo give 1.0 s.
        return (float)_waveProvider.Position / (_pcmProvider.SampleRate * _pcmProvider.Channels);
    }

    public int GetPositionSamples()
    {
        return (int)_waveProvider.Position;
    }

    public void Dispose()
    {
        // The device is stopped before it is disposed. The provider's buffers are not cleared.
        Stop();
        _waveOut.Dispose();
    }
}

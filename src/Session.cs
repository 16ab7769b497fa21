/*
 * Drives a single audio file from loading through processing to playback. LoadFile builds a
 * Processor from the assigned model, loads and processes the file, then wraps the Processor in a
 * Player; along the way _state moves from Empty through Loading and Processing to Ready, or to
 * Error. LoadFileAsync runs that sequence once on the thread pool, while Status and
 * GetProcessedSamples read progress from the Processor. Save rewinds the player's provider,
 * encodes its output to a format chosen by extension, and restores the position afterwards.
 */
using NAudio.MediaFoundation;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace DeReverbAI
{
     /// <summary>
     /// Owns Processor + Player.
     /// Orchestrates file loading, processing, playback.
     /// UI observes state and reacts.
     /// </summary>
    public class Session : IDisposable, IPcmProvider
    {
        public string FilePath { get; private set; }
        /// <summary>
        /// Both read 0 until a Processor exists.
        /// </summary>
        public int SampleRate => _processor?.SampleRate ?? 0;
        public int Channels => _processor?.Channels ?? 0;

        private Processor? _processor;
        private Player? _player;
        private SessionState _state = SessionState.Empty;
        public float[]? OriginalPcm => _processor?.OriginalPcm;
        public float[]? ProcessedPcm => _processor?.ProcessedPcm;

        private string _lastError;
        public string LastError => _lastError;

        /// <summary>
        /// Must be set before LoadFile, which throws without it; each load builds its Processor on
        /// this model.
        /// </summary>
        public IModelWrapper model { get; set; }

        /// <summary>
        /// Non-null once LoadFileAsync has run, which blocks a second call; if the task is faulted,
        /// Status reports that fault first.
        /// </summary>
        private Task<bool>? _loadTask;

        public enum SessionState
        {
            Empty,
            Loading,
            Processing,
            Ready,
            Error
        }

        public string Status
        {
            get
            {
                // LoadFile catches its own failures and returns false, so the task faults only on
                // exceptions thrown before its try block, such as a missing model.
                if (_loadTask != null && _loadTask.IsFaulted)
                {
                    return $"Error: {_loadTask.Exception.InnerException?.Message}";
                }

                return _state switch
                {
                    SessionState.Empty => "Empty",
                    SessionState.Loading => "Loading…",
                    SessionState.Processing => $"Processed {_processor.Status_GetProcessedSamples()} of {_processor.Status_GetTotalSamples()} samples",
                    SessionState.Ready => "Ready",
                    SessionState.Error => $"Error: {_lastError}",
                    _ => string.Empty
                };
            }
        }
        public Player? Player => _player;

        public bool LoadFile(string path)
        {
            if (model == null)
                throw new Exception("Model not set");

            // A session loads only one file: any later call switches to Error, even from Ready.
            if (_state != SessionState.Empty)
            {
                _lastError = "Session already initialized.";
                _state = SessionState.Error;
                return false;
            }

            try
            {
                _state = SessionState.Loading;
                FilePath = path;
                _processor = new Processor(model);

                if (!_processor.LoadFile(path))
                    throw new Exception(_processor.LastError);

                _state = SessionState.Processing;

                if (!_processor.ProcessFile())
                    throw new Exception(_processor.LastError);

                // The player is created only after processing succeeds, so it always reads a
                // finished processed buffer.
                _player = new Player(
                    _processor,
                    desiredLatencyMs: 100,
                    numberOfBuffers: 3
                );

                _state = SessionState.Ready;
                return true;
            } 
            catch(Exception ex)
            {
                _lastError = ex.Message;
                _state = SessionState.Error;
                return false;
            }
        }

        public Task<bool> LoadFileAsync(string path)
        {
            // Only one background load per session is allowed.
            if (_loadTask != null)
                throw new InvalidOperationException("LoadFileAsync has already been called.");

            _loadTask = Task.Run(() => LoadFile(path));

            return _loadTask;
        }

        public bool Save(string savePath, int bitrate = 160000)
        {
            float savePos = 0f;
            bool locked = false;
            try
            {
                // Ready is set only after _player is created, so this check also keeps _player
                // from being null below.
                if (_state != SessionState.Ready)
                    throw new InvalidOperationException("Session is not Ready.");

                var provider = _player.WaveProvider;
                // The device reads the provider under its lock, so holding it makes playback wait
                // while the encoder reads from the shared position.
                Monitor.Enter(provider, ref locked);
                savePos = _player.GetPositionSecs();

                // The encoder reads from the start through the provider, so the file holds
                // whichever mix is selected: original, processed or blended.
                _player.Seek(0f, false);     // rewind

                // Ensure MediaFoundation is initialized
                MediaFoundationApi.Startup();

                string ext = Path.GetExtension(savePath).ToLowerInvariant();
                switch (ext)
                {
                    case ".wav":
                        var sampleProvider = new WaveToSampleProvider(provider);
                        // The WAV path converts the float samples to 16-bit PCM; the compressed
                        // formats pass the provider to the encoder with bitrate in bits per
                        // second.
                        WaveFileWriter.CreateWaveFile16(savePath, sampleProvider);
                        break;

                    case ".mp3":
                        MediaFoundationEncoder.EncodeToMp3(provider, savePath, bitrate);
                        break;

                    case ".m4a":
                    case ".mp4":
                        MediaFoundationEncoder.EncodeToAac(provider, savePath, bitrate);
                        break;

                    default:
                        // Returning here still runs the finally block, which restores the playback
                        // position.
                        _lastError = "Unsupported output format '" + ext + "'";
                        return false;
                }

                return true;
            }
            catch( Exception ex)
            {
                _lastError = ex.Message;
                return false;
            }
            finally
            {
                // Restored on every exit after the rewind, also when the format is refused or
                // encoding throws.
                if (locked)
                {
                    _player.Seek(savePos, false); // restore old pos
                    Monitor.Exit(_player.WaveProvider);
                }
            }
        }


        /// <summary>
        /// Returns false and leaves both refs unchanged when no Processor has been created yet.
        /// </summary>
        public bool GetProcessedSamples(ref int ProcessedSamples, ref int TotalSamples)
        {
            if (_processor == null)
                return false;

            ProcessedSamples = _processor.Status_GetProcessedSamples();
            TotalSamples = _processor.Status_GetTotalSamples();

            return true;
        }

        public SessionState GetSessionState()
        {
            return _state;
        }

        public void Dispose()
        {
            // Disposes in reverse order of creation, stopping the device before the Processor is
            // disposed.
            _player?.Dispose();
            _processor?.Dispose();
        }
    }
}

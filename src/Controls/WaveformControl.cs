using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DeReverbAI.Controls
{
    public enum DrawMode { Original, Processed, Both }
    /// <summary>
    /// Renders original and processed PCM as one peak column per pixel, cached per block, with a
    /// ruler, a playback cursor, drag-to-pan and click-to-seek.
    /// </summary>
    public class WaveformControl : Control
    {
        // Drag state
        private bool _dragging;
        private Point _dragStartPt;
        /// <summary>
        /// StartSample at mouse-down; panning is measured from it rather than accumulated, so
        /// rounding never drifts.
        /// </summary>
        private long _dragStartSample;

        #region Public settings
        /// <summary>PCM source (original + processed).</summary>
        public IPcmProvider Source
        {
            get => _source;
            set
            {
                _source = value;
                // A new source needs its own peaks.
                ClearCache();
            }
        }
        private IPcmProvider _source;

        /// <summary>Current left‑most interleaved sample index.</summary>
        public long StartSample { get; set; }

        /// <summary>Automatically scroll when <c>PlaybackCursorPosition</c> goes off‑screen.</summary>
        public bool FollowPlaybackCursor { get; set; } = true;

        /// <summary>Left / right / both view selection.</summary>
        public DrawMode DisplayMode { get; set; } = DrawMode.Both;

        /// <summary>Draw layer titles (e.g. “Original”, “Processed”).</summary>
        public string[] WaveformTitles { get; set; } = { "Original", "Processed" };

        /// <summary>Interval between ruler ticks, measured in pixels.</summary>
        public int RulerIntervalPx { get; set; } = 100;

        /// <summary>Store the playback cursor location.</summary>
        /// <remarks>
        /// This is in samples and takes into account the number of channels.
        /// </remarks>
        private long _playbackCursorPosition = -1;
        /// <summary>
        /// Interleaved sample index, i.e. frame times Channels; -1 means no cursor, which sits
        /// off-screen to the left.
        /// </summary>
        public long PlaybackCursorPosition
        {
            get => _playbackCursorPosition;
            set
            {
                _playbackCursorPosition = value;
                float newCursorX = GetCursorX();
                // NaN never equals NaN, so after a zoom change the first set always repaints.
                if (newCursorX.Equals(_lastCursorX))
                {
                    return; // no movement
                }
                _lastCursorX = newCursorX;
                // Follow the cursor?
                if (FollowPlaybackCursor && Source != null && ClientSize.Width > 0 && !_dragging)
                {
                    // Only jumps when the cursor leaves the view, not on every tick, so the
                    // waveform does not creep while playing.
                    if (newCursorX < 0 || newCursorX >= ClientSize.Width)
                    {
                        int chnls = Source.Channels;
                        // Frame count, not interleaved length: 88200 stereo floats give 44100
                        // frames.
                        int smpls = Source.OriginalPcm.Length / chnls;
                        long posSmpls = _playbackCursorPosition / chnls;
                        // Jump so that the cursor is at the left edge
                        long maxStart = Math.Max(0,
                            smpls - ((long)SamplesPerPixel * ClientSize.Width));
                        // Clamped to the last full screen, so near the end the cursor lands
                        // mid-view instead of at the left edge.
                        StartSample = Math.Clamp(posSmpls * chnls, min: 0, max: maxStart * chnls);
                    }
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Cursor column from the last set, used to skip repaints while the cursor stays within one
        /// pixel column.
        /// </summary>
        private float _lastCursorX = float.NaN;

        /// <summary>
        /// How many samples are represented by a single pixel column. Must be >= 1.
        /// </summary>
        private int _samplesPerPixel = 256;
        public int SamplesPerPixel
        {
            get => _samplesPerPixel;
            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException(nameof(SamplesPerPixel));
                }
                if (_samplesPerPixel != value)
                {
                    _samplesPerPixel = value;
                    // When the zoom changes, the peak cache must be rebuilt
                    ClearCache();
                    // Forces the next cursor set to be treated as movement, because the same
                    // sample now maps to a new column.
                    _lastCursorX = float.NaN;
                    Invalidate();
                }
            }
        }

        /// <summary>Draw a border around the control?</summary>
        public bool DrawBorder { get; set; }

        /// <summary>Show layer titles?</summary>
        public bool DisplayTitle { get; set; }

        /// <summary>Draw the time ruler?</summary>
        public bool DisplayRuler { get; set; }

        /// <summary>Theme used for all GDI+ drawing.</summary>
        private WaveformTheme Theme { get; set; } = WaveformTheme.Default;
        #endregion

        #region Peak cache
        /// <summary>
        /// Number of blocks the caches were sized for; -1 forces a rebuild on the next paint.
        /// </summary>
        private int _cachedBlockCount = -1;
        private float[] _origBlockCache = Array.Empty<float>();
        /// <summary>
        /// A value below zero marks a peak not yet computed, since real peaks are never negative.
        /// </summary>
        private float[] _procBlockCache = Array.Empty<float>();
        #endregion

        #region Ctor
        public WaveformControl()
        {
            DoubleBuffered = true;
            SetStyle(
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.UserPaint,
                value: true);
            // Applies the styles at once, so painting goes through one off-screen buffer without
            // flicker.
            UpdateStyles();

            MouseDown += OnMouseDown;
            MouseMove += OnMouseMove;
            MouseUp   += OnMouseUp;
            Cursor = Cursors.Hand;
        }
        #endregion

        #region Paint
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            int width = ClientSize.Width;
            int height = ClientSize.Height;
            if (width <= 0 || height <= 0)
            {
                return;
            }

            int top = 0;
            if (DisplayRuler)
            {
                DrawRuler(e.Graphics);
                // The layers begin below the ruler strip that DrawRuler fills.
                top = 20; // 20px high ruler
            }
            if (Source == null)
            {
                return;
            }
            int channels = Source.Channels;
            // Integer division drops a trailing partial frame.
            int totalSamples = Source.OriginalPcm.Length / channels; 

            // Normalise starting point, make sure we don't go out of bounds
            long maxStart = Math.Max(0, totalSamples - ((long)SamplesPerPixel * width)) * channels;
            // Keeps the view inside the audio after a resize or source change, also when
            // StartSample was set from outside.
            StartSample = Math.Clamp(StartSample, min: 0, maxStart);

            // Rounded up so a final partial column still gets a block: 1000 frames at 256 per
            // pixel give 4 blocks.
            int blockCount = (int)Math.Ceiling((double)totalSamples / SamplesPerPixel);
            if (_cachedBlockCount != blockCount)
            {
                _cachedBlockCount = blockCount;
                // The array is rebuilt when the block count changes or a new Source is set.
                _origBlockCache = Enumerable.Repeat(-1f, blockCount).ToArray();
                _procBlockCache = Enumerable.Repeat(-1f, blockCount).ToArray();
            }

            // Draw at most "Width" columns
            int firstBlock = (int)(StartSample / channels / SamplesPerPixel);
            // Limited by the remaining blocks, so short audio leaves the right side empty instead
            // of reading past the cache.
            int visibleBlocks = Math.Min(blockCount - firstBlock, width);

            // Local helper within scope to draw one waveform layer
            void DrawLayer(
            float[] cache,
            RectangleF rect,
            Pen pen,
            Brush back,
            int idx)
            {
                // Background
                e.Graphics.FillRectangle(back, rect);

                // Mid‑line
                float mid = rect.Top + (rect.Height / 2f);
                // Peaks are expected in 0…1, so a full-scale peak spans the whole layer height.
                float amp = rect.Height / 2f;

                // Optional title
                if (DisplayTitle && idx < WaveformTitles.Length)
                {
                    using (Brush txt = new SolidBrush(pen.Color))
                    {
                        e.Graphics.DrawString(
                            s: WaveformTitles[idx],
                            font: Font,
                            brush: txt,
                            x: rect.Left + 4,
                            y: rect.Top + 4);
                    }
                }

                // Draw the visible columns
                for (int i = 0; i < visibleBlocks; i++)
                {
                    float peak = cache[firstBlock + i];
                    // One block per pixel, starting from the view's left edge.
                    float x = rect.Left + i;
                    e.Graphics.DrawLine(
                    pen,
                    x,
                    mid - peak * amp,
                    x,
                    mid + peak * amp);
                }
            }

            // Ensure only the blocks currently in view are computed
            int lastBlock = firstBlock + visibleBlocks - 1;
            // Peaks are computed lazily for the visible range only, so long files cost nothing
            // until scrolled into view.
            EnsureBlockCache(ref _origBlockCache, Source.OriginalPcm,  firstBlock, lastBlock, channels);
            EnsureBlockCache(ref _procBlockCache, Source.ProcessedPcm, firstBlock, lastBlock, channels);

            // Define the drawing area
            RectangleF area = new(
                x: 0, y: top,
                width: width, height: height - top);

            switch (DisplayMode)
            {
                // Left only (original)
                case DrawMode.Original:
                    DrawLayer(
                        _origBlockCache,
                        area,
                        Theme.LeftWaveformPen,
                        Theme.LeftBackgroundBrush,
                        idx: 0);
                    break;

                // Right only (processed)
                case DrawMode.Processed:
                    DrawLayer(
                        _procBlockCache,
                        area,
                        Theme.RightWaveformPen,
                        Theme.RightBackgroundBrush,
                        idx: 1);
                    break;

                // Both waveforms, each with its own sub‑area
                case DrawMode.Both:
                    // Upper half – original
                    RectangleF upper = new(
                        x: 0, y: top,
                        width: width, height: (height - top) / 2f);

                    // Lower half – processed
                    RectangleF lower = new(
                        x: 0, y: top + (height - top) / 2f,
                        width: width, height: (height - top) / 2f);

                    DrawLayer(
                        _origBlockCache,
                        upper,
                        Theme.LeftWaveformPen,
                        Theme.LeftBackgroundBrush,
                        idx: 0);

                    DrawLayer(
                        _procBlockCache,
                        lower,
                        Theme.RightWaveformPen,
                        Theme.RightBackgroundBrush,
                        idx: 1);
                    break;
            }

            // Playback cursor
            float cursorX = GetCursorX();
            if (cursorX >= 0 && cursorX < width)
            {
                e.Graphics.DrawLine(
                    Theme.PlaybackCursorPen,
                    cursorX,
                    top,
                    cursorX,
                    height);
            }

            // Optional border
            if (DrawBorder)
            {
                Rectangle border = ClientRectangle;
                // Shrunk by one pixel so the right and bottom edges of the pen fall inside the
                // client area.
                border.Inflate(-1, -1);
                e.Graphics.DrawRectangle(Theme.BorderPen, border);
            }
        }

        /// <summary>
        /// Render a ruler showing playback time.
        /// </summary>
        private void DrawRuler(Graphics g)
        {
            if (Source == null)
            {
                return;
            }

            // The ruler area is a 20px high strip
            int width = ClientSize.Width;
            Rectangle ruler = new(0, 0, width, 20);

            // Background colour
            using Brush brush = new SolidBrush(Color.FromArgb(230, 240, 255));
            g.FillRectangle(brush, ruler);

            int channels = Source.Channels;
            long sampleIndex = StartSample / channels;

            // The ruler is drawn every RulerIntervalPx pixels, with ticks
            // aligned to absolute pixel positions so they stay in place
            // relative to the audio when the control is scrolled.

            // First visible tick
            const double epsilon = 1e-6;
            int firstVisiblePixel =
                (int)Math.Floor((float)sampleIndex / SamplesPerPixel);
            // Pixel offset of the first tick, kept on multiples of RulerIntervalPx from the audio
            // start: at pixel 250 with 100 px spacing, ticks fall at x = 50, 150, and so on.
            int firstTickPx =
                (RulerIntervalPx - firstVisiblePixel % RulerIntervalPx) % RulerIntervalPx;

            for (int x = firstTickPx; x < width; x += RulerIntervalPx)
            {
                long tickSample =
                    sampleIndex + ((long)x * SamplesPerPixel);
                tickSample =
                    Math.Clamp(tickSample, 0, Source.OriginalPcm.Length / channels);

                // Convert samples to time (seconds only – no decimals)
                double secs = (double)tickSample / Source.SampleRate;
                // Stops a value like 2.9999999 seconds from showing as 2.
                long totalSec = (long)Math.Floor(secs + epsilon);   // avoid borderline round‑down

                long h = totalSec / 3600;
                long m = (totalSec % 3600) / 60;
                long s = totalSec % 60;

                string label = $"{h:00}:{m:00}:{s:00}";

                // Draw the tick and label
                g.DrawLine(Theme.RulerTickPen, x, 14, x, 20);
                g.DrawString(
                    label,
                    Font,
                    Theme.RulerTextBrush,
                    x + 2,
                    0);
            }
        }

        private float GetCursorX()
        {
            if (Source == null)
            {
                return float.NaN;
            }
            int chnls = Source.Channels;
            // Pixel column relative to the left edge; negative or at least the width means
            // off-screen.
            return (_playbackCursorPosition / (float)chnls - StartSample / (float)chnls) / SamplesPerPixel;
        }
        #endregion

        #region Peak helpers
        private void EnsureBlockCache(
            ref float[] cache,
            float[] pcm,
            int first,
            int last,
            int channels)
        {
            for (int i = first; i <= last; i++)
            {
                // Only blocks still at the -1 marker are computed, so each peak is computed once
                // per cache lifetime.
                if (cache[i] < 0)
                {
                    cache[i] = ComputeBlockPeak(pcm, i, channels);
                }
            }
        }

        /// <summary>
        /// Compute the peak value for a single pixel column.
        /// </summary>
        private float ComputeBlockPeak(float[] pcm, int bi, int channels)
        {
            // Frame range of the block; the last block may be shorter than SamplesPerPixel.
            int s = bi * SamplesPerPixel;
            int e = Math.Min(pcm.Length / channels, s + SamplesPerPixel);
            float m = 0f;
            for (int i = s; i < e; i++)
            {
                // Takes the maximum absolute value over all channels, so one column shows every
                // channel.
                for (int k = 0; k < channels; k++)
                {
                    float v = Math.Abs(pcm[(i * channels) + k]);
                    if (v > m)
                    {
                        m = v;
                    }
                }
            }
            return m;
        }

        private void ClearCache()
        {
            _cachedBlockCount = -1;
        }
        #endregion

        #region Mouse events
        /// <summary>
        /// Start panning on left‑button press.
        /// </summary>
        void OnMouseDown(object? s, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            _dragging = true;
            _dragStartPt = e.Location;
            _dragStartSample = StartSample;
            Cursor = Cursors.SizeWE;
        }

        /// <summary>
        /// Continue panning while the left button is held.
        /// </summary>
        void OnMouseMove(object? s, MouseEventArgs e)
        {
            if (!_dragging)
            {
                return;
            }

            // Horizontal distance: pixels → samples
            int dx = e.Location.X - _dragStartPt.X;
            // Dragging right moves the view back in time; dx pixels shift by dx * SamplesPerPixel
            // frames, which StartSample counts in interleaved samples.
            long startSample = _dragStartSample - (dx * SamplesPerPixel * (Source?.Channels ?? 1));

            // Clamp into valid range
            if (Source != null && ClientSize.Width > 0)
            {
                int chnls = Source.Channels;
                int smpls = Source.OriginalPcm.Length / chnls;
                // Same end clamp as in OnPaint, in interleaved units.
                long maxStart = Math.Max(0, smpls - ((long)SamplesPerPixel * ClientSize.Width)) * chnls;
                startSample = Math.Clamp(startSample, min: 0, maxStart);
            }
            else
            {
                startSample = Math.Max(0, startSample);
            }

            StartSample = startSample;
            // The cursor's sample now maps to a new column, as after a zoom change.
            _lastCursorX = float.NaN;
            Invalidate();
        }

        /// <summary>
        /// End panning on left‑button release.
        /// </summary>
        void OnMouseUp(object? s, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !_dragging)
            {
                return;
            }
            // Handle click to move the playback cursor
            if (e.X - _dragStartPt.X == 0)
            {
                int channels = Source?.Channels ?? 1;
                // Approximately move the playback cursor to the click location
                long posSamples_x = StartSample / channels + (e.X * SamplesPerPixel);
                long posSamples =
                    Math.Clamp(posSamples_x * channels,
                    min: 0,
                    max: (Source?.OriginalPcm.Length / channels * channels) ?? 0);
                // Notify subscribers
                float secs = Source != null ? (float)posSamples_x / Source.SampleRate : 0f;
                bool cancel = false;
                // A handler may set cancel so the cursor is not moved, for example when the player
                // rejects the seek.
                PlaybackCursorMove?.Invoke(secs, ref cancel);
                if (!cancel)
                {
                    PlaybackCursorPosition = posSamples;
                }
            }
            // Move the playback cursor into view if it is off‑screen
            float posX = GetCursorX();
            if (posX < 0 || posX >= ClientSize.Width)
            {
                PlaybackCursorPosition = StartSample;
            }
            _dragging = false;
            Cursor = Cursors.Hand;
        }
        #endregion

        #region Events delegates
        /// <summary>
        /// Playback cursor new position event delegate.
        /// </summary>
        /// <param name="newPositionSecs">New position in seconds.</param>
        /// <param name="cancel">True to cancel the move.</param>
        public delegate void PlaybackCursorMoveHandler(float newPositionSecs, ref bool cancel);

        /// <summary>
        /// A playback cursor move event that is triggered when
        /// the left mouse button is clicked on the control
        /// without dragging.
        /// </summary>
        public event PlaybackCursorMoveHandler? PlaybackCursorMove;
        #endregion
    }
}

/*
 * Holds the pens and brushes a waveform control draws with: separate waveform strokes and
 * backgrounds for the left and right channels, plus the playback cursor, the ruler ticks and
 * labels, and the border. Default builds a new set of GDI+ objects on every read, so two reads
 * never share a pen or brush.
 */
using System.Drawing;

namespace DeReverbAI.Controls
{
    /// <summary>
    /// Defines the visual appearance of the waveform control.
    /// </summary>
    public class WaveformTheme
    {
        public Pen LeftWaveformPen { get; set; }
        public Pen RightWaveformPen { get; set; }

        public Brush LeftBackgroundBrush { get; set; }
        public Brush RightBackgroundBrush { get; set; }

        public Pen PlaybackCursorPen { get; set; }

        public Pen RulerTickPen { get; set; }
        public Brush RulerTextBrush { get; set; }

        public Pen BorderPen { get; set; }

        /// <summary>
        /// Create a default theme.
        /// </summary>
        public static WaveformTheme Default
        {
            get
            {
#pragma warning disable // poor code style suggestions
                // The cursor pen is the only one given a width (2); every other pen keeps the GDI+
                // default width of 1.
                return new WaveformTheme
                {
                    LeftWaveformPen = new Pen(Color.FromArgb(50, 115, 220)),
                    RightWaveformPen = new Pen(Color.FromArgb(80, 160, 255)),

                    LeftBackgroundBrush = new SolidBrush(Color.FromArgb(240, 248, 255)),
                    RightBackgroundBrush = new SolidBrush(Color.FromArgb(225, 235, 250)),

                    PlaybackCursorPen = new Pen(Color.FromArgb(255, 99, 71), 2),

                    RulerTickPen = new Pen(Color.FromArgb(100, 100, 100)),
                    RulerTextBrush = new SolidBrush(Color.FromArgb(80, 80, 80)),

                    BorderPen = new Pen(Color.FromArgb(200, 200, 200))
                };
#pragma warning restore
            }
        }
    }
}

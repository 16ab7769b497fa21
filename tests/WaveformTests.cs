/*
 * Tests WaveformControl against a ten-second source of constant level. It checks repainting when a
 * new source of the same length is set, and mouse handling where a drag pans the view and a click
 * moves the playback cursor through a cancellable event. A subclass reaches the protected mouse
 * handlers to simulate a press, a move and a release.
 */
using DeReverbAI.Controls;
using System.Drawing;
using Xunit;

namespace DeReverbAI.Tests
{
    public class WaveformTests
    {
        private class Pcm : IPcmProvider
        {
            /// <summary>
            /// 441000 frames per channel make ten seconds at 44100 Hz; the processed track is the
            /// same array as the original.
            /// </summary>
            public Pcm(float level, int channels = 1) { OriginalPcm = Enumerable.Repeat(level, 441000 * channels).ToArray(); Channels = channels; }
            public float[] OriginalPcm { get; }
            public float[] ProcessedPcm => OriginalPcm;
            public int SampleRate => 44100;
            public int Channels { get; }
            public void Dispose() { }
        }

        private class Waveform : WaveformControl
        {
            public void Drag(int fromX, int toX)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, fromX, 10, 0));
                // A click, as from a real mouse, sends no move.
                if (toX != fromX) OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, toX, 10, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, toX, 10, 0));
            }
        }

        private static Color PixelNearTop(WaveformControl waveform)
        {
            // The bitmap matches the control's size; the pixel at (50, 8) lies near the top, where
            // a 0.9 peak is drawn in the waveform colour and a 0.1 peak leaves it uncovered.
            using var bitmap = new Bitmap(200, 100);
            waveform.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 100));
            return bitmap.GetPixel(50, 8);
        }

        [Fact]
        public void A_new_source_of_the_same_length_shows_its_own_peaks()
        {
            using var waveform = new WaveformControl { Size = new Size(200, 100), SamplesPerPixel = 441 };
            waveform.Source = new Pcm(0.9f);
            Color loud = PixelNearTop(waveform);
            waveform.Source = new Pcm(0.1f);
            Assert.NotEqual(loud.ToArgb(), PixelNearTop(waveform).ToArgb());
            // A new source of the same length must not reuse the old peaks.
            Assert.Equal(loud.ToArgb(), Color.FromArgb(50, 115, 220).ToArgb());
        }

        [Fact]
        public void Dragging_pans_and_a_click_moves_the_cursor_unless_cancelled()
        {
            using var waveform = new Waveform { Size = new Size(200, 100), SamplesPerPixel = 441, Source = new Pcm(0.5f) };
            float? movedTo = null;
            bool cancel = false;
            waveform.PlaybackCursorMove += (float secs, ref bool c) => { movedTo = secs; c = cancel; };

            // Dragging 50 px left moves the view start 50 × 441 = 22050 samples to the right, and
            // a pan raises no cursor event.
            waveform.Drag(100, 50);
            Assert.Equal(50 * 441, waveform.StartSample);
            Assert.Null(movedTo);

            waveform.Drag(20, 20);
            // The click at x 20 with the view at 22050 gives (50 + 20) × 441 = 30870 frames, 0.7 s
            // at 44100 Hz.
            Assert.Equal(0.7f, movedTo!.Value, 3);
            Assert.Equal(70 * 441, waveform.PlaybackCursorPosition);

            cancel = true;
            waveform.Drag(40, 40);
            // The handler set the ref flag to true, so the cursor stays where it was.
            Assert.Equal(70 * 441, waveform.PlaybackCursorPosition);

            // After a pan, a click on the cursor's old column still repaints it; Invalidated needs a handle.
            cancel = false;
            _ = waveform.Handle;
            // A further 10 px pan puts the start at 60 × 441, so a click at x 20 gives 80 × 441.
            waveform.Drag(100, 90);
            int repaints = 0;
            waveform.Invalidated += (o, e) => repaints++;
            waveform.Drag(20, 20);
            Assert.Equal(80 * 441, waveform.PlaybackCursorPosition);
            Assert.NotEqual(0, repaints);

            // With stereo the view still follows the mouse: 50 px are 50 * 441 frames of two samples.
            waveform.Source = new Pcm(0.5f, channels: 2);
            waveform.StartSample = 0;
            waveform.Drag(100, 50);
            Assert.Equal(50 * 441 * 2, waveform.StartSample);
        }
    }
}

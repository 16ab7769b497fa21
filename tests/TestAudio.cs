using AIAudioPlayer.ML;
using DeReverbAI;
using NAudio.Wave;
using Xunit;

namespace DeReverbAI.Tests
{
    internal static class TestAudio
    {
        /// <summary>A 32-bit float WAV file in the temp folder, sample(frame, channel).</summary>
        public static string Wav(int frames, int channels, Func<int, int, float> sample, int sampleRate = 44100)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");
            float[] pcm = new float[frames * channels];
            for (int i = 0; i < pcm.Length; i++)
                pcm[i] = sample(i / channels, i % channels);
            using var writer = new WaveFileWriter(path, WaveFormat.CreateIeeeFloatWaveFormat(sampleRate, channels));
            writer.WriteSamples(pcm, 0, pcm.Length);
            return path;
        }

        /// <summary>The shipped model, set up as frmDeReverb.tmrLoadModel_Tick sets it up.</summary>
        public static OpenVINOModelWrapper Model(string modelPath = "", bool useCpu = true)
        {
            var model = new OpenVINOModelWrapper();
            model.SetModelSettings(modelPath, 1, 1, 49152, 44100, useCpu, "GPU", 0, 0);
            return model;
        }

        /// <summary>A session that has loaded and processed the file, as btnLoadFile_Click starts it.</summary>
        public static Session Load(string path)
        {
            var model = Model();
            Assert.True(model.Init("") && model.Fit(null));
            var session = new Session { model = model };
            Assert.True(session.LoadFileAsync(path).Result, session.LastError);
            return session;
        }

        public static float MaxDifference(float[] a, float[] b)
        {
            Assert.Equal(a.Length, b.Length);
            return a.Zip(b, (x, y) => Math.Abs(x - y)).Max();
        }
    }
}

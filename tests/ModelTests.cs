/*
 * Checks the model wrapper as TestAudio sets it up: Init returns false when the model file is
 * missing or the device is not the CPU, and a block run through the shipped model is returned
 * unchanged.
 */
using Xunit;

namespace DeReverbAI.Tests
{
    public class ModelTests
    {
        [Fact]
        public void Init_fails_without_the_model_file_or_on_a_device_other_than_cpu()
        {
            using var missing = TestAudio.Model("missing.xml");
            Assert.False(missing.Init(""));
            using var gpu = TestAudio.Model(useCpu: false);
            Assert.False(gpu.Init(""));
        }

        [Fact]
        public void Process_gives_back_what_the_shipped_network_computes()
        {
            using var model = TestAudio.Model();
            Assert.True(model.Init(""));
            float[] input = Enumerable.Range(0, model.InputSize).Select(i => (float)Math.Sin(i * 0.01)).ToArray();
            float[] output = new float[model.OutputSize];
            Assert.True(model.Process(input, ref output));
            // The expectation is exact equality: the shipped network gives back its input block as
            // it is.
            Assert.Equal(input, output);
        }
    }
}

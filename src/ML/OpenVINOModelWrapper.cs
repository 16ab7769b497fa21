/*
 * Runs audio through an OpenVINO network one fixed-size block at a time. SetModelSettings must be
 * called first, because it fixes the block sizes, device and tensor indices that Init and Process
 * read. Init builds the runtime chain from core to infer request. Fit makes one discarded
 * inference, and Process then reuses the same infer request for every block. Runtime exceptions in
 * Init and Process are caught and returned as false, and Dispose releases the four runtime objects
 * in the reverse of the order Init made them.
 */
using DeReverbAI;
using OpenVinoSharp;
using System;
using System.IO;

namespace AIAudioPlayer.ML
{
    /// <summary>
    /// Runs the de-reverb network with the OpenVINO runtime, one block of InputSize floats per
    /// Process call.
    /// </summary>
    public class OpenVINOModelWrapper : IModelWrapper
    {
        private bool disposedValue;

        public int SampleRate { get; private set; }
        public int Channels { get; private set; }
        public int InputSize { get; private set; }
        public int OutputSize { get; private set; }

        private string _modelPath = "";
        private string _device = "CPU";
        private int _inputIndex = 0;
        private int _outputIndex = 0;

        private Core? _core;
        private Model? _model;
        private CompiledModel? _compiledModel;
        private InferRequest? _inferRequest;

        public void SetModelSettings(string modelPath, int inputChannels, int outputChannels, int blockSize, int sampleRate, bool useCpu, string deviceName, int inputIndex, int outputIndex)
        {
            _modelPath = modelPath;
            SampleRate = sampleRate;
            Channels = inputChannels;
            // Both sizes count floats over all channels: a block of 49152 frames with one channel
            // gives 49152, and with two channels it gives 98304.
            InputSize = blockSize * inputChannels;
            OutputSize = blockSize * outputChannels;
            // When useCpu is true, deviceName is ignored and the CPU is used.
            _device = useCpu ? "CPU" : deviceName;
            _inputIndex = inputIndex;
            _outputIndex = outputIndex;
        }

        /// <summary>
        /// Reads and compiles the model; an empty folder is the program's own, an empty model path
        /// is "model.xml". False when the runtime fails at any step.
        /// </summary>
        public bool Init(string modelFolder)
        {
            if (string.IsNullOrEmpty(modelFolder))
                modelFolder = AppDomain.CurrentDomain.BaseDirectory;
            string modelFile = Path.Combine(modelFolder, string.IsNullOrEmpty(_modelPath) ? "model.xml" : _modelPath);
            try
            {
                _core = new Core();
                _model = _core.read_model(modelFile);
                _compiledModel = _core.compile_model(_model, _device);
                _inferRequest = _compiledModel.create_infer_request();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// One first inference, so that the first block of a file does not bear the start-up cost.
        /// </summary>
        public bool Fit(float[]? input)
        {
            float[] output = new float[OutputSize];
            // A null input becomes a zero-filled block of InputSize floats; the output array is
            // thrown away and only the success flag is returned.
            return Process(input ?? new float[InputSize], ref output);
        }

        public bool Process(float[] input, ref float[] output)
        {
            try
            {
                // Process needs a successful Init first; with _inferRequest still null the
                // dereference throws, and the catch turns that into false.
                using (Tensor inputTensor = _inferRequest!.get_input_tensor(_inputIndex))
                {
                    inputTensor.set_data(input);
                }
                _inferRequest.infer();
                using (Tensor outputTensor = _inferRequest.get_output_tensor(_outputIndex))
                {
                    // Exactly OutputSize floats are copied, so the caller's output array must hold
                    // at least that many; a shorter one makes Array.Copy throw and Process return
                    // false.
                    Array.Copy(outputTensor.get_data(OutputSize), output, OutputSize);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    _inferRequest?.Dispose();
                    _compiledModel?.Dispose();
                    _model?.Dispose();
                    _core?.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}

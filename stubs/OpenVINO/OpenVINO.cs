// Stand-in for the OpenVINO runtime (its C# binding OpenVinoSharp), which is not on this machine.
// It has only the calls that DeReverb AI makes. It reads an OpenVINO IR model file (the XML part)
// and runs it on the CPU as far as its layer types go: Parameter and Result only, so the Result
// gives back what was set on the Parameter it is joined to. Any other layer type is refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace OpenVinoSharp
{
    public class Core : IDisposable
    {
        public Model read_model(string path)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException("Model file not found: " + path, path);
            return new Model(XDocument.Load(path));
        }

        public CompiledModel compile_model(Model model, string device)
        {
            if (device != "CPU")
                throw new ArgumentException("Device '" + device + "' is not available; only CPU is.");
            return new CompiledModel(model);
        }

        public void Dispose() { }
    }

    public class Model : IDisposable
    {
        /// <summary>Element count of each Parameter, in the order of the layers.</summary>
        internal readonly List<(string id, int size)> Parameters = new();

        /// <summary>For each Result, in the order of the layers, the id of the layer that feeds it.</summary>
        internal readonly List<string> ResultSources = new();

        internal Model(XDocument ir)
        {
            var edges = ir.Descendants("edge").ToList();
            foreach (var layer in ir.Descendants("layer"))
            {
                string id = (string)layer.Attribute("id")!;
                switch ((string?)layer.Attribute("type"))
                {
                    case "Parameter":
                        string shape = (string?)layer.Element("data")?.Attribute("shape") ?? "";
                        int size = shape.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                            .Aggregate(1, (n, dim) => n * int.Parse(dim));
                        Parameters.Add((id, size));
                        break;
                    case "Result":
                        var edge = edges.First(e => (string?)e.Attribute("to-layer") == id);
                        ResultSources.Add((string)edge.Attribute("from-layer")!);
                        break;
                    default:
                        throw new NotSupportedException("Layer type '" + (string?)layer.Attribute("type") + "' is not supported.");
                }
            }
        }

        public void Dispose() { }
    }

    public class CompiledModel : IDisposable
    {
        private readonly Model _model;

        internal CompiledModel(Model model)
        {
            _model = model;
        }

        public InferRequest create_infer_request()
        {
            return new InferRequest(_model);
        }

        public void Dispose() { }
    }

    public class InferRequest : IDisposable
    {
        private readonly Model _model;
        private readonly Tensor[] _inputs;
        private readonly Tensor[] _outputs;

        internal InferRequest(Model model)
        {
            _model = model;
            _inputs = model.Parameters.Select(p => new Tensor(p.size)).ToArray();
            _outputs = model.ResultSources.Select(src => new Tensor(SourceTensor(src).Size)).ToArray();
        }

        private Tensor SourceTensor(string layerId)
        {
            return _inputs[_model.Parameters.FindIndex(p => p.id == layerId)];
        }

        public Tensor get_input_tensor(int index)
        {
            return _inputs[index];
        }

        public Tensor get_output_tensor(int index)
        {
            return _outputs[index];
        }

        public void infer()
        {
            for (int i = 0; i < _outputs.Length; i++)
                _outputs[i].set_data(SourceTensor(_model.ResultSources[i]).get_data(_outputs[i].Size));
        }

        public void Dispose() { }
    }

    public class Tensor : IDisposable
    {
        private readonly float[] _data;

        internal Tensor(int size)
        {
            _data = new float[size];
        }

        internal int Size => _data.Length;

        public void set_data(float[] data)
        {
            Array.Copy(data, _data, data.Length);
        }

        public float[] get_data(int length)
        {
            float[] result = new float[length];
            Array.Copy(_data, result, length);
            return result;
        }

        public void Dispose() { }
    }
}

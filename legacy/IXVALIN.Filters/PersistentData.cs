/*
 * Exposes the model as a byte array for host persistence: reading Data flattens the lift counters,
 * filter set type, low frequency name, high frequency names and lift state into a list of strings
 * and binary-serializes it, and writing Data clears the high frequency filters and rebuilds the
 * model from such a list. The string layout is positional, so the writer and the reader must keep
 * the same order.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using IXVALIN.Utils;
using S4.Plugin.Persistence;
using IXVALIN.Filters.Model;

namespace IXVALIN.Filters
{
    internal class PersistentData : IPersistentData
    {
        private readonly IModel _model;

        public PersistentData(IModel model)
        {
            Throw.IfNull(model, "model");
            _model = model;
        }

        public byte[] Data
        {
            get
            {
                return SerializeModel();
            }
            set
            {
                // Existing high frequency filters are removed first because DeserializeModel
                // appends, so without this a load would add to the channels already present.
                ClearHighFrequencyFilters();
                DeserializeModel(value);
            }
        }

        private void ClearHighFrequencyFilters()
        {
            _model.RemoveLastHighFrequencyFilters(_model.HighFrequencyFilters.Count);
        }

        private byte[] SerializeModel()
        {
            // Layout, e.g. two channels: [lowLift, highLift, type, lowName, 2, hf0, hf1, 2,
            // state0, state1]; a count precedes each variable-length block.
            var data = new List<string> {_model.LowFrequencyLiftCounter.ToString(), _model.HighFrequencyLiftCounter.ToString(), _model.FilterSetType.Type.ToString(), _model.LowFrequencyFilter.RdnetDisplayName, _model.HighFrequencyFilters.Count.ToString()};
            data.AddRange(_model.HighFrequencyFilters.Select(l => l.RdnetDisplayName));
            data.Add(_model.HighFrequencyFiltersLiftState.Count.ToString());
            data.AddRange(_model.HighFrequencyFiltersLiftState.Select(state => state.ToString()));
            return SerializeStrings(data);
        }

        private void DeserializeModel(byte[] value)
        {
            var deserializedData = DeserializeStrings(value) as List<string>;
            _model.LowFrequencyLiftCounter = int.Parse(deserializedData[0]);
            _model.HighFrequencyLiftCounter = int.Parse(deserializedData[1]);
            // Enum.Parse accepts the member name that ToString wrote, such as Local.
            _model.FilterSetType.Type = (Model.FilterSetTypes) System.Enum.Parse(typeof (Model.FilterSetTypes), deserializedData[2]);
            _model.LowFrequencyFilter.RdnetDisplayName = deserializedData[3];
            var filterCount = int.Parse(deserializedData[4]);
            var filters = Enumerable.Range(5, filterCount).Select(i => new Model.Filter(deserializedData[i]));
            _model.AppendHighFrequencyFilters(filters);
            // The lift state count sits right after the names at 5 + filterCount, and its entries
            // start at 6 + filterCount; e.g. two filters put the count at index 7 and the entries
            // at 8 and 9.
            var liftStateCount = int.Parse(deserializedData[5 + filterCount]);
            var state = new List<int>();
            for (var i = 0; i < liftStateCount; i++)
            {
                var deserializedState = int.Parse(deserializedData[i + filterCount + 6]);
                state.Add(deserializedState);
            }
            _model.HighFrequencyFiltersLiftState = state;
        }

        private static byte[] SerializeStrings(object source)
        {
            byte[] result;
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, source);
                stream.Flush();
                result = stream.ToArray();
            }
            return result;
        }

        private static object DeserializeStrings(byte[] buffer)
        {
            object result;
            using (var stream = new MemoryStream(buffer))
            {
                // The binder lets deserialization resolve only List<string> and string, and throws
                // SerializationException for any other type name found in the stream.
                result = new BinaryFormatter { Binder = new StringListBinder() }.Deserialize(stream);
            }
            return result;
        }

        private sealed class StringListBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(List<string>).FullName)
                    return typeof(List<string>);
                if (typeName == typeof(string).FullName)
                    return typeof(string);
                throw new SerializationException("Unexpected type in persistent data: " + typeName);
            }
        }
    }
}

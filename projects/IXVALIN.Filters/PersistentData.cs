namespace IXVALIN.Filters {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Binary;

	using IXVALIN.Filters.Model;
	using IXVALIN.Utils;

	using S4.Plugin.Persistence;

	/// <summary>
	/// This class provides the concrete persistent data used in the factories to store the data into the session file.
	/// </summary>
	internal class PersistentData : IPersistentData {
		/// <summary>
		/// Initializes a new instance of the <see cref="PersistentData" /> class.
		/// </summary>
		/// <param name="model">The model.</param>
		public PersistentData(IModel model) {
			Throw.IfNull(model, "model");

			_model = model;
		}

		#region IPersistentData Members

		/// <summary>
		/// The data existing in the IPersistentData.
		/// These are the property filters.
		/// </summary>
		public byte[] Data {
			// Each read serializes the model's current state again.
			get {
				return SerializeModel();
			}
			set {
				//The PersistentData model is set only when the session file is loaded.
				//The simplest solution is to remove all the existing filters and add the loaded ones.
				ClearHighFrequencyFilters();

				DeserializeModel(value);
			}
		}

		private void ClearHighFrequencyFilters() {
			_model.RemoveLastHighFrequencyFilters(_model.HighFrequencyFilters.Count);
		}

		private byte[] SerializeModel() {
			// The layout is: LF lift counter, HF lift counter, set type, LF name, filter count n,
			// n HF names, lift-state count m, then m states. DeserializeModel reads the same
			// positions, so both must change together.
			List<string> serializedData = new List<string> {
				_model.LowFrequencyLiftCounter.ToString(),
				_model.HighFrequencyLiftCounter.ToString(),
				_model.FilterSetType.Type.ToString(),
				_model.LowFrequencyFilter.RdnetDisplayName,
				_model.HighFrequencyFilters.Count.ToString()
			};
			serializedData.AddRange(_model.HighFrequencyFilters.Select(l => l.RdnetDisplayName));
			serializedData.Add(_model.HighFrequencyFiltersLiftState.Count.ToString());
			serializedData.AddRange(_model.HighFrequencyFiltersLiftState.Select(state => state.ToString()));

			return SerializeStrings(serializedData);
		}

		private void DeserializeModel(byte[] value) {
			IList<string> deserializedData = DeserializeStrings(value) as IList<string>;

			_model.LowFrequencyLiftCounter = int.Parse(deserializedData[0]);
			_model.HighFrequencyLiftCounter = int.Parse(deserializedData[1]);
			// The set type is stored by enum name, so renaming a FilterSetTypes member breaks
			// loading saved sessions.
			_model.FilterSetType.Type = (FilterSetTypes) Enum.Parse(typeof(FilterSetTypes), deserializedData[2]);
			_model.LowFrequencyFilter.RdnetDisplayName = deserializedData[3];

			int highFrequencyFiltersSize = int.Parse(deserializedData[4]);
			var highFrequencyFilters = Enumerable.Range(5, highFrequencyFiltersSize)
				.Select(i => new Model.Filter(deserializedData[i]))
				.ToList();
			_model.AppendHighFrequencyFilters(highFrequencyFilters);

			// For example, with n = 2 the names sit at 5 and 6, the lift-state count at 7, and the
			// states start at 8.
			int highFrequencyLiftStateCounterIndex = 5 + highFrequencyFiltersSize;
			int highFrequencyLiftStateSize = int.Parse(deserializedData[highFrequencyLiftStateCounterIndex]);
			var highFrequencyLiftState = new List<int>();
			for (int i = 0; i < highFrequencyLiftStateSize; i++) {
				int state =
					int.Parse(deserializedData[i + highFrequencyLiftStateCounterIndex + 1]);
				highFrequencyLiftState.Add(state);
			}
			_model.HighFrequencyFiltersLiftState = highFrequencyLiftState;
		}

		#endregion

		private readonly IModel _model;

		private static byte[] SerializeStrings(object source) {
			using (var stream = new MemoryStream()) {
				var formatter = new BinaryFormatter();
				formatter.Serialize(stream, source);
				stream.Flush();
				return stream.ToArray();
			}
		}

		private static object DeserializeStrings(byte[] buffer) {
			using (var stream = new MemoryStream(buffer)) {
				// The binder restricts deserialization to List<string>, string and string[]. Any
				// other type throws SerializationException.
				var formatter = new BinaryFormatter { Binder = new StringListBinder() };
				return formatter.Deserialize(stream);
			}
		}

		/// <summary>
		/// Restricts deserialization to the string list written by <see cref="SerializeStrings" />.
		/// </summary>
		private sealed class StringListBinder : SerializationBinder {
			public override Type BindToType(string assemblyName, string typeName) {
				// Only the type name is compared, and the assembly name is ignored.
				if (typeName == typeof(List<string>).FullName) {
					return typeof(List<string>);
				}
				if (typeName == typeof(string).FullName) {
					return typeof(string);
				}
				if (typeName == typeof(string[]).FullName) {
					return typeof(string[]);
				}
				throw new SerializationException("Unexpected type in persistent filter data: " + typeName);
			}
		}
	}
}

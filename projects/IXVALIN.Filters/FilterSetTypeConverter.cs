namespace IXVALIN.Filters {
	using System;

	using IXVALIN.Filters.Gui.Interfaces;

	/// <summary>
	/// Provides filter set type conversion functions from model to view and vice versa.
	/// </summary>
	internal static class FilterSetTypeConverter {
		/// <summary>
		/// Converts the model to view.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The value in view enum terms.</returns>
		/// <exception cref="System.Exception">Unknown filter set type!</exception>
		public static FilterSetTypes ConvertFilterSetTypeToView(Model.FilterSetTypes value) {
			switch (value) {
				case Model.FilterSetTypes.Rdnet:
					return FilterSetTypes.Rdnet;
				case Model.FilterSetTypes.Local:
					return FilterSetTypes.Local;
			}
			// Reached for any value outside the two named members, such as an integer cast to the
			// enum. A member added to either enum needs a case in both converters, or conversion
			// throws here.
			throw new Exception("Unknown filter set type!");
		}

		/// <summary>
		/// Converts the view to model.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The value in model enum terms.</returns>
		/// <exception cref="System.Exception">Unknown filter set type!</exception>
		public static Model.FilterSetTypes ConvertFilterSetTypeToModel(FilterSetTypes value) {
			switch (value) {
				case FilterSetTypes.Rdnet:
					return Model.FilterSetTypes.Rdnet;
				case FilterSetTypes.Local:
					return Model.FilterSetTypes.Local;
			}
			throw new Exception("Unknown filter set type!");
		}
	}
}

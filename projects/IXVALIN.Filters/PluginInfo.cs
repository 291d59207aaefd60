namespace IXVALIN.Filters {
	using System.Collections.Generic;

	using S4.Plugin;

	/// <summary>
	/// Provides information about the plugin.
	/// </summary>
	public class PluginInfo : IPluginInfo {
		/// <summary>
		/// Gets the modules this plugin needs to be started after.
		/// </summary>
		/// <value>The mandatory plugin modules.</value>
		public IEnumerable<string> MandatoryPluginModules {
			get {
				// Each get returns a new array, so a caller that changes the result does not
				// affect later calls.
				return new[] {
					"SecondaryProperties",
					"SystemDefinitionFilterData",
					"VirtualDSP.OutputFilterAccess",
					"VirtualDSP.OutputChannelsAccess",
					"VirtualDSP.ChangeOutputCountOperation",
					"Persistence",
					"UndoHistory",
					"LineArrayMechanics"
				};
			}
		}

		/// <summary>
		/// Gets a list of modules this plugin wants to start after, if present.
		/// </summary>
		/// <value>The optional plugin modules.</value>
		public IEnumerable<string> OptionalPluginModules {
			get {
				// Empty: this plugin has no optional ordering constraints.
				return new List<string> {};
			}
		}
	}
}

/*
 * Tells the host which plugin modules this plugin depends on: seven mandatory modules covering
 * filter data, output filter and channel access, output count changes, persistence and undo
 * history, and no optional ones; each read returns a new collection.
 */
using System.Collections.Generic;
using S4.Plugin;

namespace IXVALIN.Filters
{
    public class PluginInfo : IPluginInfo
    {
        public IEnumerable<string> MandatoryPluginModules {
            get {
                return new[] {
                    "SecondaryProperties",
                    "SystemDefinitionFilterData",
                    "VirtualDSP.OutputFilterAccess",
                    "VirtualDSP.OutputChannelsAccess",
                    "VirtualDSP.ChangeOutputCountOperation",
                    "Persistence",
                    "UndoHistory"
                };
            }
        }

        public IEnumerable<string> OptionalPluginModules {
            get {
                return new List<string>();
            }
        }
    }
}

/*
 * Declares by name the host modules this plugin needs, five mandatory and no optional ones; each
 * property read builds a fresh collection.
 */
using System.Collections.Generic;
using S4.Plugin;

namespace IXVALIN.Statics
{
    public class PluginInfo : IPluginInfo
    {
        public IEnumerable<string> MandatoryPluginModules => new[]
        {
            "Notifications",
            "LineArrayMechanics",
            "LineArraySuspension",
            "UnitSystem",
            "PositionOrientation"
        };

        public IEnumerable<string> OptionalPluginModules => new List<string>
        {
        };
    }
}

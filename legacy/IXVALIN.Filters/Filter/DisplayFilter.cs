/*
 * One filter of one frequency band. It has a required Rdnet name and either a local name or the
 * Rdnet name of a replacement filter to use once the Local set is active.
 */
using IXVALIN.Utils;

namespace IXVALIN.Filters.Filter
{
    internal class DisplayFilter
    {
        public DisplayFilter( string displayNameRdnet, MayBe<string> displayNameLocal, MayBe<string> filterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal )
        {
            DisplayNameRdnet = displayNameRdnet;
            DisplayNameLocal = displayNameLocal;
            FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal = filterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal;
        }

        public string      DisplayNameRdnet { get; }
        public MayBe<string> DisplayNameLocal { get; }
        public MayBe<string> FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal { get; }
    }
}

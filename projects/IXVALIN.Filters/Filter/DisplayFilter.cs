/*
 * Holds one parsed filter choice: its rdnet display name, and either a local display name or the
 * rdnet name to switch to when the local filter set is used.
 */
namespace IXVALIN.Filters.Filter
{
    using Utils;

    internal class DisplayFilter
    {
        public DisplayFilter(string displayNameRdnet, MayBe<string> displayNameLocal, MayBe<string> filterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal)
        {
            DisplayNameRdnet = displayNameRdnet;
            DisplayNameLocal = displayNameLocal;
            FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal =
            filterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal;
        }

        public string DisplayNameRdnet { get; }
        public MayBe<string> DisplayNameLocal { get; }
        public MayBe<string> FilterInRdnetFilterSetToReplaceWithWhenSwitchingToLocal { get;}
    }
}

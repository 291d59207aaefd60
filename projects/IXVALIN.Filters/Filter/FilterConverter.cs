/*
 * Turns names between the display-name format stored in filter definitions and the internal ids
 * that filters are looked up by. Parsing yields a FilterConverterResult with a low and a high
 * DisplayFilter, and the two builder methods produce TypeId strings for SetFilterOperation.
 */
namespace IXVALIN.Filters.Filter
{
    using System;
    using System.Linq;
    using Utils;

    internal class FilterConverter : IFilterConverter
    {
        private const string LFRDNet = "LF_RDN";
        private const string LOCAL = "_LOC";
        private const string HFRDNet = "_HF_RDN";
        private const string SET = "_SET";

        private const string FilterDisplayNameFormatErrorText =
            "The Provided gll filter display name '{0}' has wrong format: \n" +
            "\n" +
            "Examples of correct format: \n" +
            "----------------------------\n" +
            "1. Both high frequency and low frequency local filters exist:\n" +
            "LF_RDN[low frequency rdnet display name]_LOC[low frequency local display name]_HF_RDN[high frequency rdnet display name]_LOC[high frequency local display name].\n" +
            "\n" +
            "2. Both high frequency and low frequency filters dont exist and a specific rdnet filter will be selected when the user switches to local filter set:\n" +
            "LF_RDN[low frequency rdnet display name]_LOC_SET[low frequency rdnet replacement when switching to local]_HF_RDN[high frequency rdnet display name]_LOC_SET[high frequency rdnet replacement when switching to local]";

        private const string FilterDisplayNameFormatExampleWithoutReplacements =
"LF_RDN[low frequency rdnet display name]_LOC[low frequency local display name]_HF_RDN[high frequency rdnet display name]_LOC[high frequency local display name].";

        private const string FilterDisplayNameFormatExampleWithReplacements =
"LF_RDN[low frequency rdnet display name]_LOC_SET[low frequency rdnet replacement when switching to local]_HF_RDN[high frequency rdnet display name]_LOC_SET[high frequency rdnet replacement when switching to local]";

        public FilterConverterResult ConvertFilterDisplayNameToDisplayFilter(string filterGllInternalName)
        {
            // The name "LF_RDN1.1_LOC2_HF_RDN15_LOC3" splits into "", "1.1", "2", "15" and "3",
            // which must be exactly five parts. Any text before "LF_RDN" lands in part 0 and is
            // ignored.
            var strings = filterGllInternalName.Split(new[] { LFRDNet, LOCAL, HFRDNet }, StringSplitOptions.None);
            if (strings.Count() != 5)
            {
                throw new ArgumentException(string.Format(FilterDisplayNameFormatErrorText, filterGllInternalName));
            }

            var lowFrequencyLocalParts = strings[2].Split(new[] { SET }, StringSplitOptions.None);

            // In "…_LOC_SET1.3…", the "_LOC" separator matches first and leaves "_SET1.3". That
            // splits into "" and "1.3", giving a filter with no local name and the replacement
            // "1.3". Without "_SET", the whole part is the local name.
            var lowFrequencyFilter = lowFrequencyLocalParts.Count() == 2
                                         ? new DisplayFilter(strings[1], null, lowFrequencyLocalParts[1])
                                         : new DisplayFilter(strings[1], strings[2], null);

            var highFrequencyLocalParts = strings[4].Split(new[] { SET }, StringSplitOptions.None);

            var highFrequencyFilter = highFrequencyLocalParts.Count() == 2
                                          ? new DisplayFilter(strings[3], null, highFrequencyLocalParts[1])
                                          : new DisplayFilter(strings[3], strings[4], null);

            return new FilterConverterResult(lowFrequencyFilter, highFrequencyFilter);
        }

        /// <summary>
        /// For example, "1.1" and "15" give "LF1.1_HF15". This differs from the display-name format
        /// parsed above.
        /// </summary>
        public string ConvertRdnetDisplayNamesToGllInternalName(string lowFrequencyRdNet, string highFrequencyRdnet)
        {
            return "LF" + lowFrequencyRdNet + "_HF" + highFrequencyRdnet;
        }

        public string ConvertSubFilterNameToGllInternalName(string subRDNetFiltername)
        {
            // Sub filters have no high part, so "2" gives "LF2_HF-".
            return $"LF{subRDNetFiltername}_HF-";
        }
    }
}

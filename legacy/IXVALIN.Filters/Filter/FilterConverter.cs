/*
 * Parses a filter display name into a low and a high frequency DisplayFilter, using fixed marker
 * strings for the Rdnet part, the local part and the replacement part. Each band carries either a
 * local name or, with the set marker, a replacement Rdnet name. A second method joins two Rdnet
 * names into one name string.
 */
using System;
using System.Linq;
using IXVALIN.Utils;

namespace IXVALIN.Filters.Filter
{
    internal class FilterConverter : IFilterConverter
    {
        /// <summary>
        /// Markers that split a display name. The _SET marker is only looked for inside the local
        /// parts.
        /// </summary>
        private const string LFRDNet = "LF_RDN";
        private const string LOCAL   = "_LOC";
        private const string HFRDNet = "_HF_RDN";
        private const string SET     = "_SET";

        private const string FilterDisplayNameFormatErrorText = "The Provided gll filter display name '{0}' has wrong format: " +
                                                                "\n\n" +
                                                                "Examples of correct format: " +
                                                                "\n" +
                                                                "----------------------------" +
                                                                "\n" +
                                                                "1. Both high frequency and low frequency local filters exist:\n" +
                                                                FilterDisplayNameFormatExampleWithoutReplacements +
                                                                "\n\n" +
                                                                "2. Both high frequency and low frequency filters dont exist and a specific rdnet filter will be selected when the user switches to local filter set:\n" +
                                                                FilterDisplayNameFormatExampleWithReplacements;

        private const string FilterDisplayNameFormatExampleWithoutReplacements = "LF_RDN[low frequency rdnet display name]_LOC[low frequency local display name]_HF_RDN[high frequency rdnet display name]_LOC[high frequency local display name].";
        private const string FilterDisplayNameFormatExampleWithReplacements =    "LF_RDN[low frequency rdnet display name]_LOC_SET[low frequency rdnet replacement when switching to local]_HF_RDN[high frequency rdnet display name]_LOC_SET[high frequency rdnet replacement when switching to local]";


        public FilterConverterResult ConvertFilterDisplayNameToDisplayFilter( string filterGllInternalName )
        {
            // Example: "LF_RDN1.1_LOC5_HF_RDN2_LOC6" splits into ["", "1.1", "5", "2", "6"], the
            // leading empty entry coming from the marker at the start.
            var filterSplittedByStringsToDeterminePosition = filterGllInternalName.Split( new[] { LFRDNet, LOCAL, HFRDNet }, StringSplitOptions.None );
            // Exactly five parts means the three markers appeared four times in all; anything else
            // is rejected with both format examples in the message.
            if( filterSplittedByStringsToDeterminePosition.Count() != 5 )
            {
                throw new ArgumentException( string.Format( FilterDisplayNameFormatErrorText, filterGllInternalName ) );
            }

            // With replacement, part 2 looks like "_SET15" and splits into ["", "15"], so a count
            // of 2 means a replacement name is present.
            var lowFilterSplittedBySetText = filterSplittedByStringsToDeterminePosition[ 2 ].Split( new[] { SET }, StringSplitOptions.None );

            // With a replacement, the local name is passed as null and the replacement holds part
            // 1 of the set split. Without one, the whole part is the local name.
            var lowFrequencyFilter = lowFilterSplittedBySetText.Count() == 2 ? 
                                         new DisplayFilter( filterSplittedByStringsToDeterminePosition[ 1 ], (string)null, lowFilterSplittedBySetText[ 1 ] ) : 
                                         new DisplayFilter( filterSplittedByStringsToDeterminePosition[ 1 ], filterSplittedByStringsToDeterminePosition[ 2 ], (string)null );

            var highFilterSplittedBySetText = filterSplittedByStringsToDeterminePosition[ 4 ].Split( new[] { SET }, StringSplitOptions.None );

            var highFrequencyFilter = highFilterSplittedBySetText.Count() == 2 ?
                                          new DisplayFilter( filterSplittedByStringsToDeterminePosition[ 3 ], (string)null, highFilterSplittedBySetText[ 1 ] ) : 
                                          new DisplayFilter( filterSplittedByStringsToDeterminePosition[ 3 ], filterSplittedByStringsToDeterminePosition[ 4 ], (string)null );

            return new FilterConverterResult( lowFrequencyFilter, highFrequencyFilter );
        }

        /// <summary>
        /// Example: "1.1" and "2" give "LF1.1_HF2".
        /// </summary>
        public string ConvertRdnetDisplayNamesToGllInternalName( string lowFrequencyRdNet, string highFrequencyRdnet )
        {
            return "LF" + lowFrequencyRdNet + "_HF" + highFrequencyRdnet;
        }
    }
}

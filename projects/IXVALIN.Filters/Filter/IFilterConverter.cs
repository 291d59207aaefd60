/*
 * Declares name conversions: a display name becomes a result object, while a low- and
 * high-frequency Rdnet name pair, or one sub name, becomes a single internal name.
 */
namespace IXVALIN.Filters.Filter
{
    internal interface IFilterConverter
    {
        FilterConverterResult ConvertFilterDisplayNameToDisplayFilter(string filterGllInternalName);
        string ConvertRdnetDisplayNamesToGllInternalName(string lowFrequencyRdNet, string highFrequencyRdnet);
        string ConvertSubFilterNameToGllInternalName(string subRDNetFiltername);
    }
}

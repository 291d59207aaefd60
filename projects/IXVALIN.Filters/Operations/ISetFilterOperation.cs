/*
 * Declares setting one box's low- and high-frequency Rdnet filters, with sub defaulting to false.
 */
namespace IXVALIN.Filters.Operations
{
    internal interface ISetFilterOperation
    {
        void SetFilter(int boxIndex, string lowFrequencyRdnet, string highFrequencyRdnet, bool sub = false);
    }
}

/*
 * Position of the first box; only one value is defined.
 */
namespace IXVALIN.Statics.IxvalinAdapter
{
    internal enum Position
    {
        Default
    }
}

/*
 * Distinguishes the first and the last pin point; First is the default value.
 */
namespace IXVALIN.Statics.IxvalinAdapter
{
    public enum PinPointType
    {   
        First,
        Last
    }
}

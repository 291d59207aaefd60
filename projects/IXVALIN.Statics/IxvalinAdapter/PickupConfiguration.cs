/*
 * Pickup configuration of a calculation, explicitly numbered with Single as 0 and Dual as 1.
 */
namespace IXVALIN.Statics.IxvalinAdapter
{
    internal enum PickupConfiguration
    {
		Single = 0,
        Dual = 1
    }
}

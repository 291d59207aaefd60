/*
 * Flybar types the statics code distinguishes; only one value is defined.
 */
namespace IXVALIN.Statics.IxvalinAdapter
{
    public enum FlybarType
    {
        Default
    }
}

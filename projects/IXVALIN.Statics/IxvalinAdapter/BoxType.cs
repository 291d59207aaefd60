/*
 * Box types known to the statics code, numbered in declaration order.
 */
namespace IXVALIN.Statics.IxvalinAdapter
{
    public enum BoxType
    {
        HDL30, HDL50, HDL26, HDL28, TTL33, TTL55, TTL55GF, HDL35, HDL36, HDL38
    }
}

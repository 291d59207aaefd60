/*
 * Declares the model's two filter set types, Rdnet and Local, matching the GUI enum.
 */
namespace IXVALIN.Filters.Model
{
    public enum FilterSetTypes
    {
        Rdnet,
        Local,
    }
}

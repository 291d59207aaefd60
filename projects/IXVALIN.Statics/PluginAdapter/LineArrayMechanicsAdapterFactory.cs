/*
 * Wraps the host line array mechanics model in a new LineArrayMechanicsAdapter on every call.
 */
using S4.Plugin.LineArrayMechanics;

namespace IXVALIN.Statics.PluginAdapter
{
    internal class LineArrayMechanicsAdapterFactory : ILineArrayMechanicsAdapterFactory
    {
        public ILineArrayMechanicsAdapter Create(ILineArrayMechanics lineArrayMechanics)
        {
            return new LineArrayMechanicsAdapter(lineArrayMechanics);
        }
    }
}

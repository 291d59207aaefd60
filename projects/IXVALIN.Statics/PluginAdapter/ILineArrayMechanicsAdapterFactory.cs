/*
 * Builds a mechanics adapter around a given plugin line array mechanics object.
 */
using S4.Plugin.LineArrayMechanics;

namespace IXVALIN.Statics.PluginAdapter
{
    internal interface ILineArrayMechanicsAdapterFactory
    {
        ILineArrayMechanicsAdapter Create(ILineArrayMechanics lineArrayMechanics);
    }
}

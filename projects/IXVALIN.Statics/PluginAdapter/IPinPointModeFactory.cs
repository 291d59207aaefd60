/*
 * Creates pinpoint mode objects whose dependencies are injected afterwards.
 */
namespace IXVALIN.Statics.PluginAdapter
{
    internal interface IPinPointModeFactory
    {
        IPinpointModeWithInjection Create();
    }
}

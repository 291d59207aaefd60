/*
 * Contract for turning input strings into box or flybar types, with nullable results.
 */
using IXVALIN.Statics.PluginAdapter;
using IXVALIN.Statics.IxvalinAdapter;

namespace IXVALIN.Statics
{
    internal interface IFrameAndBoxTypeMapper
    {
        BoxType? GetBoxType(string input);
        FlybarType? GetFrameType(string input);
    }
}

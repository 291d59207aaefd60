/*
 * Contract mapping a frame type id and a pin point id to a nullable pin point type.
 */
using IXVALIN.Statics.PluginAdapter;
using IXVALIN.Statics.IxvalinAdapter;
using IXVALIN.Utils;

namespace IXVALIN.Statics
{
    internal interface IPinPointTypeMapper
    {
        PinPointType? GetPinPointType(string frameTypeId, string pinPointId);
    }
}

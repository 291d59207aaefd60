/*
 * Recognises the first and last pin point of two frame types by exact id pairs, e.g. "Flybar" with
 * "1-1AF" is First; every other frame or pin point id gives null.
 */
using IXVALIN.Statics.IxvalinAdapter;

namespace IXVALIN.Statics
{
    internal class PinPointTypeMapper : IPinPointTypeMapper
    {
        public PinPointType? GetPinPointType(string frameTypeId, string pinPointId)
        {
            if (frameTypeId == "HDL50-A Flybar" && pinPointId == "1-2A") return PinPointType.First;
            if (frameTypeId == "HDL50-A Flybar" && pinPointId == "22-23B") return PinPointType.Last;
            
            if (frameTypeId == "Flybar" && pinPointId == "1-1AF") return PinPointType.First;
            if (frameTypeId == "Flybar" && pinPointId == "68-28BR") return PinPointType.Last;

            return null;
        }
    }
}

/*
 * Translates frame and box model names from the host into the enums the calculation accepts,
 * returning null for any name it does not know so callers can tell supported arrays from
 * unsupported ones. Matching is exact and case-sensitive throughout.
 */
using System.Collections.Generic;
using IXVALIN.Statics.IxvalinAdapter;

namespace IXVALIN.Statics
{
    internal class FrameAndBoxTypeMapper : IFrameAndBoxTypeMapper
    {
        public BoxType? GetBoxType(string input)
        {
            // Several names can share one enum value, for example both "HDL50-A" and "HDL50-A 4K"
            // give BoxType.HDL50; a name matching no case falls through to null.
            switch (input)
            {
                case "HDL30-A":
                    return BoxType.HDL30;
                case "HDL50-A":
                case "HDL50-A 4K":
                    return BoxType.HDL50;
                case "HDL26-A":
                    return BoxType.HDL26;
                case "HDL35-AS":
                    return BoxType.HDL35;
                case "HDL36-AS":
                    return BoxType.HDL36;
                case "HDL38-AS":
                    return BoxType.HDL38;
                case "HDL28-A":
                    return BoxType.HDL28;
                case "TTL33-A II":
                case "TTL33-A":
                case "GF_TTL33-A":
                    return BoxType.TTL33;
                case "TTL55-A":
                    return BoxType.TTL55;
                case "TTL55-A-Groundframe":
                    return BoxType.TTL55GF;
            }

            return null;
        }

        public FlybarType? GetFrameType(string input)
        {
            // Every listed frame name yields FlybarType.Default, including both capitalisations
            // where both are listed; the list is rebuilt on each call.
            List<string> lightweightFrame = new List<string>
            {
                "Flybar",
                "Lightbar",
                "flybar",
                "lightbar",
                "HDL50-A Flybar",
                "Flybar Pos A",
                "Flybar Pos B",
                "keyFrame",
                "keyFrame1",
                "keyFrame2",
                "keyFrame3",
                "TTL55-A Long Flybar Flown",
                "TTL55-A Long Flybar Flown Middle hook",
                "TTL55-A Short Flybar Flown",
                "TTL55-A Groundframe",
            };

            if (lightweightFrame.Contains(input)) return FlybarType.Default;

            return null;
        }
    }
}

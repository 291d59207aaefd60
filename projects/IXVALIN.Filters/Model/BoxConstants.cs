namespace IXVALIN.Filters.Model
{
    using System.Collections.Generic;

    /// <summary>
    /// Shared type identifiers used to recognise sub boxes and rigging elements among the line
    /// array elements.
    /// </summary>
    public static class BoxConstants
    {
        public static List<string> SubLabels;
        private static string FlyBarPattern;
        public static System.Text.RegularExpressions.Regex FlyBarRegex;

        static BoxConstants()
        {
            // Matches any TypeId containing flybar, stack or ground, ignoring case. Matching
            // elements are excluded from box indexing.
            BoxConstants.FlyBarPattern = ".*(flybar|stack|ground).*";
            BoxConstants.SubLabels = new List<string>();

            // Navncode (HDL35-AS, HDL36-AS, HDL38-AS)
            BoxConstants.SubLabels.Add("HDL35-AS");
            BoxConstants.SubLabels.Add("HDL36-AS");
            BoxConstants.SubLabels.Add("HDL38-AS");

            // We use regex so the flybars can have more info before and after "flybar" 
            BoxConstants.FlyBarRegex = new System.Text.RegularExpressions.Regex(
                BoxConstants.FlyBarPattern,
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }
    }
}

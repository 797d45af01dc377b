/*
 * Groups a halftone flag, a line colour string and a transparency value; the only constructor
 * requires all three.
 */
namespace ViewHelper
{
    public class ElementOverrideJson
    {
        public ElementOverrideJson(bool bHalftone, string color, double trans)
        {
            halftone = bHalftone;
            lineColor = color;
            transparency = trans;
        }
        public bool halftone { get; set; }
        public string lineColor { get; set; }
        public double transparency { get; set; }
    }
}

/*
 * JSON model for exporting 2D views as SVG. SVG2D carries one base point and a list of SVGInfo
 * entries. Each entry names a view with its scale, crop-box corners and the id of its associated
 * level.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Schema;
using Newtonsoft.Json;

namespace SvgHelper
{
    public class SVG2D
    {
        [JsonProperty("base")]
        public SVGPoint BasePoint
        {
            get;set;
        }
        [JsonProperty("svg")]
        public List<SVGInfo> SVGList
        {
            get;set;
        }
        /// <summary>
        /// Leaves BasePoint and SVGList null, so callers must assign both before writing.
        /// </summary>
        public SVG2D()
        {
        }

    }
    public class SVGInfo
    {
     
        
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty("id")]
        public string ID
        {
            get; set;
        }
        /// <summary>
        /// SVG Name
        /// </summary>
        [JsonProperty("text")]
        public string Name
        {
            get; set;
        }
        /// <summary>
        /// Scale
        /// </summary>
        [JsonProperty("scale")]
        public int Scale
        {
            get; set;
        }
        /// <summary>
        /// Min Point
        /// </summary>
        [JsonProperty("min")]
        public SVGPoint CropBoxMin
        {
            get; set;
        }
        /// <summary>
        /// Max Point
        /// </summary>
        [JsonProperty("max")]
        public SVGPoint CropBoxMax
        {
            get; set;
        }
        /// <summary>
        /// View Relate to Level ID
        /// </summary>
        [JsonProperty("level")]
        public string GenLevel
        {
            get; set;
        }

        /// <summary>
        /// Sets only the id, name and scale; the crop-box corners and GenLevel stay null until
        /// assigned.
        /// </summary>
        public SVGInfo(string sID,string sName, int scale)
        {
            ID = sID;
            Name = sName;
            Scale = scale;
        }
    }

    /// <summary>
    /// A 2D point stored with float precision, written as "x" and "y".
    /// </summary>
    public class SVGPoint
    {
        [JsonProperty("x")]
        public float X
        {
            get;set;
        }
        [JsonProperty("y")]
        public float Y
        {
            get;set;
        }
        public SVGPoint(float x, float y)
        {
            X = x;
            Y = y;
        }
    }
}

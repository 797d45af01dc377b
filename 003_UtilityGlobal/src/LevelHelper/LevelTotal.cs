/*
 * JSON shapes for linked models and their levels, each carrying an id, a name and an axis-aligned
 * bounding box. LinkInfo also holds a doc string that is never written, and its Levels list stays
 * null until the caller assigns it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LevelHelper
{
    public class LinkInfo
    {
        [JsonProperty("id")]
        public string ID { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("box")]
        public boundingBoxJson LinkBox { get; set; }

        [JsonProperty("levels")]
        public List<LevelInfo> Levels { get; set; }

        /// <summary>
        /// In-memory only, because JsonIgnore keeps it out of the written link entry.
        /// </summary>
        [JsonIgnore]
        public string doc { get; set; }

        public LinkInfo(string sID, string sName, boundingBoxJson linkbox, string doc)
        {
            ID = sID;
            Name = sName;
            LinkBox = linkbox;
            this.doc = doc;
        }
    }

    public class LevelInfo
    {
        [JsonProperty("id")]
        public string ID { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("box")]
        public boundingBoxJson LevelBox { get; set; }

        public LevelInfo(string sID, string sName, boundingBoxJson levelbox)
        {
            ID = sID;
            Name = sName;
            LevelBox = levelbox;
        }
    }

    public class boundingBoxJson
    {
        [JsonProperty("min")]
        public double[] minpt { get; set; }

        [JsonProperty("max")]
        public double[] maxpt { get; set; }

        public boundingBoxJson(double[] min, double[] max)
        {
            // Copies the first three entries of each input, so later edits to min or max leave the
            // box unchanged; inputs shorter than three throw IndexOutOfRangeException, and extra
            // entries are dropped.
            minpt = new double[3] { min[0], min[1], min[2] };
            maxpt = new double[3] { max[0], max[1], max[2] };
        }
    }
}

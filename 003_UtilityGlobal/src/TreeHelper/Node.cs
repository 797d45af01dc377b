/*
 * Tree nodes for a project structure and a space hierarchy. Each root holds a name and a list of
 * child nodes, and the nodes nest recursively, written with the keys id, text and children. Every
 * constructor creates the Children list, so a leaf serializes as an empty array rather than null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TreeHelper
{
    public class ProjectTreeJson
    {
        public ProjectTreeJson()
        {
            // A root is not an element, and its Name stays null until it is set.
            IsElem = false;
            Children = new List<TreeElementJson>();
        }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// The key is written exactly as "Iselem", with a capital I, in both the root and the
        /// element nodes.
        /// </summary>
        [JsonProperty("Iselem")]
        public bool IsElem { get; set; }

        [JsonProperty("children")]
        public List<TreeElementJson> Children { get; set; }
    }


    public class TreeElementJson
    {
        public TreeElementJson()
        {
            Children = new List<TreeElementJson>();

            ID = "";
            Name = "";
            Elev = 0;
            IsElem = false;
        }

        /// <summary>
        /// Elevation defaults to 0 when the caller omits it, which suits nodes that have no level.
        /// </summary>
        public TreeElementJson(string Id, string name, bool isElement, double elev = 0)
        {
            ID = Id;
            Name = name;
            IsElem = isElement;
            Elev = elev;
            Children = new List<TreeElementJson>();
        }

        [JsonProperty("id")]
        public string ID { get; set; }

        [JsonProperty("text")]
        public string Name { get; set; }

        [JsonProperty("elev")]
        public double Elev { get; set; }

        [JsonProperty("children")]
        public List<TreeElementJson> Children { get; set; }

        [JsonProperty("Iselem")]
        public bool IsElem { get; set; }
    }


    /// <summary>
    /// The root of the space tree; unlike ProjectTreeJson it has no element flag.
    /// </summary>
    public class SpaceTreeJson
    {
        public SpaceTreeJson()
        {
            Children = new List<SpaceTreeElementJson>();
        }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("children")]
        public List<SpaceTreeElementJson> Children { get; set; }
    }


    public class SpaceTreeElementJson
    {
        /// <summary>
        /// Starts with an empty id and name and an empty Children list.
        /// </summary>
        public SpaceTreeElementJson()
        {
            Children = new List<SpaceTreeElementJson>();

            ID = "";
            Name = "";
        }

        [JsonProperty("id")]
        public string ID { get; set; }

        [JsonProperty("text")]
        public string Name { get; set; }

        [JsonProperty("children")]
        public List<SpaceTreeElementJson> Children { get; set; }

    }
}

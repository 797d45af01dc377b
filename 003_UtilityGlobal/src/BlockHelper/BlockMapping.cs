/*
 * Holds block-to-material assignments for JSON serialization with Newtonsoft.Json. A BlockMapping
 * wraps a list of BlockMappingItem entries, each tying a block id to a material id, a transform
 * string, an rpc flag and a list of element strings. The JsonProperty attributes fix the camelCase
 * keys written, whatever the C# property names are.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BlockHelper
{
    public class BlockMapping
    {
        public BlockMapping(List<BlockMappingItem> blocks)
        {
            // Stores the caller's list reference as is, so later changes to that list show up in
            // the mapping.
            BlockMappings = blocks;
        }

        [JsonProperty("blockMappingItems")]
        public List<BlockMappingItem> BlockMappings { get; set; }
    }

    public class BlockMappingItem
    {
        public BlockMappingItem(string sBlkId,string sMatId, string sTransform, bool bRPC = false)
        {
            BlockId = sBlkId;
            MaterialId = sMatId;
            Transform = sTransform;
            IsRPCElement = bRPC;
            // Starts elems empty, so callers can add element strings without a null check.
            elems = new List<string>();
        }

        [JsonProperty("blockId")]
        public string BlockId { get; set; }
        [JsonProperty("materialId")]
        public string MaterialId { get; set; }

        [JsonProperty("transform")]
        public string Transform { get; set; }

        [JsonProperty("rpc")]
        public bool IsRPCElement { get; set; }

        [JsonProperty("elems")]
        public List<string> elems { get; set; }
    }
}

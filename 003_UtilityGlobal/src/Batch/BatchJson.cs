/*
 * Data shapes for a batch: a list of items, each with a name and a cats list.
 */
using System.Collections.Generic;

namespace Batch
{
    public class BatchJson
    {
        public List<BatchItem> batch { get; set; }
    }

    public class BatchItem
    {
        public string name { get; set; }
        public List<string> cats { get; set; }
    }
}

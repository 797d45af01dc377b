/*
 * Generic reply envelope: a numeric Type code, a message and an untyped payload.
 */
using System;
using Newtonsoft.Json;

namespace UtilityGlobal
{
    public class AjaxResult
    {
        public int Type { get; set; }
        public string Message { get; set; }
        public object ResultData { get; set; }
    }
}

using System.Collections.Generic;
using Newtonsoft.Json;

namespace Property
{
    /// <summary>
    /// 构件类型参数
    /// </summary>
    public class ElementParameterEvroTec
    {
        /// <summary>
        /// 构件ID
        /// </summary>
        public string ElementID { get; set; }

        /// <summary>
        /// 族ID
        /// </summary>
        public string FamilyID { get; set; }

        /// <summary>
        /// 构件参数列表
        /// </summary>
        public List<ParameterEvroTec> ElementParameters { get; set; }

        /// <summary>
        /// 是否有面积参数
        /// </summary>
        public bool HasArea { get; set; }

        /// <summary>
        /// 是否有体积参数
        /// </summary>
        public bool HasVolume { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ElementParameterEvroTec()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="elementID">为构件参数赋参数</param>
        public ElementParameterEvroTec(string elementID, string familyID, List<ParameterEvroTec> elementParameters)
        {
            // The parameter list is stored by reference, so later changes to the caller's list
            // show up here.
            ElementID = elementID;
            FamilyID = familyID;
            ElementParameters = elementParameters;
            // Both flags start false and are never derived from the list here; whoever builds the
            // object must set them.
            HasArea = false;
            HasVolume = false;
        }
    }

    /// <summary>
    /// 该类为构件属性中的单个属性
    /// </summary>
    public class ParameterEvroTec
    {
        /// <summary>
        ///构造方法
        /// </summary>
        public ParameterEvroTec()
        {
            // Every text field starts as an empty string so unset values serialize as "" instead
            // of null.
            ParameterName = "";
            ParaGuid = "";
            ParaStorageType = "";
            ParaUnitType = "";
            ParaDisplayUnitType = "";
            BuiltInGroup = "";
            // ParaValue and TrueValue are kept apart: the display value and the underlying value
            // can differ, and both are exported.
            ParaValue = "";
            TrueValue = "";
        }

        /// <summary>
        ///参数名称
        /// </summary>
        [JsonProperty("name")]
        public string ParameterName { get; set; }

        /// <summary>
        ///StrGUID
        /// </summary>
        [JsonProperty("guid")]
        public string ParaGuid { get; set; }

        /// <summary>
        ///参数存储类型
        /// </summary>
        [JsonProperty("styp")]
        public string ParaStorageType { get; set; }

        /// <summary>
        ///参数值对应的单位类型
        /// </summary>
        [JsonProperty("utyp")]
        public string ParaUnitType { get; set; }

        /// <summary>
        ///显示单位的类型
        /// </summary>
        [JsonProperty("dutyp")]
        public string ParaDisplayUnitType { get; set; }

        /// <summary>
        ///内建参数组的类型
        /// </summary>
        [JsonProperty("grp")]
        public string BuiltInGroup { get; set; }

        /// <summary>
        ///参数值
        /// </summary>
        [JsonProperty("v")]
        public string ParaValue { get; set; }

        /// <summary>
        ///参数真实值
        /// </summary>
        [JsonProperty("tv")]
        public string TrueValue { get; set; }
    }
}

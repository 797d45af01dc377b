/*
 * Data holders for MEP system sections: hydraulic totals for each section, property records for
 * each element, connectors grouped by direction that list the system ids they touch, and tree
 * nodes for a system hierarchy. Most of these classes have no JsonProperty attributes, so
 * Newtonsoft writes their members under the names as declared, and the public fields of
 * ElementConnector are written as well.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MEPSystemHelper
{
    //存放暖通系统信息
    public class MEPSectionJson
    {
        /// <summary>
        /// Zeroes every number and creates two empty lists; element2connector is not set here and
        /// stays null.
        /// </summary>
        public MEPSectionJson()
        {
            number = 0;  //数量，根据暖通系统类型决定其含义（回路数量或者支路数量）
            iscritical = false;  //该暖通系统是否是给排水专业的关键路径
            fixtureunit = 0; //用水量指标
            flow = 0;  //流通量
            friction = 0; //耗散力
            frictionfactor = 0;
            reynoldsnumber = 0;
            roughness = 0;
            totalcoefficient = 0;
            totalcurveLength = 0;
            totalpressureLoss = 0;
            velocity = 0; //速率
            velocitypressure = 0;
            element2property = new List<MEPSectionElementJson>();
            element2section = new List<string>();
        }

        /// <summary>
        /// 数量，根据暖通系统类型决定其含义（回路数量或者支路数量）
        /// </summary>
        public int number { get; set; }

        /// <summary>
        /// 是否是给排水专业的关键路径
        /// </summary>
        public bool iscritical { get; set; }

        /// <summary>
        /// 用水量指标
        /// </summary>
        public double fixtureunit { get; set; }

        /// <summary>
        /// 流通量
        /// </summary>
        public double flow { get; set; }

        /// <summary>
        /// 耗散力
        /// </summary>
        public double friction { get; set; }

        public double frictionfactor { get; set; }

        public double reynoldsnumber { get; set; }

        public double roughness { get; set; }

        public double totalcoefficient { get; set; }

        public double totalcurveLength { get; set; }

        public double totalpressureLoss { get; set; }

        /// <summary>
        /// 速率
        /// </summary>
        public double velocity { get; set; }

        public double velocitypressure { get; set; }

        /// <summary>
        /// 属性列表，存储和该暖通系统相关的所有属性
        /// </summary>
        public List<MEPSectionElementJson> element2property { get; set; }

        /// <summary>
        /// 该暖通系统中包含的构件的id编号
        /// </summary>
        public List<string> element2section { get; set; }

        /// <summary>
        /// 存储构建的连接件
        /// </summary>
        public List<ElementConnector> element2connector { get; set; }
    }

    /// <summary>
    /// 构建节点（存储构建的连接件）
    /// </summary>
    public class ElementConnector
    {
        /// <summary>
        /// The class has no constructor, so the id and all three connector lists are null until
        /// assigned.
        /// </summary>
        public string id;
        public List<ConnectorInfo> outconnector;
        public List<ConnectorInfo> inconnector;
        public List<ConnectorInfo> bidirectionalconnector;
    }

    /// <summary>
    /// 具体构建节点的信息，里面存储该节点还和哪些暖通系统相关
    /// </summary>
    public class ConnectorInfo
    {
        public string id { get; set; }

        /// <summary>
        /// Ids of the systems this connector is associated with; null until assigned.
        /// </summary>
        public List<string> systemid { get; set; }
    }

    /// <summary>
    /// 系统属性（存储和系统相关的属性）
    /// </summary>
    public class MEPSectionElementJson
    {
        /// <summary>
        /// The only constructor requires an element id and zeroes the numeric values.
        /// </summary>
        public MEPSectionElementJson(string sid)
        {
            id = sid;
            coefficient = 0;
            pressuredrop = 0;
            segmentlength = 0;
            ismain = false;
        }

        public string id { get; set; }

        public double coefficient { get; set; }

        public double pressuredrop { get; set; }

        public double segmentlength { get; set; }

        public bool ismain { get; set; }
    }


    /// <summary>
    /// 重力流渲染颜色涉及到的构件标签信息
    /// </summary>
    public class baseequipment
    {
        /// <summary>
        /// Starts with an empty id and two empty lists, so both lists serialize as [] rather than
        /// null.
        /// </summary>
        public baseequipment()
        {
            id = "";
            assignedelecsystem = new List<string>();
            createdelecsystem = new List<string>();
        }

        public string id { get; set; }

        public List<string> assignedelecsystem { get; set; }

        public List<string> createdelecsystem { get; set; }
    }

    /// <summary>
    /// A recursive node written as id, text and children; Children starts empty, so a leaf
    /// serializes as [] rather than null.
    /// </summary>
    public class SystemTreeElementJson
    {
        public SystemTreeElementJson()
        {
            Children = new List<SystemTreeElementJson>();
            ID = "";
            Name = "";
        }

        [JsonProperty("id")]
        public string ID { get; set; }

        [JsonProperty("text")]
        public string Name { get; set; }

        [JsonProperty("children")]
        public List<SystemTreeElementJson> Children { get; set; }
    }
}

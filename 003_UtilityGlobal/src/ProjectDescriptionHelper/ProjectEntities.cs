/*
 * Describes an exported project. ProjectDescriptionJson is the JSON root, holding counts, relative
 * folder names, project info, links, per-level grids and sheet/view maps, and its constructor
 * fills defaults so every collection exists before callers add to it. ProjectDescriptionTxt is a
 * simpler descriptor with no key attributes, and meteTriangle tallies face counts per category.
 */
using LevelHelper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ProjectDescriptionHelper
{
    public class ProjectDescriptionJson
    {
        [JsonProperty("id")]
        public string ID { get; set; }

        [JsonProperty("cnt")]
        public int ElementCnt { get; set; }

        /// <summary>
        /// A long rather than an int, so large triangle totals do not overflow the way ElementCnt
        /// could.
        /// </summary>
        [JsonProperty("trianglecnt")]
        public long TriangleCnt { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("url")]
        public string url { get; set; }

        [JsonProperty("mv")]
        public string mainViewName { get; set; }

        [JsonProperty("bpt")]
        public double[] ExportBasePoint { get; set; }

        ///场地坐标
        [JsonProperty("coordinary")]
        public double[] SiteLocation { get; set; }

        /// <summary>
        /// Not created by the constructor, so it stays null until the caller assigns it.
        /// </summary>
        [JsonProperty("mod")]
        public List<string> modelNames { get; set; }

        ///db储存相对路径
        [JsonProperty("dbpath")]
        public string DBPath { get; set; }

        ///模型储存相对路径
        [JsonProperty("mpath")]
        public string ModelPath { get; set; }

        ///视图储存相对路径
        [JsonProperty("vpath")]
        public string ViewPath { get; set; }

        ///模型纹理储存相对路径
        [JsonProperty("tpath")]
        public string TexturePath { get; set; }

        ///项目树储存相对路径
        [JsonProperty("tree")]
        public string ProjectTreePath { get; set; }

        ///项目信息
        [JsonProperty("desc")]
        public Dictionary<string, string> PrjInfo { get; set; }

        ///是否需要导出2d数据
        [JsonProperty("has2d")]
        public bool IsExport2D { get; set; }

        ///是否需要导出房间信息
        [JsonProperty("hasspace")]
        public bool IsExportSpace { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        ///链接
        [JsonProperty("links")]
        public List<LinkInfo> Links { get; set; }

        /// <summary>
        /// 各楼层轴网信息
        /// </summary>
        [JsonProperty("levelgrids")]
        public List<GridHelper.LevelGridJson> LevelGrids { get; set; }

        /// <summary>
        /// Maps one sheet to many view ids; this class does not keep it in step with View2Sheet.
        /// </summary>
        [JsonProperty("sheet2view")]
        public Dictionary<string, List<string>> Sheet2View { get; set; }

        /// <summary>
        /// The reverse lookup, holding one sheet id per view.
        /// </summary>
        [JsonProperty("view2sheet")]
        public Dictionary<string, string> View2Sheet { get; set; }
        /// <summary>
        /// Relative folders default to "View", "Model", "DB", "textures" and "ModelStructure", and
        /// url defaults to ""; Version, mainViewName and modelNames stay null.
        /// </summary>
        public ProjectDescriptionJson(string sId, string sName)
        {
            ID = sId;
            Name = sName;
            ElementCnt = 0;
            TriangleCnt = 0;
            url = "";
            ViewPath = "View";
            ModelPath = "Model";
            DBPath = "DB";
            TexturePath = "textures";
            ProjectTreePath = "ModelStructure";

            PrjInfo = new Dictionary<string, string>();

            IsExport2D = false;
            IsExportSpace = false;

            Links = new List<LinkInfo>();

            LevelGrids = new List<GridHelper.LevelGridJson>();

            Sheet2View = new Dictionary<string, List<string>>();
            View2Sheet = new Dictionary<string, string>();

            // A 4x4 matrix flattened into 16 values: the identity by default.
            ExportBasePoint = new double[16] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
            // The site location starts as three zeros.
            SiteLocation = new double[3];
        }
    }

    public class ProjectDescriptionTxt
    {
        public string ProjectName { get; set; }

        public string Image { get; set; }

        public Dictionary<string, string> Desc { get; set; }

        public string VersionName { get; set; }

        public string DocType { get; set; }

        /// <summary>
        /// Image is always set to "Thumbnail", and Desc starts empty.
        /// </summary>
        public ProjectDescriptionTxt(string sName, string sVersionName, string docType)
        {
            ProjectName = sName;
            Image = "Thumbnail";
            VersionName = sVersionName;
            DocType = docType;
            Desc = new Dictionary<string, string>();
        }

    }

    public class meteTriangle
    {
        [JsonProperty("mcnt")]
        public int ModelCount { get; set; }

        [JsonProperty("face")]
        public long FaceCnt { get; set; }

        [JsonProperty("catf")]
        public Dictionary<string, long> CategoryFace { get; set; }

        /// <summary>
        /// ModelCount is not set and keeps its default of 0.
        /// </summary>
        public meteTriangle()
        {
            FaceCnt = 0;
            CategoryFace = new Dictionary<string, long>();
        }
    }
}

/*
 * Holds the camera and view settings of one view as a flat record that Newtonsoft.Json reads and
 * writes under the short keys named in each JsonProperty attribute. The three constructors fill
 * different subsets of the properties: the eight-argument one sets projection and frustum values,
 * and the array one sets the origin and crop box flags. The empty constructor leaves every
 * property at its default. Points and directions are plain double arrays whose length is never
 * checked.
 */
using System;
using System.Data.SQLite;
using Newtonsoft.Json;

namespace ViewHelper
{
    public class CameraJson
    {
        /// <summary>
        /// Json.NET uses a public parameterless constructor when one exists, then assigns each
        /// property from its JSON key.
        /// </summary>
        public CameraJson()
        {
            
        }
        /// <summary>
        /// Arrays, ViewScale, crop and section values are left at their defaults here: arrays null,
        /// booleans false, ViewScale 0.
        /// </summary>
        public CameraJson(bool bPerspective, double dFarDistance, double dNearDistance, double dTargetDistance, double dRightOffset, double dUpOffset,
        double dHorizontalExtent, double dVerticalExtent)
        {
            IsPerspective = bPerspective;
            FarDistance = dFarDistance;
            NearDistance = dNearDistance;
            TargetDistance = dTargetDistance;
            RightOffset = dRightOffset;
            UpOffset = dUpOffset;
            HorizontalExtent = dHorizontalExtent;
            VerticalExtent = dVerticalExtent;
        }
        /// <summary>
        /// The caller's array is stored as is, so later changes to it show in OriginPt; the crop
        /// box starts visible but inactive.
        /// </summary>
        public CameraJson(double[] origin)
        {
            OriginPt = origin;
            CropBoxActive = false;
            CropBoxVisible = true;
        }
        /// <summary>
        /// Each attribute string is the key written to JSON, so changing one stops older stored
        /// JSON from filling that property.
        /// </summary>
        [JsonProperty("pers")]
        public bool IsPerspective { get; set; }
        [JsonProperty("fd")]
        public double FarDistance { get; set; }
        [JsonProperty("nd")]
        public double NearDistance { get; set; }
        [JsonProperty("td")]
        public double TargetDistance { get; set; }
        [JsonProperty("roff")]
        public double RightOffset { get; set; }
        [JsonProperty("uoff")]
        public double UpOffset { get; set; }
        [JsonProperty("hext")]
        public double HorizontalExtent { get; set; }
        [JsonProperty("vext")]
        public double VerticalExtent { get; set; }
        [JsonProperty("org")]
        public double[] OriginPt { get; set; }
        [JsonProperty("vdir")]
        public double[] ViewDirection { get; set; }
        [JsonProperty("udir")]
        public double[] ViewUpDirection { get; set; }
        [JsonProperty("rdir")]
        public double[] ViewRightDirection { get; set; }
        [JsonProperty("scale")]
        public Int32 ViewScale { get; set; }
        [JsonProperty("crpatv")]
        public bool CropBoxActive { get; set; }
        [JsonProperty("crpvbl")]
        public bool CropBoxVisible { get; set; }
        [JsonProperty("crpmin")]
        public double[] CropBoxMin { get; set; }
        [JsonProperty("crpmax")]
        public double[] CropBoxMax { get; set; }
        [JsonProperty("secactive")]
        public bool SectionActive { get; set; }
        [JsonProperty("secmin")]
        public double[] SectionBoxMin { get; set; }
        [JsonProperty("secmax")]
        public double[] SectionBoxMax { get; set; }
        [JsonProperty("secorg")]
        public double[] SectionBoxOrg { get; set; }
        [JsonProperty("secxdir")]
        public double[] SectionBoxXDirection { get; set; }
        [JsonProperty("secydir")]
        public double[] SectionBoxYDirection { get; set; }
        [JsonProperty("seczdir")]
        public double[] SectionBoxZDirection { get; set; }
        [JsonProperty("displaystyle")]
        public string DisplayStyle { get; set; }

    }
}

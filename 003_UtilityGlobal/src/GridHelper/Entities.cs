/*
 * Grid geometry entities that Newtonsoft.Json writes with short lowercase keys. The abstract base
 * holds the fields every grid shares and turns its enum arguments into the strings written under
 * "gridtype" and "labelside". Each subclass adds the fields of one shape, storing points as flat
 * lists of doubles. A multigrid nests further GridJson objects, and LevelGridJson groups a list of
 * grids under one elevation and id.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace GridHelper
{
    /// <summary>
    /// Common base for every grid shape; only subclasses are instantiated, and each passes its
    /// arguments straight through to this constructor.
    /// </summary>
    public abstract class GridJson
    {
        [JsonProperty("gridtype")]
        public string GridType { get; set; }

        [JsonProperty("name")]
        public string LabelName { get; set; }

        [JsonProperty("labelside")]
        public string LabelSide { get; set; }

        [JsonProperty("cyclic")]
        public bool IsCyclic { get; set; }

        /// <summary>
        /// Kept in memory but never written; in the output, elevation appears only through
        /// LevelGridJson.
        /// </summary>
        [JsonIgnore]
        public double Elevation { get; set; }

        public GridJson(string sName, eGridType gType, eLabelSide lside, bool bIsCyclic)
        {
            LabelName = sName;
            IsCyclic = bIsCyclic;

            // The tag comes from the gType argument, not from the concrete subclass, so new
            // GridArcJson(..., eGridType.eLine, ...) writes "line"; callers must pass the matching
            // value, and any unlisted value writes "".
            switch (gType)
            {
                case eGridType.eLine: GridType = "line"; break;
                case eGridType.eArc: GridType = "arc"; break;
                case eGridType.eEllipse: GridType = "ellipse"; break;
                case eGridType.eHermiteSpline: GridType = "hermitespline"; break;
                case eGridType.eNurbSpline: GridType = "nurbspline"; break;
                case eGridType.eCylindricalHelix: GridType = "cylinricalhelix"; break;
                case eGridType.eMultiGrid: GridType = "multigrid"; break;
                default: GridType = ""; break;
            }

            // An unlisted label side falls back to "both", the same string eBoth gives, while
            // eNone writes "none".
            switch (lside)
            {
                case eLabelSide.eLeft: LabelSide = "left"; break;
                case eLabelSide.eRight: LabelSide = "right"; break;
                case eLabelSide.eBoth: LabelSide = "both"; break;
                case eLabelSide.eNone: LabelSide = "none"; break;
                default: LabelSide = "both"; break;
            }
        }
    }
    
    public class GridLineJson : GridJson
    {
        /// <summary>
        /// Coordinates are a flat list with no length check, and it stays null until the caller
        /// assigns it.
        /// </summary>
        [JsonProperty("startpt")]
        public List<double> StartPoint { get; set; }

        [JsonProperty("endpt")]
        public List<double> EndPoint { get; set; }

        public GridLineJson(string sName, eGridType gType, eLabelSide lside, bool bIsCyclic) : base(sName, gType, lside, bIsCyclic)
        {
        }
    }

    public class GridArcJson : GridJson
    {
        [JsonProperty("radius")]
        public double Radius { get; set; }

        [JsonProperty("centerpt")]
        public List<double> CenterPoint { get; set; }

        /// <summary>
        /// Units are not converted here; the angles are written exactly as the caller sets them.
        /// </summary>
        [JsonProperty("startangle")]
        public double StartAngle { get; set; }

        [JsonProperty("endangle")]
        public double EndAngle { get; set; }

        public GridArcJson(string sName, eGridType gType, eLabelSide lside, bool bIsCyclic) : base(sName, gType, lside, bIsCyclic)
        {
        }
    }

    public class GridEllipseJson : GridJson
    {
        /// <summary>
        /// Radii along the two axes; equal values describe a circle in the same form as an arc.
        /// </summary>
        [JsonProperty("radiusx")]
        public double RadiusX { get; set; }

        [JsonProperty("radiusy")]
        public double RadiusY { get; set; }

        [JsonProperty("centerpt")]
        public List<double> CenterPoint { get; set; }

        [JsonProperty("startangle")]
        public double StartAngle { get; set; }

        [JsonProperty("endangle")]
        public double EndAngle { get; set; }

        public GridEllipseJson(string sName, eGridType gType, eLabelSide lside, bool bIsCyclic) : base(sName, gType, lside, bIsCyclic)
        {
        }
    }

    public class GridHermiteSplineJson : GridJson
    {
        /// <summary>
        /// Control points are flattened into one list; nothing checks that Parameters and Tangents
        /// have matching lengths.
        /// </summary>
        [JsonProperty("ctrpts")]
        public List<double> ControlPoints {get;set;}

        [JsonProperty("parameters")]
        public double[] Parameters { get; set; }

        [JsonProperty("tangents")]
        public List<double> Tangents { get; set; }

        /// <summary>
        /// Independent of the base IsCyclic; the two flags are written separately as "periodic" and
        /// "cyclic".
        /// </summary>
        [JsonProperty("periodic")]
        public bool IsPeriodic { get; set; }

        public GridHermiteSplineJson(string sName, eGridType gType, eLabelSide lside, bool bIsCyclic, bool bIsPeriodic) : base(sName, gType, lside, bIsCyclic)
        {
            IsPeriodic = bIsPeriodic;
        }
    }

    public class GridNurbSplineJson : GridJson
    {
        [JsonProperty("ctrpts")]
        public List<double> ControlPoints { get; set; }

        [JsonProperty("degree")]
        public int Degree { get; set; }

        [JsonProperty("knots")]
        public double[] Knots { get; set; }

        [JsonProperty("weights")]
        public double[] Weights { get; set; }

        [JsonProperty("rational")]
        public bool IsRational { get; set; }

        [JsonProperty("closed")]
        public bool IsClosed { get; set; }

        /// <summary>
        /// Only IsRational and IsClosed come from the constructor; Degree stays 0 and Knots and
        /// Weights stay null until assigned.
        /// </summary>
        public GridNurbSplineJson(string sName, eGridType gType, eLabelSide lside, bool bIsCyclic, bool bIsRational, bool bClosed) : base(sName, gType, lside, bIsCyclic)
        {
            IsRational = bIsRational;
            IsClosed = bClosed;
        }
    }

    public class GridCylindricalHelixJson : GridJson
    {
        /// <summary>
        /// A flat list of tessellated coordinates that the caller fills in; the constructor does
        /// not create it.
        /// </summary>
        [JsonProperty("tessellate")]
        public List<double> Tessellate { get; set; }

        [JsonProperty("righthand")]
        public bool IsRightHand { get; set; }

        public GridCylindricalHelixJson(string sName, eGridType gType, eLabelSide lside, bool bIsCyclic, bool bRightHand) : base(sName, gType, lside, bIsCyclic)
        {
            IsRightHand = bRightHand;
        }
    }

    public class GridMultiGridJson : GridJson
    {
        /// <summary>
        /// Newtonsoft serializes each nested grid with its runtime subclass's fields; the list is
        /// null until assigned.
        /// </summary>
        [JsonProperty("grids")]
        public List<GridJson> Grids { get; set; }

        public GridMultiGridJson(string sName, eGridType gType, eLabelSide lside, bool bIsCyclic) : base(sName, gType, lside, bIsCyclic)
        {
        }
    }

    /// <summary>
    /// 楼层之间的轴网
    /// </summary>
   public class LevelGridJson
    {
        [JsonProperty("elevation")]
        public double Elevation { get; set; }

        [JsonProperty("id")]
        public string ID { get; set; }

        [JsonProperty("grid")]
        public List<GridJson> Grids { get; set; }

        /// <summary>
        /// Stores the caller's list reference, not a copy, so later changes to that list show up
        /// here.
        /// </summary>
        public LevelGridJson(double dElevation, string eID, List<GridJson> lstGrid)
        {
            Elevation = dElevation;
            ID = eID;
            Grids = lstGrid;
        }
    }
}

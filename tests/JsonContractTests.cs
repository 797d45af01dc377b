/*
 * Pins the JSON exchanged with the viewer and the web portal. Json.NET serialisation of project
 * descriptions, grids and cameras must give exactly the asserted keys and values, and portal
 * responses must deserialise into their envelope classes. Expected strings are written with single
 * quotes and converted by Json. A changed property name, key order, default value or enum string
 * therefore breaks the equality checks.
 */
using System.Collections.Generic;
using GridHelper;
using LevelHelper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProjectDescriptionHelper;
using UtilityGlobal;
using ViewHelper;
using Xunit;

namespace Tests
{
    public class JsonContractTests
    {
        /// <summary>
        /// Every single quote becomes a double quote, so an expected string cannot contain a
        /// literal apostrophe.
        /// </summary>
        static string Json(string singleQuoted)
        {
            return singleQuoted.Replace('\'', '"');
        }

        [Fact]
        public void AProjectDescriptionSerialisesUnderTheViewersKeys()
        {
            var prj = new ProjectDescriptionJson("p1", "House");
            var link = new LinkInfo("L0", "Main", new boundingBoxJson(new double[] { 0, 0, 0 }, new double[] { 10, 20, 30 }), "host document");
            // The level's min array has four values, but the expected JSON shows three, so the
            // serialised box keeps only the first three.
            link.Levels = new List<LevelInfo> { new LevelInfo("Lv1", "Level 1", new boundingBoxJson(new double[] { 0, 0, 0, 9 }, new double[] { 10, 20, 3 })) };
            prj.Links.Add(link);
            // Only the line-specific members are set here. The expected output shows the line grid
            // without radius or angles.
            var line = new GridLineJson("A", eGridType.eLine, eLabelSide.eBoth, false) { StartPoint = new List<double> { 0, 0 }, EndPoint = new List<double> { 10, 0 }, Elevation = 3 };
            // StartAngle is left unset and serialises as 0.0, and the arc output carries no start
            // or end points.
            var arc = new GridArcJson("1", eGridType.eArc, eLabelSide.eLeft, true) { Radius = 5, CenterPoint = new List<double> { 1, 2 }, EndAngle = 1.5 };
            // The elevation 3 serialises as 3.0 and comes first in the level grid object.
            prj.LevelGrids.Add(new LevelGridJson(3, "Lv1", new List<GridJson> { line, arc }));

            // The exact string also checks key order. Defaults the test never sets appear in the
            // output: the identity bpt matrix, the DB, Model, View, textures and ModelStructure
            // folder names, null mv, mod and version, and empty desc, sheet2view and view2sheet
            // objects.
            Assert.Equal(Json("{'id':'p1','cnt':0,'trianglecnt':0,'name':'House','url':'','mv':null,"
                + "'bpt':[1.0,0.0,0.0,0.0,0.0,1.0,0.0,0.0,0.0,0.0,1.0,0.0,0.0,0.0,0.0,1.0],'coordinary':[0.0,0.0,0.0],'mod':null,"
                + "'dbpath':'DB','mpath':'Model','vpath':'View','tpath':'textures','tree':'ModelStructure','desc':{},'has2d':false,'hasspace':false,'version':null,"
                + "'links':[{'id':'L0','name':'Main','box':{'min':[0.0,0.0,0.0],'max':[10.0,20.0,30.0]},"
                + "'levels':[{'id':'Lv1','name':'Level 1','box':{'min':[0.0,0.0,0.0],'max':[10.0,20.0,3.0]}}]}],"
                + "'levelgrids':[{'elevation':3.0,'id':'Lv1','grid':["
                + "{'startpt':[0.0,0.0],'endpt':[10.0,0.0],'gridtype':'line','name':'A','labelside':'both','cyclic':false},"
                + "{'radius':5.0,'centerpt':[1.0,2.0],'startangle':0.0,'endangle':1.5,'gridtype':'arc','name':'1','labelside':'left','cyclic':true}]}],"
                + "'sheet2view':{},'view2sheet':{}}"), JsonConvert.SerializeObject(prj));
        }

        [Fact]
        public void GridTypesAndLabelSidesHaveTheViewersStringsAndFallBacks()
        {
            // The array order follows enum values 1 to 7 and 1 to 4, because the loops cast i
            // directly to the enum.
            string[] types = { "line", "arc", "ellipse", "hermitespline", "nurbspline", "cylinricalhelix", "multigrid" };
            string[] sides = { "left", "right", "both", "none" };
            for (int i = 1; i <= 7; i++)
            {
                Assert.Equal(types[i - 1], new GridMultiGridJson("A", (eGridType)i, eLabelSide.eNone, false).GridType);
            }
            for (int i = 1; i <= 4; i++)
            {
                Assert.Equal(sides[i - 1], new GridMultiGridJson("A", eGridType.eLine, (eLabelSide)i, false).LabelSide);
            }
            // A grid type of 0 and a label side of 9 fall outside the mapped values. The type
            // falls back to an empty string and the side to both.
            var unknown = new GridMultiGridJson("A", (eGridType)0, (eLabelSide)9, false);
            Assert.Equal("", unknown.GridType);
            Assert.Equal("both", unknown.LabelSide);
        }

        [Fact]
        public void ACameraFromTheEightValueConstructorKeepsThem()
        {
            // The eight constructor arguments are read back in order under pers, fd, nd, td, roff,
            // uoff, hext and vext. Doubles serialise with a decimal point, so 100 becomes 100.0.
            JObject camera = JObject.FromObject(new CameraJson(true, 100, 0.1, 50, 1, 2, 30, 20));
            Assert.Equal(Json("[true,100.0,0.1,50.0,1.0,2.0,30.0,20.0]"),
                new JArray(camera["pers"], camera["fd"], camera["nd"], camera["td"], camera["roff"], camera["uoff"], camera["hext"], camera["vext"]).ToString(Formatting.None));
        }

        [Fact]
        public void ThePortalsAnswersReadIntoTheirEnvelopes()
        {
            // In the global envelope, Data is a typed object carrying the token.
            Assert.Equal("abc", JsonConvert.DeserializeObject<WebLoadDataGlobal>(Json("{'Ret':1,'Msg':'OK','Data':{'token':'abc'}}")).Data.token);
            var login = JsonConvert.DeserializeObject<WebLoadDataPrivate>(Json("{'Ret':1,'Msg':'OK','Data':{'userid':'u1'}}"));
            Assert.Equal(1, login.Ret);
            Assert.NotNull(login.Data);

            // Values such as bog_longitude stay strings rather than numbers.
            var own = JsonConvert.DeserializeObject<WebProjectListDataPrivate>(Json("{'Ret':1,'Data':[{'fullname':'House','bimcomposerid':'b1','bog_longitude':'120.1'}]}"));
            Assert.Equal(new[] { "House", "b1", "120.1" }, new[] { own.Data[0].fullname, own.Data[0].bimcomposerid, own.Data[0].bog_longitude });
            var all = JsonConvert.DeserializeObject<WebProjectListDataGlobal>(Json("{'Ret':1,'Data':{'total':1,'realname':'Jane','rows':[{'title':'House'}]}}"));
            Assert.Equal(1, all.Data.total);
            Assert.Equal("Jane", all.Data.realname);
            Assert.Equal("House", all.Data.rows[0].title);
            // Json.NET matches property names without regard to case by default, so title and
            // Title bind to the same member, and CreateDate parses into a DateTime.
            var web = JsonConvert.DeserializeObject<ProjectDataWeb>(Json("{'title':'House','CreateDate':'2024-01-02T00:00:00','BIMComposerId':'b1'}"));
            Assert.Equal("House|2024|b1", web.Title + "|" + web.CreateDate.Year + "|" + web.BIMComposerId);

            // ResultData is kept as a string that holds JSON text; it is not parsed.
            Assert.Equal("[1,2]", JsonConvert.DeserializeObject<WebPhaseListDataPrivate>(Json("{'Type':1,'ErrorCode':0,'ResultData':'[1,2]'}")).ResultData);
            // The empty child object still produces an entry, so children has two items.
            var phases = JsonConvert.DeserializeObject<WebPhaseListDataGlobal>(Json("{'ProjectDictData':[{'name':'Design','value':'1','children':[{'name':'Concept'},{}]}],'Qualitysecurity':[{}]}"));
            Assert.Equal("Design", phases.ProjectDictData[0].name);
            Assert.Equal(2, phases.ProjectDictData[0].children.Count);
            Assert.Single(phases.Qualitysecurity);

            // The upload envelope's status key is Reg, not Ret as in the other envelopes.
            var upload = JsonConvert.DeserializeObject<UploadFiles>(Json("{'Reg':1,'Msg':'ok','Data':['House.pbc']}"));
            Assert.Equal(1, upload.Reg);
            Assert.Equal("House.pbc", upload.Data[0]);

            // Because ResultData is untyped, Json.NET leaves the nested object as a JObject, which
            // the test casts to read id.
            var ajax = JsonConvert.DeserializeObject<AjaxResult>(Json("{'Type':1,'Message':'ok','ResultData':{'id':5}}"));
            Assert.Equal(5, (int)((JObject)ajax.ResultData)["id"]);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using DBHelper;
using MaterialHelper;
using Newtonsoft.Json;
using Property;
using ViewHelper;
using Xunit;

namespace Tests
{
    public class SQLHelperTests
    {
        /// <summary>
        /// This one static instance is shared by every test. xUnit runs the tests of a single class
        /// one after another, which its single connection depends on.
        /// </summary>
        static readonly SQLHelper Db = SQLHelper.Instance;

        static string NewDatabase()
        {
            // A GUID suffix keeps each database folder distinct across tests and reruns.
            string name = "House" + Guid.NewGuid().ToString("N");
            Db.CreateDatabaseCmdLine(name);
            return name;
        }

        /// <summary>
        /// The rows of a query on a project's database or on a database file, each as its values
        /// joined by '|'.
        /// </summary>
        static List<string> Rows(string projectOrFile, string sql)
        {
            var rows = new List<string>();
            // Anything that is not an existing file is treated as a project name, whose database
            // is expected at temp/<name>/DB/Property.db.
            string file = File.Exists(projectOrFile) ? projectOrFile : Path.Combine(Path.GetTempPath(), projectOrFile, "DB", "Property.db");
            using (var cnn = new SQLiteConnection("Data Source=" + file))
            {
                cnn.Open();
                using (var reader = new SQLiteCommand(sql, cnn).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Values pass through Convert.ToString, so booleans read as True or False
                        // and database NULLs as empty text.
                        rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i)))));
                    }
                }
            }
            // Clearing the pools releases the database file, so the tests can delete its folder
            // afterwards.
            SQLiteConnection.ClearAllPools();
            return rows;
        }

        [Fact]
        public void EveryTableTakesItsRowAndReadsBack()
        {
            string name = NewDatabase();
            var prop = new ParameterEvroTec { ParameterName = "Width", ParaValue = "200 mm", TrueValue = "0.656", BuiltInGroup = "PG_GEOMETRY", ParaStorageType = "Double", ParaUnitType = "UT_Length", ParaDisplayUnitType = "DUT_MILLIMETERS", ParaGuid = "g1" };
            mat material = mat.CreatDefaultmat();
            var camera = new CameraJson(new double[] { 1, 2, 3 });

            Db.OpenDataBase(name);
            // Every insert up to CommitTransaction runs in this one transaction. DBVersion and
            // ModelInfo are written after the commit.
            Db.BeginDBTransaction();
            Db.InsertLinkDB(Db.CreateLinkDB("L0", "Main", true));
            Db.InsertElementDB(Db.CreateElementDB("E1", "Wall 1", "T1", "Basic Wall", "F1", "Wall", "C1", "Walls", "L0", "Lv1", "", "bm", "md5"));
            Db.InsertBlockDB(Db.CreateBlockDBParameters("B1", "ctm"));
            Db.InsertElementBlockDB(Db.CreateElementBlockDB("E1", "B1", "tr", "M1", "d"));
            Db.InsertMaterialDB(Db.CreateMaterialDB("M1", material));
            Db.InsertViewDB(Db.CreateViewDB("V1", "3D", camera, true, "3d", "snap"));
            Db.InsertViewElementDB(Db.CreateViewElementDB("V1", "E1", "Lv1", "", "C1", new ElementOverrideJson(true, "FF0000", 0.5)));
            // A null override string is stored as an empty last column.
            Db.InsertViewElementDB(Db.CreateViewElementDB("V1", "E2", "Lv1", "", "C1", (string)null));
            Db.InsertElementPropertyDB(Db.CreateElementPropertyDB("E1", prop));
            Db.InsertElementPropertyDB(Db.CreateElementPropertyDB("E2", prop));
            Db.InsertLevelDB(Db.CreateLevelDBParameters("Lv1", "Level 1", "box", "Level", "Lv2", ""));
            Db.InsertSpaceDB(Db.CreateSpaceDB("S1", "Room 1", "L0", "blk", "tr", "Lv1", ""));
            Db.InsertSpaceElementDB(Db.CreateSpaceElementDB("S1", "E1", "C1", "Lv1", ""));
            Db.InsertSpacePropertyDB(Db.CreateSpacePropertyDB("S1", prop));
            Db.InsertMEPSystemDB(Db.CreateMEPSystemDB("SYS1", "Supply", "SC1", "Duct", "ST1", "Supply Air", "sec", "crit", true, false, true, false, true, "net", false, 12.5, "EQ1", "in", "out"));
            Db.InsertMEPSystemElementDB(Db.CreateMEPSystemElementDB("SYS1", "E1", true, false));
            Db.InsertMEPSystemPropertyDB(Db.CreateMEPSystemPropertyDB("SYS1", prop));
            Db.CommitTransaction();
            Db.InsertDBVersion("1.0", "Revit", "2024");
            Db.InsertModelInfo("Revit", "2024", "content", "House", "rvt", "ctm", "Thumbnail");
            Db.CloseCnnection();

            // The shared layout of a property row: group, name, display value, true value, storage
            // type, unit, display unit, guid, the edited flag and a trailing empty column.
            string property = "PG_GEOMETRY|Width|200 mm|0.656|Double|UT_Length|DUT_MILLIMETERS|g1|False|";
            Assert.Equal(new[] { "L0|Main|True" }, Rows(name, "select * from Link"));
            // The Element table has more columns than the arguments supply. The unfilled columns
            // read as empty and the two trailing flags as False.
            Assert.Equal(new[] { "E1|Wall 1|T1|Basic Wall|F1|Wall|C1|Walls|L0|Lv1||bm||md5|||False|False" }, Rows(name, "select * from Element"));
            Assert.Equal(new[] { "B1|ctm" }, Rows(name, "select * from Block"));
            // The stored column order differs from the argument order: the fifth argument, d, is
            // read back third.
            Assert.Equal(new[] { "E1|B1|d|tr|M1" }, Rows(name, "select * from ElementBlock"));
            Assert.Equal(new[] { "M1|" + JsonConvert.SerializeObject(material) }, Rows(name, "select * from Material"));
            // Only named columns are selected, and the camera is stored as its Json.NET
            // serialisation.
            Assert.Equal(new[] { "V1|3D|" + JsonConvert.SerializeObject(camera) + "|snap|True|3d" }, Rows(name, "select ID, Name, Override, Snapshot, IsDefault, ViewType from View"));
            Assert.Equal(new[] { "V1|E1|Lv1||C1|{\"halftone\":true,\"lineColor\":\"FF0000\",\"transparency\":0.5}", "V1|E2|Lv1||C1|" }, Rows(name, "select * from ViewElement"));
            // Each property row starts with an auto-numbered id, 1 and then 2.
            Assert.Equal(new[] { "1|E1|" + property, "2|E2|" + property }, Rows(name, "select * from ElementProperty"));
            Assert.Equal(new[] { "Lv1|Level 1|box|Level|Lv2|" }, Rows(name, "select * from Level"));
            Assert.Equal(new[] { "S1|Room 1|||L0|blk|tr|Lv1|" }, Rows(name, "select * from Space"));
            Assert.Equal(new[] { "1|S1|E1|Lv1||C1" }, Rows(name, "select * from SpaceElement"));
            Assert.Equal(new[] { "1|S1|" + property }, Rows(name, "select * from SpaceProperty"));
            // Six boolean columns sit between crit and net although only five flags are passed, so
            // the stored row does not line up one to one with the arguments.
            Assert.Equal(new[] { "SYS1|Supply|SC1|Duct|ST1|Supply Air|sec|crit|True|True|False|True|False|True|net|False|12.5|EQ1|in|out" }, Rows(name, "select * from MEPSystem"));
            Assert.Equal(new[] { "SYS1|E1|True|False" }, Rows(name, "select * from MEPSystemElement"));
            // IsEdited is a VARCHAR in MEPSystemProperty, so false is kept as the text "0".
            Assert.Equal(new[] { "1|SYS1|" + property.Replace("False", "0") }, Rows(name, "select * from MEPSystemProperty"));
            Assert.Equal(new[] { "1.0|Revit|2024" }, Rows(name, "select * from DBVersion"));
            Assert.Equal(new[] { "Revit|2024|content|House|rvt|ctm|Thumbnail" }, Rows(name, "select * from ModelInfo"));
            Directory.Delete(Path.Combine(Path.GetTempPath(), name), true);
        }

        [Fact]
        public void RollbackLeavesNoRowsAndASecondInsertOfTheSameKeyFails()
        {
            string name = NewDatabase();
            Db.OpenDataBase(name);
            Db.BeginDBTransaction();
            Db.InsertLinkDB(Db.CreateLinkDB("L0", "Main", true));
            // Rolling back discards the Link insert. The Block inserts that follow run without a
            // transaction.
            Db.RollbackTransaction();
            Db.InsertBlockDB(Db.CreateBlockDBParameters("B1", "ctm"));
            // A second row with ID B1 violates the key and throws, while the first Block row
            // stays.
            Assert.Throws<SQLiteException>(() => Db.InsertBlockDB(Db.CreateBlockDBParameters("B1", "other")));
            Db.CloseCnnection();

            Assert.Empty(Rows(name, "select * from Link"));
            Assert.Equal(new[] { "B1|ctm" }, Rows(name, "select * from Block"));
            Directory.Delete(Path.Combine(Path.GetTempPath(), name), true);
        }

        [Fact]
        public void TheShippedDatabaseHasTheSchemaThatCreateDatabaseCmdLineBuilds()
        {
            string name = NewDatabase();
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Property.db");
            string schema = "select type, name, sql from sqlite_master order by name";
            // Comparing the type, name and sql of every sqlite_master entry, ordered by name,
            // requires every table and index definition to match the freshly built one word for
            // word.
            Assert.Equal(Rows(name, schema), Rows(shipped, schema));
            // The shipped file carries only the schema and no Element rows.
            Assert.Empty(Rows(shipped, "select * from Element"));
            Directory.Delete(Path.Combine(Path.GetTempPath(), name), true);
        }
    }
}

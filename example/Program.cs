// Uses the three libraries as the host add-in does: converts a material, encodes a mesh, writes an
// export folder with its property database, packs it into a .pbc file and, given the composer
// server's URL, uploads that file.
// Usage: MONO_IOMAP=all mono Example.exe OUTPUT_FOLDER [SERVER_URL]
using System;
using System.Collections.Generic;
using System.IO;
using ATKMatToPbcMat;
using BlockHelper;
using DBHelper;
using EvroTec.BIM365.BIMComposer.File;
using MaterialHelper;
using Newtonsoft.Json;
using ProjectDescriptionHelper;
using TreeHelper;
using UtilityHelper;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Exit codes are 2 for a missing output folder, 1 when packing or the upload fails and
            // 0 otherwise. Without a server URL nothing is uploaded.
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Example.exe OUTPUT_FOLDER [SERVER_URL]");
                return 2;
            }
            // One name keys the project folder, its database and the packed file, so every
            // Utilitys and SQLHelper call below gets the same string.
            const string project = "ExampleHouse";

            mat material = new MatUtils("metal").Assiment(new List<MatProperty>
            {
                new MatProperty("metal_type", "Copper"),
                new MatProperty("metal_finish", "Polished"),
            });
            // This hash ties the material row to the element's block mapping and to the
            // element–block row below; materials with the same JSON get the same key.
            string materialId = Utilitys.ToMD5Str(material);
            Console.WriteLine("material " + materialId + ": " + JsonConvert.SerializeObject(material));

            // Four corners of a unit square at z = 0, joined as triangles 0-1-2 and 0-2-3; that is
            // where TriangleCnt = 2 below comes from.
            string mesh = BlockUtility.BlockUtility.MG2ToMeshStr(new float[] { 0, 0, 0, 1, 0, 0, 1, 1, 0, 0, 1, 0 }, new[] { 0, 1, 2, 0, 2, 3 });
            Console.WriteLine("mesh: " + mesh.Length + " base64 characters");

            Utilitys.CreateProjectDirectory(project);
            Utilitys.SaveProjectDescription(new ProjectDescriptionTxt(project, "2024", "rvt"), project);
            SQLHelper db = SQLHelper.Instance;
            db.CreateDatabaseCmdLine(project);
            db.OpenDataBase(project);
            // The link, element, block, element–block and material rows go in one transaction. The
            // version and model-info rows follow the commit, before the connection closes.
            db.BeginDBTransaction();
            db.InsertLinkDB(db.CreateLinkDB("0", project, true));
            string blocks = JsonConvert.SerializeObject(new BlockMapping(new List<BlockMappingItem> { new BlockMappingItem("B1", materialId, "") }));
            db.InsertElementDB(db.CreateElementDB("1001", "Floor", "2001", "Copper Floor", "3001", "Floor", "-2000032", "Floors", "0", "L1", "", blocks, ""));
            db.InsertBlockDB(db.CreateBlockDBParameters("B1", mesh));
            db.InsertElementBlockDB(db.CreateElementBlockDB("1001", "B1", "", materialId, ""));
            db.InsertMaterialDB(db.CreateMaterialDB(materialId, material));
            db.CommitTransaction();
            db.InsertDBVersion("1.0", "Example", "1");
            db.InsertModelInfo("Example", "1", "", project, "rvt", "ctm", "Thumbnail");
            db.CloseCnnection();
            ProjectDescriptionJson description = new ProjectDescriptionJson("1", project) { ElementCnt = 1, TriangleCnt = 2 };
            Utilitys.SaveProjectDescriptionJson(description, project);
            Utilitys.CreateModelStructure(project);
            ProjectTreeJson tree = new ProjectTreeJson { Name = project };
            tree.Children.Add(new TreeElementJson("1001", "Floor", true));
            Utilitys.SaveViewTree(JsonConvert.SerializeObject(tree), project, "viewtree");

            // ToPBC answers a relative destination such as out\House with an error message, so the
            // folder is made absolute first.
            string output = Path.GetFullPath(args[0]);
            Directory.CreateDirectory(output);
            // Overwrite is true so a rerun replaces the earlier .pbc. Otherwise ToPBC would write
            // ExampleHouse.1.pbc and return a path ending in .1, which the check below treats as
            // failure.
            string packed = Utilitys.ToPBC(project, output + "\\" + project, true);
            // On success ToPBC returns the destination it was given, without .pbc; any other
            // string is error text.
            if (packed != output + "\\" + project)
            {
                Console.Error.WriteLine("packing failed: " + packed);
                return 1;
            }
            Console.WriteLine("packed " + Path.Combine(output, project + ".pbc"));

            if (args.Length > 1)
            {
                // Starting at -1 lets the first report through whatever its value; repeated
                // percentages are skipped.
                int last = -1;
                FileService service = new FileService(args[1].TrimEnd('/'));
                service.PercentageChange += p =>
                {
                    if (p != last)
                    {
                        last = p;
                        Console.WriteLine("upload " + p + "%");
                    }
                };
                try
                {
                    // Wait blocks until the upload ends and wraps a failure in an
                    // AggregateException, whose inner exception carries the message.
                    service.Upload(packed + ".pbc", "1", "example").Wait();
                }
                catch (AggregateException e)
                {
                    Console.Error.WriteLine("upload failed: " + e.InnerException.Message);
                    return 1;
                }
            }
            return 0;
        }
    }
}

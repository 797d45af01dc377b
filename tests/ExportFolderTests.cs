/*
 * Drives the export-folder helpers against real folders under the system temp path, where each
 * project is a folder named after it. The save methods write its files gzip-compressed, and the
 * helpers at the top read them back. One test checks each saved file's content. Others pack a
 * project with ToPBC and read the .pbc back through UtilityOut's Decrypt, Unzip and
 * GetExportProjectInfo. The rest check Encrypt/Decrypt, Unzip, TxtZip, ToMD5Str and
 * RemoveSpecialCharacter on their own. Names carry a fresh GUID so no test meets another's
 * leftovers, and project and output folders are deleted only once every assert has passed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Batch;
using ICSharpCode.SharpZipLib.Zip;
using MaterialHelper;
using Newtonsoft.Json;
using ProjectDescriptionHelper;
using Revit2BIMComposer;
using TreeHelper;
using UtilityHelper;
using Xunit;

// The exporter's classes share the temp folder and one database connection.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ExportFolderTests
    {
        static readonly string Temp = Path.GetTempPath();

        /// <summary>
        /// Joins the parts under the temp folder and inflates the file; a file that is not gzip
        /// data makes GZipStream throw.
        /// </summary>
        static byte[] Gunzip(params string[] path)
        {
            using (var gz = new GZipStream(File.OpenRead(Path.Combine(Temp, Path.Combine(path))), CompressionMode.Decompress))
            using (var ms = new MemoryStream())
            {
                gz.CopyTo(ms);
                return ms.ToArray();
            }
        }

        static string GunzipText(params string[] path)
        {
            // Saved text may begin with a byte-order mark, which is removed so the asserts compare
            // characters only.
            return Encoding.UTF8.GetString(Gunzip(path)).TrimStart('\uFEFF');
        }

        static string NewFolder(string prefix)
        {
            // The N format gives 32 hex digits without hyphens, so the name is unique and fit for
            // a file name.
            string folder = Path.Combine(Temp, prefix + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A project folder with a description, a view tree and a thumbnail, as the exporter writes it.
        /// </summary>
        static string NewProject()
        {
            // The project has no database or model file; its thumbnail is made by ImageZip from a
            // three-byte image kept in a folder of its own.
            string name = "House" + Guid.NewGuid().ToString("N");
            Utilitys.CreateProjectDirectory(name);
            Utilitys.SaveProjectDescription(new ProjectDescriptionTxt(name, "2024", "rvt"), name);
            Utilitys.CreateModelStructure(name);
            Utilitys.SaveViewTree("{}", name, "viewtree");
            string image = Path.Combine(NewFolder("img"), "shot.jpg");
            File.WriteAllBytes(image, new byte[] { 1, 2, 3 });
            Utilitys.ImageZip(image, name);
            return name;
        }

        [Fact]
        public void TheSaveMethodsWriteGzippedFilesOfWhatWasSaved()
        {
            string name = "House" + Guid.NewGuid().ToString("N");
            Utilitys.CreateProjectDirectory(name);
            var txt = new ProjectDescriptionTxt(name, "2024", "rvt");
            txt.Desc["Architect"] = "Jane";
            Utilitys.SaveProjectDescription(txt, name);
            var model = new ProjectDescriptionJson("p1", name);
            Utilitys.SaveProjectDescriptionJson(model, name);
            Utilitys.CreateModelStructure(name);
            var tree = new ProjectTreeJson { Name = "Levels" };
            tree.Children.Add(new TreeElementJson("L1", "Level 1", false, 3.5));
            Utilitys.SaveViewTree(JsonConvert.SerializeObject(tree), name, "viewtree");
            var rooms = new SpaceTreeJson { Name = "Rooms" };
            Utilitys.SaveSpaceTreeJson(rooms, name);
            var batch = new BatchJson { batch = new List<BatchItem> { new BatchItem { name = "Walls", cats = new List<string> { "OST_Walls" } } } };
            Utilitys.SaveBatch(name, batch);
            string imageFolder = NewFolder("img");
            File.WriteAllBytes(Path.Combine(imageFolder, "shot.jpg"), new byte[] { 1, 2, 3 });
            Utilitys.ImageMove(Path.Combine(imageFolder, "shot.jpg"), name);
            Utilitys.CreateTexture(name);
            Utilitys.CreateSheetDirectory(name);
            Utilitys.CreateExportImageTmpDirectory(name);

            string project = Path.Combine(Temp, name);
            // Ordinal order puts upper case before lower case, giving Batch, Thumbnail,
            // description, model; a culture-aware sort would move Thumbnail last.
            Assert.Equal(new[] { "Batch", "Thumbnail", "description", "model" }, Directory.GetFiles(project).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
            // The one Desc entry sits between blank lines after desc:, and every line ends in \n
            // alone.
            Assert.Equal("name:" + name + "\nimg:Thumbnail\ndesc:\n\nArchitect:Jane\n\nvername:2024\ndoctype:rvt\n", GunzipText(name, "description"));
            Assert.Equal(JsonConvert.SerializeObject(model), GunzipText(name, "model"));
            Assert.Equal("{\"name\":\"Levels\",\"Iselem\":false,\"children\":[{\"id\":\"L1\",\"text\":\"Level 1\",\"elev\":3.5,\"children\":[],\"Iselem\":false}]}", GunzipText(name, "ModelStructure", "viewtree"));
            Assert.Equal("{\"name\":\"Rooms\",\"children\":[]}", GunzipText(name, "ModelStructure", "spacetree"));
            Assert.Equal("{\"batch\":[{\"name\":\"Walls\",\"cats\":[\"OST_Walls\"]}]}", GunzipText(name, "Batch"));
            // The thumbnail holds the gzipped image bytes, and ImageMove removes the image's whole
            // folder, not just the file.
            Assert.Equal(new byte[] { 1, 2, 3 }, Gunzip(name, "Thumbnail"));
            Assert.False(Directory.Exists(imageFolder));
            foreach (string folder in new[] { "textures", "2d", "ExportImgTmp", Path.Combine("ModelStructure", "ModelStructure") })
            {
                Assert.True(Directory.Exists(Path.Combine(project, folder)), folder);
            }
            Directory.Delete(project, true);
        }

        [Fact]
        public void APackedFolderReadsBack()
        {
            string name = NewProject();
            // The description as the host writes it on Windows, with \r\n line ends.
            File.WriteAllText(Path.Combine(Temp, name, "description.txt"), GunzipText(name, "description").Replace("\n", "\r\n"));
            // TxtZip gzips description.txt back into description, so the \r\n text is what gets
            // packed. The exact VerName and DocType values asserted below show that no \r is kept.
            Utilitys.TxtZip(name, "description");
            string output = NewFolder("out");
            // Only the destination is given. The test expects the temp project of the same name to
            // be packed into output as name.pbc and its folder removed.
            Utilitys.ToPBC(output + "\\" + name);

            string pbc = Path.Combine(output, name + ".pbc");
            Assert.False(Directory.Exists(Path.Combine(Temp, name)));
            // Files of a sub-folder are stored under the sub-folder's name.
            string copy = Path.Combine(output, "copy");
            // Decrypt changes a file in place, so a copy is decrypted and the .pbc stays as
            // packed.
            File.Copy(pbc, copy);
            UtilityOut.Decrypt(copy);
            // The count is 3: description, Thumbnail and ModelStructure/viewtree, the files
            // NewProject writes.
            Assert.Equal(3, UtilityOut.Unzip(Path.Combine(output, "unzipped"), copy, null));
            Assert.True(File.Exists(Path.Combine(output, "unzipped", "ModelStructure", "viewtree")));

            byte[] packed = File.ReadAllBytes(pbc);
            UtilityOut.ProjectDescription info = UtilityOut.GetExportProjectInfo(pbc);
            // Reading the info must leave the .pbc byte for byte as it was and leave no extracted
            // file named after the project in output.
            Assert.Equal(packed, File.ReadAllBytes(pbc));
            Assert.False(File.Exists(Path.Combine(output, name)));
            Assert.Equal(name, info.Name);
            Assert.Equal("2024", info.VerName);
            Assert.Equal("rvt", info.DocType);
            Assert.Equal("Thumbnail", info.Thumbnail);
            Directory.Delete(output, true);
        }

        [Fact]
        public void ToPBCReturnsThePackedPathAndKeepsOrReplacesAnEarlierFile()
        {
            string output = NewFolder("out");
            string dest = output + "\\House";
            // The returned path lacks .pbc. The second call finds House.pbc and writes
            // House.1.pbc; the third, with overwrite true, replaces House.pbc, so two files
            // remain.
            Assert.Equal(dest, Utilitys.ToPBC(NewProject(), dest));
            Assert.Equal(dest + ".1", Utilitys.ToPBC(NewProject(), dest));
            Assert.True(File.Exists(Path.Combine(output, "House.1.pbc")));
            Assert.Equal(dest, Utilitys.ToPBC(NewProject(), dest, true));
            Assert.Equal(new[] { "House.1.pbc", "House.pbc" }, Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(f => f));

            string name = NewProject();
            // An empty or relative destination returns an error message instead of a path, and the
            // project folder stays in place.
            Assert.Contains("目标路径无效", Utilitys.ToPBC(name, ""));
            Assert.Contains("目标路径无效", Utilitys.ToPBC(name, "out\\House"));
            Assert.True(Directory.Exists(Path.Combine(Temp, name)));
            Directory.Delete(Path.Combine(Temp, name), true);
            Directory.Delete(output, true);
        }

        [Fact]
        public void EncryptThenDecryptGivesBackTheSameBytes()
        {
            string folder = NewFolder("enc");
            string file = Path.Combine(folder, "model.pbc");
            // The input is 1000 bytes of i * 7 mod 256. Only the first 1000 encrypted bytes are
            // compared, so the check holds even if Encrypt lengthens the file.
            byte[] bytes = Enumerable.Range(0, 1000).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(file, bytes);
            UtilityOut.Encrypt(file);
            Assert.NotEqual(bytes, File.ReadAllBytes(file).Take(1000));
            UtilityOut.Decrypt(file);
            Assert.Equal(bytes, File.ReadAllBytes(file));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void UnzipSkipsAnEntryOutsideTheTargetFolder()
        {
            string folder = NewFolder("zip");
            string zip = Path.Combine(folder, "a.zip");
            using (var zs = new ZipOutputStream(File.Create(zip)))
            {
                foreach (string entry in new[] { "../escaped.txt", "inside.txt" })
                {
                    zs.PutNextEntry(new ZipEntry(entry));
                    zs.Write(new byte[] { 65 }, 0, 1);
                }
            }
            string target = Path.Combine(folder, "target");
            // Unzip returns the count of files written. The ../ entry would land beside target, so
            // only inside.txt counts.
            Assert.Equal(1, UtilityOut.Unzip(target, zip, null));
            Assert.True(File.Exists(Path.Combine(target, "inside.txt")));
            Assert.False(File.Exists(Path.Combine(folder, "escaped.txt")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TxtZipOnAMissingTxtDoesNothing()
        {
            string name = "House" + Guid.NewGuid().ToString("N");
            Utilitys.CreateProjectDirectory(name);
            Utilitys.TxtZip(name, "description");
            // Without a .txt, no gzipped file is made and no exception is thrown.
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(Temp, name)));
            Directory.Delete(Path.Combine(Temp, name), true);
        }

        [Fact]
        public void ToMD5StrHashesUtf16AndKeysMatsByTheirJson()
        {
            // The expected digest is upper-case hex with _MD5 appended.
            Assert.Equal("1AE0A698DF9912969004C06B9DC67CB0_MD5", Utilitys.ToMD5Str("House"));
            mat a = mat.CreatDefaultmat(), b = mat.CreatDefaultmat();
            b.ID = "only the ID differs, and it is not serialised";
            // A mat is hashed through its JSON, so the ID, which is not serialised, leaves the key
            // unchanged, while Color changes it.
            Assert.Equal(Utilitys.ToMD5Str(a), Utilitys.ToMD5Str(b));
            b.Color = "FFFFFF";
            Assert.NotEqual(Utilitys.ToMD5Str(a), Utilitys.ToMD5Str(b));
        }

        [Fact]
        public void RemoveSpecialCharacterEncodesEachSpecialCharacter()
        {
            // Letters are lower-cased, the space becomes s, . becomes p and & becomes a, while !,
            // [ and ] leave nothing.
            Assert.Equal("asbpcadlmeldfghissj", Utilitys.RemoveSpecialCharacter("A b.c&d-e_f!g[h]i\u3000j"));
            Assert.Null(Utilitys.RemoveSpecialCharacter(null));
            Assert.Equal("", Utilitys.RemoveSpecialCharacter(""));
        }
    }
}

/*
 * Static helpers that build a per-project working folder under the system temp directory and fill
 * it with gzip-compressed artefacts: a copied Property.db, a description text, model and batch
 * JSON, view and space trees, a thumbnail and power-of-two textures. Most savers follow one
 * pattern: write a file with an extension, gzip it to name.ext.gz (GZipFile deletes the original),
 * delete any earlier extensionless file, then rename the .gz to the bare name. The Create methods
 * must lay out the folders before the savers write into them, and most of them wipe what was
 * there. ToPBC then zips a temp folder, which is deleted in the process, and hands the resulting
 * .pbc to UtilityOut.Encrypt. Paths are built by appending backslash-joined parts to GetTempPath,
 * which already ends in a separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using Newtonsoft.Json;//高性能 JSON 文件读写库
using ICSharpCode.SharpZipLib.Zip;
using System.Diagnostics;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Checksum;
using ProjectDescriptionHelper;
using MaterialHelper;
using TreeHelper;
using System.Reflection;

namespace UtilityHelper
{
    public class Utilitys
    {

       
        /// <summary>
        /// Ensures &lt;temp&gt;\&lt;project&gt;\DB exists and copies Property.db from the folder
        /// holding this assembly into it. The project folder is created, and so wiped, only when it
        /// is missing, so existing project content survives this call.
        /// </summary>
        public static void CreateDBFile(string sProjectName)
        {
            if (!HasProject(sProjectName))
            {
                CreateProjectDirectory(sProjectName);
            }
            string sTempPath = System.IO.Path.GetTempPath();
            if (!HasDBDirectory(sProjectName))
            {
                CreateDirectory(sTempPath + sProjectName + @"\DB");
            }
            string sPath = Assembly.GetExecutingAssembly().Location;
            // Cuts the assembly path at its last backslash to get its folder, e.g. C:\App\Tool.dll
            // gives C:\App.
            string sAppPath = sPath.Substring(0, sPath.LastIndexOf("\\"));
            string sDstPath = sTempPath + sProjectName + @"\DB\Property.db";
            string sSrcPath = sAppPath + @"\Property.db";
            // Overwrite is true, so every call puts the template database back over any copy
            // already in the DB folder.
            System.IO.File.Copy(sSrcPath, sDstPath, true);
        }        

        /// <summary>
        /// CreateDirectory wipes only the inner ModelStructure\ModelStructure folder;
        /// Directory.CreateDirectory also creates the outer ModelStructure when missing, and that
        /// outer folder is where SaveViewTree and SaveSpaceTreeJson write.
        /// </summary>
        public static void CreateModelStructure(string sProjectName)
        {
            string sTempPath = System.IO.Path.GetTempPath();
            CreateDirectory(sTempPath + sProjectName + @"\ModelStructure" + @"\ModelStructure");
        }

        public static void CreateTexture(string sProjectName)
        {
            string sTempPath = System.IO.Path.GetTempPath();
            // All whitespace is stripped from the whole path, temp part included, so a project
            // named "My Proj" gets MyProj\textures; SaveMaterialTexture applies the same regex and
            // has to keep matching it.
            string path = Regex.Replace(sTempPath + sProjectName + @"\textures", @"\s", "");
            CreateDirectory(path);
        }

        public static void CreateExportImageTmpDirectory(string sProjectName)
        {
            string sTempPath = System.IO.Path.GetTempPath();
            string path = sTempPath + sProjectName + @"\ExportImgTmp";
            CreateDirectory(path);
        }

        /// <summary>
        /// Only builds the path; CreateExportImageTmpDirectory must have run for the folder to
        /// exist.
        /// </summary>
        public static string GetExportImageTmpDirectory(string sProjectName)
        {
            string sTempPath = System.IO.Path.GetTempPath();
            string path = sTempPath + sProjectName + @"\ExportImgTmp";
            return path;
        }

        /// <summary>
        /// Empties as well as creates: an existing folder is deleted with everything in it first,
        /// so calling this on a populated folder loses its files.
        /// </summary>
        public static void CreateDirectory(string sPath)
        {
            if (System.IO.Directory.Exists(sPath))
            {
                System.IO.Directory.Delete(sPath, true);
            }
            System.IO.Directory.CreateDirectory(sPath);
        }


        /// <summary>
        /// Same wipe-then-create as CreateDirectory, applied to the project root, so every earlier
        /// artefact of the project is lost.
        /// </summary>
        public static void CreateProjectDirectory(string sProjectName)
        {
            string sTempPath = System.IO.Path.GetTempPath();
            string path = sTempPath + sProjectName;
            if (System.IO.Directory.Exists(path))
            {
                System.IO.Directory.Delete(path, true);
            }
            System.IO.Directory.CreateDirectory(path);
        }

        public static bool HasProject(string sProjectName)
        {
            string sTempPath = System.IO.Path.GetTempPath();
            return System.IO.Directory.Exists(sTempPath + sProjectName);
        }

        public static bool HasDBDirectory(string sProjectName)
        {
            string sTempPath = System.IO.Path.GetTempPath();
            return System.IO.Directory.Exists(sTempPath + sProjectName + @"\DB");
        }
        public static bool HasDB(string sProjectName)
        {
            string sTempPath = System.IO.Path.GetTempPath();
            return System.IO.File.Exists(sTempPath + sProjectName + @"\DB\Property.db");
        }

        /// <summary>
        /// Looks for ExportImgTmp directly under the temp folder, not inside a project folder as
        /// the overload below does.
        /// </summary>
        public static bool HasExportImage()
        {
            string sTempPath = System.IO.Path.GetTempPath();
            return System.IO.File.Exists(sTempPath + @"\ExportImgTmp\Thumbnail.jpg");
        }

        public static bool HasExportImage(string sProjectName)
        {
            string sTempPath = System.IO.Path.GetTempPath();
            return System.IO.File.Exists(sTempPath + sProjectName + @"\ExportImgTmp\Thumbnail.jpg");
        }
        /// <summary>
        /// Writes description.txt in the project folder as name:, img: and desc: lines, one
        /// key:value line per Desc entry, then vername: and doctype:; the "\n" passed to WriteLine
        /// adds a blank line after desc: and after each entry. A null or empty Desc writes only the
        /// fixed lines. TxtZip then turns the text into a gzipped file named description with no
        /// extension.
        /// </summary>
        public static void SaveProjectDescription(ProjectDescriptionTxt prjDescription, string sProjectName)
        {
            String FileName = "description";
            string sTempPath = System.IO.Path.GetTempPath();
            FileStream fs = new FileStream(sTempPath + sProjectName + "\\" + FileName + ".txt", FileMode.OpenOrCreate);
            //准备将字符串写入文件
            StreamWriter sw = new StreamWriter(fs);
            sw.WriteLine("name:" + prjDescription.ProjectName);
            sw.WriteLine("img:" + prjDescription.Image);
            sw.WriteLine("desc:" + "\n");
            Dictionary<string, string> desc = prjDescription.Desc;
            if (desc != null && desc.Count > 0)
            {
                foreach (KeyValuePair<string, string> kvppair in desc)
                {
                    sw.WriteLine(kvppair.Key + ":" + kvppair.Value + "\n");
                }
            }
            sw.WriteLine("vername:" + prjDescription.VersionName);
            sw.WriteLine("doctype:" + prjDescription.DocType);

            //将文本文件关闭
            sw.Close();
            fs.Close();
            TxtZip(sProjectName, FileName);
        }

        /// <summary>
        /// Moves the image to &lt;project&gt;\Thumbnail.jpg, deletes the folder it came from, then
        /// stores it gzipped as &lt;project&gt;\Thumbnail with no extension. Directory.Delete is
        /// not recursive, so the source folder must be empty once the image has left it.
        /// </summary>
        public static void ImageMove(string sPathName, string sProjectName)
        {
            string sTempPath = Path.GetTempPath();
            File.Move(sPathName, sTempPath + sProjectName + "\\Thumbnail.jpg");
            Directory.Delete(Path.GetDirectoryName(sPathName));
            // ChangeExtension with null drops ".jpg", giving the final name Thumbnail.
            string sCompressImageName = Path.ChangeExtension(sTempPath + sProjectName + "\\Thumbnail.jpg", null);
            GZipFile(sTempPath + sProjectName + "\\Thumbnail.jpg");
            File.Move(sTempPath + sProjectName + "\\Thumbnail.jpg.gz", sCompressImageName);
        }
        /// <summary>
        /// Performs the same steps as ImageMove.
        /// </summary>
        public static void ImageZip(string sImagePathName, string sProjectName)
        {
            string sTempPath = Path.GetTempPath();
            File.Move(sImagePathName, sTempPath + sProjectName + "\\Thumbnail.jpg");
            Directory.Delete(Path.GetDirectoryName(sImagePathName));
            string sCompressImageName = Path.ChangeExtension(sTempPath + sProjectName + "\\Thumbnail.jpg", null);
            GZipFile(sTempPath + sProjectName + "\\Thumbnail.jpg");
            File.Move(sTempPath + sProjectName + "\\Thumbnail.jpg.gz", sCompressImageName);
        }

        /// <summary>
        /// Does nothing when &lt;name&gt;.txt is missing; otherwise gzips it, which removes the
        /// .txt, and replaces any earlier extensionless &lt;name&gt; with the result.
        /// </summary>
        public static void TxtZip(string sProjectName, string sFileName)
        {
            string sTempPath = Path.GetTempPath() + sProjectName;
            if (!System.IO.File.Exists(sTempPath + @"\" + sFileName + ".txt"))
            {
                return;
            }
            //将指定目录下的txt文件压缩 
            GZipFile(sTempPath + @"\" + sFileName + ".txt");
            if (System.IO.File.Exists(sTempPath + @"\" + sFileName))
            {
                System.IO.File.Delete(sTempPath + @"\" + sFileName);
            }
            System.IO.File.Move(sTempPath + @"\" + sFileName + ".txt.gz", sTempPath + @"\" + sFileName);
        }

        /// <summary>
        /// Reads the whole file into memory, writes srcFile + ".gz" and deletes srcFile, so callers
        /// find only the .gz afterwards; File.Create overwrites an existing .gz of that name.
        /// </summary>
        public static void GZipFile(String srcFile)
        {
            FileStream fis = File.OpenRead(srcFile);
            byte[] data = new byte[fis.Length];
            fis.Read(data, 0, data.Length);
            FileStream fos = File.Create(srcFile + ".gz");
            GZipStream gzout = new GZipStream(fos, CompressionMode.Compress);
            gzout.Write(data, 0, data.Length);
            // Closing the GZipStream writes out its buffered data and the gzip footer; without it
            // the .gz would be incomplete.
            gzout.Close();
            fis.Close();
            fos.Close();
            if (File.Exists(srcFile))
            {
                File.Delete(srcFile);
            }
        }

        /// <summary>
        /// Stores sJson gzipped as ModelStructure\&lt;sFileName&gt; with no extension, replacing an
        /// earlier file; a null sJson writes nothing. The ModelStructure folder must already exist.
        /// </summary>
        public static void SaveViewTree(String sJson, String sProjectName, string sFileName)
        {
            if (sJson == null)
            {
                return;
            }
            string sTempPath = Path.GetTempPath();
            sTempPath = sTempPath + sProjectName + "\\ModelStructure";
            System.IO.File.WriteAllText(sTempPath + "\\" + sFileName + ".json", sJson);
            GZipFile(sTempPath + "\\" + sFileName + ".json");
            string sFileNameOld = sTempPath + "\\" + sFileName;
            if (System.IO.File.Exists(sFileNameOld))
            {
                System.IO.File.Delete(sFileNameOld);
            }

            System.IO.File.Move(sTempPath + "\\" + sFileName + ".json.gz", sFileNameOld);
        }

        /// <summary>
        /// Serializes prjJson with Json.NET and stores it gzipped as &lt;project&gt;\model,
        /// replacing an earlier file; a null prjJson writes nothing.
        /// </summary>
        public static void SaveProjectDescriptionJson(ProjectDescriptionJson prjJson, String sProjectName)
        {
            if (prjJson == null)
            {
                return;
            }
            String FileName = "model";
            string sJson = JsonConvert.SerializeObject(prjJson);
            string sTempPath = Path.GetTempPath() + sProjectName;
            System.IO.File.WriteAllText(sTempPath + "\\" + FileName + ".json", sJson);
            GZipFile(sTempPath + "\\" + FileName + ".json");
            if (System.IO.File.Exists(sTempPath + "\\" + FileName))
            {
                System.IO.File.Delete(sTempPath + "\\" + FileName);
            }

            System.IO.File.Move(sTempPath + "\\" + FileName + ".json.gz", sTempPath + "\\" + FileName);
        }

        /// <summary>
        /// Serializes spaceJson and stores it gzipped as ModelStructure\spacetree; a null spaceJson
        /// writes nothing.
        /// </summary>
        public static void SaveSpaceTreeJson(SpaceTreeJson spaceJson, string sProjectName)
        {
            if (spaceJson == null)
            {
                return;
            }
            String FileName = "spacetree";
            String sJson = JsonConvert.SerializeObject(spaceJson);
            string sTempPath = Path.GetTempPath();
            sTempPath = sTempPath + sProjectName + "\\ModelStructure";
            System.IO.File.WriteAllText(sTempPath + "\\" + FileName + ".json", sJson);
            GZipFile(sTempPath + "\\" + FileName + ".json");
            System.IO.File.Move(sTempPath + "\\" + FileName + ".json.gz", sTempPath + "\\" + FileName);
        }

        /// <summary>
        /// Adds one texture file to the project's textures folder under a sanitized, extensionless
        /// name, returning early when that name already exists so a texture shared by several
        /// materials is stored once. It copies under the original name, resizes in place to a
        /// power-of-two PNG, gzips, then renames, e.g. "a b.png" ends up stored as "asbppng".
        /// </summary>
        public static void SaveMaterialTexture(string sProjectName, string sPathNameSource)
        {
            string sTempPath = Regex.Replace(Path.GetTempPath() + sProjectName + @"\textures", @"\s", "");
            string sTextureName = Path.GetFileName(sPathNameSource);
            string sSrcPath = sTempPath + "\\" + sTextureName;
            string sDesPath = sTempPath + "\\" + RemoveSpecialCharacter(sTextureName);
            if (File.Exists(sDesPath))
            {
                return;
            }
            // A leftover copy under the original name is removed first, because File.Copy without
            // the overwrite flag fails when the target exists.
            if (File.Exists(sSrcPath))
            {
                File.Delete(sSrcPath);
            }
            File.Copy(sPathNameSource, sSrcPath);
            ResizeTexture(sSrcPath);
            GZipFile(sSrcPath);
            File.Move(sSrcPath + ".gz", sDesPath);
        }

        /// <summary>
        /// Decodes byteImg with System.Drawing and saves it as &lt;base&gt;.jpeg, dropping
        /// sTextureName's extension (wood.png gives wood.jpeg), then resizes, gzips and renames it
        /// to the sanitized base name, e.g. wood.
        /// </summary>
        public static void SaveMaterialTexture(string sProjectName, string sTextureName, byte[] byteImg)
        {
            string sMaterialName = "";
            int idx = sTextureName.LastIndexOf(".");
            if (idx != -1)
            {
                sMaterialName = sTextureName.Substring(0, idx);
            }
            else
            {
                sMaterialName = sTextureName;
            }
            string sTempPath = Regex.Replace(Path.GetTempPath() + sProjectName + @"\textures", @"\s", "");
            string sSrcPath = sTempPath + "\\" + sMaterialName + ".jpeg";
            string sDesPath = sTempPath + "\\" + RemoveSpecialCharacter(sMaterialName);
            System.Drawing.Image img = System.Drawing.Image.FromStream(new MemoryStream(byteImg));
            img.Save(sSrcPath, System.Drawing.Imaging.ImageFormat.Jpeg);
            img.Dispose();
            ResizeTexture(sSrcPath);
            GZipFile(sSrcPath);
            File.Move(sSrcPath + ".gz", sDesPath);
        }

        /// <summary>
        /// Maps a file name to a flat lower-case key: "." becomes P, a space S, a full-width space
        /// SS, &amp; A, - LM and _ LD, while ! [ and ] are dropped; null and empty input come back
        /// unchanged. The substitute letters are lowercased too, so "Brick Wall-1.jpg" becomes
        /// "brickswalllm1pjpg".
        /// </summary>
        public static string RemoveSpecialCharacter(string sImg)
        {
            if (sImg == null)
                return sImg;
            if (sImg.Count() == 0)
                return sImg;
            sImg = sImg.Replace(".", "P");
            sImg = sImg.Replace(" ", "S");
            sImg = sImg.Replace("　", "SS");
            sImg = sImg.Replace("&", "A");
            sImg = sImg.Replace("-", "LM");
            sImg = sImg.Replace("_", "LD");
            sImg = sImg.Replace("!", "");
            sImg = sImg.Replace("[", "");
            sImg = sImg.Replace("]", "");
            sImg = sImg.ToLower();

            return sImg;
        }

        /// <summary>
        /// Scales the image in place up to the next power of two on each side, e.g. 300x200 becomes
        /// 512x256, and rewrites the file as PNG whatever its extension says. The read-only flag is
        /// cleared so the later delete can succeed, and the old image is disposed before that
        /// delete because Image.FromFile keeps the file locked while the image is open.
        /// </summary>
        private static void ResizeTexture(string sName)
        {
            FileInfo oldTexFile = new FileInfo(sName);
            if (oldTexFile.IsReadOnly)
            {
                oldTexFile.IsReadOnly = false;
            }

            System.Drawing.Image imgOld = System.Drawing.Image.FromFile(sName);
            int nW = imgOld.Width;
            int nH = imgOld.Height;
            int nNewWidth = (int)Math.Pow(2, Math.Ceiling(Math.Log(nW, 2)));
            int nNewHeight = (int)Math.Pow(2, Math.Ceiling(Math.Log(nH, 2)));
            System.Drawing.Image imgNew = imgOld.GetThumbnailImage(nNewWidth, nNewHeight, null, new IntPtr());
            imgOld.Dispose();
            if (File.Exists(sName))
            {
                File.Delete(sName);
            }
            imgNew.Save(sName, System.Drawing.Imaging.ImageFormat.Png);
            imgNew.Dispose();
        }

        private static String BasisTextures(string sSource)
        {
            string sTempPath = Path.GetDirectoryName(sSource);
            string sTextureName = Path.GetFileNameWithoutExtension(sSource);
            string sDestPath = sTempPath + "\\" + sTextureName + ".basis";
            if (File.Exists(sDestPath))
            {
                File.Delete(sDestPath);
            }
            string sPath = Assembly.GetExecutingAssembly().Location;
            string sAppPath = Path.GetDirectoryName(sPath);
            string exe = sAppPath + @"\basisu.exe";
            if (!File.Exists(exe))
            {
                return sSource;
            }
            LaunchExe(exe, sSource);
            FileInfo oinfo = new FileInfo(sSource);
            if ((oinfo.Attributes & FileAttributes.ReadOnly) > 0)
            {
                oinfo.Attributes = oinfo.Attributes ^ FileAttributes.ReadOnly; 
            }

            File.Delete(sSource);

            return sDestPath;
        }

        /// <summary>
        /// Runs sCmdPath hidden with -file "&lt;path&gt;" -output_path "&lt;folder of path&gt;",
        /// blocks until the process exits and returns its exit code; a missing executable throws
        /// ArgumentException before any process starts.
        /// </summary>
        private static int LaunchExe(string sCmdPath, string sDaePath)
        {
            if (!File.Exists(sCmdPath))
                throw new ArgumentException(string.Format("'{0}' not found.", sCmdPath));
            int exitCode = 0;
            ProcessStartInfo pi = new ProcessStartInfo();
            pi.FileName = sCmdPath;
            string sDir = Path.GetDirectoryName(sDaePath);
            pi.Arguments = "-file \"" + sDaePath + "\" -output_path \"" + sDir + "\"";
            pi.WindowStyle = ProcessWindowStyle.Hidden;
            pi.CreateNoWindow = true;
            using (Process process = Process.Start(pi))
            {
                process.WaitForExit();
                exitCode = process.ExitCode;
            }
            return exitCode;
        }

        private static void MakePath(ref string sDaePath)
        {
            if (sDaePath == null) return;
            if (!sDaePath.StartsWith(@"""")) sDaePath = string.Format(@"""{0}", sDaePath);
            if (!sDaePath.EndsWith(@"""")) sDaePath = string.Format(@"{0}""", sDaePath);
        }

        /// <summary>
        /// Wipes and recreates &lt;project&gt;\2d; GetSheetDirectory returns the same path without
        /// touching the disk.
        /// </summary>
        public static void CreateSheetDirectory(string sProjectName)
        {
            string path = Path.GetTempPath() + sProjectName + "\\2d";
            if (System.IO.Directory.Exists(path))
            {
                System.IO.Directory.Delete(path, true);
            }
            System.IO.Directory.CreateDirectory(path);
        }

        public static String GetSheetDirectory(string sProjectName)
        {
            string sTempPath = System.IO.Path.GetTempPath();
            return sTempPath + sProjectName + "\\2d";
        }

        /// <summary>
        /// Zips the temp folder named like the last segment of sSrcPath rather than sSrcPath
        /// itself: for D:\out\House it zips &lt;temp&gt;\House into &lt;temp&gt;\House.zip, and
        /// ZipFile deletes that folder. The zip is then moved to D:\out\House.pbc, replacing any
        /// earlier one, and passed to UtilityOut.Encrypt.
        /// </summary>
        public static void ToPBC(string sSrcPath)
        {
            //首先压缩文件夹为zip文件
            int idx = sSrcPath.LastIndexOf("\\");
            // With no backslash LastIndexOf gives -1, so idx + 1 is 0 and the whole string becomes
            // the name.
            string sFileName = sSrcPath.Substring(idx + 1);
            string sTmpPath = Path.GetTempPath() + sFileName;
            ZipFile(sTmpPath, sTmpPath + ".zip");
            //path生成的文件都放在temp文件夹中，新建目录拷贝zip文件，同时加密源zip文件
            if (System.IO.File.Exists(sSrcPath + ".pbc"))
            {
                System.IO.File.Delete(sSrcPath + ".pbc");
            }
            System.IO.File.Move(sTmpPath + ".zip", sSrcPath + ".pbc");
            Revit2BIMComposer.UtilityOut.Encrypt(sSrcPath + ".pbc");
        }

        /// <summary>
        /// Same packing as ToPBC(string), but into sDestPath. Returns the validation message for an
        /// empty or rootless target. Otherwise it returns the packed file's path without ".pbc",
        /// and "" when packing throws.
        /// </summary>
        public static string ToPBC(string sSrcPath, string sDestPath, bool bDelete = false)
        {
            try
            {
                // Path.GetPathRoot returns "" for a relative path such as out\House, so only
                // rooted targets pass; the exception is caught at once, and its ToString text,
                // type and stack trace included, is what the caller receives.
                if (sDestPath == "" || Path.GetPathRoot(sDestPath) == "")
                {
                    throw new Exception("目标路径无效");
                }
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
            //首先压缩文件夹为zip文件
            int idx = sSrcPath.LastIndexOf("\\");
            string sFileName = sSrcPath.Substring(idx + 1);
            string sPbcFile = "";
            string sTmpPath = Path.GetTempPath() + sFileName;
            try
            {
                ZipFile(sTmpPath, sTmpPath + ".zip");
                //path生成的文件都放在temp文件夹中，新建目录拷贝zip文件，同时加密源zip文件
                if (bDelete)
                {
                    if (System.IO.File.Exists(sDestPath + ".pbc"))
                    {
                        System.IO.File.Delete(sDestPath + ".pbc");
                    }
                    System.IO.File.Move(sTmpPath + ".zip", sDestPath + ".pbc");
                    Revit2BIMComposer.UtilityOut.Encrypt(sDestPath + ".pbc");
                    sPbcFile = sDestPath;
                }
                else
                {
                    if (System.IO.File.Exists(sDestPath + ".pbc"))
                    {
                        bool bExist = true;
                        int count = 0;
                        // Tries .1, .2 and so on in order: with sDestPath D:\out\House and both
                        // House.pbc and House.1.pbc present, count reaches 2, the zip becomes
                        // House.2.pbc and D:\out\House.2 is returned.
                        while (bExist)
                        {
                            count++;
                            if (!System.IO.File.Exists(sDestPath + "." + count.ToString() + ".pbc"))
                            {
                                bExist = false;
                                System.IO.File.Move(sTmpPath + ".zip", sDestPath + "." + count.ToString() + ".pbc");
                                Revit2BIMComposer.UtilityOut.Encrypt(sDestPath + "." + count.ToString() + ".pbc");
                                sPbcFile = sDestPath + "." + count.ToString();
                                break;
                            }
                        }

                    }
                    else
                    {
                        System.IO.File.Move(sTmpPath + ".zip", sDestPath + ".pbc");
                        Revit2BIMComposer.UtilityOut.Encrypt(sDestPath + ".pbc");
                        sPbcFile = sDestPath;
                    }
                }
            }
            catch (Exception)
            {
            }
            return sPbcFile;
        }


        /// <summary>
        /// Zips a single file by wrapping it in a folder named after it: C:\x\a.dat is moved into
        /// C:\x\a\, that folder is zipped to C:\x\a.zip with the entry a.dat, and the folder is
        /// removed, so the original file no longer exists afterwards.
        /// </summary>
        public static void ZipFile(string sFileName)
        {
            string dstPath = Path.GetDirectoryName(sFileName) + "\\" + Path.GetFileNameWithoutExtension(sFileName);
            if (!Directory.Exists(dstPath))
            {
                Directory.CreateDirectory(dstPath);
            }
            string dstFilePath = dstPath + "\\" + Path.GetFileName(sFileName);
            File.Move(sFileName, dstFilePath);
            ZipFile(dstPath, dstPath + ".zip");
            if (Directory.Exists(dstPath))
            {
                Directory.Delete(dstPath, true);
            }
        }
        /// <summary>
        /// Writes the files of srcName and of its direct subfolders into dstZipName at level 9,
        /// then deletes srcName recursively, so the source folder does not survive a completed
        /// call. File.Create creates or overwrites dstZipName.
        /// </summary>
        public static void ZipFile(string srcName, string dstZipName)
        {
            ZipOutputStream zipStream = new ZipOutputStream(File.Create(dstZipName));
            zipStream.SetLevel((int)CompressLevel.Best);
            if (zipStream != null)
            {
                //开始压缩
                Crc32 crc32 = new Crc32();
                FileStream streamReader = null;
                PutDirectoryToZipStream(srcName, zipStream, crc32,streamReader);//递进文件路径到zip条目
                if (streamReader != null)
                {
                    streamReader.Close();
                }
                if (zipStream != null)
                {
                    zipStream.Finish();
                    zipStream.Close();
                }
            }

            Directory.Delete(srcName, true);
        }

        private static void PutDirectoryToZipStream(string srcName, ZipOutputStream zipStream, Crc32 crc32, FileStream streamReader)
        {
            foreach (var fil in Directory.GetFiles(srcName))
            {
                streamReader = File.OpenRead(fil);//读取文件到流对象
                //以流对象为基础,创建缓冲区  然后将流的数据读到缓冲区中,  如果文件过大 不宜用一个大的缓冲区 读取 (可参考:StackOverFlow中 http://stackoverflow.com/questions/31534274/use-sharpziplib-to-zip-a-file-with-memorystreambyte)
                //另:如果只是操作批量文件, 将所有的文件结合在一起,  应该用package方式,  word 等文件都是以package(有格式的压缩包)方式存储的。
                byte[] buffer = new byte[streamReader.Length];
                streamReader.Read(buffer, 0, buffer.Length);
                streamReader.Close();
                //设置新建的压缩条目的属性
                crc32.Reset();
                crc32.Update(buffer);
                ZipEntry zEntry = new ZipEntry(Path.GetFileName(fil)) { DateTime = DateTime.Now, Size = buffer.Length, Crc = crc32.Value };
                zipStream.PutNextEntry(zEntry);//开始写入
                zipStream.Write(buffer, 0, buffer.Length);//写入数据
            }

            foreach (var subPath in Directory.GetDirectories(srcName))
            {
                string dirName = GetDirectoryName(subPath);
                string srcPath = dirName.Replace(@"/", @" ").Replace(@"\", @" ");
                //取出子文件夹的子文件
                foreach (var fil in Directory.GetFiles(subPath))
                {
                    streamReader = File.OpenRead(fil);
                    ZipEntry zEntry = new ZipEntry(Path.Combine(srcPath, Path.GetFileName(fil))) { DateTime = DateTime.Now, Size = streamReader.Length };
                    zipStream.PutNextEntry(zEntry);
                    crc32.Reset();
                    byte[] buffer = new byte[10 * 1024 * 1024];
                    long sourceBytes = 0;
                    long size = streamReader.Length;
                    // Loops until the bytes read equal the length taken at open; a 25 MiB file
                    // takes three reads of 10, 10 and 5 MiB.
                    while (sourceBytes < size)
                    {
                        int readLength = streamReader.Read(buffer, 0, buffer.Length);
                        crc32.Update(new ArraySegment<byte>(buffer, 0, readLength));
                        zipStream.Write(buffer, 0, readLength);
                        sourceBytes += readLength;
                    }
                    zEntry.Crc = crc32.Value;
                    streamReader.Close();
                }
            }
        }     

        /// <summary>
        /// Returns the last path segment: separators become spaces, one trailing space is cut, and
        /// the text after the last remaining space is taken, e.g. C:\T\Proj\ModelStructure\ gives
        /// ModelStructure.
        /// </summary>
        private static string GetDirectoryName(string directory)
        {
            directory = directory.Replace(@"/", @" ").Replace(@"\", @" ");
            if (directory[directory.Length - 1].ToString() == " ")
            {
                directory = directory.Substring(0, directory.Length - 1);
            }
            int iFind = directory.LastIndexOfAny(" ".ToCharArray());
            return directory.Substring(iFind + 1, directory.Length - iFind - 1);
        }
        /// <summary>
        /// Names the zip levels from 0, store only, to 9, best compression; ZipFile passes Best to
        /// SetLevel.
        /// </summary>
        public enum CompressLevel
        {
            Store = 0,
            Level1 = 1,
            Level2 = 2,
            Level3 = 3,
            Level4 = 4,
            Level5 = 5,
            Level6 = 6,
            Level7 = 7,
            Level8 = 8,
            Best = 9
        }

        /// <summary>
        /// Serializes batchJson and stores it gzipped as &lt;project&gt;\Batch, replacing an
        /// earlier file; a null batchJson writes nothing.
        /// </summary>
        public static void SaveBatch(string sProjectName, Batch.BatchJson batchJson)
        {
            if (batchJson == null)
            {
                return;
            }
            string sJson = JsonConvert.SerializeObject(batchJson);
            string sTempPath = Path.GetTempPath();
            sTempPath = sTempPath + sProjectName;          
            System.IO.File.WriteAllText(sTempPath + "\\Batch.json", sJson);
            GZipFile(sTempPath + "\\Batch.json");
            string sFileNameOld = sTempPath + "\\Batch";
            if (System.IO.File.Exists(sFileNameOld))
            {
                System.IO.File.Delete(sFileNameOld);
            }
            System.IO.File.Move(sTempPath + "\\Batch.json.gz", sTempPath + "\\Batch");
        }

        /// <summary>
        /// Hashes the UTF-16LE bytes of sSource (Encoding.Unicode), so the digest differs from an
        /// MD5 taken over UTF-8 text. The result is 32 upper-case hex digits plus "_MD5", 36
        /// characters in all, and a null sSource throws from GetBytes.
        /// </summary>
        public static string ToMD5Str(String sSource)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5CSP = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] data = System.Text.Encoding.Unicode.GetBytes(sSource);
            byte[] resultBytes = md5CSP.ComputeHash(data);
            //返回md5结果
            string sResult = "";
            foreach (byte item in resultBytes)
            {
                sResult += item.ToString("X2");
            }
            return sResult + "_MD5";
        }

        /// <summary>
        /// Keys a material by its Json.NET serialization, so two mat objects whose serialized
        /// members match get the same string.
        /// </summary>
        public static string ToMD5Str(MaterialHelper.mat sSource)
        {
            return ToMD5Str(Newtonsoft.Json.JsonConvert.SerializeObject(sSource));
        }

    }
}

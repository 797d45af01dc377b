/*
 * Encrypts and decrypts files in place with DES, and reads project metadata out of an exported
 * package. GetExportProjectInfo connects the pieces in this order: it copies the package without
 * its extension, decrypts that copy through Decrypt, and unpacks it with Unzip into a probimtmp
 * folder under the temp path. It then gunzips the "description" entry with UnzipOneGZToTempFile
 * and parses its key:value lines into a ProjectDescription. Encrypt and Decrypt stage the input as
 * a "1"-prefixed sibling copy, so the original path ends up holding the result.
 * GetExportProjectInfo and the one-argument Unzip both clear and reuse the same temp folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;

namespace Revit2BIMComposer
{
    public class UtilityOut
    {
        //用于加密的密钥文件
        public static byte[] Keys = { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88 };

        ///<summary>
        ///加密DES
        /// </summary>
        /// <param name="inFile"></param>
        /// <param name="outFile"></param>
        /// <param name="encryptKey"></param>
        /// <returns></returns>
        public static bool EncryptDES(String inFile, String outFile, String encryptKey)
        {
            byte[] rgbKey = Keys;
            try
            {
                // Only the first 8 characters of encryptKey form the IV; a shorter string makes
                // Substring throw, which the catch turns into a false result.
                byte[] rgbIV = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));//把字符串放到byte数组中
                FileStream fin = new FileStream(inFile, FileMode.Open, FileAccess.Read);//创建文件流
                FileStream fout = new FileStream(outFile, FileMode.OpenOrCreate, FileAccess.Write);
                // OpenOrCreate keeps an existing file's bytes, so truncating here stops old
                // content past the new end from surviving.
                fout.SetLength(0);

                //Create variables to help with read and write.
                byte[] bin = new byte[30 * 1024 * 1024]; //This is intermediate storage for the encryption.    现在分配 30M的内存空间
                long rdlen = 0;              //This is the total number of bytes written.
                long totlen = fin.Length;    //This is the total length of the input file.
                int len;                     //This is the number of bytes to be written at a time.

                DES des = new DESCryptoServiceProvider();
                CryptoStream encStream = new CryptoStream(fout, des.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);

                //Read from the input file, then encrypt and write to the output file.

                while (rdlen < totlen)
                {
                    // Each Read returns up to 30 MB, and the loop ends once the running total
                    // reaches the input length; a 70 MB file is handled as 30, 30 and 10 MB.
                    len = fin.Read(bin, 0, bin.Length);
                    encStream.Write(bin, 0, len);
                    rdlen = rdlen + len;
                }

                // Closing the CryptoStream writes the final padded block, so the output is rounded
                // up to the next multiple of 8 bytes, for example 13 bytes to 16 and 16 to 24; it
                // also closes fout.
                encStream.Close();
                fin.Close();
                fout.Close();

                return true;
            }
            catch (Exception)
            {
                // Any exception, such as a missing input file or a short key string, is reported
                // only as false.
                return false;
            }
        }

        #region DES
        ///<summary>
        ///解密DES
        /// </summary>
        /// <param name="inFile"></param>
        /// <param name="outFile"></param>
        /// <param name="encryptKey"></param>
        /// <returns></returns>
        public static bool DecryptDES(String inFile, String outFile, String encryptKey)
        {
            byte[] rgbKey = Keys;	//DES固定密钥
            try
            {
                byte[] rgbIV = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));	//把字符串放到byte数组里
                FileStream fin = new FileStream(inFile, FileMode.Open, FileAccess.Read);//创建文件流...
                FileStream fout = new FileStream(outFile, FileMode.OpenOrCreate, FileAccess.Write);
                fout.SetLength(0);

                //Create variables to help with read and write. 
                byte[] bin = new byte[30 * 1024 * 1024];//申请缓冲区内存为30M
                long rdlen = 0;			//定义已经读取了多少个字节
                long totlen = fin.Length;	//定义需要读取的总字节数
                int len;			//定义当前读取了多少个字节

                DES des = new DESCryptoServiceProvider();
                // Decryption succeeds only with the same Keys and the same first 8 characters used
                // when encrypting.
                CryptoStream encStream = new CryptoStream(fout, des.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);

                //Read from the input file, then decrypt and write to the output file. 				
                while (rdlen < totlen)
                {           //当读取的字节数小于需要读的字节数则循环
                    len = fin.Read(bin, 0, bin.Length);  //bin 缓冲器 0缓冲器中的偏移量 bin.Length打算在缓冲器中放置的字节最大数量
                    encStream.Write(bin, 0, len);
                    rdlen = rdlen + len;
                }

                // Padding is checked and removed here, so a wrong key or damaged input raises an
                // exception at this point and the method returns false.
                encStream.Close();		//关闭CryptoStream对象
                fin.Close();			//关闭输入文件对象
                fout.Close();			//关闭输出文件对象

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region 加密文件
        /// <summary>
        /// 加密文件
        /// </summary>
        /// <param name="sPath"></param>
        public static void Encrypt(string sPath)
        {
            string inName = sPath;
            string tempName = System.IO.Path.GetFileName(sPath);
            // The staging copy sits beside the input with "1" prefixed to its name, for example
            // C:\a\model.pbc becomes C:\a\1model.pbc.
            string dirPath = System.IO.Path.GetDirectoryName(inName) + "\\1" + tempName;

            if (System.IO.File.Exists(dirPath))
            {
                System.IO.File.Delete(dirPath);
            }
            // The copy becomes the input and the original path becomes the output, which is what
            // makes the encryption in-place.
            System.IO.File.Copy(inName, dirPath);

            // The boolean result is not checked, and the staging copy is deleted whether or not
            // encryption succeeded.
            EncryptDES(dirPath, inName, "KEY_PLACEHOLDER");
            System.IO.File.Delete(dirPath);
        }

        #endregion

        #region 解密文件
        /// <summary>
        /// 解密文件
        /// </summary>
        /// <param name="sPath"></param>
        public static void Decrypt(string sPath)
        {
            string inName = sPath;
            string tempName = System.IO.Path.GetFileName(sPath);

            string dirPath = System.IO.Path.GetDirectoryName(inName) + "\\1" + tempName;

            if (System.IO.File.Exists(dirPath))
            {
                System.IO.File.Delete(dirPath);
            }
            // As in Encrypt, the staged copy is read while the original path is overwritten with
            // the decrypted bytes.
            System.IO.File.Copy(inName, dirPath);
            // The string passed here must match the one Encrypt used, or the result is false and
            // ignored.
            DecryptDES(dirPath, inName, "KEY_PLACEHOLDER");
            System.IO.File.Delete(dirPath);
        }
        #endregion

        #region 获取导出项目的信息 path,

        public class ProjectDescription
        {
            /// <summary>
            /// Every property starts as an empty string, so keys absent from the description text
            /// stay "" rather than null.
            /// </summary>
            public ProjectDescription()
            {
                this.Name ="";
                this.Thumbnail ="";
                this.Description ="";
                this.VerName ="";
                this.DocType = "";
            }

            public string Name { get; set; }

            public string Thumbnail { get; set; }

            public string Description { get; set; }

            public string VerName { get; set; }

            public string DocType { get; set; }
        }

        public static ProjectDescription GetExportProjectInfo(string sPbcPath)
        {
            ProjectDescription re = new ProjectDescription();

            // Passing null strips the extension, so C:\a\p.pbc becomes C:\a\p; File.Copy throws if
            // that file already exists.
            string zipPath = System.IO.Path.ChangeExtension(sPbcPath, null);
            File.Copy(sPbcPath, zipPath);

            Decrypt(zipPath);

            // 新建tempEvrotecFolder
            string tempEvrotecFolder = System.IO.Path.GetTempPath() + @"probimtmp\";
            if (Directory.Exists(tempEvrotecFolder))
            {
                Directory.Delete(tempEvrotecFolder, true);
            }

            // A null password reads the archive entries without zip decryption.
            Unzip(tempEvrotecFolder, zipPath, null);
            File.Delete(zipPath);

            string tmpTxtZipPath = tempEvrotecFolder + @"description.txt.gz";
            // The extracted "description" entry holds gzip data; it is renamed to a .gz name and
            // then expanded to description.txt.
            File.Move(tempEvrotecFolder + @"description", tempEvrotecFolder + @"description.txt.gz");

            string tmpTxtPath = tempEvrotecFolder + @"description.txt";

            FileStream theTempFile = UnzipOneGZToTempFile(tmpTxtZipPath, tmpTxtPath);
            StreamReader sr = new StreamReader(theTempFile);
            string[] contents = sr.ReadToEnd().Split('\n');
            // Closing the reader also releases the stream opened with FileShare.None, which must
            // happen before the temp folder can be deleted below.
            sr.Close();

            // Fewer than two pieces means the text had no newline, and the defaults are returned.
            if (contents.Count() < 2)
            {
                return re;
            }
            for (int i = 0; i < contents.Count(); i++)
            {
                // SaveProjectDescription writes with WriteLine, which ends lines with \r\n on
                // Windows, so the \r is dropped before the line is split.
                string[] itemArray = contents.ElementAt(i).TrimEnd('\r').Split(new[] { ':' }, 2);
                // Split always yields at least one element; a limit of 2 keeps later colons in the
                // value, so "desc:a:b" gives key "desc" and value "a:b", while a line with no
                // colon gives "".
                if (itemArray.Count() >= 1)
                {
                    string valueStr = "";
                    if (itemArray.Count() == 2)
                    {
                        valueStr = itemArray.ElementAt(1);
                    }
                    // Keys match case-sensitively, unknown keys are ignored, and a repeated key
                    // overwrites the earlier value.
                    if (itemArray.ElementAt(0).Equals("name"))
                    {
                        re.Name = valueStr;
                    }
                    else if (itemArray.ElementAt(0).Equals("img"))
                    {
                        re.Thumbnail = valueStr;
                    }
                    else if (itemArray.ElementAt(0).Equals("desc"))
                    {
                        re.Description = valueStr;
                    }
                    else if (itemArray.ElementAt(0).Equals("vername"))
                    {
                        re.VerName = valueStr;
                    }
                    else if (itemArray.ElementAt(0).Equals("doctype"))
                    {
                        re.DocType = valueStr;
                    }
                }
            }

            if (Directory.Exists(tempEvrotecFolder))
            {
                Directory.Delete(tempEvrotecFolder, true);
            }

            return re;
        }
        #endregion

        #region 使用SharpZipLib来解压缩文件,并不支持创建层次目录, srcZipFile
        /// <summary>
        /// Empties the shared probimtmp temp folder and unpacks there with no password.
        /// </summary>
        public static int Unzip(string srcZipFile)
        {
            string destFilePath = System.IO.Path.GetTempPath() + @"probimtmp";
            if (Directory.Exists(destFilePath))
            {
                Directory.Delete(destFilePath, true);
            }
            return Unzip(destFilePath, srcZipFile, null);
        }
        public static int Unzip(string destFolder, string srcZipFile, string password)
        {
            ZipInputStream s = null;
            ZipEntry theEntry = null;
            FileStream streamWriter = null;
            int lastCount = 0;
            try
            {
                s = new ZipInputStream(File.OpenRead(srcZipFile));
                s.Password = password;
                // Normalising the root to a full path with a trailing separator keeps the prefix
                // test from matching a sibling folder such as probimtmp2.
                string destRoot = Path.GetFullPath(destFolder);
                if (!destRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    destRoot += Path.DirectorySeparatorChar;
                }
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    string theFolderName = Path.GetDirectoryName(theEntry.Name);
                    string directoryPath = System.IO.Path.Combine(destFolder, theFolderName);
                    // Entries whose folder resolves outside the destination, for example "..\x",
                    // are skipped and not counted.
                    if (!IsUnderFolder(destRoot, directoryPath))
                    {
                        continue;
                    }
                    
                    if (!Directory.Exists(directoryPath))
                    {
                        Directory.CreateDirectory(directoryPath);
                    }
                    string fileName = Path.GetFileName(theEntry.Name);
                    // An empty file name marks a directory entry, so only its folder is created;
                    // lastCount counts written files only.
                    if (fileName.Length > 0 && IsUnderFolder(destRoot, System.IO.Path.Combine(directoryPath, fileName)))
                    {
                        streamWriter = File.Create(System.IO.Path.Combine(directoryPath, fileName));
                        int BufferLen = 2048;
                        byte[] data = new byte[BufferLen];
                        int size = 0;
                        // Read on ZipInputStream returns data for the current entry alone and
                        // reaches 0 at that entry's end.
                        while ((size =s.Read(data, 0, data.Length)) > 0)
                        {
                            streamWriter.Write(data, 0, size);
                        }
                        streamWriter.Flush();
                        streamWriter.Close();
                        lastCount = lastCount + 1;
                    }
                }
            }
            finally
            {
                // If an exception interrupts a write, the open output file is closed here; streams
                // already closed are closed again harmlessly.
                if (s != null)
                {
                    s.Close();
                }
                if (streamWriter != null)
                {
                    streamWriter.Close();
                }

            }
            return lastCount;
        }

        /// <summary>
        /// Returns whether path resolves inside the root; adding a separator lets the root itself
        /// qualify, so "C:\t" becomes "C:\t\" and matches the root "C:\t\", with case ignored.
        /// </summary>
        private static bool IsUnderFolder(string rootWithSeparator, string path)
        {
            string full = Path.GetFullPath(path);
            if (!full.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                full += Path.DirectorySeparatorChar;
            }
            return full.StartsWith(rootWithSeparator, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region 解压缩一个 gz 文件到临时文件夹内。返回临时文件文件全路径
        public static System.IO.FileStream UnzipOneGZToTempFile(string lpZipFile, string lpTempFile)

        {
            FileStream oArchive = null;
            System.IO.Compression.GZipStream oInput = null;
            FileStream oTempStor = null;
            byte[] lByBuffer = new byte[4096];
            int li;
            try
            {
                //------------------ 试验体系，强制使用 组件 来解压缩操作可压缩文件
                oArchive = new FileStream(lpZipFile, FileMode.Open, FileAccess.Read, FileShare.Read);

                oTempStor = new FileStream(lpTempFile, FileMode.Create, FileAccess.Write, FileShare.None);

                // The last argument leaves oArchive open, which is why it is closed separately in
                // the finally block.
                oInput = new System.IO.Compression.GZipStream(oArchive, System.IO.Compression.CompressionMode.Decompress, true);

                do
                {
                    // Reading continues until Read returns 0, which marks the end of the
                    // decompressed data.
                    li = oInput.Read(lByBuffer, 0, lByBuffer.Length);

                    if (li != 0)
                    {
                        oTempStor.Write(lByBuffer, 0, li);
                    }
                }
                while (li > 0);

            }
            finally
            {
                // The gzip stream closes first, then the output and the archive, so everything is
                // flushed before the file is reopened below.
                if (null != oInput)
                {
                    oInput.Close();
                    oInput = null;
                }
                if (null != oTempStor)
                {
                    oTempStor.Close();
                    oTempStor = null;
                }
                if (null != oArchive)
                {
                    oArchive.Close();
                    oArchive = null;
                }
            }

            // The caller receives a new read stream over the decompressed file and must close it;
            // FileShare.None blocks other opens until then.
            return new FileStream(lpTempFile, FileMode.Open, FileAccess.Read, FileShare.None);
        }
        #endregion

    }
}

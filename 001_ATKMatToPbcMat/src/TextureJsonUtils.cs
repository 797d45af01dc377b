/*
 * Resolves bitmap references to files on disk and builds TextureJson entries for secondary maps.
 * AssimentOtherTextureProperty copies a nested property list onto one TextureJson and appends it
 * to the caller's list when its bitmap resolved. GetTexturePath, which the base material helper
 * also calls for main textures, normalizes the asset string and keeps an existing path or searches
 * the shared materials texture folder under Common Program Files (x86). It records every result in
 * the mat's path list.
 */
using System;
using System.Collections.Generic;

using MaterialHelper;
using UtilityHelper;

namespace ATKMatToPbcMat
{
    /// <summary>
    /// 生成TextureJson
    /// </summary>
    class TextureJsonUtils
    {
        /// <summary>
        /// 生成纹理信息
        /// </summary>
        /// <param name="pers"></param>
        /// <param name="texType"></param>
        /// <param name="tj"></param>
        /// <param name="mat"></param>
        /// <param name="Textures"></param>
        public void AssimentOtherTextureProperty(List<MatProperty> pers, int texType, TextureJson tj, mat mat, List<TextureJson> Textures)
        {
            // The type code is written before the keys are read, so tj carries it even if the
            // entry is later rejected.
            tj.TextureType = texType; //纹理类型

            // Same key table as the base helper, but values go to the separate TextureJson instead
            // of the mat's main texture fields.
            foreach (MatProperty mp in pers)
            {
                string k = mp.key;
                object v = mp.value;

                switch (k)
                {
                    case "unifiedbitmap_Bitmap":
                        if (v is string)
                        {
                            string path = v as string;
                            tj.TextureFullPath = GetTexturePath(path, mat);
                            tj.Img = Utilitys.RemoveSpecialCharacter(
                                System.IO.Path.GetFileName(tj.TextureFullPath)
                            );
                        }
                        break;
                    case "texture_RealWorldOffsetX":
                        if (v is double)
                        {
                            tj.UOffset = Convert.ToDouble(v);
                        }
                        break;
                    case "texture_RealWorldOffsetY":
                        if (v is double)
                        {
                            tj.VOffset = Convert.ToDouble(v);
                        }
                        break;
                    case "texture_RealWorldScaleX":
                        if (v is double)
                        {
                            tj.UScale = Convert.ToDouble(v);
                        }
                        break;
                    case "texture_RealWorldScaleY":
                        if (v is double)
                        {
                            tj.VScale = Convert.ToDouble(v);
                        }
                        break;
                    case "texture_UVScale":
                        if (v is double)
                        {
                            tj.UVScale = Convert.ToDouble(v);
                        }
                        break;
                    case "texture_WAngle":
                        if (v is double)
                        {
                            tj.WAngle = Convert.ToDouble(v);
                        }
                        break;
                    case "texture_URepeat":
                        if (v is double)
                        {
                            tj.URepeat = Convert.ToBoolean(v);
                        }
                        break;
                    case "texture_VRepeat":
                        if (v is double)
                        {
                            tj.VRepeat = Convert.ToBoolean(v);
                        }
                        break;
                }
            }

            // An entry is added only when the bitmap resolved to a full path and a non-blank image
            // name; otherwise it is filled but dropped. A second call with the same tj can add it
            // again.
            if (!string.IsNullOrWhiteSpace(tj.TextureFullPath) && !string.IsNullOrWhiteSpace(tj.Img))
            {
                Textures.Add(tj);
            }
        }

        /// <summary>
        /// 获取纹理完整路径
        /// </summary>
        /// <param name="strAsset"></param>
        /// <param name="mat"></param>
        /// <returns></returns>
        public string GetTexturePath(string strAsset, mat mat)
        {
            // strAsset must be non-null, because Length on null throws. An empty string returns
            // empty without recording anything.
            if (strAsset.Length > 0)
            {
                string sPathConvert = "";
                string sAsset = strAsset.Replace("/", "\\");
                // Cuts at the first '|' whenever some '|' sits after index 0: "wood.png|1" becomes
                // "wood.png", while a string whose only '|' is at index 0 is kept whole.
                if (sAsset.LastIndexOf("|") > 0)
                {
                    sAsset = sAsset.Substring(0, sAsset.IndexOf("|"));
                }
                // After slashes become backslashes, a doubled backslash marks a path such as a
                // network share. It is used if the file exists, otherwise its text is searched in
                // the library.
                if (sAsset.LastIndexOf("\\\\") != -1)
                {
                    if (System.IO.File.Exists(sAsset))
                    {
                        sPathConvert = sAsset;
                    }
                    else
                    {
                        sPathConvert = GetMaterialLibraryTexturePath(sAsset);
                    }
                }
                else if (sAsset.LastIndexOf(":") > 0)
                {
                    // Reached for a path with a colon after the first character, such as a
                    // drive-letter path. If the file is missing the result stays empty and the
                    // library is not searched.
                    if (System.IO.File.Exists(sAsset))
                    {
                        sPathConvert = sAsset;
                    }
                }
                else
                {
                    // A bare or relative name, such as "wood.png" or "sub\wood.png", is looked up
                    // only in the shared library folder.
                    sPathConvert = GetMaterialLibraryTexturePath(sAsset);
                }

                // The result is recorded even when empty, so mat.matTexturePath gets one entry for
                // each non-empty bitmap string.
                mat.matTexturePath.Add(sPathConvert);
                return sPathConvert;
            }

            return "";
        }

        /// <summary>
        /// 获取本地Mats库中纹理完整路径
        /// </summary>
        /// <param name="sPathConvert"></param>
        /// <returns></returns>
        private string GetMaterialLibraryTexturePath(string sPathConvert)
        {
            string ret = "";
            String texture_Path = "";
            String sProgramPath = "";
            try
            {
                // If this lookup throws, the catch leaves sProgramPath empty, and every branch
                // below then returns empty.
                sProgramPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFilesX86);
            }
            catch (Exception e)
            {
                string s = string.Format("Source:{0}------StackTrace:{1}------InnerException:{2}------Message{3}------ExporterErr: read texture asset error",
                    e.Source, e.StackTrace, e.InnerException, e.Message);
            }

            // A name with a backslash after the first character is tried only directly under the
            // shared Textures folder. A bare file name is tried in the numbered Mats subfolders
            // instead.
            if (sPathConvert.LastIndexOf("\\") > 0)
            {
                String sPath = sProgramPath + "\\Autodesk Shared\\Materials\\Textures\\" + sPathConvert;
                if (sProgramPath.Length > 0 && System.IO.File.Exists(sPath))
                {
                    ret = sPath;
                }
            }
            else
            {
                String sAcMatsSuffix = "\\Autodesk Shared\\Materials\\Textures\\";
                if (sProgramPath.Length > 0)
                {
                    // Subfolders 1, 2 and 3 are probed in that order and the first existing file
                    // wins; if none exists the result stays empty.
                    String fMatsSuffix = "1\\Mats\\";
                    texture_Path = sProgramPath + sAcMatsSuffix + fMatsSuffix + sPathConvert;
                    if (System.IO.File.Exists(texture_Path))
                    {
                        ret = texture_Path;
                    }
                    else
                    {
                        fMatsSuffix = "2\\Mats\\";
                        texture_Path = sProgramPath + sAcMatsSuffix + fMatsSuffix + sPathConvert;
                        if (System.IO.File.Exists(texture_Path))
                        {
                            ret = texture_Path;
                        }
                        else
                        {
                            fMatsSuffix = "3\\Mats\\";
                            texture_Path = sProgramPath + sAcMatsSuffix + fMatsSuffix + sPathConvert;
                            if (System.IO.File.Exists(texture_Path))
                            {
                                ret = texture_Path;
                            }
                        }
                    }
                }
            }
            return ret;
        }
    }
}

/*
 * Turns a flat list of material properties into settings on a mat object, with one handler class
 * per material family. Each handler's GetMat walks the list once and copies a value only when its
 * key is known and its runtime type is the one that key expects; anything else is skipped. It then
 * writes any fixed constants and finally replaces mat.Textures with the list it built. A color
 * key's nested textureValue list fills the mat's own texture fields through the base helper. Bump,
 * cutout and pattern maps become separate TextureJson entries through the shared TextureJsonUtils
 * instance. Finish presets accept an internal name, a display name or an index string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MaterialHelper;

namespace ATKMatToPbcMat
{
    /// <summary>
    /// 基础材质属性赋值
    /// </summary>
    abstract class BaseMaterial
    {
        /// <summary>
        /// 上下文
        /// </summary>
        protected TextureJsonUtils textureJsonUtils = new TextureJsonUtils();

        /// <summary>
        /// 获取 mat
        /// </summary>
        /// <param name="matProperties"></param>
        /// <param name="mat"></param>
        abstract public void GetMat(List<MatProperty> matProperties, mat mat);

        /// <summary>
        /// 普通材质属性赋值
        /// </summary>
        /// <param name="pers"></param>
        /// <param name="mat"></param>
        protected void AssimentGeneralTextureProperty(List<MatProperty> pers, mat mat)
        {
            // Entries come from the nested textureValue list of a color key. Keys not in the table
            // are skipped, and when a key repeats, the last value of the right type wins.
            foreach (MatProperty mp in pers)
            {
                string k = mp.key;
                object v = mp.value;

                switch (k)
                {
                    // The bitmap value is an asset string. GetTexturePath turns it into a full
                    // path, which is empty when no file is found, and also appends that result to
                    // mat.matTexturePath.
                    case "unifiedbitmap_Bitmap":
                        if (v is string)
                        {
                            string path = v as string;
                            mat.TextureFullPath = textureJsonUtils.GetTexturePath(path, mat);
                            // The image name comes from the file-name part of the resolved path,
                            // so it depends on the path lookup succeeding.
                            mat.TextureImage = UtilityHelper.Utilitys.RemoveSpecialCharacter(
                                System.IO.Path.GetFileName(mat.TextureFullPath)
                            );
                        }
                        break;
                    // Offsets, scales, UV scale and angle are copied only when boxed as double; an
                    // int, float or string value for these keys leaves the field unchanged.
                    case "texture_RealWorldOffsetX":
                        if (v is double)
                        {
                            mat.UOffset = Convert.ToDouble(v);
                        }
                        break;
                    case "texture_RealWorldOffsetY":
                        if (v is double)
                        {
                            mat.VOffset = Convert.ToDouble(v);
                        }
                        break;
                    case "texture_RealWorldScaleX":
                        if (v is double)
                        {
                            mat.UScale = Convert.ToDouble(v);
                        }
                        break;
                    case "texture_RealWorldScaleY":
                        if (v is double)
                        {
                            mat.VScale = Convert.ToDouble(v);
                        }
                        break;
                    case "texture_UVScale":
                        if (v is double)
                        {
                            mat.UVScale = Convert.ToDouble(v);
                        }
                        break;
                    case "texture_WAngle":
                        if (v is double)
                        {
                            mat.WAngle = Convert.ToDouble(v);
                        }
                        break;
                    // Repeat flags arrive as doubles, not bools: Convert.ToBoolean gives false for
                    // 0.0 and true for any other number, such as 1.0.
                    case "texture_URepeat":
                        if (v is double)
                        {
                            mat.URepeat = Convert.ToBoolean(v);
                        }
                        break;
                    case "texture_VRepeat":
                        if (v is double)
                        {
                            mat.VRepeat = Convert.ToBoolean(v);
                        }
                        break;
                }
                mat.TextureType = "General";//纹理类型
            }
        }
    }

    /// <summary>
    /// 陶瓷材质
    /// </summary>
    class Ceramic : BaseMaterial
    {
        /// <summary>
        /// Type and finish are kept in fields because the two keys can arrive in either order and
        /// are only interpreted after the loop. A fresh instance starts with both null.
        /// </summary>
        private string type;
        private string application;

        public override void GetMat(List<MatProperty> matProperties, mat mat)
        {
            // Holds the entries that pass validation. It replaces mat.Textures at the end,
            // discarding any list the mat held before.
            List<TextureJson> Textures = new List<TextureJson>();
            // Shared by the pattern map key, which fills it and may add it to Textures, and the
            // pattern amount key, which writes its Amount.
            TextureJson pattern = new TextureJson();

            foreach (MatProperty mp in matProperties)
            {
                object pobj = mp.value;

                switch (mp.key)
                {
                    // The color key can carry both a plain color value and a nested bitmap
                    // description, and both are applied: the color directly, the bitmap through
                    // the base helper.
                    case "ceramic_color":
                        if (pobj is string)
                        {
                            mat.ApperanceColor = pobj as string;
                        }
                        // A null or empty nested list means a plain color with no bitmap, so the
                        // mat's main texture fields keep their earlier values.
                        if (mp.textureValue != null && mp.textureValue.Count > 0)
                        {
                            AssimentGeneralTextureProperty(mp.textureValue, mat);
                        }
                        break;
                    // Only stored here; a non-string value leaves the field as it was, which is
                    // null on a fresh instance.
                    case "ceramic_type":
                        if (pobj is string)
                        {
                            type = pobj.ToString();
                        }
                        break;
                    case "ceramic_application":
                        if (pobj is string)
                        {
                            application = pobj.ToString();
                        }
                        break;
                    // The tint toggle must already be a bool; Convert.ToBoolean returns it
                    // unchanged, and a numeric value for this key is ignored.
                    case "common_Tint_toggle":
                        if (pobj is bool)
                        {
                            mat.CommonTintToggle = Convert.ToBoolean(pobj);
                        }
                        break;
                    case "common_Tint_color":
                        if (pobj is string)
                        {
                            mat.CommonTintColor = pobj as string;
                        }
                        break;
                    // The pattern map uses texture type code 1, the same code the other handlers
                    // pass for bump maps. The entry is added only if its path and image name both
                    // resolve, and a repeated map key refills the same entry and can add it a
                    // second time.
                    case "ceramic_pattern_map":
                        if (mp.textureValue != null && mp.textureValue.Count > 0)
                        {
                            textureJsonUtils.AssimentOtherTextureProperty(mp.textureValue, 1, pattern, mat, Textures);
                        }
                        break;
                    // The amount is stored even when no pattern map key is present; the entry then
                    // never reaches Textures.
                    case "ceramic_pattern_amount":
                        if (pobj is double)
                        {
                            pattern.Amount = Convert.ToDouble(pobj);
                        }
                        break;
                }
            }

            // Runs after the loop so the preset sees both type and finish whatever the key order.
            // The constants step that follows touches none of the fields the preset sets.
            AssimentVar_Ceramic(mat);
            AssimentConstants_Ceramic(mat);
            mat.Textures = Textures;
        }

        /// <summary>
        /// 按类型与饰面设置光泽度和反射率
        /// </summary>
        /// <param name="mat"></param>
        public void AssimentVar_Ceramic(mat mat)
        {
            // Each row accepts either internal names or index strings, but both values must use
            // the same form: type "ceramic_ceramic" with application "0" matches no row and falls
            // to the default. For example, type "1" with application "2" gives glossiness 0.25,
            // direct 0.03 and oblique 0.3.
            if ((type == "ceramic_ceramic" && application == "ceramic_high_glossy") || (type == "0" && application == "0"))
            {
                mat.Glossness = 0.85;
                mat.ReflectivityDirect = 0.09;
                mat.ReflectivityOblique = 0.9;
            }
            else if ((type == "ceramic_ceramic" && application == "ceramic_satin") || (type == "0" && application == "1"))
            {
                mat.Glossness = 0.5;
                mat.ReflectivityDirect = 0.06;
                mat.ReflectivityOblique = 0.6;
            }
            else if ((type == "ceramic_ceramic" && application == "ceramic_matte") || (type == "0" && application == "2"))
            {
                mat.Glossness = 0.32;
                mat.ReflectivityDirect = 0.04;
                mat.ReflectivityOblique = 0.4;
            }
            else if ((type == "ceramic_porcelain" && application == "ceramic_high_glossy") || (type == "1" && application == "0"))
            {
                mat.Glossness = 0.9;
                mat.ReflectivityDirect = 0.04;
                mat.ReflectivityOblique = 0.38;
            }
            else if ((type == "ceramic_porcelain" && application == "ceramic_satin") || (type == "1" && application == "1"))
            {
                mat.Glossness = 0.4;
                mat.ReflectivityDirect = 0.03;
                mat.ReflectivityOblique = 0.32;
            }
            else if ((type == "ceramic_porcelain" && application == "ceramic_matte") || (type == "1" && application == "2"))
            {
                mat.Glossness = 0.25;
                mat.ReflectivityDirect = 0.03;
                mat.ReflectivityOblique = 0.3;
            }
            else
            {
                // Unmatched or missing values, including both fields still null, get the same
                // numbers as the glossy ceramic row.
                mat.Glossness = 0.85;
                mat.ReflectivityDirect = 0.09;
                mat.ReflectivityOblique = 0.9;
            }
        }

        /// <summary>
        /// 固定属性赋值
        /// </summary>
        /// <param name="mat"></param>
        public void AssimentConstants_Ceramic(mat mat)
        {
            // Fixed for every ceramic whatever the input: Transparency 1.0 is what the generic
            // handler's 1 - value conversion yields for an input transparency of 0, with no
            // self-illumination and not metal.
            mat.Transparency = 1.0;
            mat.SelfIllumColorTemperature = 0.0;
            mat.SelfIllumLuminance = 0.0;
            mat.IsMetal = false;
        }
    }

    /// <summary>
    /// 混凝土材质
    /// </summary>
    class Concrete : BaseMaterial
    {
        public override void GetMat(List<MatProperty> matProperties, mat mat)
        {
            List<TextureJson> Textures = new List<TextureJson>();
            // Cutout and bump each have their own entry, so the two map keys never fill the same
            // object.
            TextureJson cutout = new TextureJson();
            TextureJson bump = new TextureJson();

            foreach (MatProperty mp in matProperties)
            {
                object pobj = mp.value;

                switch (mp.key)
                {
                    case "concrete_color":
                        if (pobj is string)
                        {
                            mat.ApperanceColor = pobj as string;
                        }
                        if (mp.textureValue != null && mp.textureValue.Count > 0)
                        {
                            AssimentGeneralTextureProperty(mp.textureValue, mat);
                        }
                        break;
                    case "common_Tint_toggle":
                        if (pobj is bool)
                        {
                            mat.CommonTintToggle = Convert.ToBoolean(pobj);
                        }
                        break;
                    case "common_Tint_color":
                        if (pobj is string)
                        {
                            mat.CommonTintColor = pobj as string;
                        }
                        break;
                    // Color temperature is read from input here, while the ceramic, mirror, glass
                    // and stone handlers force it to 0; nothing after the loop overwrites it.
                    case "concrete_self_illum_color_temperature":
                        if (pobj is double)
                        {
                            mat.SelfIllumColorTemperature = Convert.ToDouble(pobj);
                        }
                        break;
                    // The bump map uses type code 1 and the bump entry; concrete_bump_amount
                    // writes to the same variable.
                    case "concrete_bump_map":
                        if (mp.textureValue != null && mp.textureValue.Count > 0)
                        {
                            textureJsonUtils.AssimentOtherTextureProperty(mp.textureValue, 1, bump, mat, Textures);
                        }
                        break;
                    // This key fills the cutout entry with type code 4, the code the generic and
                    // default handlers use for their cutout opacity maps.
                    case "concrete_bm_map":
                        if (mp.textureValue != null && mp.textureValue.Count > 0)
                        {
                            textureJsonUtils.AssimentOtherTextureProperty(mp.textureValue, 4, cutout, mat, Textures);
                        }
                        break;
                    case "concrete_bump_amount":
                        if (pobj is double)
                        {
                            bump.Amount = Convert.ToDouble(pobj);
                        }
                        break;
                    // The finish preset runs inside the loop as soon as the key is seen. The
                    // constants after the loop leave reflectivity alone, so its values stand;
                    // without this key neither reflectivity field is set here.
                    case "concrete_finish":
                        if (pobj is string)
                        {
                            AssimentVar_concrete(pobj.ToString(), mat);
                        }
                        break;
                }
            }

            // Written last and fixed for every concrete: glossiness is 0.98 for all finishes,
            // since the finish preset sets reflectivity only.
            mat.Transparency = 1.0;
            mat.SelfIllumLuminance = 0.0;
            mat.Glossness = 0.98;
            mat.IsMetal = false;
            mat.Textures = Textures;
        }

        /// <summary>
        /// 按饰面设置反射率
        /// </summary>
        /// <param name="value"></param>
        /// <param name="mat"></param>
        private void AssimentVar_concrete(string value, mat mat)
        {
            // The four named finishes, by internal name, display name or index string, all give
            // direct 0.15 and oblique 1.0. Any other string, such as "4", gives 0.05 for both.
            if (value == "concrete_straight" || value == "Broom Straight" || value == "0")
            {
                mat.ReflectivityDirect = 0.15;
                mat.ReflectivityOblique = 1.0;
            }
            else if (value == "concrete_curved" || value == "Broom Curved" || value == "1")
            {
                mat.ReflectivityDirect = 0.15;
                mat.ReflectivityOblique = 1.0;
            }
            else if (value == "concrete_smooth" || value == "Smooth" || value == "2")
            {
                mat.ReflectivityDirect = 0.15;
                mat.ReflectivityOblique = 1.0;
            }
            else if (value == "concrete_polished" || value == "Polished" || value == "3")
            {
                mat.ReflectivityDirect = 0.15;
                mat.ReflectivityOblique = 1.0;
            }
            else
            {
                mat.ReflectivityDirect = 0.05;
                mat.ReflectivityOblique = 0.05;
            }
        }
    }

    /// <summary>
    /// 默认材质
    /// </summary>
    class Default : BaseMaterial
    {
        public override void GetMat(List<MatProperty> matProperties, mat mat)
        {
            // Used for every type string MatUtils does not map to a named handler. Keys are
            // matched by substring rather than exact name, so a prefixed key such as
            // generic_diffuse still reaches its branch.
            List<TextureJson> Textures = new List<TextureJson>();
            TextureJson cutout = new TextureJson();
            TextureJson bump = new TextureJson();

            foreach (MatProperty mp in matProperties)
            {
                // The key must be non-null, because Contains on null throws. The switch-based
                // handlers instead just skip a null key.
                string pkey = mp.key;
                object pobj = mp.value;

                // Order matters: keys are tested top to bottom and only the first match applies.
                // "bump_map" does not catch "bump_amount" only because neither contains the other,
                // and "metal" catches any key containing it.
                if (pkey.Contains("diffuse"))
                {
                    if (pobj is string)
                    {
                        mat.ApperanceColor = pobj as string;
                    }

                    if (mp.textureValue != null && mp.textureValue.Count > 0)
                    {
                        AssimentGeneralTextureProperty(mp.textureValue, mat);
                    }
                }
                else if (pkey.Contains("transparency"))
                {
                    // Input transparency is stored inverted: 0.3 becomes 0.7, and 0 becomes 1.0.
                    if (pobj is double)
                    {
                        mat.Transparency = 1.0 - Convert.ToDouble(pobj);
                    }
                }
                else if (pkey.Contains("common_Tint_toggle"))
                {
                    if (pobj is bool)
                    {
                        mat.CommonTintToggle = Convert.ToBoolean(pobj);
                    }
                }
                else if (pkey.Contains("common_Tint_color"))
                {
                    if (pobj is string)
                    {
                        mat.CommonTintColor = pobj as string;
                    }
                }
                else if (pkey.Contains("self_illum_filter_map"))
                {
                    if (pobj is string)
                    {
                        mat.SelfIllumFiltermap = pobj as string;
                    }
                }
                else if (pkey.Contains("self_illum_luminance"))
                {
                    if (pobj is double)
                    {
                        mat.SelfIllumLuminance = Convert.ToDouble(pobj);
                    }
                }
                else if (pkey.Contains("self_illum_color_temperature"))
                {
                    if (pobj is double)
                    {
                        mat.SelfIllumColorTemperature = Convert.ToDouble(pobj);
                    }
                }
                else if (pkey.Contains("reflectivity_at_0deg"))
                {
                    if (pobj is double)
                    {
                        mat.ReflectivityDirect = Convert.ToDouble(pobj);
                    }
                }
                else if (pkey.Contains("reflectivity_at_90deg"))
                {
                    if (pobj is double)
                    {
                        mat.ReflectivityOblique = Convert.ToDouble(pobj);
                    }
                }
                else if (pkey.Contains("glossiness"))
                {
                    if (pobj is double)
                    {
                        mat.Glossness = Convert.ToDouble(pobj);
                    }
                }
                else if (pkey.Contains("metal"))
                {
                    // This branch accepts only a bool here, while the generic handler expects a
                    // double for its metal key; a numeric value is ignored.
                    if (pobj is bool)
                    {
                        mat.IsMetal = Convert.ToBoolean(pobj);
                    }
                }
                else if (pkey.Contains("bump_map"))
                {
                    // Bump and cutout maps are collected as in the generic handler, with type
                    // codes 1 and 4 and one entry object each.
                    if (mp.textureValue != null && mp.textureValue.Count > 0)
                    {
                        textureJsonUtils.AssimentOtherTextureProperty(mp.textureValue,
                            1, bump, mat, Textures);
                    }
                }
                else if (pkey.Contains("bump_amount"))
                {
                    if (pobj is double)
                    {
                        bump.Amount = Convert.ToDouble(pobj);
                    }
                }
                else if (pkey.Contains("cutout_opacity"))
                {
                    if (mp.textureValue != null && mp.textureValue.Count > 0)
                    {
                        textureJsonUtils.AssimentOtherTextureProperty(mp.textureValue,
                            4, cutout, mat, Textures);
                    }
                }
            }

            // As in the generic handler, no constants are written: a field whose key is absent
            // keeps the value the new mat was created with.
            mat.Textures = Textures;
        }
    }

    /// <summary>
    /// 常规材质
    /// </summary>
    class Generic : BaseMaterial
    {
        public override void GetMat(List<MatProperty> matProperties, mat mat)
        {
            // Same fields as the default handler but matched by exact key name, so an unprefixed
            // or differently prefixed key is ignored.
            List<TextureJson> Textures = new List<TextureJson>();
            TextureJson cutout = new TextureJson();
            TextureJson bump = new TextureJson();

            foreach (MatProperty mp in matProperties)
            {
                object pobj = mp.value;

                switch (mp.key)
                {
                    case "generic_diffuse":
                        if (pobj is string)
                        {
                            mat.ApperanceColor = pobj as string;
                        }
                        if (mp.textureValue != null && mp.textureValue.Count > 0)
                        {
                            AssimentGeneralTextureProperty(mp.textureValue, mat);
                        }
                        break;
                    case "generic_transparency":
                        if (pobj is double)
                        {
                            // Stored inverted, as in the default handler: an input of 0.25 gives
                            // 0.75.
                            mat.Transparency = 1.0 - Convert.ToDouble(pobj);
                        }
                        break;
                    case "common_Tint_toggle":
                        if (pobj is bool)
                        {
                            mat.CommonTintToggle = Convert.ToBoolean(pobj);
                        }
                        break;
                    case "common_Tint_color":
                        if (pobj is string)
                        {
                            mat.CommonTintColor = pobj as string;
                        }
                        break;
                    case "generic_self_illum_filter_map":
                        if (pobj is string)
                        {
                            mat.SelfIllumFiltermap = pobj as string;
                        }
                        break;
                    case "generic_self_illum_luminance":
                        if (pobj is double)
                        {
                            mat.SelfIllumLuminance = Convert.ToDouble(pobj);
                        }
                        break;
                    case "generic_self_illum_color_temperature":
                        if (pobj is double)
                        {
                            mat.SelfIllumColorTemperature = Convert.ToDouble(pobj);
                        }
                        break;
                    case "generic_reflectivity_at_0deg":
                        if (pobj is double)
                        {
                            mat.ReflectivityDirect = Convert.ToDouble(pobj);
                        }
                        break;
                    case "generic_reflectivity_at_90deg":
                        if (pobj is double)
                        {
                            mat.ReflectivityOblique = Convert.ToDouble(pobj);
                        }
                        break;
                    case "generic_glossiness":
                        if (pobj is double)
                        {
                            mat.Glossness = Convert.ToDouble(pobj);
                        }
                        break;
                    // The metal flag comes in as a double; Convert.ToBoolean maps 0.0 to false and
                    // any other number to true, and a bool value for this key is ignored.
                    case "generic_is_metal":
                        if (pobj is double)
                        {
                            mat.IsMetal = Convert.ToBoolean(pobj);
                        }
                        break;
                    case "generic_bump_map":
                        if (mp.textureValue != null && mp.textureValue.Count > 0)
                        {
                            textureJsonUtils.AssimentOtherTextureProperty(mp.textureValue, 1, bump, mat, Textures);
                        }
                        break;
                    case "generic_bump_amount":
                        if (pobj is double)
                        {
                            bump.Amount = Convert.ToDouble(pobj);
                        }
                        break;
                    // Cutout entries use type code 4. As with bump, an entry whose bitmap does not
                    // resolve to both a path and an image name is dropped.
                    case "generic_cutout_opacity":
                        if (mp.textureValue != null && mp.textureValue.Count > 0)
                        {
                            textureJsonUtils.AssimentOtherTextureProperty(mp.textureValue, 4, cutout, mat, Textures);
                        }
                        break;
                }
            }

            mat.Textures = Textures;
        }
    }

    /// <summary>
    /// 镜面材质
    /// </summary>
    class Mirror : BaseMaterial
    {
        public override void GetMat(List<MatProperty> matProperties, mat mat)
        {
            // Mirrors collect no textures, so mat.Textures always ends as an empty list.
            List<TextureJson> Textures = new List<TextureJson>();

            foreach (MatProperty mp in matProperties)
            {
                object pobj = mp.value;

                switch (mp.key)
                {
                    // Only the plain color is read here; a nested bitmap under this key is not
                    // processed.
                    case "mirror_tintcolor":
                        if (pobj is string)
                        {
                            mat.ApperanceColor = pobj as string;
                        }
                        break;
                    case "common_Tint_toggle":
                        if (pobj is bool)
                        {
                            mat.CommonTintToggle = Convert.ToBoolean(pobj);
                        }
                        break;
                    case "common_Tint_color":
                        if (pobj is string)
                        {
                            mat.CommonTintColor = pobj as string;
                        }
                        break;
                }
            }

            AssimentConstants_Mirror(mat);
            mat.Textures = Textures;
        }

        /// <summary>
        /// 固定属性赋值
        /// </summary>
        /// <param name="mat"></param>
        private void AssimentConstants_Mirror(mat mat)
        {
            // Every reflectivity, glossiness and illumination value is fixed, so input shapes a
            // mirror only through its color and the tint settings.
            mat.Transparency = 1.0;
            mat.SelfIllumLuminance = 0.0;
            mat.SelfIllumColorTemperature = 0.0;
            mat.ReflectivityOblique = 1.0;
            mat.ReflectivityDirect = 0.92;
            mat.Glossness = 1.0;
            mat.IsMetal = false;
        }
    }

    /// <summary>
    /// 实心玻璃材质
    /// </summary>
    class Solidglass : BaseMaterial
    {
        /// <summary>
        /// Both colors start empty. With no transmittance key, or the custom preset without a
        /// custom color key, the appearance color ends as an empty string.
        /// </summary>
        private string customColor = "";
        private string autoColor = "";

        public override void GetMat(List<MatProperty> matProperties, mat mat)
        {
            List<TextureJson> Textures = new List<TextureJson>();
            // Set only by the custom preset. After the loop it decides whether customColor or
            // autoColor becomes the appearance color, so the custom color key may come before or
            // after the transmittance key.
            bool isCustom = false;

            foreach (MatProperty mp in matProperties)
            {
                object pobj = mp.value;

                switch (mp.key)
                {
                    case "solidglass_transmittance_custom_color":
                        if (pobj is string)
                        {
                            customColor = pobj as string;
                        }
                        break;
                    case "solidglass_transmittance":
                        if (pobj is string)
                        {
                            string transmittance = pobj.ToString();
                            // Each preset accepts an internal name, a display name or an index
                            // string and picks a fixed color string that is stored as given; a
                            // later transmittance key overwrites an earlier one.
                            if (transmittance == "solidglass_clear" || transmittance == "clear" || transmittance == "0")
                            {
                                autoColor = "ECF1EF";
                            }
                            else if (transmittance == "solidglass_green" || transmittance == "green" || transmittance == "1")
                            {
                                autoColor = "D2EEDB";
                            }
                            else if (transmittance == "solidglass_gray" || transmittance == "gray" || transmittance == "2")
                            {
                                autoColor = "ABABAF";
                            }
                            else if (transmittance == "solidglass_blue" || transmittance == "blue" || transmittance == "3")
                            {
                                autoColor = "9AB7CE";
                            }
                            else if (transmittance == "solidglass_bluegreen" || transmittance == "blue green" || transmittance == "4")
                            {
                                autoColor = "CEE2E0";
                            }
                            else if (transmittance == "solidglass_bronze" || transmittance == "bronze" || transmittance == "5")
                            {
                                autoColor = "C3B7AE";
                            }
                            else if (transmittance == "solidglass_custom_color" || transmittance == "custom" || transmittance == "6")
                            {
                                // Custom only sets the flag. Once set it stays set for this call,
                                // so a later non-custom transmittance key still leaves the custom
                                // color in use.
                                isCustom = true;
                            }
                            else
                            {
                                // White is kept in autoColor, which the constants step assigns
                                // after the loop.
                                autoColor = "FFFFFF";
                            }
                        }
                        break;
                    case "common_Tint_toggle":
                        if (pobj is bool)
                        {
                            mat.CommonTintToggle = Convert.ToBoolean(pobj);
                        }
                        break;
                    case "common_Tint_color":
                        if (pobj is string)
                        {
                            mat.CommonTintColor = pobj as string;
                        }
                        break;
                    case "solidglass_reflectance":
                        if (pobj is string)
                        {
                            mat.ReflectivityDirect = Convert.ToDouble(pobj);
                            mat.ReflectivityOblique = Convert.ToDouble(pobj);
                        }
                        break;
                }
            }

            // Must run after the loop, since it reads isCustom and both color fields filled above
            // and overwrites the oblique reflectivity.
            AssimentConstants_Solidglass(mat, isCustom);
            mat.Textures = Textures;
        }

        /// <summary>
        /// 固定属性赋值
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="isCus">是否使用自定义颜色</param>
        private void AssimentConstants_Solidglass(mat mat, bool isCus)
        {
            // Fixed for all solid glass: glossiness 1.0, oblique reflectivity 1.0, no
            // self-illumination, and Transparency below the 1.0 the opaque handlers use.
            mat.Transparency = 0.85;
            mat.SelfIllumLuminance = 0.0;
            mat.SelfIllumColorTemperature = 0.0;
            mat.ReflectivityOblique = 1.0;
            mat.Glossness = 1.0;
            mat.IsMetal = false;
            if (isCus)
            {
                mat.ApperanceColor = customColor;
            }
            else
            {
                // A value that matches no preset has set autoColor to white.
                mat.ApperanceColor = autoColor;
            }
        }
    }

    /// <summary>
    /// 石材材质
    /// </summary>
    class Stone : BaseMaterial
    {
        public override void GetMat(List<MatProperty> matProperties, mat mat)
        {
            List<TextureJson> Textures = new List<TextureJson>();
            // Pattern entry shared by the pattern map and pattern amount keys, as in the ceramic
            // handler.
            TextureJson pattern = new TextureJson();

            foreach (MatProperty mp in matProperties)
            {
                object pobj = mp.value;

                switch (mp.key)
                {
                    case "stone_color":
                        if (pobj is string)
                        {
                            mat.ApperanceColor = pobj as string;
                        }
                        if (mp.textureValue != null && mp.textureValue.Count > 0)
                        {
                            AssimentGeneralTextureProperty(mp.textureValue, mat);
                        }
                        break;
                    case "common_Tint_toggle":
                        if (pobj is bool)
                        {
                            mat.CommonTintToggle = Convert.ToBoolean(pobj);
                        }
                        break;
                    case "common_Tint_color":
                        if (pobj is string)
                        {
                            mat.CommonTintColor = pobj as string;
                        }
                        break;
                    // The finish preset runs as soon as the key is seen and sets glossiness and
                    // direct reflectivity; without this key neither is set here.
                    case "stone_application":
                        if (pobj is string)
                        {
                            AssimentVar_Stone(mat, pobj.ToString());
                        }
                        break;
                    case "stone_pattern_map":
                        if (mp.textureValue != null && mp.textureValue.Count > 0)
                        {
                            textureJsonUtils.AssimentOtherTextureProperty(mp.textureValue, 1, pattern, mat, Textures);
                        }
                        break;
                    case "stone_pattern_amount":
                        if (pobj is double)
                        {
                            pattern.Amount = Convert.ToDouble(pobj);
                        }
                        break;
                }
            }

            // The constants leave glossiness and direct reflectivity alone, so the finish values
            // survive; oblique reflectivity is fixed at 1.0 for every stone.
            AssimentConstants_Stone(mat);
            mat.Textures = Textures;
        }

        /// <summary>
        /// 固定属性赋值
        /// </summary>
        /// <param name="mat"></param>
        private void AssimentConstants_Stone(mat mat)
        {
            mat.Transparency = 1.0;
            mat.SelfIllumLuminance = 0.0;
            mat.SelfIllumColorTemperature = 0.0;
            mat.ReflectivityOblique = 1.0;
            mat.IsMetal = false;
        }

        /// <summary>
        /// 按饰面设置光泽度和反射率
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="value"></param>
        private void AssimentVar_Stone(mat mat, string value)
        {
            // "Matte", "stone_matte" or "2" gives glossiness 0.43 and direct 0.2. Unmatched
            // strings fall to 0.8 and 0.13, which differs from the polished row's 0.15.
            if (value == "stone_polished" || value == "Polished" || value == "0")
            {
                mat.Glossness = 0.8;
                mat.ReflectivityDirect = 0.15;
            }
            else if (value == "stone_glossy" || value == "Glossy" || value == "1")
            {
                mat.Glossness = 0.5;
                mat.ReflectivityDirect = 0.13;
            }
            else if (value == "stone_matte" || value == "Matte" || value == "2")
            {
                mat.Glossness = 0.43;
                mat.ReflectivityDirect = 0.2;
            }
            else if (value == "stone_unfinished" || value == "Unfinished" || value == "3")
            {
                mat.Glossness = 0.2;
                mat.ReflectivityDirect = 0.1;
            }
            else
            {
                mat.Glossness = 0.8;
                mat.ReflectivityDirect = 0.13;
            }
        }
    }
}

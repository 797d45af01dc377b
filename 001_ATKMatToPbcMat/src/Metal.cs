/*
 * Fills a mat from a list of metal properties. The colour is settled in two stages. The loop
 * stores the metal_color value in varColor, and the metal type sets a preset colour in constColor.
 * AssimentConstants_metal then prefers the preset and falls back to varColor only when constColor
 * is empty. The finish sets gloss. The pattern and perforation shaders go to textureJsonUtils with
 * separate texture variables. The constants step runs last and forces both reflectivities to 1 and
 * marks the mat as metal.
 */
using MaterialHelper;
using System;
using System.Collections.Generic;

namespace ATKMatToPbcMat
{
    class Metal : BaseMaterial
    {
        /// <summary>
        /// Both fields are instance state, so a later call that omits metal_type or metal_color
        /// reads whatever the earlier call left. An empty constColor means "use varColor".
        /// </summary>
        string constColor = "";
        string varColor = "";
        public override void GetMat(List<MatProperty> matProperties, MaterialHelper.mat mat)
        {
            List<TextureJson> textureJsons = new List<TextureJson>();
            // otherTexture2 serves only the perforations shader. otherTexture1 is shared by the
            // pattern shader and the pattern height key, which writes Amount into the same
            // variable.
            TextureJson otherTexture2 = new TextureJson();
            TextureJson otherTexture1 = new TextureJson();
            foreach (MatProperty property in matProperties)
            {
                switch (property.key)
                {
                    case "metal_color":
                        if (property.value is string)
                        {
                            varColor = property.value as string;
                        }
                        break;
                    case "metal_type":
                        if (property.value is string)
                        {
                            string value = property.value.ToString();
                            // The type does not write to the mat directly. It only sets
                            // constColor, which is resolved after the loop, so the order of
                            // metal_type and metal_color in the list does not matter.
                            AssimentColor_metal(value, mat);

                        }
                        break;
                    case "common_Tint_toggle":
                        if (property.value is bool)
                        {
                            mat.CommonTintToggle = Convert.ToBoolean(property.value);
                        }
                        break;
                    case "common_Tint_color":
                        if (property.value is string)
                        {
                            mat.CommonTintColor = property.value as string;
                        }
                        break;
                    case "metal_finish":
                        if (property.value is string)
                        {
                            AssimentVar_metal(property.value as string, mat);
                        }
                        break;
                    case "metal_pattern_shader":
                        if (property.textureValue != null && property.textureValue.Count > 0)
                        {
                            textureJsonUtils.AssimentOtherTextureProperty(property.textureValue, 3, otherTexture1, mat, textureJsons);
                        }
                        break;
                    case "metal_pattern_height":
                        if (property.value is double)
                        {
                            otherTexture1.Amount = Convert.ToDouble(property.value);
                        }
                        break;
                    case "metal_perforations_shader":
                        if (property.textureValue != null && property.textureValue.Count > 0)
                        {
                            textureJsonUtils.AssimentOtherTextureProperty(property.textureValue, 4, otherTexture2, mat, textureJsons);
                        }
                        break;
                }
            }
            // This runs after the loop, so ReflectivityDirect and ReflectivityOblique always end
            // as 1 no matter what the mat had before.
            AssimentConstants_metal(mat);
            mat.Textures = textureJsons;
        }


        private void AssimentConstants_metal(mat mat)
        {
            mat.Transparency = 1;
            mat.SelfIllumLuminance = 0;
            mat.SelfIllumColorTemperature = 0;
            mat.ReflectivityOblique = 1;
            mat.ReflectivityDirect = 1;
            mat.IsMetal = true;
            // For example, type "Copper" gives "BC502F" and metal_color is ignored. For type
            // "Anodized Aluminum", or with no type on a new instance, constColor is empty and the
            // metal_color string is used.
            mat.ApperanceColor = constColor == "" ? varColor : constColor;
        }

        /// <summary>
        /// Only the finish sets Glossness. Polished gives 0.9, semi-polished 0.6 and satin 0.22,
        /// and any other string gives 0.28. If metal_finish is absent, Glossness keeps the incoming
        /// value.
        /// </summary>
        private void AssimentVar_metal(string value, mat mat)
        {
            switch (value)
            {
                case "metal_polished":
                case "Polished":
                case "0":
                    mat.Glossness = 0.9;
                    break;
                case "metal_semi_polished":
                case "Semi-polished":
                case "1":
                    mat.Glossness = 0.6;
                    break;
                case "metal_satin":
                case "Satin":
                case "2":
                    mat.Glossness = 0.22;
                    break;
                default:
                    mat.Glossness = 0.28;
                    break;
            }
        }

        /// <summary>
        /// Each type is matched by key, display name or index. Anodized aluminum sets constColor to
        /// empty so that metal_color decides the colour. An unrecognised type sets "FFFFFF", which
        /// also overrides metal_color.
        /// </summary>
        private void AssimentColor_metal(string value, mat mat)
        {
            switch (value)
            {
                case "metal_aluminum":
                case "Aluminum":
                case "0":
                    constColor = "F4F4F4";
                    break;
                case "metal_galvanized_alu":
                case "Anodized Aluminum":
                case "1":
                    constColor = "";
                    break;
                case "metal_chrome":
                case "Chrome":
                case "2":
                    constColor = "F4F4F4";
                    break;
                case "metal_copper":
                case "Copper":
                case "3":
                    constColor = "BC502F";
                    break;
                case "metal_brass":
                case "Brass":
                case "4":
                    constColor = "CB9A3B";
                    break;
                case "metal_bronze":
                case "Bronze":
                case "5":
                    constColor = "694D3B";
                    break;
                case "metal_stainless_steel":
                case "Stainless Steel":
                case "6":
                    constColor = "BEBCBA";
                    break;
                case "metal_zinc":
                case "Zinc":
                case "7":
                    constColor = "A5ADB1";
                    break;
                default:
                    constColor = "FFFFFF";
                    break;
            }
        }
    }
}

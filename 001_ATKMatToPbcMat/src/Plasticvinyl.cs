/*
 * Fills a mat from a list of plastic or vinyl properties. The loop takes the colour and tint
 * settings, sets transparency from the type, and sets gloss and direct reflectivity from the
 * application. It passes the pattern map and the bump map to textureJsonUtils with different
 * texture variables and slot arguments. AssimentConstants_plasticvinyl runs last and fixes only
 * self-illumination, oblique reflectivity and the metal flag, so every property-driven value
 * survives it.
 */
using MaterialHelper;
using System;
using System.Collections.Generic;

namespace ATKMatToPbcMat
{
    class Plasticvinyl : BaseMaterial
    {
        public override void GetMat(List<MatProperty> matProperties, MaterialHelper.mat mat)
        {
            List<TextureJson> textureJsons = new List<TextureJson>();
            // otherTexture2 serves only the pattern map, passed with slot argument 4.
            // otherTexture1 serves the bump map, passed with 1, and the bump amount key writes
            // Amount into that same variable.
            TextureJson otherTexture2 = new TextureJson();
            TextureJson otherTexture1 = new TextureJson();
            foreach (MatProperty property in matProperties)
            {
                switch (property.key)
                {
                    case "plasticvinyl_color":
                        if (property.value is string)
                        {
                            // Sets the colour directly. If this key is absent, the incoming
                            // ApperanceColor stays.
                            mat.ApperanceColor = property.value as string;
                        }
                        if (property.textureValue != null && property.textureValue.Count > 0)
                        {
                            AssimentGeneralTextureProperty(property.textureValue, mat);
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
                    case "plasticvinyl_type":
                        if (property.value is string)
                        {
                            // The type is the only source of Transparency here, because the
                            // constants step does not set it. If plasticvinyl_type is absent, the
                            // mat keeps its incoming transparency.
                            AssimentTran_plasticvinyl(property.value.ToString(), mat);
                        }
                        break;
                    case "plasticvinyl_application":
                        if (property.value is string)
                        {
                            // The application is the only source of Glossness and
                            // ReflectivityDirect. Without it, both keep their incoming values.
                            AssimentVar_plasticvinyl(property.value.ToString(), mat);
                        }
                        break;
                    case "plasticvinyl_pattern_map":
                        if (property.textureValue != null && property.textureValue.Count > 0)
                        {
                            textureJsonUtils.AssimentOtherTextureProperty(property.textureValue, 4, otherTexture2, mat, textureJsons);
                        }
                        break;
                    case "plasticvinyl_bump_map":
                        if (property.textureValue != null && property.textureValue.Count > 0)
                        {
                            textureJsonUtils.AssimentOtherTextureProperty(property.textureValue, 1, otherTexture1, mat, textureJsons);
                        }
                        break;
                    case "plasticvinyl_bump_amount":
                        if (property.value is double)
                        {
                            otherTexture1.Amount = Convert.ToDouble(property.value);
                        }
                        break;
                }

            }
            // This runs after the loop and sets ReflectivityOblique to 1 whatever the mat had. It
            // leaves Transparency, Glossness and ReflectivityDirect to the type and application
            // keys.
            AssimentConstants_plasticvinyl(mat);
            mat.Textures = textureJsons;
        }

        private void AssimentConstants_plasticvinyl(mat mat)
        {
            mat.SelfIllumLuminance = 0;
            mat.SelfIllumColorTemperature = 0;
            mat.ReflectivityOblique = 1;
            mat.IsMetal = false;
        }

        /// <summary>
        /// Polished gives gloss 0.98 with direct 0.1, and glossy gives 0.45 with 0.1. Matte and any
        /// unrecognised value both give 0.2 with 0.15.
        /// </summary>
        private void AssimentVar_plasticvinyl(string value, mat mat)
        {
            switch(value)
            {
                case "plasticvinyl_polished":
                case "Polished":
                case "0":
                    mat.Glossness = 0.98;
                    mat.ReflectivityDirect = 0.1;
                    break;
                case "plasticvinyl_glossy":
                case "Glossy":
                case "1":
                    mat.Glossness = 0.45;
                    mat.ReflectivityDirect = 0.1;
                    break;
                case " ":
                case "Matte":
                case "2":
                    mat.Glossness = 0.2;
                    mat.ReflectivityDirect = 0.15;
                    break;
                default:
                    mat.Glossness = 0.2;
                    mat.ReflectivityDirect = 0.15;
                    break;
            }
        }

        /// <summary>
        /// Only the transparent plastic choice, given as its key, display name or "1", gives 0.5.
        /// Solid plastic, vinyl and any other string all give 1.
        /// </summary>
        private void AssimentTran_plasticvinyl(string value, mat mat)
        {
            switch (value)
            {
                case "plasticvinyl_plasticsolid":
                case "Plastic (Solid)":
                case "0":
                    mat.Transparency = 1;
                    break;
                case "plasticvinyl_plastictransparent":
                case "Plastic (Transparent)":
                case "1":
                    mat.Transparency = 0.5;
                    break;
                case "plasticvinyl_vinyl":
                case "Vinyl":
                case "2":
                    mat.Transparency = 1;
                    break;
                default:
                    mat.Transparency = 1;
                    break;
            }
        }
    }
}

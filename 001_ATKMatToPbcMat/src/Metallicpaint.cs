/*
 * Fills a mat from a list of metallic paint properties. The loop takes the base colour, which may
 * carry textures for the base helper, and the tint settings. It turns the topcoat choice into
 * gloss and reflectivity values. AssimentConstants_metallicpaint runs last and sets only
 * transparency, self-illumination and the metal flag. Because of that, the colour, gloss and
 * reflectivities from the properties survive it.
 */
using MaterialHelper;
using System;
using System.Collections.Generic;

namespace ATKMatToPbcMat
{
    class Metallicpaint : BaseMaterial
    {
        public override void GetMat(List<MatProperty> matProperties, MaterialHelper.mat mat)
        {
            List<TextureJson> textureJsons = new List<TextureJson>();
            TextureJson otherTexture1 = new TextureJson();
            foreach (MatProperty property in matProperties)
            {
                switch (property.key)
                {
                    case "metallicpaint_base_color":
                        if (property.value is string)
                        {
                            // ApperanceColor is written directly here and nothing later in this
                            // method changes it. If the key is absent, the mat keeps its incoming
                            // colour.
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
                    case "metallicpaint_topcoat":
                        if (property.value is string)
                        {
                            // The topcoat is the only source of Glossness, ReflectivityDirect and
                            // ReflectivityOblique here. Without this key those values are not set.
                            AssimentVar_metallicpaint(property.value.ToString(), mat);
                        }
                        break;
                    case "metallicpaint_finish_peelamount":
                        if (property.value is double)
                        {
                            otherTexture1.Amount = Convert.ToDouble(property.value);
                        }
                        break;
                }

            }
            // This runs after the loop but does not overlap with anything the loop sets. It marks
            // the paint as non-metal even though its topcoat values can be high.
            AssimentConstants_metallicpaint(mat);
            // No branch adds to textureJsons, so Textures is set to a new empty list.
            mat.Textures = textureJsons;
        }


        private void AssimentConstants_metallicpaint(mat mat)
        {
            mat.Transparency = 1;
            mat.SelfIllumLuminance = 0;
            mat.SelfIllumColorTemperature = 0;
            mat.IsMetal = false;
        }

        /// <summary>
        /// Car paint, custom and any unrecognised string all give gloss 1, direct 0.2 and oblique
        /// 0. Chrome gives 1, 0.78 and 0.72. Matte gives 0.31, 0.12 and 0.72. Each choice accepts
        /// its key, display name or index.
        /// </summary>
        private void AssimentVar_metallicpaint(string value, mat mat)
        {
            switch (value)
            {
                case "metallicpaint_topcoat_carpaint":
                case "Car Paint":
                case "0":
                    mat.Glossness = 1;
                    mat.ReflectivityDirect = 0.2;
                    mat.ReflectivityOblique = 0;
                    break;
                case "metallicpaint_topcoat_chrome":
                case "Chrome":
                case "1":
                    mat.Glossness = 1;
                    mat.ReflectivityDirect = 0.78;
                    mat.ReflectivityOblique = 0.72;
                    break;
                case "metallicpaint_topcoat_matte":
                case "Matte":
                case "2":
                    mat.Glossness = 0.31;
                    mat.ReflectivityDirect = 0.12;
                    mat.ReflectivityOblique = 0.72;
                    break;
                case "metallicpaint_topcoat_custom":
                case "Custom":
                case "3":
                    mat.Glossness = 1;
                    mat.ReflectivityDirect = 0.2;
                    mat.ReflectivityOblique = 0;
                    break;
                default:
                    mat.Glossness = 1;
                    mat.ReflectivityDirect = 0.2;
                    mat.ReflectivityOblique = 0;
                    break;
            }
        }
    }
}

/*
 * Fills a mat from a list of hardwood properties. The loop copies the tint colour and the tint
 * settings, and hands colour textures to the base class helper. It turns the finish choice into
 * reflectivity and gloss values and passes the imperfections shader to textureJsonUtils together
 * with the shared texture list. AssimentConstants_hardwood runs last and touches only transparency
 * and self-illumination, so none of the values taken from the properties are overwritten.
 */
using MaterialHelper;
using System;
using System.Collections.Generic;

namespace ATKMatToPbcMat
{
    class Hardwood : BaseMaterial
    {
        public override void GetMat(List<MatProperty> matProperties, MaterialHelper.mat mat)
        {
            List<TextureJson> textureJsons = new List<TextureJson>();
            // The imperfections shader key and the imperfections amount key share otherTexture1.
            // The shader call passes it to textureJsonUtils along with textureJsons, and the
            // amount key writes Amount into the same variable.
            TextureJson otherTexture1 = new TextureJson();
            foreach (MatProperty property in matProperties)
            {
                switch (property.key)
                {
                    // The tint colour sets ApperanceColor and, when it carries textures, passes
                    // them to the base helper. hardwood_color below does the same texture step but
                    // does not change the colour.
                    case "hardwood_tint_color":
                        if (property.value is string)
                        {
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
                    // The finish is the only source of ReflectivityDirect, ReflectivityOblique and
                    // Glossness for hardwood. If this key is absent, those three stay as they were
                    // on the incoming mat.
                    case "hardwood_finish":
                        if (property.value is string)
                        {
                            AssimentVar_hardwood(property.value.ToString(), mat);
                        }
                        break;
                    case "hardwood_imperfections_shader":
                        if (property.textureValue != null && property.textureValue.Count > 0)
                        {
                            textureJsonUtils.AssimentOtherTextureProperty(property.textureValue, 1, otherTexture1, mat, textureJsons);
                        }
                        break;
                    case "hardwood_imperfections_amount":
                        if (property.value is double)
                        {
                            otherTexture1.Amount = Convert.ToDouble(property.value);
                        }
                        break;
                    case "hardwood_color":
                        if (property.textureValue != null && property.textureValue.Count > 0)
                        {
                            AssimentGeneralTextureProperty(property.textureValue, mat);
                        }
                        break;
                }
            }
            // This sets only Transparency 1 and zero self-illumination, so it does not overwrite
            // the values that the finish set.
            AssimentConstants_hardwood(mat);
            mat.Textures = textureJsons;
        }


        private void AssimentConstants_hardwood(mat mat)
        {
            mat.Transparency = 1;
            mat.SelfIllumLuminance = 0;
            mat.SelfIllumColorTemperature = 0;
        }

        /// <summary>
        /// Maps a finish to direct reflectivity, oblique reflectivity and gloss. Each finish
        /// accepts its key, display name or index, so "Satin Varnish" or "2" gives 0.15, 0.01 and
        /// 0.38. Any string that is not recognised, including an empty one, takes the default row
        /// of 0.01, 0.06 and 0.28.
        /// </summary>
        private void AssimentVar_hardwood(string value, mat mat)
        {
            switch (value)
            {
                case "hardwood_gloss":
                case "Glossy Varnish":
                case "0":
                    mat.ReflectivityDirect = 0.1;
                    mat.ReflectivityOblique = 0.7;
                    mat.Glossness = 0.7;                    
                    break;
                case "hardwood_semigloss":
                case "Semi-gloss Varnish":
                case "1":
                    mat.ReflectivityDirect = 0.15;
                    mat.ReflectivityOblique = 0.01;
                    mat.Glossness = 0.55;
                    break;
                case "hardwood_satin":
                case "Satin Varnish":
                case "2":
                    mat.ReflectivityDirect = 0.15;
                    mat.ReflectivityOblique = 0.01;
                    mat.Glossness = 0.38;
                    break;
                default:
                    mat.ReflectivityDirect = 0.01;
                    mat.ReflectivityOblique = 0.06;
                    mat.Glossness = 0.28;
                    break;
            }
        }


    }
}

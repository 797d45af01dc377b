/*
 * Fills a mat from a list of masonry or CMU properties. The loop copies the colour and the tint
 * settings, passes colour textures to the base helper, sets direct reflectivity from the type, and
 * passes the pattern map to textureJsonUtils with a slot argument of 1.
 * AssimentConstants_masonrycmu runs after the loop. It fixes transparency, self-illumination,
 * oblique reflectivity, gloss and the metal flag, and leaves ReflectivityDirect alone.
 */
using MaterialHelper;
using System;
using System.Collections.Generic;

namespace ATKMatToPbcMat
{
    class Masonrycmu : BaseMaterial
    {
        public override void GetMat(List<MatProperty> matProperties, MaterialHelper.mat mat)
        {
            List<TextureJson> textureJsons = new List<TextureJson>();
            // The pattern map key and the pattern height key share otherTexture1. The map call
            // hands it to textureJsonUtils, and the height key writes Amount into the same
            // variable.
            TextureJson otherTexture1 = new TextureJson();
            foreach (MatProperty property in matProperties)
            {
                switch (property.key)
                {
                    case "masonrycmu_color":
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
                    case "masonrycmu_type":
                        if (property.value is string)
                        {
                            string value = property.value.ToString();
                            // Only the masonry choice, given as its key or "0", sets
                            // ReflectivityDirect to 0. Every other string, including unknown ones,
                            // sets 8. If masonrycmu_type is absent, ReflectivityDirect is not set.
                            if (value == "masonrycmu_masonry" || value == "0")
                            {
                                mat.ReflectivityDirect = 0;
                            }
                            else
                            {
                                mat.ReflectivityDirect = 8;
                            }
                        }
                        break;
                    case "masonrycmu_pattern_map":
                        if (property.textureValue != null && property.textureValue.Count > 0)
                        {
                            textureJsonUtils.AssimentOtherTextureProperty(property.textureValue, 1, otherTexture1, mat, textureJsons);
                        }
                        break;
                    case "masonrycmu_pattern_height":
                        if (property.value is double)
                        {
                            otherTexture1.Amount = Convert.ToDouble(property.value);
                        }
                        break;
                }
            }
            // This runs after the loop, so it replaces any ReflectivityOblique or Glossness the
            // mat already had with 0.5. It does not touch ReflectivityDirect, so the value from
            // the type is kept.
            AssimentConstants_masonrycmu(mat);
            mat.Textures = textureJsons;
        }


        private void AssimentConstants_masonrycmu(mat mat)
        {
            mat.Transparency = 1;
            mat.SelfIllumLuminance = 0;
            mat.SelfIllumColorTemperature = 0;
            mat.ReflectivityOblique = 0.5;
            mat.Glossness = 0.5;
            mat.IsMetal = false;
        }
    }
}

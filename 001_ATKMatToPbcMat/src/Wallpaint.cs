/*
 * Fills a mat from a list of wall paint properties. Only the colour, with its optional textures
 * passed to the base helper, and the tint settings come from the list. AssimentConstants_wallpaint
 * then fixes transparency, self-illumination, gloss 0.3, direct reflectivity 0, oblique
 * reflectivity 1 and the non-metal flag. It overwrites whatever the mat had for those fields.
 */
using MaterialHelper;
using System;
using System.Collections.Generic;

namespace ATKMatToPbcMat
{
    class Wallpaint : BaseMaterial
    {
        public override void GetMat(List<MatProperty> matProperties, MaterialHelper.mat mat)
        {
            List<TextureJson> textureJsons = new List<TextureJson>();
            foreach (MatProperty property in matProperties)
            {
                switch (property.key)
                {
                    case "wallpaint_color":
                        if (property.value is string)
                        {
                            // If wallpaint_color is absent, ApperanceColor is not set and the
                            // incoming colour stays.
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
                }

            }
            AssimentConstants_wallpaint(mat);
            // No branch adds to textureJsons, so Textures is set to a new empty list.
            mat.Textures = textureJsons;
        }


        private void AssimentConstants_wallpaint(mat mat)
        {
            mat.Transparency = 1;
            mat.SelfIllumLuminance = 0;
            mat.SelfIllumColorTemperature = 0;
            mat.Glossness = 0.3;
            mat.ReflectivityDirect = 0;
            mat.ReflectivityOblique = 1;
            mat.IsMetal = false;
        }
    }
}

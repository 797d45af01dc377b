/*
 * Fills a mat from a list of glazing properties. One pass over the properties copies the tint
 * settings and the direct reflectivity, and stores colour candidates in customColor and autoColor.
 * AssimentGlazing_Constants is not the name; AssimentConstants_Glazing then sets fixed
 * transparency, oblique reflectivity, gloss and the metal flag, and picks the appearance colour.
 * The pick waits until every property has been read, so the order of the colour keys in the list
 * does not change the result.
 */
using MaterialHelper;
using System;
using System.Collections.Generic;

namespace ATKMatToPbcMat
{
    class Glazing : BaseMaterial
    {
        /// <summary>
        /// customColor and autoColor are instance fields, not locals. If GetMat runs again on the
        /// same object and a colour key is missing, the constants step reads the value left by the
        /// earlier call. On a new instance both fields start as empty strings.
        /// </summary>
        string customColor = "";
        string autoColor = "";
        public override void GetMat(List<MatProperty> matProperties, MaterialHelper.mat mat)
        {
            List<TextureJson> textureJsons = new List<TextureJson>();
            // isCustom is local and starts false on every call. Only the Custom preset sets it,
            // and it decides which of the two colour fields becomes ApperanceColor.
            bool isCustom = false;
            foreach (MatProperty property in matProperties)
            {
                switch (property.key)
                {
                    case "glazing_transmittance_map":
                        if (property.value is string)
                        {
                            // The map key's string is kept as the custom colour. It reaches the
                            // mat only when the transmittance colour selects Custom.
                            customColor = property.value as string;
                        }
                        break;
                    case "glazing_transmittance_color":
                        if (property.value is string)
                        {
                            // Each preset matches three spellings: an internal key, a display name
                            // and an index string. For example "glazing_gray", "Gray" and "2" all
                            // give autoColor "ABABAF".
                            switch (property.value.ToString())
                            {
                                case "glazing_clear":
                                case "Clear":
                                case "0":
                                    autoColor = "ECF1EF";
                                    break;
                                case "glazing_green":
                                case "Green":
                                case "1":
                                    autoColor = "D2EEDB";
                                    break;
                                case "glazing_gray":
                                case "Gray":
                                case "2":
                                    autoColor = "ABABAF";
                                    break;
                                case "glazing_blue":
                                case "Blue":
                                case "3":
                                    autoColor = "9AB7CE";
                                    break;
                                case "glazing_bluegreen":
                                case "Blue Green":
                                case "4":
                                    autoColor = "CEE2E0";
                                    break;
                                case "glazing_bronze":
                                case "Bronze":
                                case "5":
                                    autoColor = "C3B7AE";
                                    break;
                                case "glazing_custom_color":
                                case "Custom":
                                case "6":
                                    // Custom leaves autoColor as it was and only sets isCustom, so
                                    // ApperanceColor later comes from customColor.
                                    isCustom = true;
                                    break;
                                default:
                                    // White is kept in autoColor, because the constants step
                                    // always assigns ApperanceColor from autoColor or customColor.
                                    autoColor = "FFFFFF";
                                    break;
                            }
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
                    case "brdf_0_degree_refl":
                        if (property.value is double)
                        {
                            mat.ReflectivityDirect = Convert.ToDouble(property.value);
                        }
                        break;
                }
                
            }
            // This runs after the loop so the colour pick sees the final isCustom, customColor and
            // autoColor. It overwrites Transparency, ReflectivityOblique and Glossness with fixed
            // values, and it leaves ReflectivityDirect as brdf_0_degree_refl set it.
            AssimentConstants_Glazing(mat, isCustom);
            // No branch adds to textureJsons, so Textures is set to a new empty list.
            mat.Textures = textureJsons;
        }

        private void AssimentConstants_Glazing(mat mat, bool isCus)
        {
            mat.Transparency = 0.5;
            mat.SelfIllumLuminance = 0;
            mat.SelfIllumColorTemperature = 0;
            mat.ReflectivityOblique= 1;
            mat.Glossness = 1;
            mat.IsMetal = false;
            if (isCus)
            {
                mat.ApperanceColor = customColor;
            }else
            {
                mat.ApperanceColor = autoColor;
            }

        }

    }
}

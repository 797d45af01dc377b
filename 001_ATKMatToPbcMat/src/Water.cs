/*
 * Fills a mat from a list of water properties. The loop takes the tint settings and stores the
 * tint preset and custom colour. It lets AssimentVar_Water either set the colour from the water
 * type or mark the colour as deferred. AssimentConstants_Water runs after the loop, sets fixed
 * optical values, and resolves a deferred colour from tintPreset. The fields carry state between
 * the two steps, so tintPreset can appear before or after water_type in the list with the same
 * result.
 */
using MaterialHelper;
using System;
using System.Collections.Generic;

namespace ATKMatToPbcMat
{
    /// <summary>
    /// Maps a water material. useTint, tintPreset and customColor are fields, so the values
    /// from a previous call carry over when the instance is reused.
    /// </summary>
    class Water : BaseMaterial
    {
        bool useTint = false;
        string tintPreset = null;
        string customColor = null;
        public override void GetMat(List<MatProperty> matProperties, MaterialHelper.mat mat)
        {
            List<TextureJson> textureJsons = new List<TextureJson>();
            foreach (MatProperty property in matProperties)
            {
                switch (property.key)
                {
                    case "water_tint_enable":
                        if (property.value is string)
                        {
                            // This holds a colour preset name or index, not an on or off flag. It
                            // is read only when the water type has set useTint.
                            tintPreset = property.value.ToString();
                        }
                        break;
                    case "water_tint_color":
                        if (property.value is string)
                        {
                            // customColor is read only when a deferred colour selects the custom
                            // preset.
                            customColor = property.value.ToString();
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
                    case "water_type":
                        if(property.value is string)
                        {
                            // Depending on the type, this either sets ApperanceColor at once or
                            // sets useTint so the constants step picks the colour later.
                            AssimentVar_Water(mat, property.value.ToString());
                        }
                        break;
                }
            }
            // This must run after the loop so that tintPreset and customColor hold their final
            // values when a deferred colour is resolved. It also overwrites transparency, gloss
            // and both reflectivities with fixed values.
            AssimentConstants_Water(mat);
            mat.Textures = textureJsons;
        }


        private void AssimentConstants_Water(mat mat)
        {
            mat.SelfIllumLuminance = 0;
            mat.SelfIllumColorTemperature = 0;
            mat.ReflectivityOblique = 0.5;
            mat.Glossness = 1;
            mat.ReflectivityDirect = 1;
            mat.Transparency = 0.6;
            mat.IsMetal = false;
            // When useTint is false, the colour comes only from AssimentVar_Water. If water_type was
            // absent, ApperanceColor is left unchanged.
            if (useTint)
            {
                // For example, water_type "3" sets useTint. A tintPreset of "Murky/Brown" then
                // gives "0D263E", and "Custom" gives customColor.
                switch (tintPreset)
                {
                    case "water_tropical":
                    case "Tropical":
                    case "0":
                        mat.ApperanceColor = "6AF3D8";
                        break;
                    case "water_algae":
                    case "Algae/Green":
                    case "1":
                        mat.ApperanceColor = "ACAF8E";
                        break;
                    case "water_murky":
                    case "Murky/Brown":
                    case "2":
                        mat.ApperanceColor = "0D263E";
                        break;
                    case "water_reflecting_pool":
                    case "Generic Reflecting Pool":
                    case "3":
                        mat.ApperanceColor = "0D263E";
                        break;
                    case "water_river":
                    case "Generic Stream/River":
                    case "4":
                        mat.ApperanceColor = "756F31";
                        break;
                    case "water_lake":
                    case "Generic Pond/Lake":
                    case "water_ocean":
                    case "Generic Sea/Ocean":
                    case "5":
                    case "6":
                        mat.ApperanceColor = "0D263E";
                        break;
                    case "water_custom":
                    case "Custom":
                    case "7":
                        // On a new instance without water_tint_color, customColor is still null,
                        // so ApperanceColor becomes null.
                        mat.ApperanceColor = customColor;
                        break;
                    // A missing or unknown tint, including a null tintPreset, falls back to
                    // the tropical colour.
                    default:
                        mat.ApperanceColor = "6AF3D8";
                        break;
                }
            }

        }

        /// <summary>
        /// Swimming pool, reflecting pool and any unrecognised type set "6AF3D8" straight away.
        /// Only the river, lake and ocean group, by key, display name or "2" to "4", defers the
        /// colour to tintPreset.
        /// </summary>
        private void AssimentVar_Water(mat mat, string value)
        {
            switch (value)
            {
                case "water_swimming_pool":
                case "Swimming Pool":
                case "0":
                    mat.ApperanceColor = "6AF3D8";
                    break;
                case "water_reflecting_pool":
                case "Generic Reflecting Pool":
                case "1":
                    mat.ApperanceColor = "6AF3D8";
                    break;
                case "water_river":
                case "Generic Stream/River":
                case "water_lake":
                case "Generic Pond/Lake":
                case "water_ocean":
                case "Generic Sea/Ocean":
                case "2":
                case "3":
                case "4":
                    // For these water types the colour is deferred until the constants step, which
                    // then reads tintPreset.
                    useTint = true;
                    break;
                default:
                    mat.ApperanceColor = "6AF3D8";
                    break;
            }
        }
    }
}

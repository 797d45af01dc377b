/*
 * Drives MatUtils.Assiment, which turns a material family name and its list of MatProperty
 * key/value pairs into a mat. The results are checked through the JSON keys the viewer reads.
 * Families supplies one case per family, and the facts cover choices given by key, display name or
 * index, values settled after the property loop, unknown choices, wrongly typed values, blank
 * families and textures. Check serialises the mat and compares each listed key as compact JSON
 * text with quotes removed, so numbers must match their serialised form, such as 1.0 rather than
 * 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ATKMatToPbcMat;
using MaterialHelper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    public class MatUtilsTests
    {
        static MatProperty P(string key, object value)
        {
            return new MatProperty(key, value);
        }

        /// <summary>
        /// The family is passed through the constructor here, whereas EachFamilySetsItsValues sets
        /// MatType afterwards, so both routes are exercised.
        /// </summary>
        static mat Convert(string family, params MatProperty[] properties)
        {
            return new MatUtils(family).Assiment(properties.ToList());
        }

        /// <summary>
        /// Checks "jsonKey=value;..." against the mat as the viewer receives it.
        /// </summary>
        static void Check(mat mat, string expected)
        {
            JObject json = JObject.FromObject(mat);
            // Entries are split on ';' and then on '=', so an expected value cannot contain either
            // character.
            foreach (string pair in expected.Split(';'))
            {
                string[] kv = pair.Split('=');
                // A key absent from the mat's JSON yields a null token, and calling ToString on it
                // throws. A present JSON null reads as the text null.
                Assert.Equal(kv[1], json[kv[0]].ToString(Formatting.None).Trim('"'));
            }
        }

        public static IEnumerable<object[]> Families()
        {
            // The generic family accepts is_metal as the double 1.0, which becomes ismetal true. A
            // transparency of 0.25 yields a tp of 0.75.
            yield return new object[] { "generic", new[] { P("generic_diffuse", "808080"), P("generic_transparency", 0.25), P("generic_glossiness", 0.6), P("generic_reflectivity_at_0deg", 0.1), P("generic_is_metal", 1.0), P("common_Tint_toggle", true), P("common_Tint_color", "FF0000") },
                "appearancecolor=808080;tp=0.75;Glossness=0.6;ReflectivityDirect=0.1;ismetal=true;tinttoggle=true;tintcolor=FF0000" };
            // Only a colour and a finish are supplied. The glossiness and reflectivity values come
            // from the Polished choice and the family's settings, not from the input.
            yield return new object[] { "concrete", new[] { P("concrete_color", "A0A0A0"), P("concrete_finish", "Polished") },
                "appearancecolor=A0A0A0;tp=1.0;Glossness=0.98;ReflectivityDirect=0.15;ReflectivityOblique=1.0;ismetal=false" };
            // glazing_blue is a named choice that resolves to a fixed colour instead of a hex
            // value.
            yield return new object[] { "glazing", new[] { P("glazing_transmittance_color", "glazing_blue"), P("brdf_0_degree_refl", 0.2) },
                "appearancecolor=9AB7CE;tp=0.5;ReflectivityDirect=0.2;ReflectivityOblique=1.0;Glossness=1.0;ismetal=false" };
            yield return new object[] { "hardwood", new[] { P("hardwood_tint_color", "8B5A2B"), P("hardwood_finish", "Satin Varnish") },
                "appearancecolor=8B5A2B;tp=1.0;Glossness=0.38;ReflectivityDirect=0.15;ReflectivityOblique=0.01" };
            // The type is given as the index text "0".
            yield return new object[] { "masonrycmu", new[] { P("masonrycmu_color", "B0A090"), P("masonrycmu_type", "0") },
                "appearancecolor=B0A090;tp=1.0;ReflectivityDirect=0.0;ReflectivityOblique=0.5;Glossness=0.5;ismetal=false" };
            // The colour comes from the Copper type, because no metal_color is supplied.
            yield return new object[] { "metal", new[] { P("metal_type", "Copper"), P("metal_finish", "metal_satin"), P("common_Tint_toggle", true) },
                "appearancecolor=BC502F;tp=1.0;Glossness=0.22;ReflectivityDirect=1.0;ReflectivityOblique=1.0;ismetal=true;tinttoggle=true" };
            yield return new object[] { "wallpaint", new[] { P("wallpaint_color", "F0E0D0") },
                "appearancecolor=F0E0D0;tp=1.0;Glossness=0.3;ReflectivityDirect=0.0;ReflectivityOblique=1.0;ismetal=false" };
            yield return new object[] { "plasticvinyl", new[] { P("plasticvinyl_color", "2040FF"), P("plasticvinyl_type", "Plastic (Transparent)"), P("plasticvinyl_application", "plasticvinyl_glossy") },
                "appearancecolor=2040FF;tp=0.5;Glossness=0.45;ReflectivityDirect=0.1;ReflectivityOblique=1.0;ismetal=false" };
            yield return new object[] { "metallicpaint", new[] { P("metallicpaint_base_color", "304050"), P("metallicpaint_topcoat", "2") },
                "appearancecolor=304050;tp=1.0;Glossness=0.31;ReflectivityDirect=0.12;ReflectivityOblique=0.72;ismetal=false" };
            // The reflectance arrives as the text "0.3" and is read back as ReflectivityDirect
            // 0.3.
            yield return new object[] { "solidglass", new[] { P("solidglass_transmittance", "green"), P("solidglass_reflectance", "0.3") },
                "appearancecolor=D2EEDB;tp=0.85;ReflectivityDirect=0.3;ReflectivityOblique=1.0;Glossness=1.0;ismetal=false" };
            yield return new object[] { "ceramic", new[] { P("ceramic_color", "FFFFF0"), P("ceramic_type", "ceramic_porcelain"), P("ceramic_application", "ceramic_satin") },
                "appearancecolor=FFFFF0;tp=1.0;Glossness=0.4;ReflectivityDirect=0.03;ReflectivityOblique=0.32;ismetal=false" };
            // The mirror expectation lists no ismetal, so that key goes unchecked for this family.
            yield return new object[] { "mirror", new[] { P("mirror_tintcolor", "E0E0E0"), P("common_Tint_color", "00FF00") },
                "appearancecolor=E0E0E0;tp=1.0;ReflectivityDirect=0.92;ReflectivityOblique=1.0;Glossness=1.0;tintcolor=00FF00" };
            yield return new object[] { "stone", new[] { P("stone_color", "776655"), P("stone_application", "Matte") },
                "appearancecolor=776655;tp=1.0;Glossness=0.43;ReflectivityDirect=0.2;ReflectivityOblique=1.0;ismetal=false" };
            // The water type alone sets the colour, the transparency and the reflectivity values.
            yield return new object[] { "water", new[] { P("water_type", "Swimming Pool") },
                "appearancecolor=6AF3D8;tp=0.6;Glossness=1.0;ReflectivityDirect=1.0;ReflectivityOblique=0.5;ismetal=false" };
            // Any other family goes to Default, which matches keys by substring.
            yield return new object[] { "prism_opaque", new[] { P("prism_diffuse", "445566"), P("prism_transparency", 0.5), P("prism_glossiness", 0.7), P("prism_is_metal", true) },
                "appearancecolor=445566;tp=0.5;Glossness=0.7;ismetal=true" };
        }

        [Theory]
        [MemberData(nameof(Families))]
        public void EachFamilySetsItsValues(string family, MatProperty[] properties, string expected)
        {
            MatUtils utils = new MatUtils();
            utils.MatType = family;
            Check(utils.Assiment(properties.ToList()), expected);
        }

        [Fact]
        public void ChoicesAreAcceptedByKeyDisplayNameAndIndex()
        {
            // The index "1" selects porcelain and "2" selects matte, giving the same result as
            // their keys on the next line.
            string porcelainMatte = "Glossness=0.25;ReflectivityDirect=0.03;ReflectivityOblique=0.3";
            Check(Convert("ceramic", P("ceramic_type", "1"), P("ceramic_application", "2")), porcelainMatte);
            Check(Convert("ceramic", P("ceramic_type", "ceramic_porcelain"), P("ceramic_application", "ceramic_matte")), porcelainMatte);
            Check(Convert("metal", P("metal_type", "6")), "appearancecolor=BEBCBA");
            Check(Convert("metal", P("metal_type", "Stainless Steel")), "appearancecolor=BEBCBA");
            // Chrome is matched by its display name.
            Check(Convert("metallicpaint", P("metallicpaint_topcoat", "Chrome")), "Glossness=1.0;ReflectivityDirect=0.78;ReflectivityOblique=0.72");
        }

        [Fact]
        public void ValuesDecidedAfterTheLoopDoNotDependOnOrder()
        {
            // The application precedes the type here, yet the matte porcelain glossiness of 0.25
            // still results, because the pair is resolved after all properties are read.
            Check(Convert("ceramic", P("ceramic_application", "ceramic_matte"), P("ceramic_type", "ceramic_porcelain")), "Glossness=0.25");
            // Anodized Aluminum takes the supplied metal_color even though the colour is listed
            // first. On the next line, Brass keeps its own colour and ignores a later metal_color.
            Check(Convert("metal", P("metal_color", "123456"), P("metal_type", "Anodized Aluminum")), "appearancecolor=123456");
            Check(Convert("metal", P("metal_type", "Brass"), P("metal_color", "123456")), "appearancecolor=CB9A3B");
            // The Custom transmittance takes its colour from the map value.
            Check(Convert("glazing", P("glazing_transmittance_color", "Custom"), P("glazing_transmittance_map", "ABCDEF")), "appearancecolor=ABCDEF");
            // Transmittance index 6 selects the custom colour property.
            Check(Convert("solidglass", P("solidglass_transmittance", "6"), P("solidglass_transmittance_custom_color", "FEDCBA")), "appearancecolor=FEDCBA");
            // The Algae/Green tint decides the colour even though it is listed before the river
            // type.
            Check(Convert("water", P("water_tint_enable", "Algae/Green"), P("water_type", "Generic Stream/River")), "appearancecolor=ACAF8E");
            // Tint index 7 selects the explicit water_tint_color.
            Check(Convert("water", P("water_tint_color", "010203"), P("water_tint_enable", "7"), P("water_type", "water_lake")), "appearancecolor=010203");
        }

        [Fact]
        public void UnknownChoicesFallToTheirDefault()
        {
            // clay matches no ceramic type, so the default values 0.85, 0.09 and 0.9 apply.
            Check(Convert("ceramic", P("ceramic_type", "clay")), "Glossness=0.85;ReflectivityDirect=0.09;ReflectivityOblique=0.9");
            // Titanium is not a known type, so the colour falls back to FFFFFF and metal_color is
            // not used.
            Check(Convert("metal", P("metal_color", "123456"), P("metal_type", "Titanium")), "appearancecolor=FFFFFF");
            Check(Convert("solidglass", P("solidglass_transmittance", "purple")), "appearancecolor=FFFFFF");
            Check(Convert("stone", P("stone_application", "Honed")), "Glossness=0.8;ReflectivityDirect=0.13");
            // Type index 4 with an unknown tint gives the same colour as Swimming Pool in
            // Families.
            Check(Convert("water", P("water_type", "4"), P("water_tint_enable", "Lagoon")), "appearancecolor=6AF3D8");
        }

        [Fact]
        public void AValueOfTheWrongTypeIsIgnored()
        {
            // The glossiness is a string, is_metal is a bool and the diffuse colour is an int, and
            // each type is ignored. The defaults remain: glossiness 0.0, ismetal false and
            // appearancecolor as JSON null. Families shows generic_is_metal accepted as a double.
            Check(Convert("generic", P("generic_glossiness", "0.9"), P("generic_is_metal", true), P("generic_diffuse", 808080)),
                "Glossness=0.0;ismetal=false;appearancecolor=null");
        }

        [Fact]
        public void ABlankFamilyThrows()
        {
            // Both a whitespace family and a MatType that was never set throw the base Exception
            // type, which Assert.Throws requires exactly.
            Assert.Throws<Exception>(() => Convert(" ", P("generic_diffuse", "808080")));
            Assert.Throws<Exception>(() => new MatUtils().Assiment(new List<MatProperty>()));
        }

        [Fact]
        public void AColourTextureFillsTheMatAndAMapTextureIsKeptOnlyWhenItsFileExists()
        {
            string folder = Path.Combine(Path.GetTempPath(), "mattex" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string wood = Path.Combine(folder, "Wood Grain-1.png");
            File.WriteAllText(wood, "png");
            try
            {
                // The doubled separator marks a full path, which is tried on disk.
                string asset = folder + "//Wood Grain-1.png";
                var colour = P("generic_diffuse", "808080");
                // The offsets, scales, UV scale and angle map to uf, vf, usc, vsc, uvsc and ang.
                // The repeat values 0.0 and 1.0 become false and true.
                colour.textureValue = new List<MatProperty>
                {
                    P("unifiedbitmap_Bitmap", asset + "|1"),
                    P("texture_RealWorldOffsetX", 0.5), P("texture_RealWorldOffsetY", 0.25),
                    P("texture_RealWorldScaleX", 2.0), P("texture_RealWorldScaleY", 3.0), P("texture_UVScale", 1.5),
                    P("texture_WAngle", 45.0), P("texture_URepeat", 0.0), P("texture_VRepeat", 1.0),
                };
                // A null value combined with textureValue makes this property a map.
                // generic_bump_amount is listed before it, yet it ends up as the texture's Amount
                // of 0.3.
                var bump = P("generic_bump_map", null);
                bump.textureValue = new List<MatProperty> { P("unifiedbitmap_Bitmap", asset), P("texture_WAngle", 90.0) };
                var cutout = P("generic_cutout_opacity", null);
                // This bitmap points at a file that is never created, so it yields no TextureJson
                // and only an empty path entry.
                cutout.textureValue = new List<MatProperty> { P("unifiedbitmap_Bitmap", folder + "//missing.png") };

                mat mat = Convert("generic", P("generic_bump_amount", 0.3), colour, bump, cutout);

                // Every slash becomes a backslash, so the doubled separator becomes a doubled
                // backslash in the expected path.
                string resolved = asset.Replace("/", "\\");
                Assert.Equal(resolved, mat.TextureFullPath);
                Assert.Equal("woodsgrainlm1ppng", mat.TextureImage);
                Check(mat, "typ=General;uf=0.5;vf=0.25;usc=2.0;vsc=3.0;uvsc=1.5;ang=45.0;URepeat=false;VRepeat=true");
                // Only the bump map produces a TextureJson. The colour texture fills the mat's own
                // fields, and the cutout's file is missing.
                TextureJson texture = Assert.Single(mat.Textures);
                Assert.Equal(1, texture.TextureType);
                Assert.Equal(0.3, texture.Amount);
                Assert.Equal(90.0, texture.WAngle);
                // The entries follow the property order colour, bump, cutout, and the missing
                // cutout file leaves an empty string.
                Assert.Equal(new[] { resolved, resolved, "" }, mat.matTexturePath);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}

/*
 * Defines the key-value record that carries material properties, and the entry point that turns a
 * list of them into a new mat. Handlers check a property's value by its runtime type (string,
 * double or bool), and texture keys carry a nested list of further properties. MatUtils keeps the
 * material type string given at construction or through the write-only MatType property. Assiment
 * maps that string to a handler, runs the handler's GetMat on a fresh mat and returns the mat.
 */
using System;
using System.Collections.Generic;
using MaterialHelper;
using UtilityHelper;

namespace ATKMatToPbcMat
{
    /// <summary>
    /// 表示一个材质属性(k-v)
    /// </summary>
    public class MatProperty
    {
        /// <summary>
        /// 属性名称
        /// </summary>
        public string key;

        /// <summary>
        /// 属性值
        /// </summary>
        public object value;

        /// <summary>
        /// 纹理属性值
        /// </summary>
        public List<MatProperty> textureValue;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public MatProperty() { }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="k">属性名称</param>
        /// <param name="v">属性值</param>
        public MatProperty(string k, object v)
        {
            this.key = k;
            this.value = v;
        }
    }

    /// <summary>
    /// 转为AnwMat Mat类型
    /// </summary>
    public class MatUtils
    {
        /// <summary>
        /// Empty by default, so after the parameterless constructor MatType must be set, or
        /// Assiment throws.
        /// </summary>
        private string matType = "";

        /// <summary>
        /// 材质类型 generic/concrete/glazing/masonrycmu/metal/wallpaint/ceramic/solidglass/mirror/stone/water/hardwood/plasticvinyl/metallicpaint
        /// </summary>
        public string MatType
        {
            set { matType = value; }
        }

        public List<string> matTexturePath = new List<string>();

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public MatUtils() { }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="matType">材质类型 generic/concrete/glazing/masonrycmu/metal/wallpaint/ceramic/solidglass/mirror/stone/water</param>
        public MatUtils(string matType)
        {
            this.matType = matType;
        }

        /// <summary>
        /// 返回mat
        /// </summary>
        /// <param name="matProperties"></param>
        /// <returns></returns>
        public mat Assiment(List<MatProperty> matProperties)
        {
            mat mat = new mat();
            // Created before any handler runs, because texture path lookups append to this list
            // and would fail on null.
            mat.matTexturePath = new List<string>();

            // Checked after the mat is created but before any handler runs. Null, empty or
            // whitespace types throw, while any other unknown string falls to the default handler.
            if (string.IsNullOrWhiteSpace(matType))
            {
                throw new Exception("无法识别的材质类型");
            }

            BaseMaterial bm = null;
            switch (this.matType)
            {
                case "generic": bm = new Generic(); break;
                case "concrete": bm = new Concrete(); break;
                case "glazing": bm = new Glazing(); break;
                case "hardwood": bm = new Hardwood(); break;
                case "masonrycmu": bm = new Masonrycmu(); break;
                case "metal": bm = new Metal(); break;
                case "wallpaint": bm = new Wallpaint(); break;
                case "plasticvinyl": bm = new Plasticvinyl(); break;
                case "metallicpaint": bm = new Metallicpaint(); break;
                case "solidglass": bm = new Solidglass(); break;
                case "ceramic": bm = new Ceramic(); break;
                case "mirror": bm = new Mirror(); break;
                case "stone": bm = new Stone(); break;
                case "water": bm = new Water(); break;
                // The default handler matches keys by substring, so it still reads prefixed keys
                // for types without a dedicated handler.
                default: bm = new Default(); break;
            }


            // A new handler instance is created on each call, so handler fields such as the
            // ceramic type or the glass colors never carry over between materials.
            bm.GetMat(matProperties, mat);

            return mat;
        }
    }
}

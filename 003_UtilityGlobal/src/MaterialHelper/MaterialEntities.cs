using Newtonsoft.Json;
using System.Collections.Generic;
using UtilityHelper;

namespace MaterialHelper
{
	public class mat
	{
		/// <summary>
		/// Transparency starts at 1.0, the value every material family gives an opaque surface
		/// (glass gets less), so a bare mat is opaque until it is set.
		/// </summary>
		public mat()
		{
			Transparency = 1.0;
		}
        /// <summary>
        /// Builds the fallback material: grey CCCCCC for the colors, shininess 64 (the middle of
        /// 0..128), glossiness 0.5, repeat on both axes, and all scales and offsets at 0.
        /// </summary>
        public static mat CreatDefaultmat()
        {
            mat defaultMat = new mat();
            defaultMat.ID = "Default";
            defaultMat.UOffset = 0d;
            defaultMat.VOffset = 0d;
            defaultMat.UScale = 0d;
            defaultMat.VScale = 0d;
            defaultMat.UVScale = 0d;
            defaultMat.WAngle = 0d;
            defaultMat.IsMetal = false;
            defaultMat.Shininess = 64;
            defaultMat.URepeat = true;
            defaultMat.VRepeat = true;
            defaultMat.TextureType = "General";
            // Keeps the same opaque 1.0 as the constructor.
            defaultMat.Transparency = 1.0;
            defaultMat.Textures = new List<TextureJson>();
            defaultMat.Color = "CCCCCC";
            // Overrides the field default FFFFFF with the grey CCCCCC.
            defaultMat.SelfIllumFiltermap = "CCCCCC";
            defaultMat.ApperanceColor = "CCCCCC";
            defaultMat.SelfIllumLuminance = 0d;
            defaultMat.SelfIllumColorTemperature = 0d;
            defaultMat.ReflectivityDirect = 0d;
            defaultMat.ReflectivityOblique = 0d;
            defaultMat.Glossness = 0.5d;

            return defaultMat;
        }

        /// <summary>
        /// 材质ID后台使用不需要导出
        /// </summary>
        [JsonIgnore]
        public string ID { get; set; }

        /// <summary>
        /// 材质类别
        /// </summary>
        [JsonProperty("cat")]
        public string MaterialCategory { get; set; }

		/// <summary>
		/// 使用渲染外观进行着色（True: 有效  False:无效）
		/// </summary>
        [JsonProperty("userenderappearance")]
        public bool UseRenderAppearanceForShading { get; set; }

		/// <summary>
		/// 材质颜色，UseRenderAppearanceForShading为false时起作用
		/// </summary>
        [JsonProperty("color")]
        public string Color { get; set; }

		/// <summary>
		/// 渲染外观颜色
		/// </summary>
        [JsonProperty("appearancecolor")]
        public string ApperanceColor { get; set; }

		/// <summary>
		/// 调节颜色切换 复选框
		/// </summary>
		[JsonProperty("tinttoggle")]
        public bool CommonTintToggle { get; set; }


		/// <summary>
		/// 调节颜色：坐标色块的颜色
		/// </summary>
        [JsonProperty("tintcolor")]
        public string CommonTintColor { get; set; }


		/// <summary>
		/// 材质透明度，不透明[0-1]透明
		/// </summary>
		[JsonProperty("tp")]
        public double Transparency { get; set; }

        /// <summary>
        /// 材质平滑度，[0-128] 粗糙至平滑 
        /// </summary>
        [JsonProperty("shi")]
        public int Shininess { get; set; }

        /// <summary>
        /// 是否为金属材质，True:是  False:不是
        /// </summary>
        [JsonProperty("ismetal")]
        public bool IsMetal { get; set; }

		/// <summary>
		/// 自发光
		/// </summary>
		private string selfIllumFiltermap = "FFFFFF";
        /// <summary>
        /// SelfIllumFiltermap and the lighting and reflectivity values below it have no
        /// JsonProperty attribute, so they are exported under their C# names.
        /// </summary>
        public string SelfIllumFiltermap 
		{
			get { return selfIllumFiltermap; }
			set { selfIllumFiltermap = value; }
		}

		/// <summary>
		/// 发光亮度
		/// </summary>
		public double SelfIllumLuminance { get; set; }

		/// <summary>
		/// 发光颜色温度
		/// </summary>
		public double SelfIllumColorTemperature { get; set; }

		/// <summary>
		/// 反射率  直接 
		/// </summary>
		public double ReflectivityDirect { get; set; }

		/// <summary>
		/// 反射率  倾斜
		/// </summary>
		public double ReflectivityOblique { get; set; }

		/// <summary>
		/// 光泽度
		/// </summary>
		public double Glossness { get; set; }

		/// <summary>
		/// 纹理图片路径
		/// </summary>
		private string textureImage;
		[JsonProperty("img")]
        public string TextureImage
        {
            get { return textureImage; }
            // Every assignment goes through RemoveSpecialCharacter, so the stored name can differ
            // from what was assigned; compare against the getter, not the input.
            set { textureImage = UtilityHelper.Utilitys.RemoveSpecialCharacter(value); }
        }


		/// <summary>
		/// 当前材质纹理图片FullPath
		/// </summary>
		[JsonIgnore]
		public string TextureFullPath { get; set; }
		/// <summary>
		/// 纹理坐标X轴偏移
		/// </summary>
		[JsonProperty("uf")]
        public double UOffset { get; set; }

        /// <summary>
        /// 纹理坐标Y轴偏移
        /// </summary>
        [JsonProperty("vf")]
        public double VOffset { get; set; }

        /// <summary>
        /// X轴缩放
        /// </summary>
        [JsonProperty("usc")]
        public double UScale { get; set; }

        /// <summary>
        /// Y轴缩放
        /// </summary>
        [JsonProperty("vsc")]
        public double VScale { get; set; }

        /// <summary>
        /// XY轴同时缩放
        /// </summary>
        [JsonProperty("uvsc")]
        public double UVScale { get; set; }

        /// <summary>
        /// 纹理旋转 角度单位 度
        /// </summary>
        [JsonProperty("ang")]
        public double WAngle { get; set; }

        /// <summary>
        /// X轴进行重复纹理
        /// </summary>
        public bool URepeat { get; set; }

        /// <summary>
        /// Y轴进行重复纹理
        /// </summary>
        public bool VRepeat { get; set; }


        /// <summary>
        /// 纹理类型
        /// </summary>
        [JsonProperty("typ")]
        public string TextureType { get; set; }

        /// <summary>
        /// RPC类型
        /// </summary>
        [JsonProperty("rpc")]
        public bool IsRPC { get; set; }

        /// <summary>
        /// The RPC fields only apply when IsRPC is true, but they are always serialized.
        /// </summary>
        [JsonProperty("rpccat")]
        public string RPCCategory { get; set; }

        [JsonProperty("rpcid")]
        public string RPCLocalizedUID { get; set; }

        [JsonProperty("rpcheight")]
        public double RPCHeight { get; set; }

        [JsonProperty("rpcreflections")]
        public bool RPCCastReflections { get; set; }

        [JsonProperty("rpcshadows")]
        public bool RPCCastShadowds { get; set; }

        /// <summary>
        /// 其它纹理类型列表（Revit材质可以具有镶嵌、几何纹理等）
        /// </summary>
        [JsonProperty("othertextures")]
        public List<TextureJson> Textures { get; set; }

		/// <summary>
		/// 外观资源材质里所有纹理图片路径列表 
		/// </summary>
		[JsonIgnore]
        public List<string> matTexturePath { get; set; }
    }

	/// <summary>
	/// 材质纹理信息
	/// </summary>
	public class TextureJson
	{
		public TextureJson()
		{
			// Unlike mat's TextureType string, the type here is an int that keeps its default of
			// 0.
			Amount = 0.0;
            Img = "";
            TextureFullPath = "";
			UOffset = 0.0d;
			VOffset = 0.0d;
			UScale = 0.0d;
			VScale = 0.0d;
			UVScale = 0.0d;
			WAngle = 0.0d;
			URepeat = true;
			VRepeat = true;
		}
		/// <summary>
		/// 纹理类型
		/// </summary>
		[JsonProperty("type")]
		public int TextureType { get; set; }

		/// <summary>
		/// 图片
		/// </summary>
		[JsonProperty("img")]
		public string Img { get; set; }

        /// <summary>
        /// 纹理FullPath
        /// </summary>
        [JsonIgnore]
        public string TextureFullPath { get; set; }

        /// <summary>
        /// 纹理坐标X轴偏移
        /// </summary>
        [JsonProperty("uf")]
		public double UOffset { get; set; }

		/// <summary>
		/// 纹理坐标Y轴偏移
		/// </summary>
		[JsonProperty("vf")]
		public double VOffset { get; set; }

		/// <summary>
		/// X轴缩放
		/// </summary>
		[JsonProperty("usc")]
		public double UScale { get; set; }

		/// <summary>
		/// Y轴缩放
		/// </summary>
		[JsonProperty("vsc")]
		public double VScale { get; set; }

		/// <summary>
		/// XY轴同时缩放
		/// </summary>
		[JsonProperty("uvsc")]
		public double UVScale { get; set; }

		/// <summary>
		/// 纹理旋转 角度单位 度
		/// </summary>
		[JsonProperty("ang")]
		public double WAngle { get; set; }

		/// <summary>
		/// X轴进行重复纹理
		/// </summary>
		public bool URepeat { get; set; }

		/// <summary>
		/// Y轴进行重复纹理
		/// </summary>
		public bool VRepeat { get; set; }
		/// <summary>
		/// 纹理数量
		/// </summary>
		[JsonProperty("amount")]
		public double Amount { get; set; }


	}
}

//190606添加高精度判断
namespace UtilityConst
{
    public class UtilityConst
    {
        public const int FORM_IMAGE_WIDTH = 512;
        public const int LEVEL_OF_DETAIL = 8;
        public const int SHEET_THUMBNAIL_WIDTH = 256;
        public const string EXPORTVERSION = "3.0";//导出外观配色格式文件更新版本,默认2.2,隐藏图元功能启用后更新为3.0

        public const double FT2M = 0.3048;
        /// <summary>
        /// FT2M is the exact international foot in metres, so FT2MM comes to 304.8 millimetres per
        /// foot.
        /// </summary>
        public const double FT2MM = FT2M * 1000;

        //高精度因子，主要用于消除单位转换时的偏差
        public const double RADIAN_PRECISION = 0.0000001;           //弧度
        /// <summary>
        /// Each tolerance is scaled to its unit: 0.000001 ft is about 0.0003 mm and 0.00001 m is
        /// 0.01 mm.
        /// </summary>
        public const double FEET_PRECISION = 0.000001;              //英尺
        public const double METRE_PRECISION = 0.00001;              //米
    }
}

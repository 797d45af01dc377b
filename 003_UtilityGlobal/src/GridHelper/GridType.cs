namespace GridHelper
{

    //格网类型
    public enum eGridType
    {
        //直线列网
        eLine = 1,

        //弧线列网
        eArc = 2,

        //椭圆列网
        eEllipse = 3,

        //Hermite插值样条网
        eHermiteSpline = 4,

        //稳定四阶NURBS样条网
        eNurbSpline = 5,

        //圆柱螺旋线列网
        eCylindricalHelix = 6,

        //多段列网
        eMultiGrid = 7
    }

    //列名标注边,用于左右两端都标注时识别语义
    public enum eLabelSide
    {
        //左标注
        eLeft = 1,

        //右标注
        eRight = 2,

        //两侧标注
        eBoth = 3,

        //两侧均不标注
        eNone = 4
    }
}

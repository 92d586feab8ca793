/*
 * Plain data holders for a crossover editor: DataClassCrossover keeps one point's Thumb,
 * Type_ADAU_XO parameters, value list and bounds, and DataClassCrossoverHL pairs an hp and an lp
 * point with their connector paths and bypass settings.
 */
using System.Collections.Generic;
using PRILEREN.DLL_DspFlow;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using PRILEREN.DLL_Common;

namespace PRILEREN.ParaUserControl
{
    public class DataClassCrossover
    {
        /// <summary>
        /// Null until assigned, since the class creates no Thumb itself.
        /// </summary>
        public Thumb thumbPoint;
        public Type_ADAU_XO dspData = new Type_ADAU_XO();
        public List<double> OneData = new List<double>();
        /// <summary>
        /// Both bounds default to 0 until a caller sets them.
        /// </summary>
        public double max;
        public double min;
    }

    /// <summary>
    /// Each instance builds its own Path objects, and a WPF Path can have only one visual parent,
    /// so each instance serves one drawn pair.
    /// </summary>
    public class DataClassCrossoverHL
    {
        /// <summary>
        /// 数据所属的结构集
        /// </summary>
        public PRILEREN_DeviceFlow_XoverOneChannel_UserControl oneControl;
        /// <summary>
        /// 小孔的对应数据
        /// </summary>
        public DataClassCrossover hp = new DataClassCrossover();
        /// <summary>
        /// 大孔的对应数据
        /// </summary>
        public DataClassCrossover lp = new DataClassCrossover();
        /// <summary>
        /// 左右两点之间的连接线数据
        /// </summary>
        public Path connectorZ = new Path()
        {
            Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0x9D, 0xAB, 0x0C)),
            StrokeThickness = 1.0f
        };
        /// <summary>
        /// Starts empty and apart from connectorZ, so it draws nothing until set as that Path's
        /// Data.
        /// </summary>
        public PathGeometry connectorZGeometry = new PathGeometry();
        public PathFigure LineSegment_connectorZLine = new PathFigure();
        /// <summary>
        /// 小孔到横坐标连接线的数据
        /// </summary>
        public Path connectorO = new Path()
        {
            Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0x9D, 0xAB, 0x0C)),
            StrokeThickness = 2.0f
        };
        /// <summary>
        /// Like the connectorZ geometry, it stays undrawn until set as connectorO's Data.
        /// </summary>
        public PathGeometry connectorOGeometry = new PathGeometry();
        public PathFigure LineSegment_connectorOLine = new PathFigure();
        /// <summary>
        /// 旁通数据
        /// </summary>
        public Type_XO_Bypass bypassData = new Type_XO_Bypass();
    }
}

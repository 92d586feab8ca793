/*
 * Edits the limiter of one output channel, whose index is the control's Tag, and draws its static
 * transfer curve on a canvas. Threshold and ratio can be set from text boxes, sliders or two
 * draggable thumbs on the graph; attack, hold and release can be set only from boxes and sliders.
 * Text changes and the Enter key turn box text into device units, build an order through
 * PRILEREN_DeviceFlow_LimiterInterface_Order and queue it on PRILEREN_Main_Window.sendFun, while
 * sliders only copy their value into the matching box. dspData holds the threshold, ratio and
 * bypass that SetGraphAllLine draws, so handlers update it before redrawing. The parent limiter
 * window supplies the device address and the stored parameter table read back after bypass and
 * reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

using System.Diagnostics;

using PRILEREN.DLL_Common;
using PRILEREN.DLL_DspFlow;
using PRILEREN.PublicFunction;
using PRILEREN.ParaWindowsOrder;
using PRILEREN.ParaWindows;

namespace PRILEREN.ParaUserControl
{
    /// <summary>
    /// PRILEREN_DeviceFlow_LimiterOneChannel_UserControl.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_DeviceFlow_LimiterOneChannel_UserControl : UserControl, BackPress
    {
        #region ....

        /// <summary>
        /// Windows API call used by FlushMemory; passing -1 for both sizes asks the system to trim
        /// the process working set.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern bool SetProcessWorkingSetSize(IntPtr proc, IntPtr min, IntPtr max);

        /// <summary>
        /// Forces a full collection, waits for pending finalizers, then trims the working set on NT
        /// platforms. SetGraphAllLine ends with this call, so it runs on every redraw, including
        /// each drag step of a thumb.
        /// </summary>
        public void FlushMemory()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, (IntPtr)(-1), (IntPtr)(-1));
            }
        }

        /// <summary>
        /// Gates TextChange and Slider_ValueChanged: while false, box edits are not sent and slider
        /// moves are not copied into the boxes. The Enter key handler does not check it.
        /// </summary>
        public bool isInit = false;
        /// <summary>
        /// Climbs three Parent levels (Grid, Grid, window), so the control must sit in exactly that
        /// nesting. Otherwise the cast throws, or a missing parent gives a null reference.
        /// </summary>
        PRILEREN_DeviceFlow_LimiterInterface_Window paraentLimiterInterface
        {
            get
            {
                return (PRILEREN_DeviceFlow_LimiterInterface_Window)((Grid)((Grid)(this.Parent)).Parent).Parent;
            }
        }


        #endregion



        /// <summary>
        /// Local copy of the limiter values the graph is drawn from. Threshold is in tenths of a dB
        /// (-450 is -45 dB) and Ratio is in tenths (10 is 1:1).
        /// </summary>
        public PRILEREN.DLL_DspFlow.Type_ADAU_Limiter dspData = new PRILEREN.DLL_DspFlow.Type_ADAU_Limiter();




        /// <summary>
        /// Filled shape under the curve: a zero-width stroke and a blue fill at alpha 102 of 255,
        /// so the background image shows through.
        /// </summary>
        Path connectorZ = new Path()
        {
            Stroke = new SolidColorBrush(Color.FromArgb(255, 0xff, 0xff, 0xff)),
            StrokeThickness = 0,
            Fill = new SolidColorBrush(Color.FromArgb(102, 81, 147, 243))
        };

        PathGeometry connectorZGeometry = new PathGeometry();
        /// <summary>
        /// Single figure rebuilt by SetGraphAllLine: bottom-left, threshold knee, right edge at the
        /// ratio level, bottom-right. WPF fills the open figure as if it were closed.
        /// </summary>
        PathFigure LineSegment_connectorZLine = new PathFigure();


        public PRILEREN_DeviceFlow_LimiterOneChannel_UserControl()
        {
            InitializeComponent();

            connectorZGeometry.Figures.Add(LineSegment_connectorZLine);
            connectorZ.Data = connectorZGeometry;
            graphCanvas.Children.Add(connectorZ);

            // Removing and re-adding both thumbs makes them the last children, so they draw above
            // the filled curve and receive mouse input over it.
            graphCanvas.Children.Remove(thresholdThumb);
            graphCanvas.Children.Add(thresholdThumb);
            graphCanvas.Children.Remove(RatioThumb);
            graphCanvas.Children.Add(RatioThumb);
        }

        /// <summary>
        /// Both axes span 92 dB, from -80 dB at the left/bottom to +12 dB at the right/top. Below
        /// the threshold the curve follows the diagonal; above it the output rises by the remaining
        /// span divided by the ratio. Uses ActualWidth/ActualHeight, so it draws nothing useful
        /// before layout and must be rerun on resize.
        /// </summary>
        public void SetGraphAllLine()
        {
            LineSegment_connectorZLine.Segments.Clear();

            LineSegment_connectorZLine.StartPoint = new Point(0, graphCanvas.ActualHeight);

            // Example: Threshold -450 on a 460-wide canvas gives |-80 + 45| = 35, so x1 = 460 * 35
            // / 92 = 175.
            double x1 = graphCanvas.ActualWidth * Math.Abs(-80 - ((double)dspData.Threshold / 10)) / 92;//阈值X

            // Measured down from the top. At +12 dB this is 0 and at -80 dB it is the full height,
            // so the knee lies on the canvas diagonal.
            double y_Max = graphCanvas.ActualHeight * (12 - ((double)dspData.Threshold / 10)) / 92;//阈值Y



            LineSegment_connectorZLine.Segments.Add(new LineSegment() { Point = new Point(x1, y_Max) });


            // Output rise in dB above the knee. Example: threshold -45 dB and Ratio 25 (2.5:1)
            // give (12 + 45) / 2.5 = 22.8 dB, so on a 460-high canvas the right end sits 114 units
            // above the knee.
            double dbChange = (12 - ((double)dspData.Threshold / 10)) / ((double)dspData.Ratio / 10);
            double y_MinCover = graphCanvas.ActualHeight * dbChange / 92;
            y_MinCover = y_Max - y_MinCover;

            // With bypass on, the curve runs to the top-right corner, which is unity gain,
            // whatever the ratio.
            if (dspData.Bypass.Equals((UInt16)1))
                LineSegment_connectorZLine.Segments.Add(new LineSegment() { Point = new Point(graphCanvas.ActualWidth, 0) });
            else
                LineSegment_connectorZLine.Segments.Add(new LineSegment() { Point = new Point(graphCanvas.ActualWidth, y_MinCover) });

            // Drops to the bottom-right corner so the filled area closes along the canvas bottom.
            LineSegment_connectorZLine.Segments.Add(new LineSegment() { Point = new Point(graphCanvas.ActualWidth, graphCanvas.ActualHeight) });


            // The thumbs are placed 15 units left and up of the point they mark; Thumb_DragDelta
            // adds the same 15 back when converting a position to dB.
            thresholdThumb.SetValue(Canvas.LeftProperty, x1 - 15);
            thresholdThumb.SetValue(Canvas.TopProperty, y_Max - 15);

            RatioThumb.SetValue(Canvas.LeftProperty, graphCanvas.ActualWidth - 15);
            RatioThumb.SetValue(Canvas.TopProperty, y_MinCover - 15);


            FlushMemory();
        }



        #region


        /// <summary>
        /// Sets the local bypass flag and queues a bypass order for this channel. The toggle state
        /// is then reloaded from the stored parameter table, so the button shows that table's value
        /// rather than the click alone.
        /// </summary>
        private void PRILEREN_Device_Limiter_ToggleButtonByPass_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton tb = sender as ToggleButton;
            // Channel index taken from Tag; it must convert to an integer that is valid in
            // output_limiter.
            Int32 ch = Convert.ToInt32(this.Tag);
            if (tb.IsChecked == true)
            {
                dspData.Bypass = 1;
                Data_Return cmdM = PRILEREN_DeviceFlow_LimiterInterface_Order.Set_Output_LimiterBypass(this, paraentLimiterInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ch, 1, paraentLimiterInterface.paraentDeviceFlow);
                // && binds tighter than ||, so the order is queued when addr is 1 to 254
                // regardless of select, or when addr is 0xff and select is non-zero. addr 0 never
                // queues.
                if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentLimiterInterface.paraentDeviceFlow.addr == 0xff) || (paraentLimiterInterface.paraentDeviceFlow.addr >= 1 && paraentLimiterInterface.paraentDeviceFlow.addr <= 254))
                  PRILEREN_Main_Window.sendFun.EnqueueTask(cmdM);
            }
            else
            {
                dspData.Bypass = 0;
                Data_Return cmdM = PRILEREN_DeviceFlow_LimiterInterface_Order.Set_Output_LimiterBypass(this, paraentLimiterInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ch, 0, paraentLimiterInterface.paraentDeviceFlow);
                if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentLimiterInterface.paraentDeviceFlow.addr == 0xff) || (paraentLimiterInterface.paraentDeviceFlow.addr >= 1 && paraentLimiterInterface.paraentDeviceFlow.addr <= 254))
                  PRILEREN_Main_Window.sendFun.EnqueueTask(cmdM);
            }

            PRILEREN_Device_Limiter_ToggleButtonByPass.IsChecked = Convert.ToBoolean(paraentLimiterInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[ch].Bypass);

            SetGraphAllLine();
        }

        #endregion


        #region 图表部分：尺寸发生变化时事件

        /// <summary>
        /// The background image is sized to the canvas, and the curve is redrawn because its
        /// geometry depends on the canvas's actual size.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            image2.Height = graphCanvas.ActualHeight;
            image2.Width = graphCanvas.ActualWidth;

            SetGraphAllLine();
        }

        #endregion


        #region 图表部分：Thumb拖拽事件

        /// <summary>
        /// Handles both graph thumbs, told apart by Tag: "T" moves horizontally to set the
        /// threshold, and "R" moves vertically to set the ratio. This handler queues no order
        /// itself; it updates dspData, the matching text box and slider, then redraws.
        /// </summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb tmp = (Thumb)sender;
            // Current Canvas offset of the thumb; adding the drag change gives the proposed new
            // top-left position.
            Vector v = VisualTreeHelper.GetOffset(tmp);

            double x1 = v.X + e.HorizontalChange;
            double y1 = v.Y + e.VerticalChange;


            switch (tmp.Tag.ToString())
            {
                case "T":
                    // Keeps the thumb's marked point inside the canvas, between -15 and width -
                    // 15.
                    if (x1 < -15)
                        x1 = -15;
                    else if (x1 > graphCanvas.ActualWidth - 15)
                        x1 = graphCanvas.ActualWidth - 15;

                    // The same 92 dB span as SetGraphAllLine, so the thumb stays under the cursor.
                    double dBThreshold = (-80 + (x1 + 15) * 92 / graphCanvas.ActualWidth);

                    // The value is rounded to whole dB through a "f0" string, as the threshold box
                    // shows and sends it, then scaled to tenths of a dB before the cast to Int16.
                    Int16 thresholdTemp = (Int16)((Convert.ToDouble(dBThreshold.ToString("f0")) * 10));


                    // Limits the result to -80 dB through +12 dB, the span of the graph.
                    if (thresholdTemp < -800)
                        thresholdTemp = -800;
                    if (thresholdTemp > 120)
                        thresholdTemp = 120;


                    // Example: x1 = 160 on a 460-wide canvas gives -80 + 175 * 92 / 460 = -45 dB,
                    // so the box shows "-45" and Threshold becomes -450.
                    PRILEREN_Device_Limiter_TextBoxThreShold.Text = (Convert.ToDouble(thresholdTemp) / 10).ToString("f0");
                    dspData.Threshold = thresholdTemp;
                    PRILEREN_Device_Limiter_SliderThreShold.Value = (double)dspData.Threshold;
                    break;
                // The ratio is derived from the rise between the knee and the thumb's height, the
                // inverse of the dbChange step in SetGraphAllLine.
                case "R":
                    if (y1 < -15)
                        y1 = -15;
                    else if (y1 > graphCanvas.ActualHeight - 15)
                        y1 = graphCanvas.ActualHeight - 15;

                    // Rise above the knee in dB. Example: threshold -45 dB, height 460 and y1 =
                    // 156 give 57 - 171 * 92 / 460 = 22.8.
                    double dBRatioTemp = 12 - (Convert.ToDouble(dspData.Threshold) / 10) - ((y1 + 15) * 92 / graphCanvas.ActualHeight);

                    // 57 / 22.8 = 2.5, stored as Ratio 25. A rise of zero or less (thumb at or
                    // below the knee) is taken as the steepest ratio, 100.
                    if (dBRatioTemp > 0)
                    {
                        dBRatioTemp = (12 - (Convert.ToDouble(dspData.Threshold) / 10)) / dBRatioTemp;

                        // Holds the ratio between 1:1 and 100:1, so Ratio stays within 10 to 1000.
                        if (dBRatioTemp < 1)
                            dBRatioTemp = 1;
                        if (dBRatioTemp > 100)
                            dBRatioTemp = 100;
                    }
                    else
                        dBRatioTemp = 100;


                    PRILEREN_Device_Limiter_TextBoxRatio.Text = dBRatioTemp.ToString("f1");
                    dspData.Ratio = (UInt16)(dBRatioTemp * 10);
                    PRILEREN_Device_Limiter_SliderRatio.Value = (double)dspData.Ratio;
                    break;
                default:
                    return;
            }

            SetGraphAllLine();
        }


        private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {

        }

        #endregion


        #region 曲线部分：文本框部分

        /// <summary>
        /// Edits only go to the device after initialisation and when the box's isSend flag is set.
        /// Empty, lone "-", space-containing and unparsable text is ignored, and values outside the
        /// box's Minimum and Maximum are dropped without a message.
        /// </summary>
        private void TextChange(object sender, TextChangedEventArgs e)
        {
            PublicFuntion_NumericTextBox tb = sender as PublicFuntion_NumericTextBox;

            if (isInit && tb.isSend)
            {
                if (!tb.Text.Equals("") && !tb.Text.Equals("-") && !tb.Text.Contains(" ") && decimal.TryParse(tb.Text, out _))
                {
                    Int32 ch = Convert.ToInt32(this.Tag);
                    if (Convert.ToDecimal(tb.Text) >= tb.Minimum && Convert.ToDecimal(tb.Text) <= tb.Maximum)
                    {
                        switch (tb.Name)
                        {
                            case "PRILEREN_Device_Limiter_TextBoxThreShold":
                                {
                                    // Example: "-45" becomes -450. The decimal-to-integer cast
                                    // truncates toward zero, so "-44.96" becomes -449.
                                    Int16 threshold = (Int16)(Convert.ToDecimal(tb.Text) * 10);
                                     PRILEREN_Device_Limiter_SliderThreShold.Value = Convert.ToDouble(tb.Text) * 10;
                                    dspData.Threshold = threshold;
                                    Data_Return cmdM = PRILEREN_DeviceFlow_LimiterInterface_Order.Set_Output_LimiterThreshold(this, paraentLimiterInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ch, threshold, paraentLimiterInterface.paraentDeviceFlow);
                                    if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentLimiterInterface.paraentDeviceFlow.addr == 0xff) || (paraentLimiterInterface.paraentDeviceFlow.addr >= 1 && paraentLimiterInterface.paraentDeviceFlow.addr <= 254))
                                    PRILEREN_Main_Window.sendFun.EnqueueTask3(cmdM);
                                }
                                break;
                            case "PRILEREN_Device_Limiter_TextBoxAttact":
                                {
                                    // Attack and hold are sent in whole milliseconds. The cast
                                    // truncates, so "12.7" is sent as 12.
                                    UInt16 constValue = (UInt16)(Convert.ToDecimal(tb.Text));
                                    PRILEREN_Device_Limiter_SliderAttact.Value = Convert.ToDouble(tb.Text);
                                    Data_Return cmdM = PRILEREN_DeviceFlow_LimiterInterface_Order.Set_Output_LimiterRMSTCms(this, paraentLimiterInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ch, constValue, paraentLimiterInterface.paraentDeviceFlow);
                                    if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentLimiterInterface.paraentDeviceFlow.addr == 0xff) || (paraentLimiterInterface.paraentDeviceFlow.addr >= 1 && paraentLimiterInterface.paraentDeviceFlow.addr <= 254))
                                        PRILEREN_Main_Window.sendFun.EnqueueTask3(cmdM);
                                }
                                break;
                            case "PRILEREN_Device_Limiter_TextBoxHold":
                                {
                                    UInt16 holdTime = (UInt16)(Convert.ToDecimal(tb.Text));
                                    PRILEREN_Device_Limiter_SliderHold.Value = Convert.ToDouble(tb.Text);
                                    Data_Return cmdM = PRILEREN_DeviceFlow_LimiterInterface_Order.Set_Output_LimiterHoldms(this, paraentLimiterInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ch, holdTime, paraentLimiterInterface.paraentDeviceFlow);
                                    if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentLimiterInterface.paraentDeviceFlow.addr == 0xff) || (paraentLimiterInterface.paraentDeviceFlow.addr >= 1 && paraentLimiterInterface.paraentDeviceFlow.addr <= 254))
                                        PRILEREN_Main_Window.sendFun.EnqueueTask3(cmdM);
                                }
                                break;
                            case "PRILEREN_Device_Limiter_TextBoxRelease":
                                {
                                    // The box is in seconds and the order in milliseconds, so
                                    // "0.014" is sent as 14.
                                    UInt16 decayT = (UInt16)(Convert.ToDecimal(tb.Text) * 1000);
                                    PRILEREN_Device_Limiter_SliderRelease.Value = Convert.ToDouble(tb.Text) * 1000;
                                    Data_Return cmdM = PRILEREN_DeviceFlow_LimiterInterface_Order.Set_Output_LimiterDecayms(this, paraentLimiterInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ch, decayT, paraentLimiterInterface.paraentDeviceFlow);
                                    if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentLimiterInterface.paraentDeviceFlow.addr == 0xff) || (paraentLimiterInterface.paraentDeviceFlow.addr >= 1 && paraentLimiterInterface.paraentDeviceFlow.addr <= 254))
                                        PRILEREN_Main_Window.sendFun.EnqueueTask3(cmdM);
                                }
                                break;
                            case "PRILEREN_Device_Limiter_TextBoxRatio":
                                {
                                    // Ratio is in tenths, so "2.5" is sent as 25. Only threshold
                                    // and ratio change dspData, because only they shape the graph.
                                    UInt16 data = (UInt16)(Convert.ToDecimal(tb.Text) * 10);
                                    PRILEREN_Device_Limiter_SliderRatio.Value = Convert.ToDouble(tb.Text) * 10;
                                    dspData.Ratio = data;
                                    Data_Return cmdM = PRILEREN_DeviceFlow_LimiterInterface_Order.Set_Output_LimiterRatio(this, paraentLimiterInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ch, data, paraentLimiterInterface.paraentDeviceFlow);
                                    if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentLimiterInterface.paraentDeviceFlow.addr == 0xff) || (paraentLimiterInterface.paraentDeviceFlow.addr >= 1 && paraentLimiterInterface.paraentDeviceFlow.addr <= 254))
                                      PRILEREN_Main_Window.sendFun.EnqueueTask3(cmdM);
                                }
                                break;
                            default:
                                break;
                        }
                        // Redraws even when the name matched no case, as long as the value passed
                        // the range check.
                        SetGraphAllLine();
                    }
                }
            }
        }
        /// <summary>
        /// Performs the same parsing, scaling and range checks as TextChange when Return is
        /// pressed, but without the isInit and isSend gate. Queues through EnqueueTask instead of
        /// EnqueueTask3.
        /// </summary>
        private void PreviewKeyDownFun(object sender, KeyEventArgs e)
        {
            PublicFuntion_NumericTextBox tb = sender as PublicFuntion_NumericTextBox;
            if (e.Key == Key.Return)
            {
                if (!tb.Text.Equals("") && !tb.Text.Equals("-") && !tb.Text.Contains(" ") && decimal.TryParse(tb.Text, out _))
                {
                    Int32 ch = Convert.ToInt32(this.Tag);
                    if (Convert.ToDecimal(tb.Text) >= tb.Minimum && Convert.ToDecimal(tb.Text) <= tb.Maximum)
                    {
                        switch (tb.Name)
                        {
                            case "PRILEREN_Device_Limiter_TextBoxThreShold":
                                {
                                    Int16 threshold = (Int16)(Convert.ToDecimal(tb.Text) * 10);
                                     PRILEREN_Device_Limiter_SliderThreShold.Value = Convert.ToDouble(tb.Text) * 10;
                                    dspData.Threshold = threshold;
                                    Data_Return cmdM = PRILEREN_DeviceFlow_LimiterInterface_Order.Set_Output_LimiterThreshold(this, paraentLimiterInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ch, threshold, paraentLimiterInterface.paraentDeviceFlow);
                                    if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentLimiterInterface.paraentDeviceFlow.addr == 0xff) || (paraentLimiterInterface.paraentDeviceFlow.addr >= 1 && paraentLimiterInterface.paraentDeviceFlow.addr <= 254))
                                    PRILEREN_Main_Window.sendFun.EnqueueTask(cmdM);
                                }
                                break;
                            case "PRILEREN_Device_Limiter_TextBoxAttact":
                                {
                                    UInt16 constValue = (UInt16)(Convert.ToDecimal(tb.Text));
                                    PRILEREN_Device_Limiter_SliderAttact.Value = Convert.ToDouble(tb.Text);
                                    Data_Return cmdM = PRILEREN_DeviceFlow_LimiterInterface_Order.Set_Output_LimiterRMSTCms(this, paraentLimiterInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ch, constValue, paraentLimiterInterface.paraentDeviceFlow);
                                    if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentLimiterInterface.paraentDeviceFlow.addr == 0xff) || (paraentLimiterInterface.paraentDeviceFlow.addr >= 1 && paraentLimiterInterface.paraentDeviceFlow.addr <= 254))
                                        PRILEREN_Main_Window.sendFun.EnqueueTask(cmdM);
                                }
                                break;
                            case "PRILEREN_Device_Limiter_TextBoxHold":
                                {
                                    UInt16 holdTime = (UInt16)(Convert.ToDecimal(tb.Text));
                                    PRILEREN_Device_Limiter_SliderHold.Value = Convert.ToDouble(tb.Text);
                                    Data_Return cmdM = PRILEREN_DeviceFlow_LimiterInterface_Order.Set_Output_LimiterHoldms(this, paraentLimiterInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ch, holdTime, paraentLimiterInterface.paraentDeviceFlow);
                                    if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentLimiterInterface.paraentDeviceFlow.addr == 0xff) || (paraentLimiterInterface.paraentDeviceFlow.addr >= 1 && paraentLimiterInterface.paraentDeviceFlow.addr <= 254))
                                        PRILEREN_Main_Window.sendFun.EnqueueTask(cmdM);
                                }
                                break;
                            case "PRILEREN_Device_Limiter_TextBoxRelease":
                                {
                                    UInt16 decayT = (UInt16)(Convert.ToDecimal(tb.Text) * 1000);
                                    PRILEREN_Device_Limiter_SliderRelease.Value = Convert.ToDouble(tb.Text) * 1000;
                                    Data_Return cmdM = PRILEREN_DeviceFlow_LimiterInterface_Order.Set_Output_LimiterDecayms(this, paraentLimiterInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ch, decayT, paraentLimiterInterface.paraentDeviceFlow);
                                    if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentLimiterInterface.paraentDeviceFlow.addr == 0xff) || (paraentLimiterInterface.paraentDeviceFlow.addr >= 1 && paraentLimiterInterface.paraentDeviceFlow.addr <= 254))
                                        PRILEREN_Main_Window.sendFun.EnqueueTask(cmdM);
                                }
                                break;
                            case "PRILEREN_Device_Limiter_TextBoxRatio":
                                {
                                    UInt16 data = (UInt16)(Convert.ToDecimal(tb.Text) * 10);
                                    PRILEREN_Device_Limiter_SliderRatio.Value = Convert.ToDouble(tb.Text) * 10;
                                    dspData.Ratio = data;
                                    Data_Return cmdM = PRILEREN_DeviceFlow_LimiterInterface_Order.Set_Output_LimiterRatio(this, paraentLimiterInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ch, data, paraentLimiterInterface.paraentDeviceFlow);
                                    if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentLimiterInterface.paraentDeviceFlow.addr == 0xff) || (paraentLimiterInterface.paraentDeviceFlow.addr >= 1 && paraentLimiterInterface.paraentDeviceFlow.addr <= 254))
                                       PRILEREN_Main_Window.sendFun.EnqueueTask(cmdM);
                                }
                                break;
                            default:
                                break;
                        }
                        SetGraphAllLine();
                    }
                }
            }
        }


        #endregion


        #region 曲线部分：滑动条部分


        /// <summary>
        /// Copies the slider value into its text box, using the inverse of the scaling TextChange
        /// applies. It sends nothing itself.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (isInit)
            {
                Slider tb = sender as Slider;
                Int32 ch = Convert.ToInt32(this.Tag);
                switch (tb.Name)
                {
                    case "PRILEREN_Device_Limiter_SliderThreShold":
                        // Threshold is stored in tenths, so -450 is shown as "-45".
                        PRILEREN_Device_Limiter_TextBoxThreShold.Text = (tb.Value / 10).ToString("f0");
                        break;
                    case "PRILEREN_Device_Limiter_SliderAttact":
                        PRILEREN_Device_Limiter_TextBoxAttact.Text = tb.Value.ToString("f0");
                        break;
                    case "PRILEREN_Device_Limiter_SliderHold":
                        PRILEREN_Device_Limiter_TextBoxHold.Text = tb.Value.ToString("f0");
                        break;
                    case "PRILEREN_Device_Limiter_SliderRelease":
                        // Release is stored in milliseconds and shown in seconds with three
                        // decimals, so 14 is shown as "0.014".
                        PRILEREN_Device_Limiter_TextBoxRelease.Text = (tb.Value / 1000).ToString("f3");
                        break;
                    case "PRILEREN_Device_Limiter_SliderRatio":
                        PRILEREN_Device_Limiter_TextBoxRatio.Text = (tb.Value / 10).ToString("f1");
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion



        /// <summary>
        /// Resets this channel's limiter. It loads default values into dspData, redraws, queues a
        /// reset order, and then refills every slider, box and the bypass toggle from the stored
        /// parameter table.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Int32 ch = Convert.ToInt32(this.Tag);

            // Defaults in device units: -45 dB threshold, 14 ms release and hold, 1:1 ratio, 1000
            // ms attack, bypass on.
            dspData.Threshold = -450;
            dspData.Decayms = 14;
            dspData.Holdms = 14;
            dspData.Ratio = 10;
            dspData.RMSTCms = 1000;
            dspData.Bypass = 1;

            // Drawn from the local defaults before the reset order is queued, so the graph updates
            // without reading the parameter table.
            SetGraphAllLine();

            Data_Return cmdM = PRILEREN_DeviceFlow_LimiterInterface_Order.Set_Output_LimiterReset(this, paraentLimiterInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ch, paraentLimiterInterface.paraentDeviceFlow);
            if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentLimiterInterface.paraentDeviceFlow.addr == 0xff) || (paraentLimiterInterface.paraentDeviceFlow.addr >= 1 && paraentLimiterInterface.paraentDeviceFlow.addr <= 254))
                PRILEREN_Main_Window.sendFun.EnqueueTask(cmdM);

            // These values come from output_limiter[ch], not dspData, and use the same scaling as
            // Slider_ValueChanged, for example Threshold -450 shown as "-45".
            PRILEREN_Device_Limiter_SliderThreShold.Value = paraentLimiterInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[ch].Threshold;
            PRILEREN_Device_Limiter_TextBoxThreShold.Text = (((float)paraentLimiterInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[ch].Threshold) / 10).ToString("f0");
            PRILEREN_Device_Limiter_SliderAttact.Value = paraentLimiterInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[ch].RMSTCms;
            PRILEREN_Device_Limiter_TextBoxAttact.Text = paraentLimiterInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[ch].RMSTCms.ToString();
            PRILEREN_Device_Limiter_SliderHold.Value = paraentLimiterInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[ch].Holdms;
            PRILEREN_Device_Limiter_TextBoxHold.Text = paraentLimiterInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[ch].Holdms.ToString();
            PRILEREN_Device_Limiter_SliderRelease.Value = Convert.ToDouble(paraentLimiterInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[ch].Decayms);
            PRILEREN_Device_Limiter_TextBoxRelease.Text = (Convert.ToDouble(paraentLimiterInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[ch].Decayms) / 1000).ToString("f3");
            PRILEREN_Device_Limiter_SliderRatio.Value = paraentLimiterInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[ch].Ratio;
            PRILEREN_Device_Limiter_TextBoxRatio.Text = (((float)paraentLimiterInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[ch].Ratio) / 10).ToString("f1");
            PRILEREN_Device_Limiter_ToggleButtonByPass.IsChecked = Convert.ToBoolean(paraentLimiterInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[ch].Bypass);
        }

        /// <summary>
        /// Callback for sent orders. Only last_cmd_state is checked; any value other than 1 shows a
        /// failure message, and the other arguments are ignored.
        /// </summary>
        public void Backfun(Byte addr, Byte cmd, Byte x, Byte y, Byte last_cmd_state)
        {
            if (!last_cmd_state.Equals(1))
            {
                MessageBox.Show("Data transmission failed!");
            }
        }
    }
}

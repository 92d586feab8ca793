/*
 * Draws an interactive ten-band equalizer response graph on a WPF canvas. Frequency runs on a
 * logarithmic axis from 20 Hz to 30 kHz, and gain runs from +24 dB at the top to -24 dB at the
 * bottom in 6 dB rows. Each band in EQList holds its parameters, a draggable thumb and a list of
 * its own gain for each pixel column, and the white composite line is the column-by-column sum of
 * all ten lists. Dragging a thumb turns its position back into frequency and gain, writes them
 * into the band's text boxes, and redraws through SetGraphLineEQ, which also shows that band alone
 * as a shaded overlay. Positions depend on the canvas's actual size, so real layout happens in the
 * SizeChanged handler, and each redraw ends by forcing a garbage collection and trimming the
 * working set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace PRILEREN.ParaUserControl
{
    /// <summary>
    /// PRILEREN_DeviceFlow_EQCurveUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_DeviceFlow_EQCurveUserControl : UserControl
    {
        /// <summary>
        /// Builds the curve paths, one thumb per band and the axis labels. Field initializers have
        /// already run, so EQList and the path objects exist here. ActualWidth and ActualHeight are
        /// still zero before the first layout pass, so the positions computed now are provisional.
        /// The SizeChanged handler places thumbs, labels and curves for real.
        /// </summary>
        public PRILEREN_DeviceFlow_EQCurveUserControl()
        {
            InitializeComponent();

            //准备路径
            this.connectorZGeometry.Figures.Add(this.LineSegment_connectorZLine);
            this.connectorZ.Data = this.connectorZGeometry;

            this.connectorOGeometry.Figures.Add(this.LineSegment_connectorOLine);
            this.connectorO.Data = this.connectorOGeometry;

            //Z 11 10 9 8 7 6 5 4 3 2 1
            this.graphCanvas.Children.Add(this.connectorZ);
            //其他
            this.graphCanvas.Children.Add(this.connectorO);

            for (int i = 0; i < EQList.Count; i+=1)
            {
                //滑块
                Thumb thumbControl = new Thumb();
                thumbControl.Width = 30;
                thumbControl.Height = 30;
                thumbControl.FontSize = 18;
                thumbControl.FontFamily = new System.Windows.Media.FontFamily("Arial");
                // The thumb is 30 by 30, so subtracting 15 puts its centre on the point; half the
                // canvas height is the 0 dB midline.
                Canvas.SetTop(thumbControl, graphCanvas.ActualHeight * 4d / 8d - 15);
                Canvas.SetLeft(thumbControl, (graphCanvas.ActualWidth / 12d) * (i + 1));
                // Tag holds the band number as a 1-based string, which the drag handlers parse and
                // reduce by 1 to index EQList.
                thumbControl.Tag = (i+1).ToString();
                thumbControl.DragDelta += Thumb_DragDelta;
                thumbControl.DragCompleted += Thumb_DragCompleted;
                thumbControl.DragStarted += thumbControl_DragStarted;
                this.graphCanvas.Children.Add(thumbControl);

                // The band keeps a reference to its thumb so redraws can move it.
                this.EQList[i].thumbPoint = thumbControl;
            }

            // Creates nine gain labels, 24 dB down to -24 dB in 6 dB steps, one per horizontal
            // grid row. LabXList keeps them in that order for LabPostionChannge.
            for (int i = 0; i < 9; i += 1)
            {
                TextBlock textBlockX = new TextBlock();
                textBlockX.Width = 34;
                textBlockX.Height = 16;
                textBlockX.FontSize =12;
                textBlockX.Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xc5, 0xc4, 0xc4));
                textBlockX.HorizontalAlignment = HorizontalAlignment.Left;
                textBlockX.VerticalAlignment = VerticalAlignment.Top;
                textBlockX.TextAlignment = TextAlignment.Right;
                textBlockX.FontFamily = new System.Windows.Media.FontFamily("Arial");
                textBlockX.Text = ((24 - i *6)).ToString() + "dB";
                this.LabGrid.Children.Insert(0,textBlockX);

                this.LabXList.Add(textBlockX);
            }

            // The step is 10 raised to the value's digit count minus one. So i runs 20, 30 … 90,
            // 100, 200 … 900, 1000 … 9000, 10000, 20000, 30000, and then 40000 ends the loop. The
            // switch keeps the eleven values that get a label, and every listed case is reached by
            // this sequence.
            for (int i = 20; i <= 30000; i += (int)Math.Pow(10, StepHzValue(i)))
            {
                switch (i)
                {
                    case 20:
                    case 50:
                    case 100:
                    case 200:
                    case 500:
                    case 1000:
                    case 2000:
                    case 5000:
                    case 10000:
                    case 20000:
                    case 30000:
                        TextBlock textBlockY = new TextBlock();
                        textBlockY.Width = 36;
                        textBlockY.Height = 16;
                        textBlockY.FontSize = 12;
                        textBlockY.Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xc5, 0xc4, 0xc4));
                        textBlockY.HorizontalAlignment = HorizontalAlignment.Left;
                        textBlockY.VerticalAlignment = VerticalAlignment.Bottom;
                        textBlockY.TextAlignment = TextAlignment.Center;
                        textBlockY.FontFamily = new System.Windows.Media.FontFamily("Arial");
                        // Tag keeps the numeric frequency so LabPostionChannge can place the label
                        // on the log axis.
                        textBlockY.Tag = i;
                        // Every labelled value from 1000 up is a whole multiple of 1000, so the
                        // integer division loses nothing; 20000 becomes 20KHz.
                        if (i >= 1000)
                            textBlockY.Text = (i / 1000) + "KHz";
                        else
                            textBlockY.Text = i + "Hz";

                        this.LabYList.Add(textBlockY);
                        this.LabGrid.Children.Add(textBlockY);
                        break;
                    default:
                        break;
                }
            }

            //标签重定位
            LabPostionChannge();
        }
        //加载启动调用
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < EQList.Count; i+=1)
            {
                // Looks up the style once the thumb is in the loaded tree; FindResource throws if
                // no resource with that key is reachable.
                this.EQList[i].thumbPoint.Style = (Style)this.EQList[i].thumbPoint.FindResource("PRILEREN_Public_Style_Thumb");
            }
        }

        //计算移动单位步进
        public int StepHzValue(int val)
        {
            // Returns the power of ten of the value's leading digit for 1 to 99999; 350 gives 2,
            // since 350/100 = 3 is the first quotient below 10. Values below 10 (including zero
            // and negatives) and values from 100000 up return 0, which makes the caller's step 1.
            if (val / 1 < 10)
                return 0;
            if (val / 10 < 10)
                return 1;
            if (val / 100 < 10)
                return 2;
            if (val / 1000 < 10)
                return 3;
            if (val / 10000 < 10)
                return 4;
            return 0;
        }

        //计算X坐标
        public double CalcXPos6(double sFreq, double eFreq, double freq)
        {
            // Maps a frequency to an x pixel on a log10 scale, with sFreq at 0 and eFreq at the
            // canvas width. With width 600 over 20 to 30000, the span log10(1500) is about 3.176,
            // so dInter is about 188.9 and 1000 Hz lands at log10(50) × 188.9 ≈ 321.
            double dInter = (graphCanvas.ActualWidth) / (Math.Log10(eFreq) - Math.Log10(sFreq));
            double val = Math.Log10(freq) - Math.Log10(sFreq);
            return val * dInter;
        }
        //反算
        public double CalcFreq6(double x,double sFreq,double eFreq)
        {
            // Inverse of CalcXPos6: the exponent simplifies to x/dInter + log10(sFreq), so the
            // result is sFreq × 10^(x/dInter). For the arguments used here, x = 0 gives 20 and x =
            // width gives 30000. With zero width, dInter is 0 and the result is NaN or infinity.
            double dInter = (graphCanvas.ActualWidth) / (Math.Log10(eFreq) - Math.Log10(sFreq));
            double Freq = Math.Pow(10, (x + dInter * Math.Log10(sFreq)) / dInter);
            return Freq;
        }

        public int crrentBandNum = 0;
        /// <summary>
        /// 计算出单通道的对应数据 
        /// </summary>
        /// <param name="n"></param>
        /// <param name="type"></param>
        public void SetGraphOneLine(int n,string type)
        {
            //画合成图
            if (type == "EQ")
            {
                // Rebuilds band n's gain list in dB, one entry per pixel column from 0 to
                // ActualWidth inclusive, so SetGraphAllLine can sum it with the other bands. Only
                // type "EQ" does anything.
                this.EQList[n].OneData.Clear();

                for (int i = 0; i <= graphCanvas.ActualWidth; i+= 1)
                {
                    double val = 0;
                    // Freq is the frequency this pixel column stands for on the 20 Hz to 30 kHz
                    // axis.
                    double Freq = CalcFreq6(i, 20, 30000);

                    // Bit n+1 of bypassData.All being set bypasses this band, and EQALL_Bypass
                    // equal to 1 bypasses every band. Either way the column gets 0 dB, so the band
                    // adds nothing to the sum but still fills its list.
                    if ((bypassData.All >> (n + 1) & 0x01) != 1)
                    {
                         if (bypassData.EQALL_Bypass != (ushort)(1))
                        {
                            // Response selects the filter shape. Gain and Q are divided by 10, so
                            // Gain 60 gives 6.0 dB and Q 7 gives 0.7. Every case passes the same
                            // fixed constants to the curve library, and Response must be 0 to 8
                            // for the list to be filled.
                            switch (this.EQList[n].dspData.Response)
                            {
                                case 0://PEQ
                                    val = DLL_DspFlow.DspCurve_Algorithm_Class.PEQSetupGain(Freq, 2, 96000d, this.EQList[n].dspData.Fre, Convert.ToDouble(this.EQList[n].dspData.Gain) / 10.0, Convert.ToDouble(this.EQList[n].dspData.Q) / 10.0);
                                    // At the column the centre frequency falls in (x truncated),
                                    // the computed value is replaced by the set gain. This makes
                                    // the drawn peak reach exactly that gain even when no column
                                    // samples the centre precisely.
                                    if (i == (int)CalcXPos6(20, 30000, this.EQList[n].dspData.Fre))
                                    {
                                        val = Convert.ToDouble(this.EQList[n].dspData.Gain) / 10.0;
                                    }
                                    this.EQList[n].OneData.Add(val);
                                    break;
                                case 1://LowShelf
                                    val = DLL_DspFlow.DspCurve_Algorithm_Class.ButterWorthLowShelfSetupGain(Freq, 2, 96000d, this.EQList[n].dspData.Fre, Convert.ToDouble(this.EQList[n].dspData.Gain) / 10.0, Convert.ToDouble(this.EQList[n].dspData.Q) / 10.0);
                                    this.EQList[n].OneData.Add(val);
                                    break;
                                case 2://HighShelf
                                    val = DLL_DspFlow.DspCurve_Algorithm_Class.ButterWorthHighShelfSetupGain(Freq, 2, 96000d, this.EQList[n].dspData.Fre, Convert.ToDouble(this.EQList[n].dspData.Gain) / 10.0, Convert.ToDouble(this.EQList[n].dspData.Q) / 10.0);
                                    this.EQList[n].OneData.Add(val);
                                    break;
                                case 3://LPF
                                    val = DLL_DspFlow.DspCurve_Algorithm_Class.ButterWorthLowPassSetupGain(Freq, 2, 96000d, this.EQList[n].dspData.Fre);
                                    this.EQList[n].OneData.Add(val);
                                    break;
                                case 4://HPF
                                    val = DLL_DspFlow.DspCurve_Algorithm_Class.ButterWorthHighPassSetupGain(Freq, 2, 96000d, this.EQList[n].dspData.Fre);
                                    this.EQList[n].OneData.Add(val);
                                    break;
                                case 5://BPF
                                    // BypPassSetupGain takes no arguments, so this value ignores
                                    // frequency and the band's settings.
                                    val = DLL_DspFlow.DspCurve_Algorithm_Class.BypPassSetupGain();
                                    this.EQList[n].OneData.Add(val);
                                    break;
                                case 6://BANDPASS
                                    val = DLL_DspFlow.DspCurve_Algorithm_Class.ButterWorthBandPassSetupGain(Freq, 2, 96000d, this.EQList[n].dspData.Fre, Convert.ToDouble(this.EQList[n].dspData.Q) / 10.0);
                                    this.EQList[n].OneData.Add(val);
                                    break;
                                case 7://BANDSTOP
                                    val = DLL_DspFlow.DspCurve_Algorithm_Class.ButterWorthBandStopSetupGain(Freq, 2, 96000d, this.EQList[n].dspData.Fre, Convert.ToDouble(this.EQList[n].dspData.Q) / 10.0);
                                    this.EQList[n].OneData.Add(val);
                                    break;
                                case 8://ALLPASS
                                    val = DLL_DspFlow.DspCurve_Algorithm_Class.RBJAllPassSetupGain(Freq, 96000d, this.EQList[n].dspData.Fre, Convert.ToDouble(this.EQList[n].dspData.Q) / 10.0);
                                    this.EQList[n].OneData.Add(val);
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            val = 0;
                            this.EQList[n].OneData.Add(val);
                        }
                    }
                    else
                    {
                        val = 0;
                        this.EQList[n].OneData.Add(val);
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes all ten band lists and redraws the composite curve from them. Passing -1 also
        /// moves every thumb to its stored frequency and gain; any other value leaves the thumbs
        /// where they are. The single-band overlay is cleared and hidden.
        /// </summary>
        public void SetGraphAllLine(int num)
        {
            if (num == -1)
            {
                for (int i = 0; i < 10; i+=1)
                {
                    SetGraphOneLine(i,"EQ");
                    // Places the thumb centre at the band's x and at the row for its gain, where
                    // each height/8 is 6 dB measured down from +24 dB. With height 400 and Gain 60
                    // (6.0 dB), the top is 50 × 18 / 6 − 15 = 135, putting the centre at 150, the
                    // same y the curve uses for 6 dB.
                    this.EQList[i].thumbPoint.SetValue(Canvas.LeftProperty, CalcXPos6(20, 30000, this.EQList[i].dspData.Fre) - 15);
                    this.EQList[i].thumbPoint.SetValue(Canvas.TopProperty, this.graphCanvas.ActualHeight / 8 * (24 - Convert.ToDouble(this.EQList[i].dspData.Gain) / 10.0) / 6 -15);
                }
            }
            else
            {
                for (int i = 0; i < 10; i+=1)
                {
                    SetGraphOneLine(i, "EQ");
                }
            }

            this.LineSegment_connectorZLine.Segments.Clear();
            this.LineSegment_connectorOLine.Segments.Clear();

            this.connectorO.Visibility = Visibility.Collapsed;

            // Draws one column per pixel below ActualWidth − 1, so every band list must hold at
            // least that many entries; both band-curve builders fill that many.
            for (int i = 0; i < this.graphCanvas.ActualWidth-1; i+=1)
            {
                LineSegment lineSegmentZLine = new LineSegment();

                double val = 0;

                for (int no = 0; no < 10; no+=1)
                {
                    // Band gains in dB add, so the composite is the plain sum of the ten values
                    // for this column.
                    val += this.EQList[no].OneData[i];
                }

                // Converts dB to y: the 0 dB midline is at height/2 and each dB moves height/48
                // pixels, upward for boost. With height 400, a total of +12 dB gives 200 − 8.33 ×
                // 12 = 100.
                val = this.graphCanvas.ActualHeight / 8 * 4 - (this.graphCanvas.ActualHeight / 8) / 6 * val;

                if (i == 0)
                {
                    // The figure starts at the first column's value, so the line begins on the
                    // curve instead of at a fixed point.
                    this.LineSegment_connectorZLine.StartPoint = new Point(0, val);


                }

                lineSegmentZLine.Point = new Point(i, val);

                this.LineSegment_connectorZLine.Segments.Add(lineSegmentZLine);
            }

            // Runs after every redraw, including each drag step.
            FlushMemory();
        }


        /// <summary>
        /// TYPE0:响应
        /// TYPE1:FREQ
        /// TYPE2:GAIN
        /// TYPE3:Q值
        /// TYPE4:GAIN AND FREQ
        /// TYPE5:复位
        /// </summary>
        /// <param name="ch"></param>
        /// <param name="type"></param>
        /// <param name="fre"></param>
        /// <param name="gain"></param>
        /// <param name="q"></param>
        /// <param name="showMark"></param>
        /// <param name="parType"></param>
        public void SetGraphLineEQ(int ch, ushort type, float fre, short gain, uint q, bool showMark, int parType,bool isDrag)
        {
            // Only the argument belonging to the chosen parType is stored and the others are
            // ignored, so the drag handler's fixed type 0 and Q 7 have no effect under parType 4.
            // A parType outside 0 to 5 changes nothing but still redraws.
            switch (parType)
            {
                case 0:
                    this.EQList[ch].dspData.Response = type;
                    break;
                case 1:
                    this.EQList[ch].dspData.Fre = fre;
                    break;
                case 2:
                    this.EQList[ch].dspData.Gain = gain;
                    break;
                case 3:
                    this.EQList[ch].dspData.Q = q;
                    break;
                case 4:
                    this.EQList[ch].dspData.Fre = fre;
                    this.EQList[ch].dspData.Gain = gain;
                    break;
                case 5:
                    //REST
                    switch (ch)
                    {
                        // Reset frequencies rise from 35 Hz for band 0 to 18000 Hz for band 9,
                        // spreading the bands across the axis.
                        case 0:
                            this.EQList[ch].dspData.Fre = 35;
                            break;
                        case 1:
                            this.EQList[ch].dspData.Fre = 75;
                            break;
                        case 2:
                            this.EQList[ch].dspData.Fre = 150;
                            break;
                        case 3:
                            this.EQList[ch].dspData.Fre = 350;
                            break;
                        case 4:
                            this.EQList[ch].dspData.Fre = 650;
                            break;
                        case 5:
                            this.EQList[ch].dspData.Fre = 1500;
                            break;
                        case 6:
                            this.EQList[ch].dspData.Fre = 3000;
                            break;
                        case 7:
                            this.EQList[ch].dspData.Fre = 6000;
                            break;
                        case 8:
                            this.EQList[ch].dspData.Fre = 10000;
                            break;
                        case 9:
                            this.EQList[ch].dspData.Fre = 18000;
                            break;
                        default:
                            break;
                    }

                    // Reset leaves a flat peaking band: 0 dB gain, Q 7 (0.7 after division by 10),
                    // and Bypass set to 1.
                    this.EQList[ch].dspData.Response = 0;
                    this.EQList[ch].dspData.Bypass = 1;
                    this.EQList[ch].dspData.Gain = 0;
                    this.EQList[ch].dspData.Q = 7;
                    break;
                default:
                    break;
            }

            // The thumb moves to the stored values only when isDrag is true; the drag handler
            // passes false because it has already placed the thumb under the pointer.
            if (isDrag)
            { 
            this.EQList[ch].thumbPoint.SetValue(Canvas.LeftProperty, CalcXPos6(20, 30000, this.EQList[ch].dspData.Fre) - 15);
            this.EQList[ch].thumbPoint.SetValue(Canvas.TopProperty, this.graphCanvas.ActualHeight / 8*(24- Convert.ToDouble(this.EQList[ch].dspData.Gain)/10.0)/6 -15 );
            }

            // Uses the same per-column calculation as SetGraphOneLine but fills ActualWidth
            // entries (columns 0 to ActualWidth − 1) for this band only. The other bands' lists
            // are reused as they are.
            this.EQList[ch].OneData.Clear();

            for (int i = 0; i <= graphCanvas.ActualWidth-1; i+= 1)
            {
                double val = 0;
                double Freq = CalcFreq6(i, 20, 30000);

                if ((bypassData.All >> (ch + 1) & 0x01) != 1)
                {
                    if (bypassData.EQALL_Bypass != (ushort)(1))
                    {
                        switch (this.EQList[ch].dspData.Response)
                        {
                            case 0://PEQ
                                val = DLL_DspFlow.DspCurve_Algorithm_Class.PEQSetupGain(Freq, 2, 96000d, this.EQList[ch].dspData.Fre, Convert.ToDouble(this.EQList[ch].dspData.Gain) / 10.0, Convert.ToDouble(this.EQList[ch].dspData.Q) / 10.0);
                                if (i == (int)CalcXPos6(20, 30000, this.EQList[ch].dspData.Fre))
                                {
                                    val = Convert.ToDouble(this.EQList[ch].dspData.Gain) / 10.0;
                                }
                                this.EQList[ch].OneData.Add(val);
                                break;
                            case 1://LowShelf
                                val = DLL_DspFlow.DspCurve_Algorithm_Class.ButterWorthLowShelfSetupGain(Freq, 2, 96000d, this.EQList[ch].dspData.Fre, Convert.ToDouble(this.EQList[ch].dspData.Gain) / 10.0, Convert.ToDouble(this.EQList[ch].dspData.Q) / 10.0);
                                this.EQList[ch].OneData.Add(val);
                                break;
                            case 2://HighShelf
                                val = DLL_DspFlow.DspCurve_Algorithm_Class.ButterWorthHighShelfSetupGain(Freq, 2, 96000d, this.EQList[ch].dspData.Fre, Convert.ToDouble(this.EQList[ch].dspData.Gain) / 10.0, Convert.ToDouble(this.EQList[ch].dspData.Q) / 10.0);
                                this.EQList[ch].OneData.Add(val);
                                break;
                            case 3://LPF
                                val = DLL_DspFlow.DspCurve_Algorithm_Class.ButterWorthLowPassSetupGain(Freq, 2, 96000d, this.EQList[ch].dspData.Fre);
                                this.EQList[ch].OneData.Add(val);
                                break;
                            case 4://HPF
                                val = DLL_DspFlow.DspCurve_Algorithm_Class.ButterWorthHighPassSetupGain(Freq, 2, 96000d, this.EQList[ch].dspData.Fre);
                                this.EQList[ch].OneData.Add(val);
                                break;
                            case 5://BPF
                                val = DLL_DspFlow.DspCurve_Algorithm_Class.BypPassSetupGain();
                                this.EQList[ch].OneData.Add(val);
                                break;
                            case 6://BANDPASS
                                val = DLL_DspFlow.DspCurve_Algorithm_Class.ButterWorthBandPassSetupGain(Freq, 2, 96000d, this.EQList[ch].dspData.Fre, Convert.ToDouble(this.EQList[ch].dspData.Q) / 10.0);
                                this.EQList[ch].OneData.Add(val);
                                break;
                            case 7://BANDSTOP
                                val = DLL_DspFlow.DspCurve_Algorithm_Class.ButterWorthBandStopSetupGain(Freq, 2, 96000d, this.EQList[ch].dspData.Fre, Convert.ToDouble(this.EQList[ch].dspData.Q) / 10.0);
                                this.EQList[ch].OneData.Add(val);
                                break;
                            case 8://ALLPASS
                                val = DLL_DspFlow.DspCurve_Algorithm_Class.RBJAllPassSetupGain(Freq, 96000d, this.EQList[ch].dspData.Fre, Convert.ToDouble(this.EQList[ch].dspData.Q) / 10.0);
                                this.EQList[ch].OneData.Add(val);
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        val = 0;
                        this.EQList[ch].OneData.Add(val);
                    }
                }
                else
                {
                    val = 0;
                    this.EQList[ch].OneData.Add(val);
                }
            }

            this.LineSegment_connectorZLine.Segments.Clear();
            this.LineSegment_connectorOLine.Segments.Clear();
            // showMark shows this band's own curve as a shaded overlay beside the composite line.
            if (showMark)
                this.connectorO.Visibility = Visibility.Visible;
            else
                this.connectorO.Visibility = Visibility.Collapsed;

            // The overlay starts on the 0 dB midline and, with the closing segment after the loop,
            // ends there too. Its fill therefore covers the area between the band's curve and 0
            // dB, because WPF fills an open figure as if its ends were joined.
            this.LineSegment_connectorOLine.StartPoint = new Point(0, this.graphCanvas.ActualHeight / 8 * 4);

            for (int i = 0; i < this.graphCanvas.ActualWidth-1; i+=1)
            {
                LineSegment lineSegmentZLine = new LineSegment();
                LineSegment lineSegmentOLine = new LineSegment();

                double val = 0;
                double val2 = 0;

                for (int no = 0; no < 10; no+=1)
                {
                    val += this.EQList[no].OneData[i];
                }
                //绘制其他点
                val2 = this.graphCanvas.ActualHeight / 8 * 4 - (this.graphCanvas.ActualHeight / 8) / 6 * this.EQList[ch].OneData[i];
                val = this.graphCanvas.ActualHeight / 8 *4 - (this.graphCanvas.ActualHeight / 8) / 6 * val;

                if (i == 0)
                {
                    this.LineSegment_connectorZLine.StartPoint = new Point(0, val);
                }

                //单通道点记录
                lineSegmentZLine.Point = new Point(i, val);
                lineSegmentOLine.Point = new Point(i, val2);

                
                this.LineSegment_connectorZLine.Segments.Add(lineSegmentZLine);
                this.LineSegment_connectorOLine.Segments.Add(lineSegmentOLine);
            }

            this.LineSegment_connectorOLine.Segments.Add(new LineSegment() {Point = new Point(graphCanvas.ActualWidth ,graphCanvas.ActualHeight/8*4) });

            FlushMemory();
        }

        /// <summary>
        /// Sets isRefreshCurve on the dragged band's gain and frequency text boxes before the drag
        /// starts writing their Text.
        /// </summary>
        private void thumbControl_DragStarted(object sender, DragStartedEventArgs e)
        {
            Thumb thumbControl = (Thumb)sender;
            this.EQList[Convert.ToInt32(thumbControl.Tag.ToString()) - 1].oneControl.PRILEREN_Device_OneEQ_TextBoxEqGain.isRefreshCurve = true;
            this.EQList[Convert.ToInt32(thumbControl.Tag.ToString()) - 1].oneControl.PRILEREN_Device_OneEQ_TextBoxEqFre.isRefreshCurve = true;
        }

        /// <summary>
        /// Moves a thumb by the drag change and keeps it within the band's frequency range and the
        /// canvas height. It then turns the position back into frequency and gain, shows them in
        /// the band's text boxes, and redraws that band.
        /// </summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb thumbControl = (Thumb)sender;
            // Starts from the thumb's current rendered offset and adds the change reported by the
            // event.
            Vector offsetPos = VisualTreeHelper.GetOffset(thumbControl);
            double left = offsetPos.X + e.HorizontalChange;
            double top = offsetPos.Y + e.VerticalChange;

            //scope f(x)
            double minLabx = CalcXPos6(20, 30000, this.EQList[Convert.ToInt32(thumbControl.Tag.ToString())-1].min) - 15;
            double maxLabx = CalcXPos6(20, 30000, this.EQList[Convert.ToInt32(thumbControl.Tag.ToString())-1].max) - 15;

            // The band's min and max frequencies, converted to x and offset by the thumb
            // half-width, bound the horizontal position so the band cannot leave its own range.
            if (left < minLabx)
            {
                left = minLabx;
            }
            else if (left > maxLabx)
            {
                left = maxLabx;
            }

            // Keeps the thumb centre between the top (+24 dB) and bottom (−24 dB) of the canvas.
            if (top < -15)
            {
                top = -15;
            }
            else if (top > (this.graphCanvas.ActualHeight -15)) 
            {
                top = this.graphCanvas.ActualHeight - 15;
            }

            // Inverts the thumb placement, with the added 15 returning to the centre. With height
            // 400 and top 135, gain is 24 − 150 × 6 / 50 = 6.0 dB.
            double EqFre = CalcFreq6(left+15, 20, 30000);
            double EqGain = 24- ((top + 15) * 6 / (graphCanvas.ActualHeight/8));

            // Shows gain to one decimal and frequency rounded to whole hertz.
            this.EQList[Convert.ToInt32(thumbControl.Tag.ToString()) - 1].oneControl.PRILEREN_Device_OneEQ_TextBoxEqGain.Text = EqGain.ToString("f1");
            this.EQList[Convert.ToInt32(thumbControl.Tag.ToString()) - 1].oneControl.PRILEREN_Device_OneEQ_TextBoxEqFre.Text = EqFre.ToString("f0");

            // Places the thumb before redrawing. The redraw uses parType 4 to store both frequency
            // and gain, with gain scaled to tenths and truncated by the short cast, so 6.04 dB
            // becomes 60.
            thumbControl.SetValue(Canvas.LeftProperty, left);
            thumbControl.SetValue(Canvas.TopProperty, top);
            //刷新EQ曲线
            SetGraphLineEQ(Convert.ToInt32(thumbControl.Tag.ToString())-1,0,(float)EqFre, (short)(EqGain*10),7,true,4,false);
        }

        private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            Thumb thumbControl = (Thumb)sender;
            Vector offsetPos = VisualTreeHelper.GetOffset(thumbControl);
            double left = offsetPos.X + e.HorizontalChange;
            double top = offsetPos.Y + e.VerticalChange;

            double minLabx = CalcXPos6(20, 30000, this.EQList[Convert.ToInt32(thumbControl.Tag.ToString()) - 1].min) - 15;
            double maxLabx = CalcXPos6(20, 30000, this.EQList[Convert.ToInt32(thumbControl.Tag.ToString()) - 1].max) - 15;

            if (left <= minLabx)
            {
                left = minLabx;
            }
            else if (left >= maxLabx)
            {
                left = maxLabx;
            }

            if (top< -15)
            {
                top = -15;
                return;
            }
            else if (top > (this.graphCanvas.ActualHeight - 15))
            {
                top = this.graphCanvas.ActualHeight - 15;
            }
        }

        /// <summary>
        /// Positions the axis labels from the current canvas size: gain labels one per height/8
        /// row, and frequency labels along the bottom at their log-axis x. LabXList must hold the
        /// nine labels the constructor creates.
        /// </summary>
        public void LabPostionChannge()
        {
            for (int i = 0; i < 9; i += 1)
            {
                double left = 10;
                // Row i sits at height/8 × i plus a fixed 12 pixels (20 − 8); height 400 puts the
                // −24 dB label (i = 8) at 412.
                double buttom =20+ graphCanvas.ActualHeight / 8d * i -8;
                this.LabXList[i].Margin = new Thickness(left, buttom, 0, 0);

            }

            for (int i = 0; i < this.LabYList.Count; i+=1)
            {
                // With width 600, the 1000 Hz label's left margin is 46 + 321 − 17 = 350; margins
                // count from LabGrid's left and bottom edges.
                double left = 46 + CalcXPos6(20, 30000, Convert.ToDouble(this.LabYList[i].Tag)) - 17;
                double bottom = 10;

                this.LabYList[i].Margin = new Thickness(left, 0, 0, bottom);
            }
        }
        /// <summary>
        /// Keeps image2 the size of the canvas and redoes everything that depends on that size,
        /// including moving every thumb to its stored values.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.image2.Height = this.graphCanvas.ActualHeight;
            this.image2.Width = this.graphCanvas.ActualWidth;

            //标签重定位
            LabPostionChannge();
            //刷新图线
            SetGraphAllLine(-1);
        }

        /// <summary>
        /// Stores a bypass value for band 0 to 9 in the matching EQ1 to EQ10 field and ignores
        /// other band numbers. Nothing is redrawn here.
        /// </summary>
        public void SetByPassData(int band, ushort data)
        {
            switch (band)
            {
                case 0:
                    this.bypassData.EQ1_Bypass = data;
                    break;
                case 1:
                    this.bypassData.EQ2_Bypass = data;
                    break;
                case 2:
                    this.bypassData.EQ3_Bypass = data;
                    break;
                case 3:
                    this.bypassData.EQ4_Bypass = data;
                    break;
                case 4:
                    this.bypassData.EQ5_Bypass = data;
                    break;
                case 5:
                    this.bypassData.EQ6_Bypass = data;
                    break;
                case 6:
                    this.bypassData.EQ7_Bypass = data;
                    break;
                case 7:
                    this.bypassData.EQ8_Bypass = data;
                    break;
                case 8:
                    this.bypassData.EQ9_Bypass = data;
                    break;
                case 9:
                    this.bypassData.EQ10_Bypass = data;
                    break;
                default:
                    break;
            }
        }

        #region EQ数据
        /// <summary>
        /// Holds ten bands, created by the field initializer before the constructor body runs.
        /// SetGraphAllLine and SetGraphLineEQ loop over 10 directly, so the list must hold at least
        /// ten entries.
        /// </summary>
        public List<DataClassEq> EQList = new List<DataClassEq>() {
            new DataClassEq(),
            new DataClassEq(),
            new DataClassEq(),
            new DataClassEq(),
            new DataClassEq(),
            new DataClassEq(),
            new DataClassEq(),
            new DataClassEq(),
            new DataClassEq(),
            new DataClassEq() };//等同10个EQ

        /// <summary>
        /// Read by the curve builders, where bit n+1 of All and EQALL_Bypass decide whether band n
        /// contributes 0 dB.
        /// </summary>
        public PRILEREN.DLL_Common.Type_EQ_Bypass bypassData = new DLL_Common.Type_EQ_Bypass();

        /// <summary>
        /// Composite curve of all bands, drawn as a 2 pixel white line.
        /// </summary>
        private Path connectorZ = new Path()
        {
            Stroke = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xff)),
            StrokeThickness = 2
        };
        private PathGeometry connectorZGeometry = new PathGeometry();
        private PathFigure LineSegment_connectorZLine = new PathFigure();


        /// <summary>
        /// Single-band overlay with a translucent blue line and fill, hidden until SetGraphLineEQ
        /// is called with showMark true.
        /// </summary>
        private Path connectorO = new Path()
        {
            Stroke = new SolidColorBrush(Color.FromArgb(0x66, 81, 147, 243)),
            StrokeThickness = 1,
            Visibility = Visibility.Collapsed,
            Fill = new SolidColorBrush(Color.FromArgb(0x66, 81, 147, 243))
        };
        private PathGeometry connectorOGeometry = new PathGeometry();
        private PathFigure LineSegment_connectorOLine = new PathFigure();


        /// <summary>
        /// LabXList holds the nine gain labels from top to bottom, and LabYList the frequency
        /// labels, each carrying its frequency in Tag.
        /// </summary>
        public List<TextBlock> LabXList = new List<TextBlock>();
        public List<TextBlock> LabYList = new List<TextBlock>();
        /// <summary>
        /// Win32 call used by FlushMemory; passing −1 for both sizes asks Windows to trim the
        /// process working set.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool SetProcessWorkingSetSize(IntPtr proc, IntPtr min, IntPtr max);

        /// <summary>
        /// Forces a full collection and waits for pending finalizers, then trims the working set on
        /// Windows NT platforms. Each call blocks until the finalizers finish.
        /// </summary>
        public void FlushMemory()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, (IntPtr)(-1), (IntPtr)(-1));

        }
        #endregion
    }
}

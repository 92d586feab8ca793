/*
 * Draws and edits the crossover response of four channels on a log-frequency graph running from 20
 * Hz to 30 kHz. Each channel has a high-pass and a low-pass filter, and each filter has a
 * draggable thumb. SetGraphOneLine and SetGraphLineCrossover sample one filter's gain in dB per
 * pixel column into its OneData list. SetGraphAllLine and SetGraphLineCrossover then add each
 * channel's two lists together and turn the result into an outline path and a filled path.
 * Dragging a thumb turns its x position into a frequency, writes it to the channel's text box and
 * filter data, and redraws that channel. SetPathStroke brings the edited channel forward in colour
 * and greys the others, and a size change repositions the labels and redraws everything.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using PRILEREN.DLL_DspFlow;

namespace PRILEREN.ParaUserControl
{
	public partial class PRILEREN_DeviceFlow_XOCurveUserControl : UserControl
	{
		/// <summary>
		/// Win32 call used by FlushMemory; passing -1 for both the minimum and maximum size asks
		/// Windows to trim the process working set as far as it can.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint="SetProcessWorkingSetSize")]
		public static extern bool SetProcessWorkingSetSize(IntPtr proc, IntPtr min, IntPtr max);

		/// <summary>
		/// Called after every redraw. It forces a full collection and waits for finalizers, so the
		/// many discarded LineSegment and brush objects are released, then trims the working set on
		/// NT-family Windows only.
		/// </summary>
		public void FlushMemory()
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, (IntPtr)(-1), (IntPtr)(-1));
			}
		}

		/// <summary>
		/// Highlights channel chBuff and greys the other three. It only acts while that channel's
		/// filled path has a null Fill, which within this control means it is not yet highlighted,
		/// so repeated calls for the same channel during a drag do nothing. Removing and re-adding
		/// a child moves it to the end of Children, which WPF draws last and therefore on top.
		/// </summary>
		public void SetPathStroke(int chBuff)
		{
			if (XOlist[chBuff].connectorZ.Fill == null)
			{
				// Moves the selected channel's filled and outline paths above the paths of
				// channels that are not re-added.
				graphCanvas.Children.Remove(XOlist[chBuff].connectorZ);
				graphCanvas.Children.Add(XOlist[chBuff].connectorZ);
				graphCanvas.Children.Remove(XOlist[chBuff].connectorO);
				graphCanvas.Children.Add(XOlist[chBuff].connectorO);
				for (int i = 0; i < 4; i++)
				{
					if (i == chBuff)
					{
						// Each case gives the thumbs a full-alpha colour and the area under the
						// curve a 102-alpha tint of the same colour, matching the outline strokes
						// set in the constructor.
						switch (i)
						{
						case 0:
							XOlist[chBuff].lp.thumbPoint.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 81, 147, 243));
							XOlist[chBuff].hp.thumbPoint.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 81, 147, 243));
							XOlist[chBuff].connectorZ.Fill = new SolidColorBrush(Color.FromArgb(102, 81, 147, 243));
							break;
						case 1:
							XOlist[chBuff].lp.thumbPoint.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 131, 55, 179));
							XOlist[chBuff].hp.thumbPoint.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 131, 55, 179));
							XOlist[chBuff].connectorZ.Fill = new SolidColorBrush(Color.FromArgb(102, 131, 55, 179));
							break;
						case 2:
							XOlist[chBuff].lp.thumbPoint.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 166, 49, 49));
							XOlist[chBuff].hp.thumbPoint.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 166, 49, 49));
							XOlist[chBuff].connectorZ.Fill = new SolidColorBrush(Color.FromArgb(102, 166, 49, 49));
							break;
						case 3:
							XOlist[chBuff].lp.thumbPoint.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 192, 153, 36));
							XOlist[chBuff].hp.thumbPoint.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 192, 153, 36));
							XOlist[chBuff].connectorZ.Fill = new SolidColorBrush(Color.FromArgb(102, 192, 153, 36));
							break;
						}
						// The selected channel skips the greying below.
						continue;
					}
					// Unselected channels lose their area fill and get translucent grey thumbs.
					// Their thumbs are re-added so they stay above all paths.
					XOlist[i].connectorZ.Fill = null;
					XOlist[i].lp.thumbPoint.Background = new SolidColorBrush(Color.FromArgb(102, 132, 132, 132));
					XOlist[i].hp.thumbPoint.Background = new SolidColorBrush(Color.FromArgb(102, 132, 132, 132));
					graphCanvas.Children.Remove(XOlist[i].lp.thumbPoint);
					graphCanvas.Children.Add(XOlist[i].lp.thumbPoint);
					graphCanvas.Children.Remove(XOlist[i].hp.thumbPoint);
					graphCanvas.Children.Add(XOlist[i].hp.thumbPoint);
				}
				// Re-adding the selected thumbs last puts them above every other thumb and path.
				graphCanvas.Children.Remove(XOlist[chBuff].lp.thumbPoint);
				graphCanvas.Children.Add(XOlist[chBuff].lp.thumbPoint);
				graphCanvas.Children.Remove(XOlist[chBuff].hp.thumbPoint);
				graphCanvas.Children.Add(XOlist[chBuff].hp.thumbPoint);
			}
		}

		/// <summary>
		/// One entry per channel, indexed 0 to 3. Every loop in this control assumes exactly four
		/// entries, and a thumb tag's digit minus one selects the entry.
		/// </summary>
		public List<DataClassCrossoverHL> XOlist = new List<DataClassCrossoverHL>
		{
			new DataClassCrossoverHL(),
			new DataClassCrossoverHL(),
			new DataClassCrossoverHL(),
			new DataClassCrossoverHL()
		};

		/// <summary>
		/// Holds the nine level labels, 24 dB down to -24 dB, which LabPostionChannge stacks
		/// vertically.
		/// </summary>
		public List<TextBlock> LabXList = new List<TextBlock>();

		/// <summary>
		/// Holds the frequency labels along the bottom. Each label's Tag carries its frequency in
		/// Hz as an int, which is used to position it.
		/// </summary>
		public List<TextBlock> LabYList = new List<TextBlock>();

		/// <summary>
		/// Channel highlighted when the control is built; it is only read by the constructor here.
		/// </summary>
		public int crrentChNum;

		/// <summary>
		/// Builds the graph in a fixed order: paths first so they sit beneath the thumbs, then the
		/// thumbs, then the highlighting, then the labels.
		/// </summary>
		public PRILEREN_DeviceFlow_XOCurveUserControl()
		{
			InitializeComponent();
			for (int i = 0; i < 4; i++)
			{
				// Each path's geometry holds one figure whose segments are rebuilt on every
				// redraw, so the path and geometry objects are created only once.
				XOlist[i].connectorZGeometry.Figures.Add(XOlist[i].LineSegment_connectorZLine);
				XOlist[i].connectorZ.Data = XOlist[i].connectorZGeometry;
				XOlist[i].connectorOGeometry.Figures.Add(XOlist[i].LineSegment_connectorOLine);
				XOlist[i].connectorO.Data = XOlist[i].connectorOGeometry;
				switch (i)
				{
				// The filled path's stroke has zero alpha so only its fill shows; the outline path
				// carries the visible full-alpha channel colour.
				case 0:
					XOlist[i].connectorZ.Stroke = new SolidColorBrush(Color.FromArgb(0, 81, 147, 243));
					XOlist[i].connectorO.Stroke = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 81, 147, 243));
					break;
				case 1:
					XOlist[i].connectorZ.Stroke = new SolidColorBrush(Color.FromArgb(0, 131, 55, 179));
					XOlist[i].connectorO.Stroke = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 131, 55, 179));
					break;
				case 2:
					XOlist[i].connectorZ.Stroke = new SolidColorBrush(Color.FromArgb(0, 166, 49, 49));
					XOlist[i].connectorO.Stroke = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 166, 49, 49));
					break;
				case 3:
					XOlist[i].connectorZ.Stroke = new SolidColorBrush(Color.FromArgb(0, 192, 153, 36));
					XOlist[i].connectorO.Stroke = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 192, 153, 36));
					break;
				}
				graphCanvas.Children.Add(XOlist[i].connectorZ);
				graphCanvas.Children.Add(XOlist[i].connectorO);
			}
			for (int j = 0; j < 4; j++)
			{
				// Thumbs are 30 px square, so every placement subtracts 15 to centre the thumb on
				// its frequency and on the 0 dB line.
				Thumb lpThumb = XOlist[j].lp.thumbPoint = new Thumb
				{
					Width = 30.0,
					Height = 30.0,
					FontSize = 11.0,
					FontFamily = new FontFamily("Arial")
				};
				// The canvas is not laid out yet, so ActualHeight and ActualWidth are normally 0
				// here. SetGraphAllLine(-1) later moves the thumbs to their real frequencies.
				Canvas.SetTop(lpThumb, graphCanvas.ActualHeight * 4.0 / 8.0 - 15.0);
				Canvas.SetLeft(lpThumb, graphCanvas.ActualWidth / 3.0 * 2.0);
				// The tag is two letters plus a one-based channel digit, for example "LP3". The
				// drag handlers parse it back into a filter type and a list index of 2.
				lpThumb.Tag = "LP" + (j + 1);
				lpThumb.DragDelta += Thumb_DragDelta;
				lpThumb.DragCompleted += Thumb_DragCompleted;
				graphCanvas.Children.Add(lpThumb);
				Thumb hpThumb = XOlist[j].hp.thumbPoint = new Thumb
				{
					Width = 30.0,
					Height = 30.0,
					FontSize = 11.0,
					FontFamily = new FontFamily("Arial")
				};
				Canvas.SetTop(hpThumb, graphCanvas.ActualHeight * 4.0 / 8.0 - 15.0);
				Canvas.SetLeft(hpThumb, graphCanvas.ActualWidth / 3.0);
				hpThumb.Tag = "HP" + (j + 1);
				hpThumb.DragDelta += Thumb_DragDelta;
				hpThumb.DragCompleted += Thumb_DragCompleted;
				graphCanvas.Children.Add(hpThumb);
			}
			// crrentChNum is still 0 here and every Fill is null, so channel 0 starts highlighted.
			SetPathStroke(crrentChNum);
			for (int k = 0; k < 9; k++)
			{
				TextBlock textBlock = new TextBlock
				{
					Width = 34.0,
					Height = 16.0,
					FontSize = 12.0,
					Foreground = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 197, 196, 196)),
					HorizontalAlignment = HorizontalAlignment.Left,
					VerticalAlignment = VerticalAlignment.Top,
					TextAlignment = TextAlignment.Right,
					FontFamily = new FontFamily("Arial")
				};
				// Nine labels from 24 dB to -24 dB in 6 dB steps, one per eighth of the canvas
				// height: k=0 gives 24dB, k=4 gives 0dB and k=8 gives -24dB.
				textBlock.Text = (24 - k * 6).ToString() + "dB";
				LabGrid.Children.Add(textBlock);
				LabXList.Add(textBlock);
			}
			// StepHzValue returns the decade exponent, so i steps by 1, 10, 100, 1000 or 10000.
			// For example 20,30..90,100,200..1000,2000..10000,20000,30000. The switch keeps only
			// the marked frequencies as labels.
			for (int i = 20; i <= 30000; i += (int)Math.Pow(10.0, StepHzValue(i)))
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
					break;
				default:
					continue;
				}
				TextBlock textBlock = new TextBlock
				{
					Width = 36.0,
					Height = 16.0,
					FontSize = 12.0,
					Foreground = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 197, 196, 196)),
					HorizontalAlignment = HorizontalAlignment.Left,
					VerticalAlignment = VerticalAlignment.Bottom,
					TextAlignment = TextAlignment.Center,
					FontFamily = new FontFamily("Arial")
				};
				// The frequency is kept in Tag so LabPostionChannge can place the label with
				// CalcXPos6.
				textBlock.Tag = i;
				// Uses integer division, so 2000 becomes "2KHz" and 30000 becomes "30KHz"; values
				// below 1000 keep Hz, for example "500Hz".
				textBlock.Text = ((i < 1000) ? (i + "Hz") : (i / 1000 + "KHz"));
				LabYList.Add(textBlock);
				LabGrid.Children.Add(textBlock);
			}
			LabPostionChannge();
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// The shared thumb style is applied to the thumbs created without a style.
			// FindResource throws if the key cannot be found.
			for (int i = 0; i < 4; i++)
			{
				if (XOlist[i].hp.thumbPoint.Style == null)
				{
					XOlist[i].hp.thumbPoint.Style = (Style)XOlist[i].hp.thumbPoint.FindResource("PRILEREN_Public_Style_Thumb");
				}
				if (XOlist[i].lp.thumbPoint.Style == null)
				{
					XOlist[i].lp.thumbPoint.Style = (Style)XOlist[i].lp.thumbPoint.FindResource("PRILEREN_Public_Style_Thumb");
				}
			}
		}

		/// <summary>
		/// Returns the decimal digit count minus one for 1 to 99999: 7 gives 0, 350 gives 2 and
		/// 20000 gives 4. Zero, negative values and values of 100000 or more all return 0.
		/// </summary>
		public int StepHzValue(int val)
		{
			if (val / 1 < 10)
			{
				return 0;
			}
			if (val / 10 < 10)
			{
				return 1;
			}
			if (val / 100 < 10)
			{
				return 2;
			}
			if (val / 1000 < 10)
			{
				return 3;
			}
			if (val / 10000 < 10)
			{
				return 4;
			}
			return 0;
		}

		/// <summary>
		/// Maps a frequency to a canvas x coordinate on a log scale, with sFreq at 0 and eFreq at
		/// ActualWidth. With width 600 and 20 to 30000 Hz, the width spans log10(1500)≈3.176
		/// decades. 1000 Hz lies log10(50)≈1.699 decades in, so x≈600×1.699/3.176≈321.
		/// </summary>
		public double CalcXPos6(double sFreq, double eFreq, double freq)
		{
			double dInter = graphCanvas.ActualWidth / (Math.Log10(eFreq) - Math.Log10(sFreq));
			double val = Math.Log10(freq) - Math.Log10(sFreq);
			return val * dInter;
		}

		/// <summary>
		/// Inverse of CalcXPos6; the expression simplifies to sFreq×10^(x/dInter). With width 600,
		/// x=0 gives 20 Hz, x=600 gives 30000 Hz and x≈321 gives about 1000 Hz.
		/// </summary>
		public double CalcFreq6(double x, double sFreq, double eFreq)
		{
			double dInter = graphCanvas.ActualWidth / (Math.Log10(eFreq) - Math.Log10(sFreq));
			return Math.Pow(10.0, (x + dInter * Math.Log10(sFreq)) / dInter);
		}

		/// <summary>
		/// Fills channel n's HP or LP OneData with one gain in dB per pixel column, from 0 to
		/// ActualWidth inclusive, each at the frequency CalcFreq6 gives that column. Any other type
		/// string changes nothing. SetGraphAllLine reads these lists by index, so they must be
		/// rebuilt after the width changes.
		/// </summary>
		public void SetGraphOneLine(int n, string type)
		{
			if (type == "HP")
			{
				XOlist[n].hp.OneData.Clear();
				for (int i = 0; i <= graphCanvas.ActualWidth; i++)
				{
					double val = 0.0;
					double Freq = CalcFreq6(i, 20.0, 30000.0);
					// A bypass flag of 1, for the whole crossover or for this filter alone, makes
					// the column flat at 0 dB.
					if (!XOlist[n].bypassData.XOALL_Bypass.Equals((byte)1))
					{
						if (!XOlist[n].bypassData.HPF_Bypass.Equals((byte)1))
						{
							// Type_Method 0 to 2 use the stored order. Types 3 and 4 use a Q-based
							// filter of fixed order 2 or 4, with Q stored in tenths, so a Q of 7
							// means 0.7. All of them use a 96000 Hz sample rate. A Type_Method
							// outside 0 to 4 adds no sample for that column.
							switch (XOlist[n].hp.dspData.Type_Method)
							{
							case 0:
								val = DspCurve_Algorithm_Class.ButterWorthHighPassSetupGain(Freq, XOlist[n].hp.dspData.Order_Pre_Order, 96000.0, XOlist[n].hp.dspData.Fre);
								XOlist[n].hp.OneData.Add(val);
								break;
							case 1:
								val = DspCurve_Algorithm_Class.BesselHighPassSetupGain(Freq, XOlist[n].hp.dspData.Order_Pre_Order, 96000.0, XOlist[n].hp.dspData.Fre);
								XOlist[n].hp.OneData.Add(val);
								break;
							case 2:
								val = DspCurve_Algorithm_Class.LinkwitzHighPassSetupGain(Freq, XOlist[n].hp.dspData.Order_Pre_Order, 96000.0, XOlist[n].hp.dspData.Fre);
								XOlist[n].hp.OneData.Add(val);
								break;
							case 3:
								val = DspCurve_Algorithm_Class.QHighPassSetupGain(Freq, 2, 96000.0, XOlist[n].hp.dspData.Fre, XOlist[n].hp.dspData.Q / 10.0);
								XOlist[n].hp.OneData.Add(val);
								break;
							case 4:
								val = DspCurve_Algorithm_Class.QHighPassSetupGain(Freq, 4, 96000.0, XOlist[n].hp.dspData.Fre, XOlist[n].hp.dspData.Q / 10.0);
								XOlist[n].hp.OneData.Add(val);
								break;
							}
							// Skips the 0 dB append below, since the switch has already added this
							// column's sample.
							continue;
						}
					}
					val = 0.0;
					XOlist[n].hp.OneData.Add(val);
				}
				return;
			}
			if (type != "LP")
			{
				return;
			}
			// Follows the same rules as the HP branch, but uses LPF_Bypass and the low-pass
			// curves.
			XOlist[n].lp.OneData.Clear();
			for (int j = 0; j <= graphCanvas.ActualWidth; j++)
			{
				double val = 0.0;
				double Freq = CalcFreq6(j, 20.0, 30000.0);
				if (!XOlist[n].bypassData.XOALL_Bypass.Equals((byte)1))
				{
					if (!XOlist[n].bypassData.LPF_Bypass.Equals((byte)1))
					{
						switch (XOlist[n].lp.dspData.Type_Method)
						{
						case 0:
							val = DspCurve_Algorithm_Class.ButterWorthLowPassSetupGain(Freq, XOlist[n].lp.dspData.Order_Pre_Order, 96000.0, XOlist[n].lp.dspData.Fre);
							XOlist[n].lp.OneData.Add(val);
							break;
						case 1:
							val = DspCurve_Algorithm_Class.BesselLowPassSetupGain(Freq, XOlist[n].lp.dspData.Order_Pre_Order, 96000.0, XOlist[n].lp.dspData.Fre);
							XOlist[n].lp.OneData.Add(val);
							break;
						case 2:
							val = DspCurve_Algorithm_Class.LinkwitzLowPassSetupGain(Freq, XOlist[n].lp.dspData.Order_Pre_Order, 96000.0, XOlist[n].lp.dspData.Fre);
							XOlist[n].lp.OneData.Add(val);
							break;
						case 3:
							val = DspCurve_Algorithm_Class.QLowPassSetupGain(Freq, 2, 96000.0, XOlist[n].lp.dspData.Fre, XOlist[n].lp.dspData.Q / 10.0);
							XOlist[n].lp.OneData.Add(val);
							break;
						case 4:
							val = DspCurve_Algorithm_Class.QLowPassSetupGain(Freq, 4, 96000.0, XOlist[n].lp.dspData.Fre, XOlist[n].lp.dspData.Q / 10.0);
							XOlist[n].lp.OneData.Add(val);
							break;
						}
						continue;
					}
				}
				val = 0.0;
				XOlist[n].lp.OneData.Add(val);
			}
		}

		/// <summary>
		/// With num -1, recomputes both filters of all four channels and moves every thumb to its
		/// stored frequency on the 0 dB line. With any other num, recomputes only that channel's
		/// curves and leaves the thumbs where they are. In both cases the paths of all four
		/// channels are rebuilt from their OneData lists.
		/// </summary>
		public void SetGraphAllLine(int num)
		{
			if (num == -1)
			{
				for (int i = 0; i < 4; i++)
				{
					SetGraphOneLine(i, "HP");
					XOlist[i].hp.thumbPoint.SetValue(Canvas.LeftProperty, CalcXPos6(20.0, 30000.0, Convert.ToDouble(XOlist[i].hp.dspData.Fre)) - 15.0);
					XOlist[i].hp.thumbPoint.SetValue(Canvas.TopProperty, graphCanvas.ActualHeight / 8.0 * 4.0 - 15.0);
					SetGraphOneLine(i, "LP");
					XOlist[i].lp.thumbPoint.SetValue(Canvas.LeftProperty, CalcXPos6(20.0, 30000.0, Convert.ToDouble(XOlist[i].lp.dspData.Fre)) - 15.0);
					XOlist[i].lp.thumbPoint.SetValue(Canvas.TopProperty, graphCanvas.ActualHeight / 8.0 * 4.0 - 15.0);
				}
			}
			else
			{
				SetGraphOneLine(num, "LP");
				SetGraphOneLine(num, "HP");
			}
			for (int j = 0; j < 4; j++)
			{
				// Segments are cleared first; otherwise the new points would be appended after the
				// previous curve.
				XOlist[j].LineSegment_connectorZLine.Segments.Clear();
				XOlist[j].LineSegment_connectorOLine.Segments.Clear();
				for (int k = 0; k < graphCanvas.ActualWidth - 1.0; k++)
				{
					LineSegment lineSegment = new LineSegment();
					LineSegment lineSegment2 = new LineSegment();
					double val = 0.0;
					val += XOlist[j].hp.OneData[k];
					val += XOlist[j].lp.OneData[k];
					// HP and LP gains in dB are added, then mapped so that 0 dB is at mid-height
					// and each eighth of the height is 6 dB. With height 400, each dB is
					// 400/48≈8.33 px, so -12 dB lands at y=200+100=300 and +6 dB at y=150.
					val = graphCanvas.ActualHeight / 8.0 * 4.0 - graphCanvas.ActualHeight / 8.0 / 6.0 * val;
					if (k == 0)
					{
						// The filled path starts at the bottom-left corner so its figure encloses
						// the area under the curve; the outline path starts on the curve itself.
						XOlist[j].LineSegment_connectorZLine.StartPoint = new Point(0.0, graphCanvas.ActualHeight);
						XOlist[j].LineSegment_connectorOLine.StartPoint = new Point(0.0, val);
						continue;
					}
					lineSegment.Point = new Point(k, val);
					XOlist[j].LineSegment_connectorZLine.Segments.Add(lineSegment);
					lineSegment2.Point = new Point(k, val);
					XOlist[j].LineSegment_connectorOLine.Segments.Add(lineSegment2);
				}
				// Closes the filled figure at the bottom-right corner; ActualHeight/4*4 equals
				// ActualHeight.
				XOlist[j].LineSegment_connectorZLine.Segments.Add(new LineSegment
				{
					Point = new Point(graphCanvas.ActualWidth, graphCanvas.ActualHeight / 4.0 * 4.0)
				});
			}
			FlushMemory();
		}

		/// <summary>
		/// Applies one parameter change to channel ch's HP or LP filter, recomputes only that
		/// filter's gain list, and redraws only that channel's two paths. parType 0 sets
		/// Type_Method and 1 sets the order, both from a boxed byte. parType 2 sets the frequency
		/// from a boxed ushort. parType 3 resets the filter to defaults and bypasses it, and 4 does
		/// the same and also bypasses the whole crossover. The (byte) and (ushort) unboxing casts
		/// throw InvalidCastException if data holds any other type.
		/// </summary>
		public void SetGraphLineCrossover(string typeTag, object data, bool showMark, int ch, int parType, bool isDrag)
		{
			SetPathStroke(ch);
			// Only the first two characters count, so a thumb tag such as "HP2" can be passed
			// directly; a string shorter than two characters throws.
			typeTag = typeTag.Substring(0, 2);
			string text;
			if ((text = typeTag) != null)
			{
				switch (text)
				{
				case "HP":
					switch (parType)
					{
					case 0:
						XOlist[ch].hp.dspData.Type_Method = (byte)data;
						break;
					case 1:
						XOlist[ch].hp.dspData.Order_Pre_Order = (byte)data;
						break;
					case 2:
						XOlist[ch].hp.dspData.Fre = (ushort)data;
						// When isDrag is true, the thumb moves to the new frequency. The drag
						// handler passes false because it has already placed the thumb itself.
						if (isDrag)
						{
							XOlist[ch].hp.thumbPoint.SetValue(Canvas.LeftProperty, CalcXPos6(20.0, 30000.0, Convert.ToDouble(XOlist[ch].hp.dspData.Fre)) - 15.0);
							XOlist[ch].hp.thumbPoint.SetValue(Canvas.TopProperty, graphCanvas.ActualHeight / 8.0 * 4.0 - 15.0);
						}
						break;
					case 3:
						// Reset values are order 8, Type_Method 0, 300 Hz and Q 7 (0.7 in the
						// curve maths). The HPF bypass flag is set, so the curve draws flat.
						XOlist[ch].hp.dspData.Order_Pre_Order = 8;
						XOlist[ch].hp.dspData.Order_Max_Order = 8;
						XOlist[ch].hp.dspData.Type_Method = 0;
						XOlist[ch].hp.dspData.Response = 1;
						XOlist[ch].hp.dspData.MuteFlag = 0;
						XOlist[ch].hp.dspData.Bypass = 1;
						XOlist[ch].hp.dspData.Fre = 300;
						XOlist[ch].hp.dspData.Q = 7;
						XOlist[ch].bypassData.HPF_Bypass = 1;
						if (isDrag)
						{
							XOlist[ch].hp.thumbPoint.SetValue(Canvas.LeftProperty, CalcXPos6(20.0, 30000.0, Convert.ToDouble(XOlist[ch].hp.dspData.Fre)) - 15.0);
							XOlist[ch].hp.thumbPoint.SetValue(Canvas.TopProperty, graphCanvas.ActualHeight / 8.0 * 4.0 - 15.0);
						}
						break;
					case 4:
						XOlist[ch].hp.dspData.Order_Pre_Order = 8;
						XOlist[ch].hp.dspData.Order_Max_Order = 8;
						XOlist[ch].hp.dspData.Type_Method = 0;
						XOlist[ch].hp.dspData.Response = 1;
						XOlist[ch].hp.dspData.MuteFlag = 0;
						XOlist[ch].hp.dspData.Bypass = 1;
						XOlist[ch].hp.dspData.Fre = 300;
						XOlist[ch].hp.dspData.Q = 7;
						XOlist[ch].bypassData.HPF_Bypass = 1;
						XOlist[ch].bypassData.XOALL_Bypass = 1;
						if (isDrag)
						{
							XOlist[ch].hp.thumbPoint.SetValue(Canvas.LeftProperty, CalcXPos6(20.0, 30000.0, Convert.ToDouble(XOlist[ch].hp.dspData.Fre)) - 15.0);
							XOlist[ch].hp.thumbPoint.SetValue(Canvas.TopProperty, graphCanvas.ActualHeight / 8.0 * 4.0 - 15.0);
						}
						break;
					}
					// The curve is recomputed here rather than through SetGraphOneLine. This loop
					// stops below ActualWidth - 1, which still covers every index the redraw loop
					// below reads.
					XOlist[ch].hp.OneData.Clear();
					for (int i = 0; i < graphCanvas.ActualWidth - 1.0; i++)
					{
						double val = 0.0;
						double Freq = CalcFreq6(i, 20.0, 30000.0);
						if (!XOlist[ch].bypassData.XOALL_Bypass.Equals((byte)1))
						{
							if (!XOlist[ch].bypassData.HPF_Bypass.Equals((byte)1))
							{
								switch (XOlist[ch].hp.dspData.Type_Method)
								{
								case 0:
									val = DspCurve_Algorithm_Class.ButterWorthHighPassSetupGain(Freq, XOlist[ch].hp.dspData.Order_Pre_Order, 96000.0, XOlist[ch].hp.dspData.Fre);
									XOlist[ch].hp.OneData.Add(val);
									break;
								case 1:
									val = DspCurve_Algorithm_Class.BesselHighPassSetupGain(Freq, XOlist[ch].hp.dspData.Order_Pre_Order, 96000.0, XOlist[ch].hp.dspData.Fre);
									XOlist[ch].hp.OneData.Add(val);
									break;
								case 2:
									val = DspCurve_Algorithm_Class.LinkwitzHighPassSetupGain(Freq, XOlist[ch].hp.dspData.Order_Pre_Order, 96000.0, XOlist[ch].hp.dspData.Fre);
									XOlist[ch].hp.OneData.Add(val);
									break;
								case 3:
									val = DspCurve_Algorithm_Class.QHighPassSetupGain(Freq, 2, 96000.0, XOlist[ch].hp.dspData.Fre, XOlist[ch].hp.dspData.Q / 10.0);
									XOlist[ch].hp.OneData.Add(val);
									break;
								case 4:
									val = DspCurve_Algorithm_Class.QHighPassSetupGain(Freq, 4, 96000.0, XOlist[ch].hp.dspData.Fre, XOlist[ch].hp.dspData.Q / 10.0);
									XOlist[ch].hp.OneData.Add(val);
									break;
								}
								continue;
							}
						}
						val = 0.0;
						XOlist[ch].hp.OneData.Add(val);
					}
					break;
				case "LP":
					switch (parType)
					{
					case 0:
						XOlist[ch].lp.dspData.Type_Method = (byte)data;
						break;
					case 1:
						XOlist[ch].lp.dspData.Order_Pre_Order = (byte)data;
						break;
					case 2:
						XOlist[ch].lp.dspData.Fre = (ushort)data;
						if (isDrag)
						{
							XOlist[ch].lp.thumbPoint.SetValue(Canvas.LeftProperty, CalcXPos6(20.0, 30000.0, Convert.ToDouble(XOlist[ch].lp.dspData.Fre)) - 15.0);
							XOlist[ch].lp.thumbPoint.SetValue(Canvas.TopProperty, graphCanvas.ActualHeight / 8.0 * 4.0 - 15.0);
						}
						break;
					case 3:
						// The low-pass reset values match the high-pass ones, except that Response
						// is 0 and the frequency is 8000 Hz.
						XOlist[ch].lp.dspData.Order_Pre_Order = 8;
						XOlist[ch].lp.dspData.Order_Max_Order = 8;
						XOlist[ch].lp.dspData.Type_Method = 0;
						XOlist[ch].lp.dspData.Response = 0;
						XOlist[ch].lp.dspData.MuteFlag = 0;
						XOlist[ch].lp.dspData.Bypass = 1;
						XOlist[ch].lp.dspData.Fre = 8000;
						XOlist[ch].lp.dspData.Q = 7;
						XOlist[ch].bypassData.LPF_Bypass = 1;
						if (isDrag)
						{
							XOlist[ch].lp.thumbPoint.SetValue(Canvas.LeftProperty, CalcXPos6(20.0, 30000.0, Convert.ToDouble(XOlist[ch].lp.dspData.Fre)) - 15.0);
							XOlist[ch].lp.thumbPoint.SetValue(Canvas.TopProperty, graphCanvas.ActualHeight / 8.0 * 4.0 - 15.0);
						}
						break;
					case 4:
						XOlist[ch].lp.dspData.Order_Pre_Order = 8;
						XOlist[ch].lp.dspData.Order_Max_Order = 8;
						XOlist[ch].lp.dspData.Type_Method = 0;
						XOlist[ch].lp.dspData.Response = 0;
						XOlist[ch].lp.dspData.MuteFlag = 0;
						XOlist[ch].lp.dspData.Bypass = 1;
						XOlist[ch].lp.dspData.Fre = 8000;
						XOlist[ch].lp.dspData.Q = 7;
						XOlist[ch].bypassData.LPF_Bypass = 1;
						XOlist[ch].bypassData.XOALL_Bypass = 1;
						if (isDrag)
						{
							XOlist[ch].lp.thumbPoint.SetValue(Canvas.LeftProperty, CalcXPos6(20.0, 30000.0, Convert.ToDouble(XOlist[ch].lp.dspData.Fre)) - 15.0);
							XOlist[ch].lp.thumbPoint.SetValue(Canvas.TopProperty, graphCanvas.ActualHeight / 8.0 * 4.0 - 15.0);
						}
						break;
					}
					// Uses <=, so this list gets one more sample than the HP loop; the redraw
					// below only reads indices below ActualWidth - 1.
					XOlist[ch].lp.OneData.Clear();
					for (int j = 0; j <= graphCanvas.ActualWidth - 1.0; j++)
					{
						double val = 0.0;
						double Freq = CalcFreq6(j, 20.0, 30000.0);
						if (!XOlist[ch].bypassData.XOALL_Bypass.Equals((byte)1))
						{
							if (!XOlist[ch].bypassData.LPF_Bypass.Equals((byte)1))
							{
								switch (XOlist[ch].lp.dspData.Type_Method)
								{
								case 0:
									val = DspCurve_Algorithm_Class.ButterWorthLowPassSetupGain(Freq, XOlist[ch].lp.dspData.Order_Pre_Order, 96000.0, XOlist[ch].lp.dspData.Fre);
									XOlist[ch].lp.OneData.Add(val);
									break;
								case 1:
									val = DspCurve_Algorithm_Class.BesselLowPassSetupGain(Freq, XOlist[ch].lp.dspData.Order_Pre_Order, 96000.0, XOlist[ch].lp.dspData.Fre);
									XOlist[ch].lp.OneData.Add(val);
									break;
								case 2:
									val = DspCurve_Algorithm_Class.LinkwitzLowPassSetupGain(Freq, XOlist[ch].lp.dspData.Order_Pre_Order, 96000.0, XOlist[ch].lp.dspData.Fre);
									XOlist[ch].lp.OneData.Add(val);
									break;
								case 3:
									val = DspCurve_Algorithm_Class.QLowPassSetupGain(Freq, 2, 96000.0, XOlist[ch].lp.dspData.Fre, XOlist[ch].lp.dspData.Q / 10.0);
									XOlist[ch].lp.OneData.Add(val);
									break;
								case 4:
									val = DspCurve_Algorithm_Class.QLowPassSetupGain(Freq, 4, 96000.0, XOlist[ch].lp.dspData.Fre, XOlist[ch].lp.dspData.Q / 10.0);
									XOlist[ch].lp.OneData.Add(val);
									break;
								}
								continue;
							}
						}
						val = 0.0;
						XOlist[ch].lp.OneData.Add(val);
					}
					break;
				}
			}
			// Rebuilds only this channel's paths with the same mapping as SetGraphAllLine: 0 dB at
			// mid-height and ActualHeight/48 px per dB.
			XOlist[ch].LineSegment_connectorZLine.Segments.Clear();
			XOlist[ch].LineSegment_connectorOLine.Segments.Clear();
			for (int l = 0; l < graphCanvas.ActualWidth - 1.0; l++)
			{
				LineSegment lineSegment = new LineSegment();
				LineSegment lineSegment2 = new LineSegment();
				double val = 0.0;
				val += XOlist[ch].hp.OneData[l];
				val += XOlist[ch].lp.OneData[l];
				val = graphCanvas.ActualHeight / 8.0 * 4.0 - graphCanvas.ActualHeight / 8.0 / 6.0 * val;
				if (l == 0)
				{
					XOlist[ch].LineSegment_connectorZLine.StartPoint = new Point(0.0, graphCanvas.ActualHeight);
					XOlist[ch].LineSegment_connectorOLine.StartPoint = new Point(0.0, val);
					continue;
				}
				lineSegment.Point = new Point(l, val);
				lineSegment2.Point = new Point(l, val);
				XOlist[ch].LineSegment_connectorZLine.Segments.Add(lineSegment);
				XOlist[ch].LineSegment_connectorOLine.Segments.Add(lineSegment2);
			}
			XOlist[ch].LineSegment_connectorZLine.Segments.Add(new LineSegment
			{
				Point = new Point(graphCanvas.ActualWidth, graphCanvas.ActualHeight / 4.0 * 4.0)
			});
			FlushMemory();
		}

		/// <summary>
		/// Moves an HP or LP thumb horizontally within its filter's frequency limits. On every drag
		/// step it pushes the resulting frequency into the channel's text box, filter data and
		/// curve.
		/// </summary>
		private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			Thumb thumb = (Thumb)sender;
			Vector offset = VisualTreeHelper.GetOffset(thumb);
			// GetOffset returns the thumb's current position within the canvas; adding
			// HorizontalChange gives the proposed new left edge.
			double left = offset.X + e.HorizontalChange;
			// Tag "HP3" gives channelNo 3 and list index 2. Only a single-digit channel number is
			// read.
			int channelNo = Convert.ToInt32(thumb.Tag.ToString().Substring(2, 1));
			switch (thumb.Tag.ToString().Substring(0, 2))
			{
			case "HP":
			{
				// The limits are the x positions of the filter's min and max frequencies, shifted
				// by 15 so the thumb's centre stops exactly on them.
				double minLabx = CalcXPos6(20.0, 30000.0, XOlist[channelNo - 1].hp.min) - 15.0;
				double maxLabx = CalcXPos6(20.0, 30000.0, XOlist[channelNo - 1].hp.max) - 15.0;
				if (left < minLabx)
				{
					left = minLabx;
				}
				else if (left > maxLabx)
				{
					left = maxLabx;
				}
				// Thumbs move only horizontally; the top is pinned to the 0 dB line on each step.
				thumb.SetValue(Canvas.TopProperty, graphCanvas.ActualHeight / 8.0 * 4.0 - 15.0);
				// The frequency is read at the thumb centre, left + 15. With width 600, a centre
				// at x≈321 gives about 1000 Hz. "f0" rounds while the ushort cast truncates, so
				// 999.6 Hz shows 1000 in the text box but is stored as 999.
				double XoFre = CalcFreq6(left + 15.0, 20.0, 30000.0);
				XOlist[channelNo - 1].oneControl.PRILEREN_DeviceFlow_TextBoxXoverHighFre.Text = XoFre.ToString("f0");
				thumb.SetValue(Canvas.LeftProperty, left);
				// parType 2 with isDrag false sets Fre and redraws without moving the thumb a
				// second time.
				SetGraphLineCrossover(thumb.Tag.ToString(), (ushort)XoFre, false, channelNo - 1, 2, false);
				break;
			}
			case "LP":
			{
				double minLabx = CalcXPos6(20.0, 30000.0, XOlist[channelNo - 1].lp.min) - 15.0;
				double maxLabx = CalcXPos6(20.0, 30000.0, XOlist[channelNo - 1].lp.max) - 15.0;
				if (left < minLabx)
				{
					left = minLabx;
				}
				else if (left > maxLabx)
				{
					left = maxLabx;
				}
				thumb.SetValue(Canvas.TopProperty, graphCanvas.ActualHeight / 8.0 * 4.0 - 15.0);
				double XoFre = CalcFreq6(left + 15.0, 20.0, 30000.0);
				XOlist[channelNo - 1].oneControl.PRILEREN_DeviceFlow_TextBoxXoverLowFre.Text = XoFre.ToString("f0");
				thumb.SetValue(Canvas.LeftProperty, left);
				SetGraphLineCrossover(thumb.Tag.ToString(), (ushort)XoFre, false, channelNo - 1, 2, false);
				break;
			}
			}
		}

		private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			Thumb thumb = (Thumb)sender;
			Vector offset = VisualTreeHelper.GetOffset(thumb);
			double left = offset.X + e.HorizontalChange;
			int channelNo = Convert.ToInt32(thumb.Tag.ToString().Substring(2, 1));
			switch (thumb.Tag.ToString().Substring(0, 2))
			{
			case "HP":
			{
				double minLabx = CalcXPos6(20.0, 30000.0, XOlist[channelNo - 1].hp.min) - 15.0;
				double maxLabx = CalcXPos6(20.0, 30000.0, XOlist[channelNo - 1].hp.max) - 15.0;
				if (left < minLabx)
				{
					left = minLabx;
				}
				else if (left > maxLabx)
				{
					left = maxLabx;
				}
				break;
			}
			case "LP":
			{
				double minLabx = CalcXPos6(20.0, 30000.0, XOlist[channelNo - 1].lp.min) - 15.0;
				double maxLabx = CalcXPos6(20.0, 30000.0, XOlist[channelNo - 1].lp.max) - 15.0;
				if (left < minLabx)
				{
					left = minLabx;
				}
				else if (left > maxLabx)
				{
					left = maxLabx;
				}
				break;
			}
			}
		}

		/// <summary>
		/// Places both label sets from the current canvas size. Level label i sits on the i-th
		/// eighth of the height, after a fixed 20 px offset, raised 8 px (half its 16 px height).
		/// Each frequency label is centred on its CalcXPos6 position after a fixed 46 px offset, by
		/// subtracting 17, about half its 36 px width.
		/// </summary>
		public void LabPostionChannge()
		{
			for (int i = 0; i < 9; i++)
			{
				double left = 10.0;
				double top = 20.0 + graphCanvas.ActualHeight / 8.0 * i - 8.0;
				LabXList[i].Margin = new Thickness(left, top, 0.0, 0.0);
			}
			for (int j = 0; j < LabYList.Count; j++)
			{
				double left2 = 46.0 + CalcXPos6(20.0, 30000.0, Convert.ToDouble(LabYList[j].Tag)) - 17.0;
				double bottom = 10.0;
				LabYList[j].Margin = new Thickness(left2, 0.0, 0.0, bottom);
			}
		}

		/// <summary>
		/// Keeps image2 the same size as the canvas, then repositions the labels and redraws all
		/// curves and thumbs. The redraw is skipped until channel 0 has nonzero HP and LP
		/// frequencies.
		/// </summary>
		private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			image2.Height = graphCanvas.ActualHeight;
			image2.Width = graphCanvas.ActualWidth;
			if (XOlist[0].hp.dspData.Fre != 0 && XOlist[0].lp.dspData.Fre != 0)
			{
				LabPostionChannge();
				SetGraphAllLine(-1);
			}
		}
	}
}

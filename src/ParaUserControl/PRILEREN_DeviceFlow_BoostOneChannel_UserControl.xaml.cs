/*
 * Lets the user edit the boost settings of one output channel and turns each edit into a device
 * command. The text boxes, the gain slider and the bypass toggle each raise a handler. The handler
 * parses the value, scales it to the integer the command takes, builds the command through
 * PRILEREN_DeviceFlow_BoostInterface_Order and queues it on PRILEREN_Main_Window.sendFun. Every
 * command carries the address of the parent window's paraentDeviceFlow, the shared
 * PRILEREN_DeviceFlow_UserControl.select value and ChNo. The isInit flag lets values be written
 * into the controls without sending. The control passes itself to each command builder as its
 * BackPress, whose Backfun reports a state other than 1.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using PRILEREN.DLL_Common;

using PRILEREN.ParaWindowsOrder;
using PRILEREN.ParaWindows;
using PRILEREN.PublicFunction;

namespace PRILEREN.ParaUserControl
{
    /// <summary>
    /// PRILEREN_DeviceFlow_BoostOneChannel_UserControl.xaml 的交互逻辑
    /// 单个声道下的功放(Boost)控制界面
    /// </summary>
    public partial class PRILEREN_DeviceFlow_BoostOneChannel_UserControl : UserControl,BackPress
    {
        /// <summary>
        /// Walks up the visual tree on each read: the control's parent Grid, that Grid's parent
        /// Grid, then that Grid's parent cast to the boost window. The casts throw unless the
        /// control sits in exactly this nesting. The window's paraentDeviceFlow supplies the
        /// address and the device-flow object that every command below is built with.
        /// </summary>
        private PRILEREN.ParaWindows.PRILEREN_DeviceFlow_BoostInterface_Window paraentBoostInterface
        {
            get
            {
                Grid girdOne = (Grid)this.Parent;
                Grid girdTwo = (Grid)girdOne.Parent;
                return (PRILEREN.ParaWindows.PRILEREN_DeviceFlow_BoostInterface_Window)girdTwo.Parent;
            }
        }
        /// <summary>
        /// Channel number passed unchanged to every command this control builds, so each instance
        /// must be given its own channel before any handler fires.
        /// </summary>
        public int ChNo;
        /// <summary>
        /// Shared gate for the handlers: while false, TextChange, ByPassClick and
        /// SliderBoostGain_ValueChanged do nothing, so values can be written into the controls
        /// without queuing commands. The Return-key handler does not read it.
        /// </summary>
        public bool isInit= true;

        public PRILEREN_DeviceFlow_BoostOneChannel_UserControl()
        {
            InitializeComponent();
        }



        /// <summary>
        /// Handles typing in any of the boost text boxes. It sends only when isInit and the box's
        /// isSend are both true, the text parses, and the value lies within the box's Minimum and
        /// Maximum. Otherwise the text stays as typed and nothing is queued. The box's Name selects
        /// which setting is sent.
        /// </summary>
        private void TextChange(object sender, TextChangedEventArgs e)
        {
            PublicFuntion_NumericTextBox sendTextBox = sender as PublicFuntion_NumericTextBox;
            if (isInit && sendTextBox.isSend)
            {
                // Spaces are removed first, so "1 2" is checked and sent as 12.
                sendTextBox.Text = sendTextBox.Text.Replace(" ", "");
                // An empty box, a lone minus sign or a lone point is an unfinished entry and cannot
                // be parsed, so nothing is sent until a number is typed.
                if (!sendTextBox.Text.Equals("") && !sendTextBox.Text.Equals("-") && decimal.TryParse(sendTextBox.Text, out _))
                {
                    int Tag = Convert.ToInt32(this.Tag);
                    // Out-of-range values are dropped silently. For example, with Maximum 20,
                    // typing "25" sends nothing until the entry is brought back into range.
                    if (Convert.ToDecimal(sendTextBox.Text) >= sendTextBox.Minimum && Convert.ToDecimal(sendTextBox.Text) <= sendTextBox.Maximum)
                    {
                        switch (sendTextBox.Name)
                        {
                            case "PRILEREN_DeviceFlow_TextBoxBoostLPFre":
                                {
                                    // Convert.ToByte parses the text as a whole number from 0 to
                                    // 255, so the low-pass frequency goes out as typed without
                                    // scaling.
                                    byte boostlpfre = Convert.ToByte(sendTextBox.Text);
                                    Data_Return x = PRILEREN_DeviceFlow_BoostInterface_Order.Set_Output_BoostLowpassFreq(this, paraentBoostInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, boostlpfre,paraentBoostInterface.paraentDeviceFlow);
                                    // && binds tighter than ||, so this reads (select != 0 and
                                    // addr is 255) or (addr is 1 to 254). For example, addr 255
                                    // with select 0, or addr 0, builds the command but never
                                    // queues it. The same test guards every send in this control.
                                    if (PRILEREN_DeviceFlow_UserControl.select != 0 && paraentBoostInterface.paraentDeviceFlow.addr == 255 || paraentBoostInterface.paraentDeviceFlow.addr >= 1 && paraentBoostInterface.paraentDeviceFlow.addr <= 254)
                                    {
                                        PRILEREN_Main_Window.sendFun.EnqueueTask(x);
                                    }
                                }
                                break;
                            case "PRILEREN_DeviceFlow_TextBoxBoostHightThresh":
                                {
                                    // The high threshold is a signed byte, so a negative entry
                                    // such as "-10" goes out as -10.
                                    sbyte ht = Convert.ToSByte(sendTextBox.Text);
                                    Data_Return x = PRILEREN_DeviceFlow_BoostInterface_Order.Set_Output_BoostHighThresh(this, paraentBoostInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, (sbyte)ht, paraentBoostInterface.paraentDeviceFlow);
                                    if (PRILEREN_DeviceFlow_UserControl.select != 0 && paraentBoostInterface.paraentDeviceFlow.addr == 255 || paraentBoostInterface.paraentDeviceFlow.addr >= 1 && paraentBoostInterface.paraentDeviceFlow.addr <= 254)
                                    {
                                        PRILEREN_Main_Window.sendFun.EnqueueTask(x);
                                    }
                                }
                                break;
                            case "PRILEREN_DeviceFlow_TextBoxBoostLowThresh":
                                {
                                    sbyte lt = Convert.ToSByte(sendTextBox.Text);
                                    // Writes the parsed value back into the low threshold box, so
                                    // an entry such as "-05" is shown as "-5".
                                    PRILEREN_DeviceFlow_TextBoxBoostLowThresh.Text = lt.ToString();
                                    Data_Return x = PRILEREN_DeviceFlow_BoostInterface_Order.Set_Output_BoostLowThresh(this, paraentBoostInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, (sbyte)lt, paraentBoostInterface.paraentDeviceFlow);
                                    if (PRILEREN_DeviceFlow_UserControl.select != 0 && paraentBoostInterface.paraentDeviceFlow.addr == 255 || paraentBoostInterface.paraentDeviceFlow.addr >= 1 && paraentBoostInterface.paraentDeviceFlow.addr <= 254)
                                    {
                                        PRILEREN_Main_Window.sendFun.EnqueueTask(x);
                                    }
                                }
                                break;
                            case "PRILEREN_DeviceFlow_TextBoxBoostBassRatio":
                                {
                                    // The ratio is sent in hundredths, and the cast drops any
                                    // further digits. For example, "2.5" becomes 250 and "2.555"
                                    // becomes 255.
                                    ushort temp = (ushort)(Convert.ToDecimal(sendTextBox.Text) * 100);
                                    Data_Return x = PRILEREN_DeviceFlow_BoostInterface_Order.Set_Output_BoostCompressionRatio(this, paraentBoostInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, temp, paraentBoostInterface.paraentDeviceFlow);
                                    if (PRILEREN_DeviceFlow_UserControl.select != 0 && paraentBoostInterface.paraentDeviceFlow.addr == 255 || paraentBoostInterface.paraentDeviceFlow.addr >= 1 && paraentBoostInterface.paraentDeviceFlow.addr <= 254)
                                    {
                                        PRILEREN_Main_Window.sendFun.EnqueueTask(x);
                                    }
                                }
                                break;
                            case "PRILEREN_DeviceFlow_TextBoxTimeConstatn":
                                {
                                    // The cast truncates toward zero, so "10.7" is sent as 10.
                                    ushort constant = (ushort)Convert.ToDecimal(sendTextBox.Text);
                                    Data_Return x = PRILEREN_DeviceFlow_BoostInterface_Order.Set_Output_BoostTimeConstant(this, paraentBoostInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, (ushort)constant, paraentBoostInterface.paraentDeviceFlow);
                                    if (PRILEREN_DeviceFlow_UserControl.select != 0 && paraentBoostInterface.paraentDeviceFlow.addr == 255 || paraentBoostInterface.paraentDeviceFlow.addr >= 1 && paraentBoostInterface.paraentDeviceFlow.addr <= 254)
                                    {
                                        PRILEREN_Main_Window.sendFun.EnqueueTask(x);
                                    }
                                }
                                break;
                            case "PRILEREN_DeviceFlow_TextBoxBoostBassBoostFreq":
                                {
                                    // The bass boost frequency is truncated to a whole number the
                                    // same way. For example, "80.9" is sent as 80.
                                    ushort freq = (ushort)Convert.ToDecimal(sendTextBox.Text);
                                    Data_Return x = PRILEREN_DeviceFlow_BoostInterface_Order.Set_Output_BoostBassFreq(this, paraentBoostInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, (ushort)freq, paraentBoostInterface.paraentDeviceFlow);
                                    if (PRILEREN_DeviceFlow_UserControl.select != 0 && paraentBoostInterface.paraentDeviceFlow.addr == 255 || paraentBoostInterface.paraentDeviceFlow.addr >= 1 && paraentBoostInterface.paraentDeviceFlow.addr <= 254)
                                    {
                                        PRILEREN_Main_Window.sendFun.EnqueueTask(x);
                                    }
                                }
                                break;
                            case "PRILEREN_DeviceFlow_TextBoxBoostGain":
                                {
                                    // Gain is sent in tenths of the box value. For example, "12.5"
                                    // becomes 125, and Convert.ToByte rounds any finer digit to
                                    // the nearest step.
                                    byte value = Convert.ToByte(Convert.ToDecimal(sendTextBox.Text) * 10);
                                    // isInit is cleared while the slider follows the box, so
                                    // SliderBoostGain_ValueChanged neither rewrites this box
                                    // mid-entry nor queues the same gain a second time.
                                    isInit = false;
                                    // The slider works in the same tenths as the command, so box
                                    // "12.5" puts the slider at 125.
                                    PRILEREN_DeviceFlow_SliderBoostGain.Value = Convert.ToDouble(sendTextBox.Text) * 10;
                                    isInit = true;
                                    Data_Return x = PRILEREN_DeviceFlow_BoostInterface_Order.Set_Output_BoostBoost(this, paraentBoostInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, value, paraentBoostInterface.paraentDeviceFlow);
                                    if (PRILEREN_DeviceFlow_UserControl.select != 0 && paraentBoostInterface.paraentDeviceFlow.addr == 255 || paraentBoostInterface.paraentDeviceFlow.addr >= 1 && paraentBoostInterface.paraentDeviceFlow.addr <= 254)
                                    {
                                        PRILEREN_Main_Window.sendFun.EnqueueTask(x);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sends the bypass state when the toggle is clicked. A checked toggle sends 1. An
        /// unchecked one sends 0, and so does a null IsChecked, because only true is tested.
        /// </summary>
        private void ByPassClick(object sender, RoutedEventArgs e)
        {
            ToggleButton sender1 = sender as ToggleButton;
            if (isInit)
            {
                if (sender1.IsChecked == true)
                {
                    Data_Return x = PRILEREN_DeviceFlow_BoostInterface_Order.Set_Output_BoostBypass(this, paraentBoostInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, 1, paraentBoostInterface.paraentDeviceFlow);
                    if(PRILEREN_DeviceFlow_UserControl.select != 0 && paraentBoostInterface.paraentDeviceFlow.addr == 255 || paraentBoostInterface.paraentDeviceFlow.addr >= 1 && paraentBoostInterface.paraentDeviceFlow.addr <= 254)
                    {
                        PRILEREN_Main_Window.sendFun.EnqueueTask(x);
                    }
                }
                else
                {
                    Data_Return x = PRILEREN_DeviceFlow_BoostInterface_Order.Set_Output_BoostBypass(this, paraentBoostInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, 0, paraentBoostInterface.paraentDeviceFlow);
                    if (PRILEREN_DeviceFlow_UserControl.select != 0 && paraentBoostInterface.paraentDeviceFlow.addr == 255 || paraentBoostInterface.paraentDeviceFlow.addr >= 1 && paraentBoostInterface.paraentDeviceFlow.addr <= 254)
                    {
                        PRILEREN_Main_Window.sendFun.EnqueueTask(x);
                    }
                }
            }
            
        }

        /// <summary>
        /// Sends the gain whenever the slider moves while isInit is set. The slider value is
        /// rounded to a byte and sent as it is, and the gain box is rewritten to a tenth of it. For
        /// example, slider 87 sends 87 and shows "8.7".
        /// </summary>
        private void SliderBoostGain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sender1 = sender as Slider;
            if (isInit)
            {
                byte value = Convert.ToByte(sender1.Value);
                // Writing the box raises TextChange. If the box's isSend is set, that handler runs
                // its gain case for the same value too.
                PRILEREN_DeviceFlow_TextBoxBoostGain.Text = (sender1.Value / 10).ToString("f1");
                Data_Return x = PRILEREN_DeviceFlow_BoostInterface_Order.Set_Output_BoostBoost(this, paraentBoostInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, value, paraentBoostInterface.paraentDeviceFlow);
                if (PRILEREN_DeviceFlow_UserControl.select != 0 && paraentBoostInterface.paraentDeviceFlow.addr == 255 || paraentBoostInterface.paraentDeviceFlow.addr >= 1 && paraentBoostInterface.paraentDeviceFlow.addr <= 254)
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(x);
                }
            }
        }


        /// <summary>
        /// BackPress callback. Only last_cmd_state is read: 1 is success, and any other value shows
        /// a failure message. The address, command and data bytes are ignored.
        /// </summary>
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            if (!last_cmd_state.Equals((byte)1))
            {
                MessageBox.Show("Data transmission failed!");
            }
        }

        /// <summary>
        /// Return-key version of TextChange with the same per-box conversions and range check. It
        /// sends regardless of isInit and isSend, and it rejects text containing spaces rather than
        /// stripping them, so "1 2" sends nothing here.
        /// </summary>
        private void PRILEREN_DeviceFlow_TextBoxBoost_KeyDown(object sender, KeyEventArgs e)
        {
            PublicFuntion_NumericTextBox sendTextBox = sender as PublicFuntion_NumericTextBox;
            if (e.Key == Key.Return && !sendTextBox.Text.Equals("") && !sendTextBox.Text.Equals("-") && !sendTextBox.Text.Contains(" ") && decimal.TryParse(sendTextBox.Text, out _))
            {
                int Tag = Convert.ToInt32(this.Tag);
                if (Convert.ToDecimal(sendTextBox.Text) >= sendTextBox.Minimum && Convert.ToDecimal(sendTextBox.Text) <= sendTextBox.Maximum)
                {
                    switch (sendTextBox.Name)
                    {
                        case "PRILEREN_DeviceFlow_TextBoxBoostLPFre":
                            {
                                // As in TextChange, the text must be a whole number from 0 to 255.
                                byte boostlpfre = Convert.ToByte(sendTextBox.Text);
                                Data_Return x = PRILEREN_DeviceFlow_BoostInterface_Order.Set_Output_BoostLowpassFreq(this, paraentBoostInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, boostlpfre, paraentBoostInterface.paraentDeviceFlow);
                                if (PRILEREN_DeviceFlow_UserControl.select != 0 && paraentBoostInterface.paraentDeviceFlow.addr == 255 || paraentBoostInterface.paraentDeviceFlow.addr >= 1 && paraentBoostInterface.paraentDeviceFlow.addr <= 254)
                                {
                                    PRILEREN_Main_Window.sendFun.EnqueueTask(x);
                                }
                            }
                            break;
                        case "PRILEREN_DeviceFlow_TextBoxBoostHightThresh":
                            {
                                sbyte ht = Convert.ToSByte(sendTextBox.Text);
                                Data_Return x = PRILEREN_DeviceFlow_BoostInterface_Order.Set_Output_BoostHighThresh(this, paraentBoostInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, (sbyte)ht, paraentBoostInterface.paraentDeviceFlow);
                                if (PRILEREN_DeviceFlow_UserControl.select != 0 && paraentBoostInterface.paraentDeviceFlow.addr == 255 || paraentBoostInterface.paraentDeviceFlow.addr >= 1 && paraentBoostInterface.paraentDeviceFlow.addr <= 254)
                                {
                                    PRILEREN_Main_Window.sendFun.EnqueueTask(x);
                                }
                            }
                            break;
                        case "PRILEREN_DeviceFlow_TextBoxBoostLowThresh":
                            {
                                sbyte lt = Convert.ToSByte(sendTextBox.Text);
                                Data_Return x = PRILEREN_DeviceFlow_BoostInterface_Order.Set_Output_BoostLowThresh(this, paraentBoostInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, (sbyte)lt, paraentBoostInterface.paraentDeviceFlow);
                                if (PRILEREN_DeviceFlow_UserControl.select != 0 && paraentBoostInterface.paraentDeviceFlow.addr == 255 || paraentBoostInterface.paraentDeviceFlow.addr >= 1 && paraentBoostInterface.paraentDeviceFlow.addr <= 254)
                                {
                                    PRILEREN_Main_Window.sendFun.EnqueueTask(x);
                                }
                            }
                            break;
                        case "PRILEREN_DeviceFlow_TextBoxBoostBassRatio":
                            {
                                // Hundredths as in TextChange: "1.75" is sent as 175.
                                ushort temp = (ushort)(Convert.ToDecimal(sendTextBox.Text) * 100);
                                Data_Return x = PRILEREN_DeviceFlow_BoostInterface_Order.Set_Output_BoostCompressionRatio(this, paraentBoostInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, temp, paraentBoostInterface.paraentDeviceFlow);
                                if (PRILEREN_DeviceFlow_UserControl.select != 0 && paraentBoostInterface.paraentDeviceFlow.addr == 255 || paraentBoostInterface.paraentDeviceFlow.addr >= 1 && paraentBoostInterface.paraentDeviceFlow.addr <= 254)
                                {
                                    PRILEREN_Main_Window.sendFun.EnqueueTask(x);
                                }
                            }
                            break;
                        case "PRILEREN_DeviceFlow_TextBoxTimeConstatn":
                            {
                                // Truncated to a whole number, as in TextChange.
                                ushort constant = (ushort)Convert.ToDecimal(sendTextBox.Text);
                                Data_Return x = PRILEREN_DeviceFlow_BoostInterface_Order.Set_Output_BoostTimeConstant(this, paraentBoostInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, (ushort)constant, paraentBoostInterface.paraentDeviceFlow);
                                if (PRILEREN_DeviceFlow_UserControl.select != 0 && paraentBoostInterface.paraentDeviceFlow.addr == 255 || paraentBoostInterface.paraentDeviceFlow.addr >= 1 && paraentBoostInterface.paraentDeviceFlow.addr <= 254)
                                {
                                    PRILEREN_Main_Window.sendFun.EnqueueTask(x);
                                }
                            }
                            break;
                        case "PRILEREN_DeviceFlow_TextBoxBoostBassBoostFreq":
                            {
                                ushort freq = (ushort)Convert.ToDecimal(sendTextBox.Text);
                                Data_Return x = PRILEREN_DeviceFlow_BoostInterface_Order.Set_Output_BoostBassFreq(this, paraentBoostInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, (ushort)freq, paraentBoostInterface.paraentDeviceFlow);
                                if (PRILEREN_DeviceFlow_UserControl.select != 0 && paraentBoostInterface.paraentDeviceFlow.addr == 255 || paraentBoostInterface.paraentDeviceFlow.addr >= 1 && paraentBoostInterface.paraentDeviceFlow.addr <= 254)
                                {
                                    PRILEREN_Main_Window.sendFun.EnqueueTask(x);
                                }
                            }
                            break;
                        case "PRILEREN_DeviceFlow_TextBoxBoostGain":
                            {
                                // Tenths of the box value, so "6.0" is sent as 60.
                                byte value = Convert.ToByte(Convert.ToDecimal(sendTextBox.Text) * 10);
                                // isInit stays set here. If this changes the slider value,
                                // SliderBoostGain_ValueChanged rewrites the box and queues its own
                                // gain command through EnqueueTask, in addition to the send below.
                                PRILEREN_DeviceFlow_SliderBoostGain.Value = Convert.ToDouble(sendTextBox.Text) * 10;
                                Data_Return x = PRILEREN_DeviceFlow_BoostInterface_Order.Set_Output_BoostBoost(this, paraentBoostInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, value, paraentBoostInterface.paraentDeviceFlow);
                                if (PRILEREN_DeviceFlow_UserControl.select != 0 && paraentBoostInterface.paraentDeviceFlow.addr == 255 || paraentBoostInterface.paraentDeviceFlow.addr >= 1 && paraentBoostInterface.paraentDeviceFlow.addr <= 254)
                                {
                                    // This gain send goes through EnqueueTask3, while every other
                                    // send in the control uses EnqueueTask.
                                    PRILEREN_Main_Window.sendFun.EnqueueTask3(x);
                                }
                            }
                            break;
                    }
                }
            }
        }
    }
}

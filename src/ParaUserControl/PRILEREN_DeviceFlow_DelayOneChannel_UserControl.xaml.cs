/*
 * Edits one output channel's delay through three linked text boxes, Frame, Second and Merers, and
 * sends the delay to the device as a frame count. Frame = Second * 96 and Merers = Second * 0.34,
 * so typing in any box recomputes the other two and queues Set_Output_DelayDelay for channel ChNo.
 * TextChange reacts to every edit while isInit and the box's isSend are set. PreviewKeyDownFun
 * does the same work when Enter is pressed, without those two checks. The device flow control,
 * which supplies the address and the stored data, is reached through the parent delay window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PRILEREN.ParaWindows;
using PRILEREN.ParaWindowsOrder;
using PRILEREN.DLL_Common;
using PRILEREN.PublicFunction;
using System.Windows.Input;

namespace PRILEREN.ParaUserControl
{
    /// <summary>
    /// PRILEREN_DeviceFlow_DelayOneChannel_UserControl.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_DeviceFlow_DelayOneChannel_UserControl : UserControl, BackPress
    {
        /// <summary>
        /// Channel index passed to every delay command. It must be set before the first edit sends,
        /// because its default of 0 addresses channel 0.
        /// </summary>
        public int ChNo;
        /// <summary>
        /// Walks two Grid parents to the delay window. A different nesting makes an intermediate
        /// cast null, and the chained Parent access throws.
        /// </summary>
        PRILEREN_DeviceFlow_DelayInterface_Window paraentDelayInterface
        {
            get { return (((this.Parent as Grid).Parent as Grid).Parent as PRILEREN_DeviceFlow_DelayInterface_Window); }
        }
        /// <summary>
        /// While this is false, TextChange ignores every edit. PreviewKeyDownFun does not check it.
        /// </summary>
        public bool isInit = true;

        public PRILEREN_DeviceFlow_DelayOneChannel_UserControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Writing the other two boxes' Text here raises their own TextChanged. Whether that nested
        /// change sends again depends on their isSend flag, and a change repeats the three-way
        /// conversion from the box that changed.
        /// </summary>
        private void TextChange(object sender, TextChangedEventArgs e)
        {
            PublicFuntion_NumericTextBox setTextBox = sender as PublicFuntion_NumericTextBox;
            if (isInit)
            {
                if (setTextBox.isSend)
                {
                    // Skips the partial entries a user types on the way to a number, such as empty
                    // text, a lone minus sign or a lone point, before parsing.
                    if (!setTextBox.Text.Equals("")&&!setTextBox.Text.Equals("-")&&!setTextBox.Text.Contains(" ")&&decimal.TryParse(setTextBox.Text, out _))
                    {
                        // Values outside the box's own Minimum and Maximum are dropped without a
                        // message, and nothing is sent or recomputed.
                        if ((Convert.ToDecimal(setTextBox.Text) >= setTextBox.Minimum) && (Convert.ToDecimal(setTextBox.Text) <= setTextBox.Maximum))
                        {
                            switch (setTextBox.Name)
                            {
                                case "PRILEREN_Device_OneDelay_TextBoxFrame":
                                    // The double-to-ushort cast truncates, so 100.7 sends 100
                                    // frames while Second shows 1.049 and Merers 0.357.
                                    ushort frame = (ushort)Convert.ToDouble(setTextBox.Text);
                                    PRILEREN_Device_OneDelay_TextBoxSecond.Text = (Convert.ToDouble(setTextBox.Text) / 96).ToString("f3");
                                    PRILEREN_Device_OneDelay_TextBoxMerers.Text = (Convert.ToDouble(setTextBox.Text) / 96 * 0.34).ToString("f3");
                                    Data_Return sendFlag = PRILEREN_DeviceFlow_DelayInterface_Order.Set_Output_DelayDelay(this, paraentDelayInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, frame, paraentDelayInterface.paraentDeviceFlow);
                                    // This is the same address test as the other handlers: (select
                                    // != 0 and addr 255) or addr 1 to 254. Otherwise the built
                                    // command is dropped.
                                    if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentDelayInterface.paraentDeviceFlow.addr == 255) || ((paraentDelayInterface.paraentDeviceFlow.addr > 0) && (paraentDelayInterface.paraentDeviceFlow.addr <= 254)))
                                    {
                                        PRILEREN_Main_Window.sendFun.EnqueueTask(sendFlag);
                                    }
                                    break;
                                case "PRILEREN_Device_OneDelay_TextBoxSecond":
                                    // Converts seconds to frames: 2 gives 192 frames and shows
                                    // Merers 0.680. The displayed Frame text is capped at 1400, so
                                    // 15 shows 1400 rather than 1440.
                                    ushort frame1 = (ushort)(Convert.ToDecimal(setTextBox.Text) * 96);
                                    if (Convert.ToDouble(setTextBox.Text) * 96 > 1400)
                                    {
                                        PRILEREN_Device_OneDelay_TextBoxFrame.Text = 1400.ToString();
                                    }
                                    else
                                    {
                                        PRILEREN_Device_OneDelay_TextBoxFrame.Text = (Convert.ToDouble(setTextBox.Text) * 96).ToString("f0");
                                    }
                                    // Second * 96 / 96 * 0.34 is simply Second * 0.34. The 4.96
                                    // cap matches the frame cap, because 1400 / 96 * 0.34 is about
                                    // 4.958.
                                    if ((Convert.ToDouble(setTextBox.Text) * 96 / 96 * 0.34) > 4.96)
                                    {
                                        PRILEREN_Device_OneDelay_TextBoxMerers.Text = "4.96";
                                    }
                                    else
                                    {
                                        PRILEREN_Device_OneDelay_TextBoxMerers.Text = (Convert.ToDouble(setTextBox.Text) * 96 / 96 * 0.34).ToString("f3");
                                    }
                                    Data_Return sendFlag2 = PRILEREN_DeviceFlow_DelayInterface_Order.Set_Output_DelayDelay(this, paraentDelayInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, frame1, paraentDelayInterface.paraentDeviceFlow);
                                    if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentDelayInterface.paraentDeviceFlow.addr == 255) || ((paraentDelayInterface.paraentDeviceFlow.addr > 0) && (paraentDelayInterface.paraentDeviceFlow.addr <= 254)))
                                    {
                                        PRILEREN_Main_Window.sendFun.EnqueueTask(sendFlag2);
                                    }
                                    break;
                                case "PRILEREN_Device_OneDelay_TextBoxMerers":
                                    // Converts meters to frames as Merers / 0.34 * 96. So 0.34
                                    // gives 96 frames and Second 1.000, and 0.68 gives 192 frames
                                    // and Second 2.000. This branch applies no display caps.
                                    ushort frame2 = (ushort)(Convert.ToDouble(setTextBox.Text) / 0.34 * 96);
                                    PRILEREN_Device_OneDelay_TextBoxFrame.Text = (Convert.ToDouble(setTextBox.Text) / 0.34 * 96).ToString("f0");
                                    PRILEREN_Device_OneDelay_TextBoxSecond.Text = (Convert.ToDouble(setTextBox.Text) / 0.34 * 96 / 96).ToString("f3");
                                    Data_Return sendFlag3 = PRILEREN_DeviceFlow_DelayInterface_Order.Set_Output_DelayDelay(this, paraentDelayInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, frame2, paraentDelayInterface.paraentDeviceFlow);
                                    if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentDelayInterface.paraentDeviceFlow.addr == 255) || ((paraentDelayInterface.paraentDeviceFlow.addr > 0) && (paraentDelayInterface.paraentDeviceFlow.addr <= 254)))
                                    {
                                        PRILEREN_Main_Window.sendFun.EnqueueTask(sendFlag3);
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same conversions and sends as TextChange when Enter is pressed. It ignores
        /// isInit and isSend, so Enter sends any valid in-range value even when typing alone would
        /// not.
        /// </summary>
        private void PreviewKeyDownFun(object sender, KeyEventArgs e)
        {
            PublicFuntion_NumericTextBox setTextBox = sender as PublicFuntion_NumericTextBox;
            if (e.Key == Key.Return)
            {
                // Uses the same partial-entry filter as TextChange, so Enter on empty or
                // half-typed text does nothing.
                if (!setTextBox.Text.Equals("") && !setTextBox.Text.Equals("-") && !setTextBox.Text.Contains(" ") && decimal.TryParse(setTextBox.Text, out _))
                {
                    if ((Convert.ToDecimal(setTextBox.Text) >= setTextBox.Minimum) && (Convert.ToDecimal(setTextBox.Text) <= setTextBox.Maximum))
                    {
                        switch (setTextBox.Name)
                        {
                            case "PRILEREN_Device_OneDelay_TextBoxFrame":
                                ushort frame = (ushort)Convert.ToDouble(setTextBox.Text);
                                PRILEREN_Device_OneDelay_TextBoxSecond.Text = (Convert.ToDouble(setTextBox.Text) / 96).ToString("f3");
                                PRILEREN_Device_OneDelay_TextBoxMerers.Text = (Convert.ToDouble(setTextBox.Text) / 96 * 0.34).ToString("f3");
                                Data_Return sendFlag = PRILEREN_DeviceFlow_DelayInterface_Order.Set_Output_DelayDelay(this, paraentDelayInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, frame, paraentDelayInterface.paraentDeviceFlow);
                                if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentDelayInterface.paraentDeviceFlow.addr == 255) || ((paraentDelayInterface.paraentDeviceFlow.addr > 0) && (paraentDelayInterface.paraentDeviceFlow.addr <= 254)))
                                {
                                    PRILEREN_Main_Window.sendFun.EnqueueTask(sendFlag);
                                }
                                break;
                            case "PRILEREN_Device_OneDelay_TextBoxSecond":
                                ushort frame1 = (ushort)(Convert.ToDecimal(setTextBox.Text) * 96);
                                // The same display caps of 1400 frames and 4.96 Merers apply as in
                                // TextChange.
                                if (Convert.ToDouble(setTextBox.Text) * 96 > 1400)
                                {
                                    PRILEREN_Device_OneDelay_TextBoxFrame.Text = 1400.ToString();
                                }
                                else
                                {
                                    PRILEREN_Device_OneDelay_TextBoxFrame.Text = (Convert.ToDouble(setTextBox.Text) * 96).ToString("f0");
                                }
                                if ((Convert.ToDouble(setTextBox.Text) * 96 / 96 * 0.34) > 4.96)
                                {
                                    PRILEREN_Device_OneDelay_TextBoxMerers.Text = "4.96";
                                }
                                else
                                {
                                    PRILEREN_Device_OneDelay_TextBoxMerers.Text = (Convert.ToDouble(setTextBox.Text) * 96 / 96 * 0.34).ToString("f3");
                                }
                                Data_Return sendFlag2 = PRILEREN_DeviceFlow_DelayInterface_Order.Set_Output_DelayDelay(this, paraentDelayInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, frame1, paraentDelayInterface.paraentDeviceFlow);
                                if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentDelayInterface.paraentDeviceFlow.addr == 255) || ((paraentDelayInterface.paraentDeviceFlow.addr > 0) && (paraentDelayInterface.paraentDeviceFlow.addr <= 254)))
                                {
                                    PRILEREN_Main_Window.sendFun.EnqueueTask(sendFlag2);
                                }
                                break;
                            case "PRILEREN_Device_OneDelay_TextBoxMerers":
                                ushort frame2 = (ushort)(Convert.ToDouble(setTextBox.Text) / 0.34 * 96);
                                PRILEREN_Device_OneDelay_TextBoxFrame.Text = (Convert.ToDouble(setTextBox.Text) / 0.34 * 96).ToString("f0");
                                PRILEREN_Device_OneDelay_TextBoxSecond.Text = (Convert.ToDouble(setTextBox.Text) / 0.34 * 96 / 96).ToString("f3");
                                Data_Return sendFlag3 = PRILEREN_DeviceFlow_DelayInterface_Order.Set_Output_DelayDelay(this, paraentDelayInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, ChNo, frame2, paraentDelayInterface.paraentDeviceFlow);
                                if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentDelayInterface.paraentDeviceFlow.addr == 255) || ((paraentDelayInterface.paraentDeviceFlow.addr > 0) && (paraentDelayInterface.paraentDeviceFlow.addr <= 254)))
                                {
                                    PRILEREN_Main_Window.sendFun.EnqueueTask(sendFlag3);
                                }
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only a state of 1 counts as success; any other value shows a message box. The other
        /// arguments are not read.
        /// </summary>
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            if (!last_cmd_state.Equals((byte)1))
            {
                MessageBox.Show("Data transmission failed!");
            }
        }
    }
}

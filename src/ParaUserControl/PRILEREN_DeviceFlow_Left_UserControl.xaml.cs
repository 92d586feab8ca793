/*
 * Shows and edits the gain and mute of four output channels for the device held by the enclosing
 * flow control. InitSystemInfoData copies gains and mute flags from the parent's deviceAllInfor
 * into text boxes, sliders and toggle buttons. Gains are stored in tenths and shown divided by ten
 * with one decimal. The isInit flag gates the slider and text handlers so that code-driven updates
 * do not echo into each other. User edits become commands built by PRILEREN_DeviceFlow_Left_Order
 * and queued on PRILEREN_Main_Window.sendFun only when the parent's address test passes. The whole
 * control is disabled while the device's lock flag is nonzero.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using PRILEREN.DLL_Common;
using PRILEREN.ParaUserControlOrder;

namespace PRILEREN.ParaUserControl
{
    public partial class PRILEREN_DeviceFlow_Left_UserControl : UserControl, BackPress 
    {
        
        /// <summary>
        /// Walks three parents up: this control sits in a Grid, inside a Grid, inside
        /// PRILEREN_DeviceFlow_UserControl. If the XAML nesting changes, this cast throws.
        /// </summary>
        public PRILEREN_DeviceFlow_UserControl paraentDeviceFlow { get { return (PRILEREN_DeviceFlow_UserControl)((Grid)((Grid)this.Parent).Parent).Parent; } }
        /// <summary>
        /// 是否初始化完毕
        /// </summary>
        private bool isInit = true;
        
        public PRILEREN_DeviceFlow_Left_UserControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 初始化界面数据
        /// </summary>
        public void InitSystemInfoData()
        {
            // With isInit false, the Text assignments below fail the isInit check in
            // Gain_TextChanged, so they queue no commands. The Slider assignments likewise fail it
            // in Slider_ValueChanged, so they do not rewrite the boxes or set isSend.
            isInit = false;             //初始化数据中无法发数据
            // Index 0 to 3 are channels one to four, with Fore being the fourth. A stored gain of
            // -125 shows as "-12.5".
            PRILEREN_DeviceFlow_Left_TextBoxChannelOne.Text = (paraentDeviceFlow.deviceAllInfor.DSPParameter.output_gain[0].gain / 10.0f).ToString("f1");
            PRILEREN_DeviceFlow_Left_TextBoxChannelTwo.Text = (paraentDeviceFlow.deviceAllInfor.DSPParameter.output_gain[1].gain / 10.0f).ToString("f1");
            PRILEREN_DeviceFlow_Left_TextBoxChannelThree.Text = (paraentDeviceFlow.deviceAllInfor.DSPParameter.output_gain[2].gain / 10.0f).ToString("f1");
            PRILEREN_DeviceFlow_Left_TextBoxChannelFore.Text = (paraentDeviceFlow.deviceAllInfor.DSPParameter.output_gain[3].gain / 10.0f).ToString("f1");

            // Sliders hold the raw tenth values, so a slider at -125 matches the text "-12.5".
            PRILEREN_DeviceFlow_Left_SliderChannelOne.Value = paraentDeviceFlow.deviceAllInfor.DSPParameter.output_gain[0].gain;
            PRILEREN_DeviceFlow_Left_SliderChannelTwo.Value = paraentDeviceFlow.deviceAllInfor.DSPParameter.output_gain[1].gain;
            PRILEREN_DeviceFlow_Left_SliderChannelThree.Value = paraentDeviceFlow.deviceAllInfor.DSPParameter.output_gain[2].gain;
            PRILEREN_DeviceFlow_Left_SliderChannelFore.Value = paraentDeviceFlow.deviceAllInfor.DSPParameter.output_gain[3].gain;

            // Convert.ToBoolean gives true for any nonzero flag, so a checked button means the
            // channel is muted.
            PRILEREN_DeviceFlow_Left_ToggleButtonChannelOne.IsChecked = Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Output_Mute.Ch1_Mute);
            PRILEREN_DeviceFlow_Left_ToggleButtonChannelTwo.IsChecked = Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Output_Mute.Ch2_Mute);
            PRILEREN_DeviceFlow_Left_ToggleButtonChannelThree.IsChecked = Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Output_Mute.Ch3_Mute);
            PRILEREN_DeviceFlow_Left_ToggleButtonChannelFore.IsChecked = Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Output_Mute.Ch4_Mute);
            //根据锁定状态禁止操作
            RefreshLockfun();
            // Set back only after RefreshLockfun, so user edits made from here on reach the
            // handlers.
            isInit = true;                 //终止更新数据
        }

        /// <summary>
        /// Applies a received mute structure to the four toggles. Setting IsChecked from code
        /// raises Checked or Unchecked but not Click, so this queues no mute commands.
        /// </summary>
        public void InitOutputMuteFun(PRILEREN.DLL_Common.Type_Output_Mute type_Output_Mute)
        {
            // When the all-mute flag is 1, all four buttons are checked whatever the per-channel
            // flags hold.
            if (type_Output_Mute.OutputAllMute.Equals((byte)1))
            {
                PRILEREN_DeviceFlow_Left_ToggleButtonChannelOne.IsChecked = true;
                PRILEREN_DeviceFlow_Left_ToggleButtonChannelTwo.IsChecked = true;
                PRILEREN_DeviceFlow_Left_ToggleButtonChannelThree.IsChecked = true;
                PRILEREN_DeviceFlow_Left_ToggleButtonChannelFore.IsChecked = true;
            }
            else
            {
                PRILEREN_DeviceFlow_Left_ToggleButtonChannelOne.IsChecked = Convert.ToBoolean(type_Output_Mute.Ch1_Mute);
                PRILEREN_DeviceFlow_Left_ToggleButtonChannelTwo.IsChecked = Convert.ToBoolean(type_Output_Mute.Ch2_Mute);
                PRILEREN_DeviceFlow_Left_ToggleButtonChannelThree.IsChecked = Convert.ToBoolean(type_Output_Mute.Ch3_Mute);
                PRILEREN_DeviceFlow_Left_ToggleButtonChannelFore.IsChecked = Convert.ToBoolean(type_Output_Mute.Ch4_Mute);
            }
        }

        /// <summary>
        /// Mirrors a slider into its text box in tenths, so a value of 35 becomes "3.5". It also
        /// marks the box with isSend, a flag Gain_TextChanged requires before it builds a command.
        /// Tags other than "0" to "3" change nothing.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            // False during InitSystemInfoData and while Gain_TextChanged moves a slider, so
            // neither writes text back here.
            if (isInit) 
            {
                switch (slider.Tag.ToString())
                { 
                    case "0":
                        PRILEREN_DeviceFlow_Left_TextBoxChannelOne.Text = (slider.Value/10.0).ToString("f1");
                        PRILEREN_DeviceFlow_Left_TextBoxChannelOne.isSend = true;
                        break;
                    case "1":
                        PRILEREN_DeviceFlow_Left_TextBoxChannelTwo.Text = (slider.Value/10.0).ToString("f1");
                        PRILEREN_DeviceFlow_Left_TextBoxChannelTwo.isSend = true;
                        break;
                    case "2":
                        PRILEREN_DeviceFlow_Left_TextBoxChannelThree.Text = (slider.Value/10.0).ToString("f1");
                        PRILEREN_DeviceFlow_Left_TextBoxChannelThree.isSend = true;
                        break;
                    case "3":
                        PRILEREN_DeviceFlow_Left_TextBoxChannelFore.Text = (slider.Value / 10.0).ToString("f1");
                        PRILEREN_DeviceFlow_Left_TextBoxChannelFore.isSend = true;
                        break;
                
                }   
                
            }
            
        }

        /// <summary>
        /// IsChecked already holds the state after the click: checked sends 1 (mute) and unchecked
        /// sends 0 for the channel in the button's Tag. The command is built in both branches but
        /// queued only when the address test passes.
        /// </summary>
        private void PRILEREN_DeviceFlow_Left_ToggleButtonMute_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton toggleButton = sender as ToggleButton;
            Data_Return data_Return;
            if (toggleButton.IsChecked == true)
            {
                data_Return = PRILEREN_DeviceFlow_Left_Order.Set_Output_Mute(this,
                     paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, Convert.ToInt32(toggleButton.Tag.ToString()) , 1, paraentDeviceFlow);
                // Addresses 1 to 254 always queue. Address 255 queues only when the shared select
                // value is nonzero. With address 0, or 255 with select 0, the command is built but
                // not queued.
                if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 255) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(data_Return);
                }
            }
            else
            {
                data_Return = PRILEREN_DeviceFlow_Left_Order.Set_Output_Mute(this,
                    paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, Convert.ToInt32(toggleButton.Tag.ToString()), 0, paraentDeviceFlow);
                if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 255) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(data_Return);
                }
            }
        }

        /// <summary>
        /// Turns valid text into a tenths gain, moves the matching slider, then builds and queues a
        /// gain command. For example "-3.5" becomes -35.
        /// </summary>
        private void Gain_TextChanged(object sender, TextChangedEventArgs e)
        {
            PublicFunction.PublicFuntion_NumericTextBox textBox = sender as PublicFunction.PublicFuntion_NumericTextBox;
            // Skips empty, "-", spaced or otherwise unparsable text such as "." before
            // Convert.ToDecimal, which would throw on those partial inputs. It sends only when the
            // value is within the box's Minimum and Maximum.
            if (isInit && textBox.isSend && !textBox.Text.Equals("") && !textBox.Text.Equals("-") && !textBox.Text.Contains(" ") && decimal.TryParse(textBox.Text, out _) && Convert.ToDecimal(textBox.Text) >= textBox.Minimum && Convert.ToDecimal(textBox.Text) <= textBox.Maximum)
            {
                // Tag holds the channel index 0 to 3. Any other index skips the slider switch but
                // still reaches Set_Output_Gain.
                UInt16 channel_number = (UInt16)Convert.ToInt32(textBox.Tag.ToString());
                // The decimal-to-Int16 cast truncates toward zero, so "1.25" gives 12 and "-1.25"
                // gives -12.
                Int16 gain = (Int16)(Convert.ToDecimal(textBox.Text) * 10);
                // isInit is cleared while the slider follows the box, so Slider_ValueChanged does
                // not write the text back mid-entry and raise this handler a second time.
                isInit = false;
                switch (channel_number)
                {
                    case 0:
                        PRILEREN_DeviceFlow_Left_SliderChannelOne.Value = gain;
                        break;
                    case 1:
                        PRILEREN_DeviceFlow_Left_SliderChannelTwo.Value = gain;
                        break;
                    case 2:
                        PRILEREN_DeviceFlow_Left_SliderChannelThree.Value = gain;
                        break;
                    case 3:
                        PRILEREN_DeviceFlow_Left_SliderChannelFore.Value = gain;
                        break;
                }
                // Restored so that later slider drags update the text again.
                isInit = true;
                Data_Return data_Return = PRILEREN_DeviceFlow_Left_Order.Set_Output_Gain(this,
                    paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, channel_number, gain, paraentDeviceFlow);
                if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 255) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                {
                    // Queued with EnqueueTask3, whereas the Enter key and mute clicks use
                    // EnqueueTask.
                    PRILEREN_Main_Window.sendFun.EnqueueTask3(data_Return);
                }
            }
        }

        /// <summary>
        /// On Enter, sends the current text again with the same checks as Gain_TextChanged, but
        /// without requiring isInit or isSend. It does not clear isInit, so if the slider value
        /// changes, Slider_ValueChanged rewrites the text in one-decimal form (for example "3"
        /// becomes "3.0"). That rewrite can raise Gain_TextChanged once more.
        /// </summary>
        private void PreviewKeyDownFun(object sender, KeyEventArgs e)
        {
            PublicFunction.PublicFuntion_NumericTextBox textBox = sender as PublicFunction.PublicFuntion_NumericTextBox;
            if (e.Key == Key.Enter&&!textBox.Text.Equals("")
                                  &&!textBox.Text.Equals("-")
                                  && !textBox.Text.Contains(" ")
                                  && decimal.TryParse(textBox.Text, out _)
                                  && Convert.ToDecimal(textBox.Text) >= textBox.Minimum
                                  && Convert.ToDecimal(textBox.Text) <= textBox.Maximum)
            {
                UInt16 channel_number = (UInt16)Convert.ToInt32(textBox.Tag.ToString());
                Int16 gain = (Int16)(Convert.ToDecimal(textBox.Text) * 10);
                switch (channel_number)
                {
                    case 0:
                        PRILEREN_DeviceFlow_Left_SliderChannelOne.Value = gain;
                        break;
                    case 1:
                        PRILEREN_DeviceFlow_Left_SliderChannelTwo.Value = gain;
                        break;
                    case 2:
                        PRILEREN_DeviceFlow_Left_SliderChannelThree.Value = gain;
                        break;
                    case 3:
                        PRILEREN_DeviceFlow_Left_SliderChannelFore.Value = gain;
                        break;
                }
                Data_Return data_Return = PRILEREN_DeviceFlow_Left_Order.Set_Output_Gain(this,
                    paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, channel_number, gain, paraentDeviceFlow);
                if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 255) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(data_Return);
                }
            }
            
        }
        /// <summary>
        /// 接收到响应帧的回调函数
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="cmd"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Backfun(Byte addr, Byte cmd, Byte x, Byte y, Byte last_cmd_state)
        { 
            
        }
        /// <summary>
        /// Any nonzero Lock disables this whole control, sliders, boxes and toggles alike. Called
        /// from InitSystemInfoData, so it follows the stored lock at each refresh.
        /// </summary>
        public void RefreshLockfun()
        {
            this.IsEnabled = (!Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock));
        }
    }
}

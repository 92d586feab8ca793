/*
 * Edits one device's input settings: the sensitivity of each of four channels, a grid of four by
 * five mix routing switches, and a test generator that plays noise or a sine with a set frequency
 * and gain. InitSystemInfoData copies the stored values from the parent device control into the
 * controls. Each change handler then builds a command through
 * PRILEREN_DeviceFlow_InPutInterface_Order and queues it on PRILEREN_Main_Window.sendFun when the
 * address rule allows. Every handler shares the isInit flag, which is false while controls are
 * filled from code so that their change events send nothing. RefreshParafun, RefreshLockfun and
 * CloseWindows let other code reload, relock or close the window, and Backfun reports a failed
 * command.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using PRILEREN.DLL_Common;
using PRILEREN.ParaUserControl;
using PRILEREN.ParaWindowsOrder;
using PRILEREN.PublicFunction;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_DeviceFlow_InPutInterface_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_DeviceFlow_InPutInterface_Window : Window, BackPress, BackPressRefresh
    {
        /// <summary>
        /// The device control this window edits. Its addr, its deviceAllInfor data and its
        /// wondowList are read or changed here.
        /// </summary>
        private PRILEREN_DeviceFlow_UserControl paraentDeviceFlow;
        /// <summary>
        /// True when handlers may send commands. It starts true, and InitSystemInfoData and the
        /// gain text path clear it briefly so that changes made from code do not come back as
        /// commands.
        /// </summary>
        private bool isInit = true;
        /// <summary>
        /// The title shows the parent's address. For example, addr 3 gives "Device3  INPUT".
        /// </summary>
        public PRILEREN_DeviceFlow_InPutInterface_Window(PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            InitializeComponent();
            this.paraentDeviceFlow = oneDeviceFlow;
            this.TitalName.Content = "Device" + paraentDeviceFlow.addr + "  INPUT";
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
        }

        //窗口初始化
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The controls are filled from stored data once on load. Later reloads go through
            // RefreshParafun.
            InitSystemInfoData();
        }

        /// <summary>
        /// 初始化窗体保存的信息
        /// </summary>
        public void InitSystemInfoData()
        {
            // Setting SelectedIndex, IsChecked, Text and the slider Value below raises the same
            // events as user input, and every handler that checks isInit returns at once while it
            // is false.
            isInit = false;
            // The stored sensitivity value is used directly as the combo box index, so the item
            // order in each combo box must match the stored codes 0, 1, 2 and so on.
            PRILEREN_DeviceFlow_Input_CboLingMinDuCh1.SelectedIndex = paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch1;
            PRILEREN_DeviceFlow_Input_CboLingMinDuCh2.SelectedIndex = paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch2;
            PRILEREN_DeviceFlow_Input_CboLingMinDuCh3.SelectedIndex = paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch3;
            PRILEREN_DeviceFlow_Input_CboLingMinDuCh4.SelectedIndex = paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch4;

            // Each of the four outputs, mixrouter[0] to mixrouter[3], has five inputs. In every
            // Router_ChN panel, child i+1 is the toggle for input i, and child 0 is skipped. A
            // gain of 0 shows the toggle on and any other gain shows it off, which matches
            // MixRouteSelect sending 0 for on and -1500 for off. If mixrouter is null, the toggles
            // keep their current states.
            for (int i = 0; i < 5; i++)
            {
                if (paraentDeviceFlow.deviceAllInfor.DSPParameter.mixrouter != null)
                {
                    if (paraentDeviceFlow.deviceAllInfor.DSPParameter.mixrouter[0].mixrouter_Out_In[i].gain == 0)
                    {
                        (this.Router_Ch1_StaticPannel.Children[i + 1] as ToggleButton).IsChecked = true;
                    }
                    else
                    {
                        (this.Router_Ch1_StaticPannel.Children[i + 1] as ToggleButton).IsChecked = false;
                    }
                    if (paraentDeviceFlow.deviceAllInfor.DSPParameter.mixrouter[1].mixrouter_Out_In[i].gain == 0)
                    {
                        (this.Router_Ch2_StaticPannel.Children[i + 1] as ToggleButton).IsChecked = true;
                    }
                    else
                    {
                        (this.Router_Ch2_StaticPannel.Children[i + 1] as ToggleButton).IsChecked = false;
                    }
                    if (paraentDeviceFlow.deviceAllInfor.DSPParameter.mixrouter[2].mixrouter_Out_In[i].gain == 0)
                    {
                        (this.Router_Ch3_StaticPannel.Children[i + 1] as ToggleButton).IsChecked = true;
                    }
                    else
                    {
                        (this.Router_Ch3_StaticPannel.Children[i + 1] as ToggleButton).IsChecked = false;
                    }
                    if (paraentDeviceFlow.deviceAllInfor.DSPParameter.mixrouter[3].mixrouter_Out_In[i].gain == 0)
                    {
                        (this.Router_Ch4_StaticPannel.Children[i + 1] as ToggleButton).IsChecked = true;
                    }
                    else
                    {
                        (this.Router_Ch4_StaticPannel.Children[i + 1] as ToggleButton).IsChecked = false;
                    }
                }
            }

            //设置Noise
            if (paraentDeviceFlow.deviceAllInfor.DSPParameter.noise_sel.Num == 0)
            {
                // A noise_sel.Num of 0 means sine and any other value means noise. This matches
                // the codes NoiseAndSineClick sends: 0 for sine, 1 for noise.
                PRILEREN_DeviceFlow_Input_GenNoise.IsChecked = false;
                PRILEREN_DeviceFlow_Input_GenSine.IsChecked = true;
            }
            else
            {
                PRILEREN_DeviceFlow_Input_GenNoise.IsChecked = true;
                PRILEREN_DeviceFlow_Input_GenSine.IsChecked = false;
            }
            PRILEREN_DeviceFlow_Input_GenFre.Text = paraentDeviceFlow.deviceAllInfor.DSPParameter.signal_sine.Fre.ToString();
            // The gain is stored in tenths. The text box shows it divided by ten and the slider
            // takes the raw value, so a stored -125 shows as "-12.5" in the text box and as -125
            // on the slider.
            PRILEREN_DeviceFlow_Input_GenGain.Text = ((float)paraentDeviceFlow.deviceAllInfor.DSPParameter.noise_gain.gain / 10).ToString("f1");
            PRILEREN_DeviceFlow_Input_GenSliderGain.Value = (double)paraentDeviceFlow.deviceAllInfor.DSPParameter.noise_gain.gain;

            //判断是否禁用
            RefreshLockfun();
            // isInit is restored only after RefreshLockfun, so nothing in the whole fill sends a
            // command.
            this.isInit = true;
        }

        //拖拽窗口
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A left-button press anywhere on the window drags it.
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }

        //窗口框架按钮
        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
            // Closing raises Window_Closed, which removes this window from the parent's list.
            this.Close();
            return;
        }

        //输入灵敏度选择
        private void InputSensitivitySelection(object sender, SelectionChangedEventArgs e)
        {
            if (isInit == true)
            {
                ComboBox tag = sender as ComboBox;
                // The combo box Tag holds the channel number as text, and SelectedIndex is sent as
                // the sensitivity byte. An index of -1 (no selection) becomes 255 through the byte
                // cast.
                int Channel = Convert.ToInt32(tag.Tag.ToString());
                byte data = (byte)tag.SelectedIndex;
                Data_Return oneReturn = PRILEREN_DeviceFlow_InPutInterface_Order.Set_Intput_LingMinDu(this, paraentDeviceFlow.addr,
                    PRILEREN_DeviceFlow_UserControl.select, Channel, data, paraentDeviceFlow);
                // The send rule is the same in every handler. Addresses 1 to 254 are always
                // queued, 0xFF is queued only when the static select is nonzero, and 0 is never
                // queued. The Order call has already run in every case.
                if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 0xFF) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(oneReturn);
                }
            }
        }

        //混音器按钮指令
        private void MixRouteSelect(object sender, RoutedEventArgs e)
        {
            if (isInit == true)
            {
                ToggleButton tag = sender as ToggleButton;
                Data_Return paraReturn;
                Data_Return paraReturn_R;
                string tagSelect = tag.Tag.ToString();
                // The Tag must have the form "x+y". For example, "2+3" gives x = 2 and y = 3.
                // Without a "+", IndexOf returns -1 and Substring(0, -1) throws.
                int x = Convert.ToInt32(tagSelect.Substring(0, tagSelect.IndexOf("+")));
                int y = Convert.ToInt32(tagSelect.Substring(tagSelect.IndexOf("+") + 1, tagSelect.Length - tagSelect.IndexOf("+") - 1));
                // Checked routes the input with a gain of 0. Unchecked sends -1500, which
                // InitSystemInfoData reads back as off because it is not 0.
                if (tag.IsChecked == true)
                {
                    paraReturn = PRILEREN_DeviceFlow_InPutInterface_Order.Set_MixRouter(this,paraentDeviceFlow.addr,
                            PRILEREN_DeviceFlow_UserControl.select,x,y,0, paraentDeviceFlow);
                    if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 0xFF) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                    {
                        PRILEREN_Main_Window.sendFun.EnqueueTask(paraReturn);
                    }
                }
                else
                {
                    paraReturn_R = PRILEREN_DeviceFlow_InPutInterface_Order.Set_MixRouter(this,paraentDeviceFlow.addr,
                         PRILEREN_DeviceFlow_UserControl.select, x, y, -1500, paraentDeviceFlow);
                    if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 0xFF) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                    {
                        PRILEREN_Main_Window.sendFun.EnqueueTask(paraReturn_R);
                    }
                }
            }
        }

        //NoiseAndSine按钮指令
        private void NoiseAndSineClick(object sender, RoutedEventArgs e)
        {
            if (isInit == true)
            {
                ToggleButton tag = sender as ToggleButton;
                Data_Return paraReturn;
                Data_Return paraReturn_Noise;
                Data_Return paraReturn_Sine;
                Data_Return paraReturn_R;
                // The two buttons work as one pair, with code 1 for noise and 0 for sine. Checking
                // one selects it and unchecks the other. Unchecking one selects the other and
                // checks it, so after each click one of the two is checked and the device has been
                // told which.
                switch (tag.Name)
                {
                    case "PRILEREN_DeviceFlow_Input_GenNoise":
                        if (tag.IsChecked == true)
                        {
                            paraReturn_Noise = PRILEREN_DeviceFlow_InPutInterface_Order.Set_Gen_Sel(this,paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select
                                ,(byte)1, paraentDeviceFlow);
                            if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 0xFF) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                            {
                                PRILEREN_Main_Window.sendFun.EnqueueTask(paraReturn_Noise);
                            }
                            PRILEREN_DeviceFlow_Input_GenSine.IsChecked = false;
                        }
                        else
                        {
                            paraReturn_Sine = PRILEREN_DeviceFlow_InPutInterface_Order.Set_Gen_Sel(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select
                                 , (byte)0, paraentDeviceFlow);
                            if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 0xFF) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                            {
                                PRILEREN_Main_Window.sendFun.EnqueueTask(paraReturn_Sine);
                            }
                            PRILEREN_DeviceFlow_Input_GenSine.IsChecked = true;
                        }
                        break;
                    case "PRILEREN_DeviceFlow_Input_GenSine":
                        if (tag.IsChecked == true)
                        {
                            paraReturn = PRILEREN_DeviceFlow_InPutInterface_Order.Set_Gen_Sel(this,paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select
                                ,(byte)0, paraentDeviceFlow);
                            if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 0xFF) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                            {
                                PRILEREN_Main_Window.sendFun.EnqueueTask(paraReturn);
                            }
                            PRILEREN_DeviceFlow_Input_GenNoise.IsChecked = false;
                        }
                        else
                        {
                            paraReturn_R = PRILEREN_DeviceFlow_InPutInterface_Order.Set_Gen_Sel(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select
                                , (byte)1, paraentDeviceFlow);
                            if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 0xFF) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                            {
                                PRILEREN_Main_Window.sendFun.EnqueueTask(paraReturn_R);
                            }
                            PRILEREN_DeviceFlow_Input_GenNoise.IsChecked = true;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        //Gen文本框值改变
        private void TextChange(object sender, TextChangedEventArgs e)
        {
            PublicFuntion_NumericTextBox tag = sender as PublicFuntion_NumericTextBox;
            // The text is checked before anything is converted. It must not be empty, a lone "-"
            // or hold a space, and must parse, so that Convert.ToDecimal does not throw on partial
            // input while the user is typing. Values outside Minimum..Maximum are dropped without
            // sending.
            if (isInit == true && tag.isSend == true && !tag.Text.Equals("") && !tag.Text.Equals("-") && !tag.Text.Contains(" ") && decimal.TryParse(tag.Text, out _)
                && Convert.ToDecimal(tag.Text) >= tag.Minimum && Convert.ToDecimal(tag.Text) <= tag.Maximum)
            {
                Data_Return paraReturn;
                Data_Return paraReturn_R;

                switch (tag.Name)
                {
                    case "PRILEREN_DeviceFlow_Input_GenFre":
                        // The cast to short drops any fraction. For example, "440.7" sends 440.
                        short fre = (short)Convert.ToDecimal(tag.Text);
                        paraReturn = PRILEREN_DeviceFlow_InPutInterface_Order.Set_Noice_Fre(this,paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select
                            , fre, paraentDeviceFlow);
                        if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 0xFF) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                        {
                            PRILEREN_Main_Window.sendFun.EnqueueTask(paraReturn);
                        }
                        break;
                    case "PRILEREN_DeviceFlow_Input_GenGain":
                        // The dB text becomes tenths. For example, "-12.5" becomes -125. isInit is
                        // cleared while the slider follows, so GenGain_ValueChanged does not write
                        // the value back to this text box mid-entry.
                        short gain = (short)(Convert.ToDecimal(tag.Text) * 10);
                        isInit = false;
                        PRILEREN_DeviceFlow_Input_GenSliderGain.Value = gain;
                        isInit = true;
                        paraReturn_R = PRILEREN_DeviceFlow_InPutInterface_Order.Set_Gen_Gain(this,paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select
                            , gain, paraentDeviceFlow);
                        if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 0xFF) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                        {
                            PRILEREN_Main_Window.sendFun.EnqueueTask(paraReturn_R);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        
        //按下enter键
        private void PreviewKeyDownFun(object sender, KeyEventArgs e)
        {
            PublicFuntion_NumericTextBox tag = sender as PublicFuntion_NumericTextBox;

            // Enter sends the current text again and applies the same checks as TextChange, except
            // that tag.isSend is not tested.
            if (this.isInit == true && e.Key == Key.Enter && !tag.Text.Equals("") && !tag.Text.Equals("-") && !tag.Text.Contains(" ") && decimal.TryParse(tag.Text, out _)
                && Convert.ToDecimal(tag.Text) >= tag.Minimum && Convert.ToDecimal(tag.Text) <= tag.Maximum)
            {
                Data_Return paraReturn;
                Data_Return paraReturn_R;
                switch (tag.Name)
                {
                    case "PRILEREN_DeviceFlow_Input_GenFre":
                        short fre = (short)Convert.ToDecimal(tag.Text);
                        paraReturn = PRILEREN_DeviceFlow_InPutInterface_Order.Set_Noice_Fre(this,paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select
                            , fre, paraentDeviceFlow);
                        if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 0xFF) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                        {
                            PRILEREN_Main_Window.sendFun.EnqueueTask(paraReturn);
                        }
                        break;
                    case "PRILEREN_DeviceFlow_Input_GenGain":
                        short gain = (short)(Convert.ToDecimal(tag.Text) * 10);
                        paraReturn_R = PRILEREN_DeviceFlow_InPutInterface_Order.Set_Gen_Gain(this,paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select
                            , gain, paraentDeviceFlow);
                        // The slider is set while isInit is true, so GenGain_ValueChanged also
                        // runs and rewrites the text in f1 form. For example, "-12" becomes
                        // "-12.0".
                        PRILEREN_DeviceFlow_Input_GenSliderGain.Value = gain;
                        if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 0xFF) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                        {
                            PRILEREN_Main_Window.sendFun.EnqueueTask(paraReturn_R);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        //滑块值改变
        private void GenGain_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider tag = sender as Slider;
            if (this.isInit == true)
            {
                // The slider works in tenths, and the cast truncates. For example, 37.8 becomes
                // 37, which shows as "3.7". The text is written with isInit true, so when it
                // changes, TextChange checks it and, if isSend is set and the value is in range,
                // queues the gain command.
                short gain = (short)tag.Value;
                PRILEREN_DeviceFlow_InPutInterface_Order.Set_Gen_Gain(this,paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select
                    , gain, paraentDeviceFlow);
                PRILEREN_DeviceFlow_Input_GenGain.Text = (gain / 10.0).ToString("f1");
            }
        }

        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            // A state of 0x01 is taken as success. Any other state shows a message box, and the
            // other arguments are not read.
            if (last_cmd_state != 0x01)
            {
                MessageBox.Show("Data transmission failed!");
            }
        }

        public void RefreshLockfun()
        {
            // A nonzero Lock disables all four grids and a zero Lock enables them. The value is
            // read again on each call, so calling this after the lock changes applies the new
            // state.
            this.AllGrid1.IsEnabled = !Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
            this.AllGrid2.IsEnabled = !Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
            this.AllGrid3.IsEnabled = !Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
            this.AllGrid4.IsEnabled = !Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Removing this window keeps the parent's wondowList from holding a closed window.
            paraentDeviceFlow.wondowList.Remove(this);
        }
        //主界面修改值时做刷新处理
        public void RefreshParafun()
        {
            // Runs the full load again, including the lock state, with isInit cleared so the
            // refreshed values are not sent back to the device.
            InitSystemInfoData();
        }
        //关闭窗口
        public void CloseWindows()
        {
            // Closing from code also raises Window_Closed, so the window leaves the parent's list
            // here too.
            this.Close();
        }
    }
}

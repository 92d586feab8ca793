/*
 * Drives the center strip of the device-flow view. It shows the input and output all-mute state
 * and eight level meters, and turns mute clicks into device commands. Stored values are read from
 * the parent flow control's deviceAllInfor, which is found by walking up two Grid parents, so the
 * control must sit in that nesting before any method runs. The click handlers build a command
 * through PRILEREN_DeviceFlow_Center_Order and put it on PRILEREN_Main_Window.sendFun only when
 * the address test passes. RefreshLockfun disables the whole strip while the stored lock flag is
 * set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PRILEREN.DLL_Common;
using PRILEREN.ParaUserControlOrder;

namespace PRILEREN.ParaUserControl
{
    /// <summary>
    /// PRILEREN_DeviceFlow_Center_UserControl.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_DeviceFlow_Center_UserControl : UserControl, BackPress
    {
        /// <summary>
        /// Walks Parent three times: Grid, Grid, then the flow control. If the first or second
        /// parent is not a Grid, the as cast yields null and the next Parent access throws
        /// NullReferenceException. A wrong final type returns null, which fails at its first use.
        /// </summary>
        public PRILEREN_DeviceFlow_UserControl paraentDeviceFlow
        {
            get { return (((this.Parent as Grid).Parent as Grid).Parent as PRILEREN_DeviceFlow_UserControl); }
        }
        public PRILEREN_DeviceFlow_Center_UserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Convert.ToBoolean maps any nonzero stored flag to checked and zero to unchecked. Setting
        /// IsChecked from code does not raise Click, so initializing does not send mute commands.
        /// </summary>
        public void InitSystemInfoData()
        {
            PRILEREN_DeviceFlow_Center_InToggleButtonMute.IsChecked = Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.InputAllMute);
            PRILEREN_DeviceFlow_Center_OutToggleButtonMute.IsChecked = Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Output_Mute.OutputAllMute);
            RefreshLockfun();
        }
        /// <summary>
        /// Lets a caller set the output all-mute state and enable or disable only that button. For
        /// example, 1 and false shows the button checked and greyed out, while the input mute
        /// button is left as it was.
        /// </summary>
        public void InitOutputMuteFun(byte outputAllMute, bool isEnable)
        {
            PRILEREN_DeviceFlow_Center_OutToggleButtonMute.IsChecked = Convert.ToBoolean(outputAllMute);
            PRILEREN_DeviceFlow_Center_OutToggleButtonMute.IsEnabled = isEnable;
        }
        /// <summary>
        /// Maps each level to a progress bar value as ActualHeight * (level + 600) / 600. With a
        /// bar 200 high, -600 gives 0, -300 gives 100, 0 gives 200, and a positive level computes
        /// past the height. Before layout ActualHeight is 0, so every bar stays at 0. Input_Level
        /// and Output_Level must each hold at least four entries, indexes 0 to 3.
        /// </summary>
        public void MonitorRefreshFun(Type_Monitor data)
        {
            PRILEREN_DeviceFlow_Center_PbInChannelOne.Value = (PRILEREN_DeviceFlow_Center_PbInChannelOne.ActualHeight * Convert.ToDouble(data.MonitorInfor.Input_Level[0] + 600) / 600);
            // Only a level strictly above 0 colours the label #BC0505; 0 and below restore #131313
            // on every refresh, so the colour never sticks.
            if (data.MonitorInfor.Input_Level[0] > 0)
            {
                PRILEREN_DeviceFlow_Center_LableInChannelOne.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BC0505"));
            }
            else
            {
                PRILEREN_DeviceFlow_Center_LableInChannelOne.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#131313"));
            }
            PRILEREN_DeviceFlow_Center_PbInChannelTwo.Value = (PRILEREN_DeviceFlow_Center_PbInChannelTwo.ActualHeight * Convert.ToDouble(data.MonitorInfor.Input_Level[1] + 600) / 600);
            if (data.MonitorInfor.Input_Level[1] > 0)
            {
                PRILEREN_DeviceFlow_Center_LableInChannelTwo.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BC0505"));
            }
            else
            {
                PRILEREN_DeviceFlow_Center_LableInChannelTwo.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#131313"));
            }
            PRILEREN_DeviceFlow_Center_PbInChannelThree.Value = (PRILEREN_DeviceFlow_Center_PbInChannelThree.ActualHeight * Convert.ToDouble(data.MonitorInfor.Input_Level[2] + 600) / 600);
            if (data.MonitorInfor.Input_Level[2] > 0)
            {
                PRILEREN_DeviceFlow_Center_LableInChannelThree.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BC0505"));
            }
            else
            {
                PRILEREN_DeviceFlow_Center_LableInChannelThree.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#131313"));
            }
            PRILEREN_DeviceFlow_Center_PbInChannelFore.Value = (PRILEREN_DeviceFlow_Center_PbInChannelFore.ActualHeight * Convert.ToDouble(data.MonitorInfor.Input_Level[3] + 600) / 600);
            if (data.MonitorInfor.Input_Level[3] > 0)
            {
                PRILEREN_DeviceFlow_Center_LableInChannelFore.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BC0505"));
            }
            else
            {
                PRILEREN_DeviceFlow_Center_LableInChannelFore.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#131313"));
            }
            // The output meters repeat the same mapping and threshold for Output_Level indexes 0
            // to 3.
            PRILEREN_DeviceFlow_Center_PbOutChannelOne.Value = (PRILEREN_DeviceFlow_Center_PbOutChannelOne.ActualHeight * Convert.ToDouble(data.MonitorInfor.Output_Level[0] + 600) / 600);
            if (data.MonitorInfor.Output_Level[0] > 0)
            {
                PRILEREN_DeviceFlow_Center_LableOutChannelOne.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BC0505"));
            }
            else
            {
                PRILEREN_DeviceFlow_Center_LableOutChannelOne.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#131313"));
            }
            PRILEREN_DeviceFlow_Center_PbOutChannelTwo.Value = (PRILEREN_DeviceFlow_Center_PbOutChannelTwo.ActualHeight * Convert.ToDouble(data.MonitorInfor.Output_Level[1] + 600) / 600);
            if (data.MonitorInfor.Output_Level[1] > 0)
            {
                PRILEREN_DeviceFlow_Center_LableOutChannelTwo.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BC0505"));
            }
            else
            {
                PRILEREN_DeviceFlow_Center_LableOutChannelTwo.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#131313"));
            }
            PRILEREN_DeviceFlow_Center_PbOutChannelThree.Value = (PRILEREN_DeviceFlow_Center_PbOutChannelThree.ActualHeight * Convert.ToDouble(data.MonitorInfor.Output_Level[2] + 600) / 600);
            if (data.MonitorInfor.Output_Level[2] > 0)
            {
                PRILEREN_DeviceFlow_Center_LableOutChannelThree.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BC0505"));
            }
            else
            {
                PRILEREN_DeviceFlow_Center_LableOutChannelThree.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#131313"));
            }
            PRILEREN_DeviceFlow_Center_PbOutChannelFore.Value = (PRILEREN_DeviceFlow_Center_PbOutChannelFore.ActualHeight * Convert.ToDouble(data.MonitorInfor.Output_Level[3] + 600) / 600);
            if (data.MonitorInfor.Output_Level[3] > 0)
            {
                PRILEREN_DeviceFlow_Center_LableOutChannelFore.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BC0505"));
            }
            else
            {
                PRILEREN_DeviceFlow_Center_LableOutChannelFore.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#131313"));
            }
        }

        /// <summary>
        /// Sends 1 when the button is now checked and 0 when it is not. The command is built in
        /// both cases, but it is queued only if the address test passes.
        /// </summary>
        private void PRILEREN_DeviceFlow_Center_InToggleButtonMute_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Primitives.ToggleButton setBtn = sender as System.Windows.Controls.Primitives.ToggleButton;
            if (setBtn.IsChecked == true)
            {
                Data_Return sendFlag2 = PRILEREN_DeviceFlow_Center_Order.Set_Input_ALLMute(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, 1, paraentDeviceFlow);
                // && binds tighter than ||, so this reads (select != 0 and addr 255) or addr 1 to
                // 254. Addr 0 never queues, addr 255 queues only with a nonzero select, and addr
                // 10 queues whatever select is. When the test fails, the built command is dropped
                // and the button keeps its new state.
                if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentDeviceFlow.addr == 255) || ((paraentDeviceFlow.addr > 0) && (paraentDeviceFlow.addr <= 254)))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(sendFlag2);
                }
            }
            else
            {
                Data_Return sendFlag3 = PRILEREN_DeviceFlow_Center_Order.Set_Input_ALLMute(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, 0, paraentDeviceFlow);
                if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentDeviceFlow.addr == 255) || ((paraentDeviceFlow.addr > 0) && (paraentDeviceFlow.addr <= 254)))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(sendFlag3);
                }
            }
        }

        /// <summary>
        /// Same flow as the input mute click, using Set_Output_AllMute and the same address test.
        /// </summary>
        private void PRILEREN_DeviceFlow_Center_OutToggleButtonMute_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Primitives.ToggleButton setBtn = sender as System.Windows.Controls.Primitives.ToggleButton;
            if (setBtn.IsChecked == true)
            {
                Data_Return sendFlag2 = PRILEREN_DeviceFlow_Center_Order.Set_Output_AllMute(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, 1, paraentDeviceFlow);
                if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentDeviceFlow.addr == 255) || ((paraentDeviceFlow.addr > 0) && (paraentDeviceFlow.addr <= 254)))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(sendFlag2);
                }
            }
            else
            {
                Data_Return sendFlag3 = PRILEREN_DeviceFlow_Center_Order.Set_Output_AllMute(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, 0, paraentDeviceFlow);
                if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentDeviceFlow.addr == 255) || ((paraentDeviceFlow.addr > 0) && (paraentDeviceFlow.addr <= 254)))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(sendFlag3);
                }
            }
        }
        /// <summary>
        /// Only a state of 1 counts as success; any other value shows a message box. The addr, cmd,
        /// x and y values are not read.
        /// </summary>
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            if (!last_cmd_state.Equals((byte)1))
            {
                MessageBox.Show("Data transmission failed!");
            }
        }

        /// <summary>
        /// A nonzero Lock disables the control, and in WPF that disables every child too, so
        /// neither mute button takes input. Zero enables it again.
        /// </summary>
        public void RefreshLockfun()
        {
            this.IsEnabled = Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock) ? false : true;
        }
    }
}

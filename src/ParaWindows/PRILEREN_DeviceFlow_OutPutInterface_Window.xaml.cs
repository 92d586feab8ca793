/*
 * Shows and sets whether output channels 1-2 and 3-4 of one device run bridged or normal.
 * InitSystemInfoData reads both modes and the lock from the parent's deviceAllInfor on load and on
 * RefreshParafun. For each pair it checks the active choice and disables it, so only the other
 * button can be clicked. Each click handler builds a mode command through
 * PRILEREN_DeviceFlow_OutPutInterface_Order, queues it on the shared PRILEREN_Main_Window.sendFun
 * when the address allows, then swaps the pair's states. Backfun reports a failed send, and
 * Window_Closed removes the window from the parent's wondowList.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PRILEREN.DLL_Common;
using PRILEREN.ParaUserControl;
using PRILEREN.ParaWindowsOrder;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_DeviceFlow_OutPutInterface_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_DeviceFlow_OutPutInterface_Window : Window, BackPress,BackPressRefresh
    {
        /// <summary>
        /// Parent device control: its addr targets every command and its deviceAllInfor holds the
        /// mode and lock values.
        /// </summary>
        private PRILEREN_DeviceFlow_UserControl paraentDeviceFlow;
        public PRILEREN_DeviceFlow_OutPutInterface_Window(PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            this.InitializeComponent();
            this.paraentDeviceFlow = oneDeviceFlow;//获取父控件
            TitalName.Content = "Device" + paraentDeviceFlow.addr.ToString() + "   OUTPUT";
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            InitSystemInfoData();
        }  
        /// <summary>
        /// 窗口加载结束后，更新窗口状态
        /// </summary>
        public void InitSystemInfoData()
        {
            //通道12接线方式:获取当前连接方式，只发送与当前不同的命令
            this.PRILEREN_Device_Out_ToggleButtonBridge12.IsChecked = Convert.ToBoolean(this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.OutputMode.Ch1_2);
            // Any nonzero Ch1_2 counts as bridged: Bridge12 is checked and disabled, and Normal12
            // is unchecked and enabled; zero gives the reverse.
            this.PRILEREN_Device_Out_ToggleButtonBridge12.IsEnabled = !Convert.ToBoolean(this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.OutputMode.Ch1_2);
            this.PRILEREN_Device_Out_ToggleButtonNormal12.IsChecked = !Convert.ToBoolean(this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.OutputMode.Ch1_2);
            this.PRILEREN_Device_Out_ToggleButtonNormal12.IsEnabled = Convert.ToBoolean(this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.OutputMode.Ch1_2);
            //通道34接线方式：获取当前连接方式，只发送与当前不同的命令
            this.PRILEREN_Device_Out_ToggleButtonBridge34.IsChecked = Convert.ToBoolean(this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.OutputMode.Ch3_4);
            // The same rule applies to Ch3_4, so exactly one button of each pair is checked, and
            // that one cannot be clicked.
            this.PRILEREN_Device_Out_ToggleButtonBridge34.IsEnabled = !Convert.ToBoolean(this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.OutputMode.Ch3_4);
            this.PRILEREN_Device_Out_ToggleButtonNormal34.IsChecked = !Convert.ToBoolean(this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.OutputMode.Ch3_4);
            this.PRILEREN_Device_Out_ToggleButtonNormal34.IsEnabled = Convert.ToBoolean(this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.OutputMode.Ch3_4);
            //锁定功能使能
            this.AllGrid.IsEnabled = !Convert.ToBoolean(this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
        }

        /// <summary>
        /// 窗体的拖拽、关闭方法
        /// </summary>
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window whichever button raised the click.
            this.Close();
        }
        /// <summary>
        /// 执行通道1-2桥接
        /// </summary>
        private void PRILEREN_Device_Out_ToggleButtonBridge12_Click(object sender, RoutedEventArgs e)
        {
            Data_Return return_Data;
            // Acts only when the click left the button checked; IsChecked is a nullable bool, so
            // false or null skip the handler.
            if (this.PRILEREN_Device_Out_ToggleButtonBridge12.IsChecked.Equals(true))
            {
                // Mode 1 asks for bridging of channels 1-2, sent along with the static select
                // value that all device controls share.
                return_Data = PRILEREN_DeviceFlow_OutPutInterface_Order.Set_Output_Mode1_2(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, 1, paraentDeviceFlow);
                // && binds tighter than ||: the command is queued for addr 255 only when select is
                // nonzero, for any addr from 1 to 254 always, and never for addr 0. For example,
                // addr 255 with select 0 builds the command but does not queue it.
                if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentDeviceFlow.addr == 255) || (paraentDeviceFlow.addr >= 1) && (paraentDeviceFlow.addr <= 254))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(return_Data);
                }
                // Button states change whether or not the command was queued: the pressed one is
                // locked, and its partner is freed and unchecked.
                this.PRILEREN_Device_Out_ToggleButtonBridge12.IsEnabled = false;
                this.PRILEREN_Device_Out_ToggleButtonNormal12.IsEnabled = true;
                this.PRILEREN_Device_Out_ToggleButtonNormal12.IsChecked = false;
            }
        }
        /// <summary>
        /// 执行通道1-2接线
        /// </summary>
        private void PRILEREN_Device_Out_ToggleButtonNormal12_Click(object sender, RoutedEventArgs e)
        {
            Data_Return return_Data;
            if (this.PRILEREN_Device_Out_ToggleButtonNormal12.IsChecked.Equals(true))
            {
                // Mode 0 selects normal wiring; queuing and button swapping mirror the bridge
                // handler.
                return_Data = PRILEREN_DeviceFlow_OutPutInterface_Order.Set_Output_Mode1_2(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, 0, paraentDeviceFlow);
                if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentDeviceFlow.addr == 255) || (paraentDeviceFlow.addr >= 1) && (paraentDeviceFlow.addr <= 254))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(return_Data);
                }
                this.PRILEREN_Device_Out_ToggleButtonNormal12.IsEnabled = false;
                this.PRILEREN_Device_Out_ToggleButtonBridge12.IsEnabled = true;
                this.PRILEREN_Device_Out_ToggleButtonBridge12.IsChecked = false;
            }
        }

        /// <summary>
        /// 执行通道3-4桥接
        /// </summary>
        private void PRILEREN_Device_Out_ToggleButtonBridge34_Click(object sender, RoutedEventArgs e)
        {
            Data_Return return_Data;
            if (this.PRILEREN_Device_Out_ToggleButtonBridge34.IsChecked.Equals(true))
            {
                 // Same flow for channels 3-4 through Set_Output_Mode3_4, with 1 meaning bridge.
                 return_Data = PRILEREN_DeviceFlow_OutPutInterface_Order.Set_Output_Mode3_4(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, 1, paraentDeviceFlow);
                 if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentDeviceFlow.addr == 255) || (paraentDeviceFlow.addr >= 1) && (paraentDeviceFlow.addr <= 254))
                 {
                     PRILEREN_Main_Window.sendFun.EnqueueTask(return_Data);
                 }
                 this.PRILEREN_Device_Out_ToggleButtonBridge34.IsEnabled = false;
                 this.PRILEREN_Device_Out_ToggleButtonNormal34.IsEnabled = true;
                 this.PRILEREN_Device_Out_ToggleButtonNormal34.IsChecked = false;
            }
        }
        /// <summary>
        /// 执行通道3-4接线
        /// </summary>
        private void PRILEREN_Device_Out_ToggleButtonNormal34_Click(object sender, RoutedEventArgs e)
        {
            Data_Return return_Data;
            if (this.PRILEREN_Device_Out_ToggleButtonNormal34.IsChecked.Equals(true))
            {
                // Mode 0 returns channels 3-4 to normal wiring.
                return_Data = PRILEREN_DeviceFlow_OutPutInterface_Order.Set_Output_Mode3_4(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, 0, paraentDeviceFlow);
                if ((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentDeviceFlow.addr == 255) || (paraentDeviceFlow.addr >= 1) && (paraentDeviceFlow.addr <= 254))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(return_Data);
                }
                this.PRILEREN_Device_Out_ToggleButtonNormal34.IsEnabled = false;
                this.PRILEREN_Device_Out_ToggleButtonBridge34.IsEnabled = true;
                this.PRILEREN_Device_Out_ToggleButtonBridge34.IsChecked = false;
            }
        }
        /// <summary>
        /// 实现对发送状态的反馈信息，用于提示消息发送失败
        /// </summary>
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            // A last_cmd_state of 1 counts as success; any other value shows a message box, and
            // addr, cmd, x and y are not used.
            if (!last_cmd_state.Equals(1))
            {
                MessageBox.Show("Data transmission failed!");
            }
        }
        /// <summary>
        /// 对锁定的管控操作
        /// </summary>
        public void RefreshLockfun()
        {
            // Disables AllGrid as a whole, so both pairs are blocked while Lock is nonzero; the
            // mode states are left as they are.
            this.AllGrid.IsEnabled = !Convert.ToBoolean(this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);//锁定功能使能
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            // Removes this window from the parent's list so it is not kept there after closing.
            this.paraentDeviceFlow.wondowList.Remove(this);
        }
        /// <summary>
        /// 发送参数之后对当前界面的更新实例
        /// </summary>
        public void RefreshParafun()
        {
            // Rereads both modes and the lock, which also re-disables whichever button now matches
            // the device.
            this.InitSystemInfoData();
        }
        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseWindows()
        {
            this.Close();
        }
    }
}

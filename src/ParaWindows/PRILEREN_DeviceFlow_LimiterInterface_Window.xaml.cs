/*
 * Shows and edits limiter settings for four output channels of one device. The constructor gives
 * each channel control in the grid its entry of the parent's output_limiter data. Window_Loaded
 * and RefreshParafun both run InitSystemInfoData, which fills every slider, text box and bypass
 * toggle from that data and redraws each curve. RefreshLockfun only re-applies the lock to the
 * channel controls, and Window_Closed takes the window out of the parent's wondowList. Every loop
 * assumes that the first four grid children are channel controls and that the limiter data holds
 * at least four entries.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PRILEREN.ParaUserControl;
using PRILEREN.ParaWindowsOrder;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_DeviceFlow_LimiterInterface_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_DeviceFlow_LimiterInterface_Window : Window, BackPressRefresh
    {
        /// <summary>
        /// Parent device control; it supplies addr for the title and the deviceAllInfor data that
        /// every refresh reads.
        /// </summary>
        public PRILEREN_DeviceFlow_UserControl paraentDeviceFlow;
        public PRILEREN_DeviceFlow_LimiterInterface_Window(PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            this.InitializeComponent();
            this.paraentDeviceFlow = oneDeviceFlow;//获取父控件
            TitalName.Content = "Device" + paraentDeviceFlow.addr.ToString() + "   LIMITER";
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // Runs before Loaded, so each channel control has its data object before any of its
            // inputs are filled; when output_limiter is null the controls are left without
            // assigned data.
            for (int count = 0; count < 4; count++)
            {
                PRILEREN_DeviceFlow_LimiterOneChannel_UserControl oneChannelContr = (PRILEREN_DeviceFlow_LimiterOneChannel_UserControl)this.PRILEREN_Device_Limiter_Grid.Children[count];
                if ((this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter != null))
                {
                    oneChannelContr.dspData = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[count];
                }
            }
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
            for (int count = 0; count < 4; count++)
            {
                PRILEREN_DeviceFlow_LimiterOneChannel_UserControl oneChannelContr = (PRILEREN_DeviceFlow_LimiterOneChannel_UserControl)this.PRILEREN_Device_Limiter_Grid.Children[count];//获取当前通道控件

                // The label is 1-based: grid child 0 shows CH1.
                oneChannelContr.PRILEREN_Device_Limiter_LableChNo.Content = "CH" + (count + 1).ToString();//初始化通道控件中的数据
                // The flag is cleared before the value writes below and set back at the end of
                // each pass, including when output_limiter is null.
                oneChannelContr.isInit = false;//在更新数据时防止重复命令的发送
                // With no limiter data the sliders and texts keep their current values, but the
                // label, lock state and isInit flag are still applied.
                if (this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter != null)
                {
                    //限制阈值
                    oneChannelContr.PRILEREN_Device_Limiter_SliderThreShold.Value = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[count].Threshold;
                    // The slider takes the raw value and the text shows a tenth of it with no
                    // decimals, e.g. Threshold 123 gives 12.3, shown as "12".
                    oneChannelContr.PRILEREN_Device_Limiter_TextBoxThreShold.Text = (((float)this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[count].Threshold) / 10).ToString("f0");
                    //启动时常
                    oneChannelContr.PRILEREN_Device_Limiter_SliderAttact.Value = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[count].RMSTCms;
                    // RMSTCms and Holdms are shown unscaled in both slider and text.
                    oneChannelContr.PRILEREN_Device_Limiter_TextBoxAttact.Text = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[count].RMSTCms.ToString();
                    //保持时常
                    oneChannelContr.PRILEREN_Device_Limiter_SliderHold.Value = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[count].Holdms;
                    oneChannelContr.PRILEREN_Device_Limiter_TextBoxHold.Text = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[count].Holdms.ToString();
                    //释放时间
                    oneChannelContr.PRILEREN_Device_Limiter_SliderRelease.Value = Convert.ToDouble(this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[count].Decayms);
                    // The text shows Decayms as seconds with three decimals, e.g. 1500 gives
                    // "1.500", while the slider keeps the raw milliseconds.
                    oneChannelContr.PRILEREN_Device_Limiter_TextBoxRelease.Text = (Convert.ToDouble(this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[count].Decayms) / 1000).ToString("f3");
                    //压缩比值
                    oneChannelContr.PRILEREN_Device_Limiter_SliderRatio.Value = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[count].Ratio;
                    // The ratio text is a tenth of the raw value to one decimal, e.g. 25 gives
                    // "2.5".
                    oneChannelContr.PRILEREN_Device_Limiter_TextBoxRatio.Text = (((float)this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[count].Ratio) / 10).ToString("f1");
                    //旁路使能
                    oneChannelContr.PRILEREN_Device_Limiter_ToggleButtonByPass.IsChecked = Convert.ToBoolean(this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[count].Bypass);
                    // The curve draws from the channel's own copy, taken again and redrawn here.
                    oneChannelContr.dspData = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[count];
                    // Redrawn only after dspData is replaced, so the curve matches the values just
                    // written.
                    oneChannelContr.SetGraphAllLine();
                }
                // Any nonzero Lock value disables the whole channel control, so none of its inputs
                // can be changed.
                oneChannelContr.IsEnabled = !Convert.ToBoolean(this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);//锁定功能使能
                oneChannelContr.isInit = true;//在更新数据时防止重复命令的发送
            }
        }

        /// <summary>
        /// 窗体的最大化、最小化、拖拽、关闭方法
        /// </summary>
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove is only valid while the left button is held, so presses of other buttons do
            // nothing.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
            Button btTag = sender as Button;

            // The tag picks the action: Close closes, Restore toggles between maximized and
            // normal, Min minimizes; any other tag is ignored.
            switch (btTag.Tag.ToString())
            {
                case "Close":
                    this.Close();
                    break;
                case "Restore":
                    if (this.WindowState == WindowState.Maximized)
                    {
                        this.WindowState = WindowState.Normal;
                    }
                    else
                    {
                        this.WindowState = WindowState.Maximized;
                    }
                    break;
                case "Min":
                    this.WindowState = WindowState.Minimized;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 对锁定的管控操作
        /// </summary>
        public void RefreshLockfun()
        {
            // Touches only IsEnabled and leaves values and curves as they are; RefreshParafun is
            // the path that rereads the data.
            for (int count = 0; count < 4; count++)
            {
                PRILEREN_DeviceFlow_LimiterOneChannel_UserControl oneChannelContr = (PRILEREN_DeviceFlow_LimiterOneChannel_UserControl)this.PRILEREN_Device_Limiter_Grid.Children[count];//获取当前通道控件
                oneChannelContr.IsEnabled = !Convert.ToBoolean(this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);//锁定功能使能
            }
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            // Drops this window from the parent's list so it is not kept there once closed.
            this.paraentDeviceFlow.wondowList.Remove(this);
        }
        /// <summary>
        /// 发送参数之后对当前界面的更新实例
        /// </summary>
        public void RefreshParafun()
        {
            // Reruns the full fill, including the curve redraw, from the current device data.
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

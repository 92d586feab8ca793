/*
 * Shows the delays of one device's four output channels in a window owned by a device-flow
 * control, each as a raw value plus two scaled readings. The constructor keeps the parent and
 * titles the window with its addr. InitSystemInfoData runs on load and on RefreshParafun, and
 * fills the four controls in PRILEREN_Device_Delay_Grid from the parent's output_delay array.
 * RefreshLockfun changes only the enabled state, and Window_Closed removes the window from the
 * parent's wondowList.
 */
using PRILEREN.ParaUserControl;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// DelayInterface_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_DeviceFlow_DelayInterface_Window : Window, BackPressRefresh
    {
       
        /// <summary>
        /// Parent control whose deviceAllInfor supplies the delays and lock state.
        /// </summary>
        public PRILEREN_DeviceFlow_UserControl paraentDeviceFlow;
        public PRILEREN_DeviceFlow_DelayInterface_Window(PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            InitializeComponent();
            this.paraentDeviceFlow = oneDeviceFlow;
            this.TitalName.Content = "Device" + this.paraentDeviceFlow.addr + "   DELAY";

            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            
            InitSystemInfoData();
        }
        public void InitSystemInfoData()
        {
            // The loop relies on PRILEREN_Device_Delay_Grid holding exactly four delay controls,
            // in column order.
            for (int i = 0; i < 4; i++)
            {
                PRILEREN_DeviceFlow_DelayOneChannel_UserControl one = (PRILEREN_DeviceFlow_DelayOneChannel_UserControl)this.PRILEREN_Device_Delay_Grid.Children[i];
                // isInit is false while the three boxes are filled and becomes true only after all
                // of them hold their values.
                one.isInit = false;
                one.ChNo = i;
                one.PRILEREN_Device_OneDelay_LableChNo.Content = "CH" + (i + 1);
                // If the delay array is null, all three boxes stay unchanged. If it exists, it
                // must hold at least four entries.
                if (this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_delay!=null)
                {
                    // The raw value is rounded with f0 before it is compared, and the shown value
                    // is capped at 1400, so Delay 2000 shows "1400" and Delay 480 shows "480".
                    if (Convert.ToDouble(this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_delay[i].Delay.ToString("f0")) > 1400)
                    {
                        one.PRILEREN_Device_OneDelay_TextBoxFrame.Text = "1400";
                    }
                    else
                    {
                        one.PRILEREN_Device_OneDelay_TextBoxFrame.Text = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_delay[i].Delay.ToString("f0");
                    }

                    // The second box shows Delay divided by 96 to three decimals, capped at
                    // 14.600. For example, 480 gives "5.000", while 2000 gives 20.83 and so shows
                    // "14.600".
                    if (((float)this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_delay[i].Delay / 96) > 14.6)
                    {
                        one.PRILEREN_Device_OneDelay_TextBoxSecond.Text = "14.600";
                    }
                    else
                    {
                        one.PRILEREN_Device_OneDelay_TextBoxSecond.Text = ((float)this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_delay[i].Delay / 96).ToString("f3");
                    }
                    // The third box shows the second value times 0.34, capped at 4.960, and each
                    // cap is checked on its own. For example, 480 gives "1.700", while 1401 gives
                    // "14.594" in the second box but 4.962 here, which shows as "4.960".
                    if ((((float)this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_delay[i].Delay / 96)* 0.34) > 4.96)
                    {
                        one.PRILEREN_Device_OneDelay_TextBoxMerers.Text = "4.960";
                    }
                    else
                    {
                        one.PRILEREN_Device_OneDelay_TextBoxMerers.Text = (((float)this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_delay[i].Delay / 96) * 0.34).ToString("f3");
                    }
                }
               
                
                // A nonzero Lock disables the channel control and zero enables it, the same rule
                // RefreshLockfun applies.
                one.IsEnabled = ! Convert.ToBoolean( this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
                one.isInit = true;
            }
            
           
        }
        #region 拖动窗体
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is called only while the left button is pressed, since WPF throws
            // InvalidOperationException otherwise.
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }
        #endregion

        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        public void RefreshLockfun()
        {
            for (int i = 0; i < 4; i++)
            {
                PRILEREN_DeviceFlow_DelayOneChannel_UserControl one = (PRILEREN_DeviceFlow_DelayOneChannel_UserControl)this.PRILEREN_Device_Delay_Grid.Children[i];
                one.IsEnabled = !Convert.ToBoolean(this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
            }
        }
        #region 退出是，父控件消溢该窗口指针
        private void Window_Closed(object sender, EventArgs e)
        {
            // Removes this window from the parent's list so the parent no longer reaches it once
            // it has closed.
            this.paraentDeviceFlow.wondowList.Remove(this);
        }
        #endregion
        #region 父控件刷新Para
        public void RefreshParafun()
        {
            // Fills all four channels again from the current deviceAllInfor values.
            InitSystemInfoData();
        }
       
        #endregion
        #region 关闭窗体
        /// <summary>
        /// 关闭窗体
        /// </summary>
        public void CloseWindows()
        {
            this.Close();
        }
       
        #endregion
        
        
    }
   
}

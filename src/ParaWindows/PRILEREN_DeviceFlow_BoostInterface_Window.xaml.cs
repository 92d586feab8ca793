/*
 * Loads and shows the dynamic bass boost settings for one device's four output channels, in a
 * window owned by a device-flow control. The constructor stores that parent and titles the window
 * with its addr. InitSystemInfoData runs on load and again on RefreshParafun, and copies each
 * channel's values from the parent's deviceAllInfor into the four channel controls in
 * OneChannelBoostGrid. RefreshLockfun reapplies only the lock state, and closing the window
 * removes it from the parent's wondowList.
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
    /// BoostInterface_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_DeviceFlow_BoostInterface_Window : Window, BackPressRefresh
    {
       
        /// <summary>
        /// Parent control whose deviceAllInfor supplies every value shown here, and whose
        /// wondowList this window removes itself from when it closes.
        /// </summary>
        public PRILEREN_DeviceFlow_UserControl paraentDeviceFlow;
        public PRILEREN_DeviceFlow_BoostInterface_Window(PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            InitializeComponent();
            this.paraentDeviceFlow = oneDeviceFlow;
            this.TitalName.Content = "Device" + this.paraentDeviceFlow.addr + "   BOOST";

            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
           
            InitSystemInfoData();
        }
        public void InitSystemInfoData()
        {
           
            for (int i = 0; i < 4; i++)
            {
                // The first four children of OneChannelBoostGrid must be channel controls. Any
                // other child type there throws InvalidCastException, and fewer than four children
                // throws ArgumentOutOfRangeException.
                PRILEREN_DeviceFlow_BoostOneChannel_UserControl one = (PRILEREN_DeviceFlow_BoostOneChannel_UserControl)this.OneChannelBoostGrid.Children[i];
                // isInit stays false while the fields below are written and is set to true only at
                // the end, so anything that reads it sees the channel as initialised only once all
                // values are in place.
                one.isInit = false;
                one.ChNo = i;
                one.PRILEREN_DeviceFlow_LableBoostChNo.Content = "CH" + (i + 1);
                // If the boost array is null, the text boxes and slider keep whatever they held
                // before. If it exists, it must hold at least four entries.
                if (this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost != null)
                {
                    one.PRILEREN_DeviceFlow_TextBoxBoostLPFre.Text = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[i].LowpassFreq.ToString();
                    // Both thresholds are shown rounded to whole numbers by the f0 format.
                    one.PRILEREN_DeviceFlow_TextBoxBoostHightThresh.Text = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[i].HighThresh.ToString("f0");
                    one.PRILEREN_DeviceFlow_TextBoxBoostLowThresh.Text = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[i].LowThresh.ToString("f0");
                    // The stored ratio is a whole number one hundred times the shown value, so 250
                    // shows as "2.50".
                    one.PRILEREN_DeviceFlow_TextBoxBoostBassRatio.Text = ((float)this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[i].CompressionRatio / 100d).ToString("f2");
                    one.PRILEREN_DeviceFlow_TextBoxTimeConstatn.Text = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[i].TimeConstant.ToString();
                    one.PRILEREN_DeviceFlow_TextBoxBoostBassBoostFreq.Text = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[i].BassFreq.ToString();
                    // The gain text is the stored value divided by ten, but the slider gets the
                    // raw value, so Boost 65 shows "6.5" and sets the slider to 65.
                    one.PRILEREN_DeviceFlow_TextBoxBoostGain.Text = ((float)this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[i].Boost / 10d).ToString("f1");
                    one.PRILEREN_DeviceFlow_SliderBoostGain.Value = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[i].Boost;
                }
                if (this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost_bypass!=null)
                {
                    // Only a bypass value of 1 checks the toggle and any other value unchecks it.
                    // A null bypass array leaves the toggle as it was.
                    if (this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost_bypass[i].Num.Equals((Byte)1))
                    {
                        one.PRILEREN_DeviceFlow_ToggleButtonByPass.IsChecked = true;
                       
                    }
                    else
                    {
                        one.PRILEREN_DeviceFlow_ToggleButtonByPass.IsChecked = false;
                    }
                }
               
                
                // A nonzero Lock disables the whole channel control and zero enables it.
                // RefreshLockfun repeats just this step.
                one.IsEnabled = ! Convert.ToBoolean( this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
                one.isInit = true;
            }
           
        }
        #region 拖动窗体
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is called only while the left button is down, because WPF throws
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
                PRILEREN_DeviceFlow_BoostOneChannel_UserControl one = (PRILEREN_DeviceFlow_BoostOneChannel_UserControl)this.OneChannelBoostGrid.Children[i];
                one.IsEnabled = !Convert.ToBoolean(this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
            }
        }
        #region 退出是，父控件消溢该窗口指针
        private void Window_Closed(object sender, EventArgs e)
        {
            // Removes this window from the parent's list, so the parent can no longer reach it
            // through wondowList after it closes.
            this.paraentDeviceFlow.wondowList.Remove(this);
        }
        #endregion
        #region 父控件刷新Para
        public void RefreshParafun()
        {
            // Reads every channel again from deviceAllInfor, the same load that Window_Loaded
            // performs.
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

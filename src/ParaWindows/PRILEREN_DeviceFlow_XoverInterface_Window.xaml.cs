/*
 * Edits the four output crossover channels of one device. Each channel control in
 * XoverOneChanelGrid is paired with an XOlist entry of the curve control, and both work from the
 * device's stored high-pass and low-pass filter parameters and bypass flags. The constructor wires
 * the pairs and sets the frequency ranges. Loading and each parameter refresh copy the stored
 * values into the controls, after which the curve relabels and redraws. The device's Lock setting
 * enables or disables the controls, and closing the window takes it off the parent's window list.
 */
using PRILEREN.ParaUserControl;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_DeviceFlow_XoverInterface_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_DeviceFlow_XoverInterface_Window : Window,BackPressRefresh
    {
        /// <summary>
        /// The device panel that opened this window; its address, stored parameters, Lock setting
        /// and window list are all read or changed here.
        /// </summary>
        public PRILEREN_DeviceFlow_UserControl paraentDeviceFlow;

        /// <summary>
        /// Curve control placed in curveGrid by the constructor; its XOlist holds one entry per
        /// channel, indexed 0 to 3 in the same order as the channel controls.
        /// </summary>
        public PRILEREN_DeviceFlow_XOCurveUserControl OneXOCurveUserControl;

        public PRILEREN_DeviceFlow_XoverInterface_Window(PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            InitializeComponent();
            this.paraentDeviceFlow = oneDeviceFlow;

            TitalName.Content = "Device" +paraentDeviceFlow.addr +"   XO-OVER";
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.OneXOCurveUserControl = new PRILEREN_DeviceFlow_XOCurveUserControl();
            curveGrid.Children.Add(OneXOCurveUserControl);

            for (int i = 0; i < 4;i++ )
            {
                
                // Pairs entry i with the i-th child of XoverOneChanelGrid, so the grid's first
                // four children must be channel controls in channel order, or this cast throws.
                this.OneXOCurveUserControl.XOlist[i].oneControl = (PRILEREN_DeviceFlow_XoverOneChannel_UserControl)this.XoverOneChanelGrid.Children[i];
                
                // The high-pass and low-pass filters of every channel are bounded to 20 to 20000.
                this.OneXOCurveUserControl.XOlist[i].hp.max = 20000;
                this.OneXOCurveUserControl.XOlist[i].hp.min = 20;
                this.OneXOCurveUserControl.XOlist[i].lp.max = 20000;
                this.OneXOCurveUserControl.XOlist[i].lp.min = 20;

                // Filter data is attached only when both filter arrays exist, and bypass data is
                // checked on its own, so a device with no stored parameters yet leaves these
                // entries unset until a later refresh fills them.
                if ((paraentDeviceFlow.deviceAllInfor.DSPParameter.output_hpf != null) && (paraentDeviceFlow.deviceAllInfor.DSPParameter.output_lpf != null))
                {
                    OneXOCurveUserControl.XOlist[i].hp.dspData = paraentDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[i];
                    OneXOCurveUserControl.XOlist[i].lp.dspData = paraentDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[i];
                }
                if (paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass != null)
                {
                    OneXOCurveUserControl.XOlist[i].bypassData = paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[i];
                }

            }
        }

        /// <summary>
        /// Fills the controls before the curve relabels and redraws, because the fill attaches the
        /// filter data the curve reads.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            InitSystemInfoData();
            OneXOCurveUserControl.LabPostionChannge();
            OneXOCurveUserControl.SetGraphAllLine(-1);
        }

        /// <summary>
        /// 刷新数据到界面
        /// </summary>
        public void InitSystemInfoData()
        {
            for (int i = 0; i < 4; i++)
            {
                PRILEREN_DeviceFlow_XoverOneChannel_UserControl crossoverOneChanelGridChild = (PRILEREN_DeviceFlow_XoverOneChannel_UserControl)this.XoverOneChanelGrid.Children[i];


                // isInit stays false while the fields below are set and is set back to true once
                // this channel has been filled.
                crossoverOneChanelGridChild.isInit = false;

                // Channel labels are 1-based, so i = 0 shows CH1 and i = 3 shows CH4, and each
                // channel gets its own fixed label color.
                crossoverOneChanelGridChild.PRILEREN_DeviceFlow_LableXoverChNo.Content = "CH" + Convert.ToByte(i + 1);
                switch (i)
                {
                    case 0:
                        crossoverOneChanelGridChild.PRILEREN_DeviceFlow_LableXoverChNo.Foreground = new SolidColorBrush(Color.FromArgb(255, 81, 147, 243));
                        break;
                    case 1:
                        crossoverOneChanelGridChild.PRILEREN_DeviceFlow_LableXoverChNo.Foreground = new SolidColorBrush(Color.FromArgb(255, 131, 55, 179));
                        break;
                    case 2:
                        crossoverOneChanelGridChild.PRILEREN_DeviceFlow_LableXoverChNo.Foreground = new SolidColorBrush(Color.FromArgb(255, 166, 49, 49));
                        break;
                    case 3:
                        crossoverOneChanelGridChild.PRILEREN_DeviceFlow_LableXoverChNo.Foreground = new SolidColorBrush(Color.FromArgb(255, 192, 153, 36));
                        break;
                }

                // Unlike the constructor, this needs all three arrays before it fills anything; if
                // one is missing, the channel keeps its previous values and only its enable state
                // changes.
                if ((paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass != null) && (paraentDeviceFlow.deviceAllInfor.DSPParameter.output_hpf != null) && (paraentDeviceFlow.deviceAllInfor.DSPParameter.output_lpf != null))
                {
                    crossoverOneChanelGridChild.PRILEREN_DeviceFlow_ToggleButtonXoverBypass.IsChecked = Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[i].XOALL_Bypass);

                    crossoverOneChanelGridChild.PRILEREN_DeviceFlow_ComboBoxXoverHighType.SelectedIndex = (int)paraentDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[i].Type_Method;
                    // The stored order maps to a combo index as order / 2 - 1 in integer
                    // arithmetic: order 2 gives 0, order 4 gives 1 and order 8 gives 3.
                    crossoverOneChanelGridChild.PRILEREN_DeviceFlow_ComboBoxXoverHighOrder.SelectedIndex = (((int)paraentDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[i].Order_Pre_Order) / 2) - 1;
                    crossoverOneChanelGridChild.PRILEREN_DeviceFlow_TextBoxXoverHighFre.Text = paraentDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[i].Fre.ToString();
                    crossoverOneChanelGridChild.PRILEREN_DeviceFlow_ToggleButtonXoverHighByPss.IsChecked = Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[i].HPF_Bypass);

                    crossoverOneChanelGridChild.PRILEREN_DeviceFlow_ComboBoxXoverLowType.SelectedIndex = (int)paraentDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[i].Type_Method;
                    crossoverOneChanelGridChild.PRILEREN_DeviceFlow_ComboBoxXoverLowOrder.SelectedIndex = (((int)paraentDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[i].Order_Pre_Order) / 2) - 1;
                    crossoverOneChanelGridChild.PRILEREN_DeviceFlow_TextBoxXoverLowFre.Text = paraentDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[i].Fre.ToString();
                    crossoverOneChanelGridChild.PRILEREN_DeviceFlow_ToggleButtonXoverLowByPss.IsChecked = Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[i].LPF_Bypass);

                    // The curve draws from its own copies of the filters, taken again here.
                    OneXOCurveUserControl.XOlist[i].hp.dspData = paraentDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[i];
                    OneXOCurveUserControl.XOlist[i].lp.dspData = paraentDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[i];
                    OneXOCurveUserControl.XOlist[i].bypassData = paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[i];

                }


                // Any nonzero Lock value disables the channel, and Lock 0 leaves it editable.
                crossoverOneChanelGridChild.IsEnabled = !Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);

                crossoverOneChanelGridChild.isInit = true;
            }

            // The curve area follows the same Lock rule as the channels.
            this.curveGrid.IsEnabled = !Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);

        }


        /// <summary>
        /// 拖动窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }

        /// <summary>
        /// 窗口最大化最小化处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
            Button state = sender as Button;

            // The button's Tag names the action; Restore switches between maximized and normal,
            // and an unrecognised tag does nothing.
            switch (state.Tag.ToString())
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
        /// Reapplies only the Lock state to the four channel controls and the curve area, leaving
        /// all parameter values as they are.
        /// </summary>
        public void RefreshLockfun()
        {
            for (int i = 0; i < 4; i++)
            {
                PRILEREN_DeviceFlow_XoverOneChannel_UserControl crossoverOneChanelGridChild = (PRILEREN_DeviceFlow_XoverOneChannel_UserControl)this.XoverOneChanelGrid.Children[i];

                crossoverOneChanelGridChild.IsEnabled = !Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
            }

            this.curveGrid.IsEnabled = !Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Takes this window off the parent's list whenever it closes, whichever way the close
            // was started.
            paraentDeviceFlow.wondowList.Remove(this);
        }

        /// <summary>
        /// Repeats the loading sequence, so the curve redraws from the filter data just copied in
        /// by the fill.
        /// </summary>
        public void RefreshParafun()
        {
            InitSystemInfoData();
            OneXOCurveUserControl.LabPostionChannge();
            OneXOCurveUserControl.SetGraphAllLine(-1);
        }

        public void CloseWindows()
        {
            this.Close();
        }
    }
}

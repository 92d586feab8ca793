/*
 * Edits the ten EQ bands of one of four output channels on a device: each band has a control in
 * OnePeqGrid, and a curve control in curveGrid draws the response from the stored DSP data. The
 * constructor links each curve band to its control and to the stored band data. Window_Loaded then
 * fills the controls and draws the curve. On a channel switch, InitSystemInfoData runs before chNo
 * changes, because SelectOneChannelFun treats chNo as the channel to un-highlight. The bypass and
 * reset handlers change the curve's bypass data, build commands through
 * PRILEREN_DeviceFlow_EQInterface_Order and queue them on the main window's sender when the
 * address rule passes. The Refresh methods reapply the stored lock state or the stored values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using PRILEREN.ParaUserControl;
using PRILEREN.ParaWindowsOrder;
using PRILEREN.DLL_Common;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_DeviceFlow_EQInterface_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_DeviceFlow_EQInterface_Window : Window, BackPress, BackPressRefresh
    {
        #region 变量区
        /// <summary>
        /// 父级设备
        /// </summary>
        public PRILEREN_DeviceFlow_UserControl paraentDeviceFlow;
        /// <summary>
        /// 标记当前通道
        /// </summary>
        public int chNo;
        /// <summary>
        /// 控制UserControl画线的控件
        /// </summary>
        public PRILEREN_DeviceFlow_EQCurveUserControl OneEQCurveUserControl;
        #endregion

        #region 构造与窗体基本事件
        /// <summary>
        /// The constructor requires that the first ten children of OnePeqGrid are band controls,
        /// and that chSelect is a valid index into output_eq and EQBypass.
        /// </summary>
        public PRILEREN_DeviceFlow_EQInterface_Window(PRILEREN_DeviceFlow_UserControl oneDeviceFlow, int chSelect)
        {
            InitializeComponent();
            paraentDeviceFlow = oneDeviceFlow;
            chNo = chSelect;//将当前通道传进来
            TitalName.Content = "Device" + paraentDeviceFlow.addr + "   EQ";
            //初始化窗体位置
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            OneEQCurveUserControl = new PRILEREN_DeviceFlow_EQCurveUserControl();
            curveGrid.Children.Add(OneEQCurveUserControl);//将曲线控件放入界面中

            //预先设置各EQ项的取值范围
            for (int eqNum = 0; eqNum < 10; eqNum++)
            {
                // Band i of the curve is tied to child i of OnePeqGrid, so the order of the
                // children must match the band order.
                OneEQCurveUserControl.EQList[eqNum].oneControl = (PRILEREN_DeviceFlow_PQEOneChannel_UserControl)OnePeqGrid.Children[eqNum];
                // Every band gets the same frequency range, 20 to 20000.
                OneEQCurveUserControl.EQList[eqNum].max = 20000;
                OneEQCurveUserControl.EQList[eqNum].min = 20;
                // If output_eq is null, dspData stays unset and the curve has no band data until
                // it is loaded.
                if (paraentDeviceFlow.deviceAllInfor.DSPParameter.output_eq != null)
                {
                    OneEQCurveUserControl.EQList[eqNum].dspData = paraentDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNo].oneEQ[eqNum];
                }
            }
            // bypassData is only assigned when the bypass array exists; the later reload at
            // InitSystemInfoData assigns it without this check.
            if (paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass != null)
            {
                OneEQCurveUserControl.bypassData = paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNo];
            }
            // The curve receives the channel number through crrentBandNum, and ChannelSelect_Click
            // updates it after each switch.
            OneEQCurveUserControl.crrentBandNum = chNo;//传入当前通道
        }
        /// <summary>
        /// 窗口初始化
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The order matters here: the controls and data are filled first, then the label
            // positions are updated, and then every line is redrawn with -1.
            InitSystemInfoData(chNo);
            OneEQCurveUserControl.LabPostionChannge();
            OneEQCurveUserControl.SetGraphAllLine(-1);
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void InitSystemInfoData(int chNo1)
        {
            //按钮显示初始化
            SelectOneChannelFun(chNo1);
            //EQ模块初始化
            for (int eqNum = 0; eqNum < 10; eqNum++)
            {
                // The cast assumes each of the first ten children of OnePeqGrid is a
                // PRILEREN_DeviceFlow_PQEOneChannel_UserControl.
                PRILEREN_DeviceFlow_PQEOneChannel_UserControl oneChannelEq = (PRILEREN_DeviceFlow_PQEOneChannel_UserControl)OnePeqGrid.Children[eqNum];
                // isInit stays false while this band's fields are written below, and it is set to
                // true again only at the end of the loop body.
                oneChannelEq.isInit = false;
                // The labels are one-based, so band 0 shows "EQ 1".
                oneChannelEq.PRILEREN_Device_OneEQ_TextBoxEqNo.Text = "EQ " + (eqNum + 1);
                // Gain and Q are stored in tenths, so a Gain of 35 shows as "3.5" and a Q of 7
                // shows as "0.7". Response is used directly as the combo-box index. The bypass
                // shift is by eqNum + 1, because + binds tighter than >>. Band 0 therefore reads
                // bit 1 and band 9 reads bit 10, and bit 0 is not read for any band.
                if (paraentDeviceFlow.deviceAllInfor.DSPParameter.output_eq != null)
                {
                    //初始化EqType
                    oneChannelEq.PRILEREN_Device_OneEQ_CboEqType.SelectedIndex = (int)paraentDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNo1].oneEQ[eqNum].Response;

                    //初始化当前增益值
                    oneChannelEq.PRILEREN_Device_OneEQ_TextBoxEqGain.Text = ((float)paraentDeviceFlow.deviceAllInfor
                        .DSPParameter.output_eq[chNo1].oneEQ[eqNum].Gain / 10.0).ToString("f1");

                    //初始化当前频率值
                    oneChannelEq.PRILEREN_Device_OneEQ_TextBoxEqFre.Text = paraentDeviceFlow.deviceAllInfor
                        .DSPParameter.output_eq[chNo1].oneEQ[eqNum].Fre.ToString();

                    //初始化当前Q值
                    oneChannelEq.PRILEREN_Device_OneEQ_TextBoxEqQ.Text = ((float)paraentDeviceFlow.deviceAllInfor
                        .DSPParameter.output_eq[chNo1].oneEQ[eqNum].Q / 10.0).ToString("f1");

                    //初始化当前Bypass按钮状态
                    oneChannelEq.PRILEREN_Device_OneEQ_ToggleButtonEqByPass.IsChecked = Convert
                    .ToBoolean((paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNo1].All >> eqNum + 1) & 1);
                    // The curve draws from its own copy of the band, taken again here.
                    OneEQCurveUserControl.EQList[eqNum].dspData = paraentDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNo1].oneEQ[eqNum];
                }
                // A nonzero Lock value disables the band control.
                oneChannelEq.IsEnabled = !Convert.ToBoolean(
                paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
                oneChannelEq.isInit = true;
            }
            // The curve's bypass data is rebound to the new channel's entry, so later bypass
            // clicks act on that channel.
            OneEQCurveUserControl.bypassData = paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNo1];
            // The whole curve area is disabled while the device is locked.
            curveGrid.IsEnabled = !Convert.ToBoolean(
                paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);

        }
        /// <summary>
        /// 切换通道
        /// </summary>
        public void SelectOneChannelFun(int chNo1)
        {
            // chNo still holds the previously selected channel, so its grid is restored to the
            // plain colours before the new one is highlighted. If chNo1 equals chNo, the same grid
            // is reset and then highlighted again.
            Grid selectedChannelGrid_0 = (Grid)ChannelSelectGrid.Children[chNo];
            selectedChannelGrid_0.Background = new LinearGradientBrush(Color.FromArgb(255, 17, 17, 17), Color.FromArgb(
                255, 39, 39, 39), new Point(0.628, 0.788), new Point(0.628, 0.051));
            Label selectedChannelLabel_0 = (Label)selectedChannelGrid_0.Children[0];
            selectedChannelLabel_0.Foreground = new SolidColorBrush(Color.FromArgb(255, 226, 226, 226));


            // Each channel grid is expected to hold a Label at child 0, a ToggleButton at child 2
            // and a Button at child 3.
            Grid selectedChannelGrid = (Grid)ChannelSelectGrid.Children[chNo1];
            selectedChannelGrid.Background = new LinearGradientBrush(Color.FromArgb(255, 47, 47, 47),
                Color.FromArgb(255, 74, 74, 74), new Point(0.628, 0.788), new Point(0.628, 0.051));
            Label selectedChannelLabel = (Label)selectedChannelGrid.Children[0];
            selectedChannelLabel.Foreground = new SolidColorBrush(Color.FromArgb(255, 72, 132, 253));

            // The reset and all-bypass buttons are usable only on the selected channel, and only
            // while the device is unlocked.
            Button bypassResetButton = (Button)selectedChannelGrid.Children[3];
            bypassResetButton.IsEnabled = !Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
            ToggleButton bypassButton = (ToggleButton)selectedChannelGrid.Children[2];
            bypassButton.IsChecked = Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNo1].EQALL_Bypass);
            bypassButton.IsEnabled = !Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
            // The loop assumes four channels. Every other channel's buttons are disabled, but
            // their all-bypass toggles still show the stored state.
            for (int otherChannel = 0; otherChannel < 4; otherChannel++)
            {
                if (otherChannel != chNo1)
                {
                    Grid otherChannelGrid = (Grid)ChannelSelectGrid.Children[otherChannel];
                    Button opaqueResetButton = (Button)otherChannelGrid.Children[3];
                    opaqueResetButton.IsEnabled = false;
                    ToggleButton opaqueButton = (ToggleButton)otherChannelGrid.Children[2];
                    if (paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass != null)
                    {
                        opaqueButton.IsChecked = Convert.ToBoolean(paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[otherChannel].EQALL_Bypass);
                    }
                    opaqueButton.IsEnabled = false;
                }
            }
        }
        #endregion

        #region 各控件事件
        /// <summary>
        /// 选择通道点击事件
        /// </summary>
        private void ChannelSelect_Click(object sender, RoutedEventArgs e)
        {
            Button selectButton = sender as Button;
            // The button's Tag holds the channel number as text.
            int chNo1 = Convert.ToInt32(selectButton.Tag.ToString());
            // Clicking the channel that is already selected does nothing.
            if (!chNo1.Equals(chNo))//如果选择的通道号和当前的不相同
            {
                // This runs before chNo is updated. Example: with chNo at 0 and a click on Tag
                // "2", grid 0 is un-highlighted, grid 2 is highlighted, and only then is chNo set
                // to 2.
                InitSystemInfoData(chNo1);
                chNo = chNo1;//更新当前通道 
                // InitSystemInfoData has already rebound the curve to the new channel's data.
                OneEQCurveUserControl.crrentBandNum = chNo;//更新当前通道
                OneEQCurveUserControl.LabPostionChannge();
                OneEQCurveUserControl.SetGraphAllLine(-1);//点击切换通道后，相应折线图需要重绘
            }
        }

        /// <summary>
        /// 窗体可随着鼠标拖动
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        /// <summary>
        /// 窗体最大化、最小化以及恢复用按钮单击响应事件
        /// </summary>
        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // Tags other than "Close", "Restore" and "Min" are ignored.
            switch (button.Tag.ToString())
            {
                case "Close":
                    Close();  //关闭当前窗体
                    break;
                case "Restore":
                    // "Restore" switches between maximized and normal, so one button serves both
                    // ways.
                    if (this.WindowState == WindowState.Maximized) //判断用户的操作，如果是点击了还原
                    {
                        //还原
                        this.WindowState = WindowState.Normal; //将当前窗口状态设置为Normal
                    }
                    else
                    {
                        //最大化
                        this.WindowState = WindowState.Maximized;//将当前窗体设置为最大化
                    }
                    break;
                case "Min":
                    //最小化
                    this.WindowState = WindowState.Minimized; //将窗口的当前状态设置为最小化
                    break;
            }
        }
        /// <summary>
        /// 选中通道对应的ALLByPass复选框响应事件
        /// </summary>
        private void PRILEREN_OneEQ_AllByPass_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton eqAllByPass = sender as ToggleButton;
            int chNo1 = Convert.ToInt32(eqAllByPass.Tag.ToString());
            // Only the toggle of the current channel is acted on. The toggles of the other
            // channels are disabled by SelectOneChannelFun.
            if (chNo1.Equals(chNo))
            {
                if (eqAllByPass.IsChecked == true)
                {
                    // The curve is redrawn with the new state before the command is built, so the
                    // display changes even when nothing is sent.
                    OneEQCurveUserControl.bypassData.EQALL_Bypass = 1;
                    OneEQCurveUserControl.SetGraphAllLine(-1);
                    Data_Return dataReturn = PRILEREN_DeviceFlow_EQInterface_Order.Set_Output_CHALLBypass
                        (this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, chNo1, 1, paraentDeviceFlow);
                    // A command is only queued for address 0xff with a nonzero select, or for an
                    // address from 1 to 254. For example, address 0 is never sent, and 0xff with
                    // select 0 is not sent either.
                    if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 0xff) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                        PRILEREN_Main_Window.sendFun.EnqueueTask(dataReturn);
                }
                else
                {
                    OneEQCurveUserControl.bypassData.EQALL_Bypass = 0;
                    OneEQCurveUserControl.SetGraphAllLine(-1);
                    Data_Return dataReturn = PRILEREN_DeviceFlow_EQInterface_Order.Set_Output_CHALLBypass
                        (this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, chNo1, 0, paraentDeviceFlow);
                    if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 0xff) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                        PRILEREN_Main_Window.sendFun.EnqueueTask(dataReturn);
                }
            }
        }
        /// <summary>
        /// 选中通道对应的Reset按钮响应事件
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            //点击Reset强制将Bypass按钮选中
            OneEQCurveUserControl.bypassData.All = 2047;

            // All = 2047 sets bits 0 through 10, so every band's bypass bit becomes 1 on the
            // curve's bypass data, which belongs to the current channel.
            Button resetButton = sender as Button;
            int chNum = Convert.ToInt32(resetButton.Tag.ToString());

            // Two commands are built: the bypass reset and then the EQ reset. They are queued in
            // that order under the same address rule as the bypass toggle.
            Data_Return dataReturn1 = PRILEREN_DeviceFlow_EQInterface_Order.Set_Output_CHALLBypassReset(this,
                paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, chNum, paraentDeviceFlow);
            Data_Return dataReturn2 = PRILEREN_DeviceFlow_EQInterface_Order.Set_Output_EQCHReset(this,
                paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, chNum, paraentDeviceFlow);
            
            if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 0xff) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
            {
                PRILEREN_Main_Window.sendFun.EnqueueTask(dataReturn1);
                PRILEREN_Main_Window.sendFun.EnqueueTask(dataReturn2);
            }

            //同时进行EQ项的复位
            for (int eqNum = 0; eqNum < 10; eqNum++)
            {
                // The curve bands are rebound to the stored band data of the reset channel before
                // the redraw. This step does not check output_eq for null.
                OneEQCurveUserControl.EQList[eqNum].dspData =
                    paraentDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[eqNum];
            }
            //传递到曲线控件中，刷新折线图
            OneEQCurveUserControl.SetGraphAllLine(-1);

            //刷新EQ项
            SelectOneChannelFun(chNum);
            // This refills the band fields the same way InitSystemInfoData does, but it leaves the
            // band labels and the lock-based enabling unchanged.
            for (int eqNum = 0; eqNum < 10; eqNum++)
            {
                PRILEREN_DeviceFlow_PQEOneChannel_UserControl oneChannelEq = (PRILEREN_DeviceFlow_PQEOneChannel_UserControl)OnePeqGrid.Children[eqNum];
                oneChannelEq.isInit = false;
                if (paraentDeviceFlow.deviceAllInfor.DSPParameter.output_eq != null)
                {
                    //初始化EqType
                    oneChannelEq.PRILEREN_Device_OneEQ_CboEqType.SelectedIndex = (int)paraentDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[eqNum].Response;

                    //初始化当前增益值
                    oneChannelEq.PRILEREN_Device_OneEQ_TextBoxEqGain.Text = ((float)paraentDeviceFlow.deviceAllInfor
                        .DSPParameter.output_eq[chNum].oneEQ[eqNum].Gain / 10.0).ToString("f1");

                    //初始化当前频率值
                    oneChannelEq.PRILEREN_Device_OneEQ_TextBoxEqFre.Text = paraentDeviceFlow.deviceAllInfor
                        .DSPParameter.output_eq[chNum].oneEQ[eqNum].Fre.ToString();

                    //初始化当前Q值
                    oneChannelEq.PRILEREN_Device_OneEQ_TextBoxEqQ.Text = ((float)paraentDeviceFlow.deviceAllInfor
                        .DSPParameter.output_eq[chNum].oneEQ[eqNum].Q / 10.0).ToString("f1");

                    //初始化当前Bypass按钮状态
                    oneChannelEq.PRILEREN_Device_OneEQ_ToggleButtonEqByPass.IsChecked = Convert
                    .ToBoolean((paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].All >> eqNum + 1) & 1);
                }
                oneChannelEq.isInit = true;
            }
        }
        #endregion

        #region 响应事件声明函数
        /// <summary>
        /// 设置回复判断
        /// </summary>
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            // Any state other than 1 counts as a failure. The addr, cmd, x and y arguments are not
            // used.
            if (!last_cmd_state.Equals((byte)1))
            {
                MessageBox.Show("Data transmission failed!");
            }
        }
        /// <summary>
        /// Lock解锁刷新函数
        /// </summary>
        public void RefreshLockfun()
        {
            // This reapplies the lock state to the channel buttons, band controls and curve area
            // without reloading any values.
            SelectOneChannelFun(chNo);
            for (int eqNum = 0; eqNum < 10; eqNum++)
            {
                PRILEREN_DeviceFlow_PQEOneChannel_UserControl oneChannelEq = (PRILEREN_DeviceFlow_PQEOneChannel_UserControl)OnePeqGrid.Children[eqNum];
                oneChannelEq.IsEnabled = !Convert.ToBoolean(
                paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
            }
            curveGrid.IsEnabled = !Convert.ToBoolean(
                paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
        }
        /// <summary>
        /// 退出刷新
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            //将当前窗体移除窗体管理器
            paraentDeviceFlow.wondowList.Remove(this);
        }
        /// <summary>
        /// 固定值刷新函数
        /// </summary>
        public void RefreshParafun()
        {
            // Reloads every band field and the curve for the current channel from stored data,
            // overwriting whatever the controls show.
            InitSystemInfoData(chNo);
            // This is the same sequence as Window_Loaded: the data is reloaded, then the labels
            // are repositioned, then the full redraw runs.
            OneEQCurveUserControl.LabPostionChannge();
            OneEQCurveUserControl.SetGraphAllLine(-1);
        }
        /// <summary>
        /// 窗体关闭
        /// </summary>
        public void CloseWindows()
        {
            this.Close();
        }
        #endregion

    }
}

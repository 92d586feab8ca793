/*
 * Edits one PEQ band of the selected output channel: bypass, filter type, frequency, gain and Q.
 * The band index comes from the control's Tag and the channel from the parent EQ window's chNo.
 * Each edit redraws the band on OneEQCurveUserControl, unless a text box's isRefreshCurve
 * suppresses it, then builds an order with PRILEREN_DeviceFlow_EQInterface_Order. The order is
 * queued on PRILEREN_Main_Window.sendFun only when the address test passes. isInit is the shared
 * switch that stops the type and text handlers from sending while Button_Click writes stored
 * values back into the controls.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PRILEREN.PublicFunction;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using PRILEREN.DLL_DspFlow;
using PRILEREN.ParaWindows;
using PRILEREN.DLL_Common;
using PRILEREN.ParaWindowsOrder;
using PRILEREN.ParaUserControl;

namespace PRILEREN.ParaUserControl
{
    /// <summary>
    /// DSP功能菜单_PEQ菜单_均衡器中间窗口
    /// </summary>
    public partial class PRILEREN_DeviceFlow_PQEOneChannel_UserControl : UserControl, BackPress
    {
        #region ===参数===
        /// <summary>
        /// 父容器-均衡器界面
        /// </summary>
        private PRILEREN_DeviceFlow_EQInterface_Window paraentEQInterface
        {
            // Uses hard casts: a parent of the wrong type throws InvalidCastException. A missing
            // first parent leaves t null, so t.Parent throws NullReferenceException.
            get
            {
                Grid t = (Grid)this.Parent;
                Grid f = (Grid)t.Parent;
                return (PRILEREN_DeviceFlow_EQInterface_Window)f.Parent;
            }
        }
        /// <summary>
        /// 是否已初始化
        /// </summary>
        public bool isInit = true;
        #endregion

        #region ===初始化===
        /// <summary>
        /// 构造函数
        /// </summary>
        public PRILEREN_DeviceFlow_PQEOneChannel_UserControl()
        {
            InitializeComponent();
        }
        #endregion

        #region ===功能函数===
        /// <summary>
        /// 按键_旁通开关单击事件函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PRILEREN_Device_OneEQ_ToggleButtonEqByPass_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton tb = sender as ToggleButton;

            // Convert.ToInt32 on a null Tag returns 0, so an unset Tag silently edits band 0. Tag
            // must hold the band index.
            int selectNo = Convert.ToInt32(this.Tag);

            if (tb.IsChecked == true)
            {
                // The curve takes the local bypass value before the command is queued. The graph
                // therefore changes even when the address test drops the command.
                paraentEQInterface.OneEQCurveUserControl.SetByPassData(selectNo, 1);
                paraentEQInterface.OneEQCurveUserControl.SetGraphAllLine(-1);

                Data_Return data = PRILEREN_DeviceFlow_EQInterface_Order.Set_Output_EQBypass(this, paraentEQInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select,
                    paraentEQInterface.chNo, selectNo, 1, paraentEQInterface.paraentDeviceFlow);
                // (select != 0 and addr 0xFF) or addr 0x01 to 0xFE. Addr 0 never sends.
                if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentEQInterface.paraentDeviceFlow.addr == 0xFF)
                    || (paraentEQInterface.paraentDeviceFlow.addr >= 0x01 && paraentEQInterface.paraentDeviceFlow.addr <= 0xFE))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(data);
                }
            }
            else
            {
                paraentEQInterface.OneEQCurveUserControl.SetByPassData(selectNo, 0);
                paraentEQInterface.OneEQCurveUserControl.SetGraphAllLine(-1);

                Data_Return data = PRILEREN_DeviceFlow_EQInterface_Order.Set_Output_EQBypass(this, paraentEQInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select,
                      paraentEQInterface.chNo, selectNo, 0, paraentEQInterface.paraentDeviceFlow);
                if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentEQInterface.paraentDeviceFlow.addr == 0xFF)
                    || (paraentEQInterface.paraentDeviceFlow.addr >= 0x01 && paraentEQInterface.paraentDeviceFlow.addr <= 0xFE))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(data);
                }
            }
        }
        /// <summary>
        /// EQ类型选择函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EQTypeSelectFun(object sender, SelectionChangedEventArgs e)
        {
            // The isInit guard keeps Button_Click's own SelectedIndex assignment from redrawing
            // and sending. A cleared selection gives SelectedIndex -1, which the ushort cast turns
            // into 65535.
            if (isInit)
            {
                ComboBox cb = sender as ComboBox;
                int selectNo = Convert.ToInt32(this.Tag);
                // Across this file the seventh argument is 0 for type, 1 for frequency, 2 for
                // gain, 3 for Q and 0x05 for reset. Fixed values (20.0f, gain 0, Q 7) fill the
                // slots of parameters that are not being changed.
                paraentEQInterface.OneEQCurveUserControl.SetGraphLineEQ(selectNo, (ushort)cb.SelectedIndex, 20.0f, 0, 7, true, 0, false);

                Data_Return data = PRILEREN_DeviceFlow_EQInterface_Order.Set_Output_EQResponse(this, paraentEQInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select,
                    paraentEQInterface.chNo, selectNo, (ushort)cb.SelectedIndex, paraentEQInterface.paraentDeviceFlow);
                if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentEQInterface.paraentDeviceFlow.addr == 0xFF)
                    || (paraentEQInterface.paraentDeviceFlow.addr >= 0x01 && paraentEQInterface.paraentDeviceFlow.addr <= 0xFE))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(data);
                }
            }
        }
        /// <summary>
        /// 文本框内容改变事件_数值自动更新函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextChange(object sender, TextChangedEventArgs e)
        {
            PublicFuntion_NumericTextBox tb = sender as PublicFuntion_NumericTextBox;
            // Empty text, a lone minus sign, text with spaces and other unparsable text such as "."
            // are skipped so Convert.ToDecimal does not throw while the user is still typing. tb.isSend lets the text box suppress
            // sending for a change.
            if (isInit && tb.isSend && !tb.Text.Equals("") && !tb.Text.Equals("-") && !tb.Text.Contains(' ') && decimal.TryParse(tb.Text, out _))
            {
                int selectNo = Convert.ToInt32(this.Tag);
                // Out-of-range values are dropped silently, with no redraw and no send.
                if (Convert.ToDecimal(tb.Text) >= tb.Minimum && Convert.ToDecimal(tb.Text) <= tb.Maximum)
                {
                    switch (tb.Name)
                    {
                        case "PRILEREN_Device_OneEQ_TextBoxEqFre":
                            float fre = (float)Convert.ToDecimal(tb.Text);
                            // With isRefreshCurve set, the graph is left alone but the frequency
                            // is still sent.
                            if (!tb.isRefreshCurve)
                            {
                                paraentEQInterface.OneEQCurveUserControl.SetGraphLineEQ(selectNo, 0, fre, 0, 7, true, 1, true);
                            }

                            Data_Return dataFre = PRILEREN_DeviceFlow_EQInterface_Order.Set_Output_EQFre(this, paraentEQInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select,
                                 paraentEQInterface.chNo, selectNo, fre, paraentEQInterface.paraentDeviceFlow);
                            if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentEQInterface.paraentDeviceFlow.addr == 255)
                                || (paraentEQInterface.paraentDeviceFlow.addr >= 1 && paraentEQInterface.paraentDeviceFlow.addr <= 254))
                            {
                                PRILEREN_Main_Window.sendFun.EnqueueTask(dataFre);
                            }
                            break;
                        case "PRILEREN_Device_OneEQ_TextBoxEqGain":
                            // Gain is sent in tenths: -3.5 becomes -35. The decimal-to-short cast
                            // truncates, so 1.25 becomes 12. Button_Click divides by 10 to show it
                            // again.
                            short gain = (short)(Convert.ToDecimal(tb.Text) * 10);
                            if (!tb.isRefreshCurve)
                            {
                                paraentEQInterface.OneEQCurveUserControl.SetGraphLineEQ(selectNo, 0, 20.0f, gain, 7, true, 2, true);
                            }

                            Data_Return dataGain = PRILEREN_DeviceFlow_EQInterface_Order.Set_Output_EQGain(this, paraentEQInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select,
                                 paraentEQInterface.chNo, selectNo, gain, paraentEQInterface.paraentDeviceFlow);
                            if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentEQInterface.paraentDeviceFlow.addr == 255)
                                || (paraentEQInterface.paraentDeviceFlow.addr >= 1 && paraentEQInterface.paraentDeviceFlow.addr <= 254))
                            {
                                PRILEREN_Main_Window.sendFun.EnqueueTask(dataGain);
                            }
                            break;
                        case "PRILEREN_Device_OneEQ_TextBoxEqQ":
                            // Q is also sent in tenths: 0.7 becomes 7, the same value the other
                            // calls pass as the default Q.
                            uint q = (uint)(Convert.ToDecimal(tb.Text) * 10);
                            if (!tb.isRefreshCurve)
                            {
                                paraentEQInterface.OneEQCurveUserControl.SetGraphLineEQ(selectNo, 0, 20.0f, 0, q, true, 3, false);
                            }

                            Data_Return dataQ = PRILEREN_DeviceFlow_EQInterface_Order.Set_Output_EQQ(this, paraentEQInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select,
                                paraentEQInterface.chNo, selectNo, q, paraentEQInterface.paraentDeviceFlow);
                            // This is the same address test written in hex: addr 0xFF needs a
                            // nonzero select, and 0x01 to 0xFE always sends.
                            if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentEQInterface.paraentDeviceFlow.addr == 0xFF)
                                || (paraentEQInterface.paraentDeviceFlow.addr >= 0x01 && paraentEQInterface.paraentDeviceFlow.addr <= 0xFE))
                            {
                                PRILEREN_Main_Window.sendFun.EnqueueTask(dataQ);
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// 按键按下前事件_数值自动更新函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PreviewKeyDownFun(object sender, KeyEventArgs e)
        {
            // Enter redraws and sends regardless of isInit, isSend and isRefreshCurve. A value
            // that TextChange skipped can therefore still be pushed.
            PublicFuntion_NumericTextBox tb = sender as PublicFuntion_NumericTextBox;

            // The Enter check and the partial-entry filter share one condition, so other keys and
            // half-typed text return at once.
            if (e.Key == Key.Return && !tb.Text.Equals("") && !tb.Text.Equals("-") && !tb.Text.Contains(' ') && decimal.TryParse(tb.Text, out _))
            {
                int selectNo = Convert.ToInt32(this.Tag);
                if (Convert.ToDecimal(tb.Text) >= tb.Minimum && Convert.ToDecimal(tb.Text) <= tb.Maximum)
                {
                    switch (tb.Name)
                    {
                        case "PRILEREN_Device_OneEQ_TextBoxEqFre":
                            float fre = (float)Convert.ToDecimal(tb.Text);
                            paraentEQInterface.OneEQCurveUserControl.SetGraphLineEQ(selectNo, 0, fre, 0, 7, true, 1, true);

                            Data_Return dataFre = PRILEREN_DeviceFlow_EQInterface_Order.Set_Output_EQFre(this, paraentEQInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select,
                                 paraentEQInterface.chNo, selectNo, fre, paraentEQInterface.paraentDeviceFlow);
                            if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentEQInterface.paraentDeviceFlow.addr == 255)
                                || (paraentEQInterface.paraentDeviceFlow.addr >= 1 && paraentEQInterface.paraentDeviceFlow.addr <= 254))
                            {
                                PRILEREN_Main_Window.sendFun.EnqueueTask(dataFre);
                            }
                            break;
                        case "PRILEREN_Device_OneEQ_TextBoxEqGain":
                            short gain = (short)(Convert.ToDecimal(tb.Text) * 10);
                            paraentEQInterface.OneEQCurveUserControl.SetGraphLineEQ(selectNo, 0, 20.0f, gain, 7, true, 2, true);

                            Data_Return dataGain = PRILEREN_DeviceFlow_EQInterface_Order.Set_Output_EQGain(this, paraentEQInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select,
                                 paraentEQInterface.chNo, selectNo, gain, paraentEQInterface.paraentDeviceFlow);
                            if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentEQInterface.paraentDeviceFlow.addr == 255)
                                || (paraentEQInterface.paraentDeviceFlow.addr >= 1 && paraentEQInterface.paraentDeviceFlow.addr <= 254))
                            {
                                PRILEREN_Main_Window.sendFun.EnqueueTask(dataGain);
                            }
                            break;
                        case "PRILEREN_Device_OneEQ_TextBoxEqQ":
                            uint q = (uint)(Convert.ToDecimal(tb.Text) * 10);
                            paraentEQInterface.OneEQCurveUserControl.SetGraphLineEQ(selectNo, 0, 20.0f, 0, q, true, 3, false);

                            Data_Return dataQ = PRILEREN_DeviceFlow_EQInterface_Order.Set_Output_EQQ(this, paraentEQInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select,
                                paraentEQInterface.chNo, selectNo, q, paraentEQInterface.paraentDeviceFlow);
                            if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentEQInterface.paraentDeviceFlow.addr == 255)
                                || (paraentEQInterface.paraentDeviceFlow.addr >= 1 && paraentEQInterface.paraentDeviceFlow.addr <= 254))
                            {
                                PRILEREN_Main_Window.sendFun.EnqueueTask(dataQ);
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// EQ复位按钮单击事件函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Resets one band. The curve marks the band bypassed and redraws it with mode 0x05,
            // then the bypass order and the band reset are queued in that order, both or neither.
            int selectNo = Convert.ToInt32(this.Tag);

            paraentEQInterface.OneEQCurveUserControl.SetByPassData(selectNo, 1);
            paraentEQInterface.OneEQCurveUserControl.SetGraphLineEQ(selectNo, 0, 20.0f, 0, 7, true, 0x05, true);

            Data_Return data = PRILEREN_DeviceFlow_EQInterface_Order.Set_Output_EQBypass(this, paraentEQInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select,
                paraentEQInterface.chNo, selectNo, 1, paraentEQInterface.paraentDeviceFlow);
            Data_Return data1 = PRILEREN_DeviceFlow_EQInterface_Order.Set_Output_EQOneBandReset(this, paraentEQInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select,
                paraentEQInterface.chNo, selectNo, paraentEQInterface.paraentDeviceFlow);
            if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentEQInterface.paraentDeviceFlow.addr == 0xFF)
                || (paraentEQInterface.paraentDeviceFlow.addr >= 0x01 && paraentEQInterface.paraentDeviceFlow.addr <= 0xFE))
            {
                PRILEREN_Main_Window.sendFun.EnqueueTask(data);
                PRILEREN_Main_Window.sendFun.EnqueueTask(data1);
            }
            // Turning isInit off before writing the combo box and text boxes stops EQTypeSelectFun
            // and TextChange from redrawing and sending these values back. It is restored right
            // after, and the ToggleButton assignment raises no Click.
            isInit = false;
            PRILEREN_Device_OneEQ_CboEqType.SelectedIndex = (int)paraentEQInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_eq[paraentEQInterface.chNo].oneEQ[selectNo].Response;
            // Stored Gain and Q are in tenths and shown with one decimal: Gain -35 shows -3.5, and
            // Q 7 shows 0.7.
            PRILEREN_Device_OneEQ_TextBoxEqGain.Text = ((float)paraentEQInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_eq[paraentEQInterface.chNo].oneEQ[selectNo].Gain / 10.0).ToString("f1");
            PRILEREN_Device_OneEQ_TextBoxEqFre.Text = paraentEQInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_eq[paraentEQInterface.chNo].oneEQ[selectNo].Fre.ToString();
            PRILEREN_Device_OneEQ_TextBoxEqQ.Text = ((float)paraentEQInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_eq[paraentEQInterface.chNo].oneEQ[selectNo].Q / 10.0).ToString("f1");
            // Band bypass flags are packed in All with band n at bit n + 1. Band 0 reads bit 1 and
            // band 2 reads bit 3; bit 0 is not read here.
            PRILEREN_Device_OneEQ_ToggleButtonEqByPass.IsChecked = Convert.ToBoolean((paraentEQInterface.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[paraentEQInterface.chNo].All >> (selectNo + 1)) & 0x01);
            isInit = true;

            // The channel row grid at index chNo must keep its ToggleButton at child 2 and its
            // Button at child 3, because a reordered row makes these casts throw. The reset
            // disables that channel's reset button and reloads the channel bypass from
            // EQALL_Bypass.
            Grid grid = (Grid)paraentEQInterface.ChannelSelectGrid.Children[paraentEQInterface.chNo];
            Button buttonChReset = (Button)grid.Children[3];
            buttonChReset.IsEnabled = false;
            ToggleButton buttonChBypass = (ToggleButton)grid.Children[2];
            buttonChBypass.IsChecked = Convert.ToBoolean(paraentEQInterface.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[paraentEQInterface.chNo].EQALL_Bypass);
        }
        #endregion

        #region ===参数返回函数===
        /// <summary>
        /// 通讯结果返回函数
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="cmd"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="last_cmd_state"></param>
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            // Only a state of 0x01 counts as success; any other value shows a message box. The
            // other arguments are not read.
            if (!last_cmd_state.Equals((byte)0x01))
            {
                MessageBox.Show("Data transmission failed!");
            }
        }
        #endregion
    }
}

/*
 * Edits the crossover settings of one output channel, whose index is the control's Tag. Each edit
 * goes to the shared curve control of the hosting crossover window and, when the device address
 * allows, to the main window's send queue as a command built by
 * PRILEREN_DeviceFlow_XoverInterface_Order. Bypass toggles, filter type and order combo boxes,
 * frequency text boxes and reset buttons all follow the same path: read the channel from Tag,
 * update the curve, build the command, then enqueue it only if the address check passes. IniFun
 * refills the controls from the device's stored parameters while isInit is false, so the change
 * events it raises send nothing. The reset buttons call IniFun after queuing their commands.
 */
using PRILEREN.ParaWindows;
using PRILEREN.ParaWindowsOrder;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace PRILEREN.ParaUserControl
{
    /// <summary>
    /// Interaction logic for PRILEREN_DeviceFlow_XoverOneChannel_UserControl.xaml
    /// </summary>
    public partial class PRILEREN_DeviceFlow_XoverOneChannel_UserControl : UserControl, BackPress
    {
        /// <summary>
        /// Gate for the combo-box and text-box handlers: while it is false they neither redraw nor
        /// send. It starts false and becomes true only at the end of IniFun, so none of those
        /// handlers act until IniFun has run once. The bypass toggles and reset buttons do not read
        /// it.
        /// </summary>
        public bool isInit = false;
        /// <summary>
        /// Walks two Grid parents up from this control to reach the crossover window that owns the
        /// curve control and the device-flow data. It is evaluated again on every access. The casts
        /// throw if the control is not inside two nested Grids placed directly under that window,
        /// and Parent is null until the control has been added to its container.
        /// </summary>
        private PRILEREN_DeviceFlow_XoverInterface_Window paraentXoverInterface
        {
            get
            {
                Grid Par01 = (Grid)this.Parent;
                Grid Par02 = (Grid)Par01.Parent;
                return (PRILEREN_DeviceFlow_XoverInterface_Window)Par02.Parent;
            }
        }

        public PRILEREN_DeviceFlow_XoverOneChannel_UserControl()
        {
            InitializeComponent();
        }

        #region bypass
        /// <summary>
        /// 高通低通 带通按键
        /// </summary>
        private void PRILEREN_DeviceFlow_ToggleButtonXoverBypass_Click(object sender, RoutedEventArgs e)//bypass
        {
            // Click is raised after WPF has already flipped the toggle, so a checked state means
            // the user just turned bypass on (1) and an unchecked state means off (0).
            ToggleButton btn = sender as ToggleButton;
            if ((bool)btn.IsChecked)
            {
                // Tag holds the channel index and is converted on each use; it picks the same
                // entry in XOlist and in the command, e.g. Tag 2 addresses XOlist[2]. The local
                // flag is written before the command is built, so the redraw below shows the new
                // state even when nothing is sent.
                paraentXoverInterface.OneXOCurveUserControl.XOlist[Convert.ToInt32(Tag)].bypassData.XOALL_Bypass = 1;
                var data = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_CHAllBypass(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, Convert.ToInt32(Tag), 1, paraentXoverInterface.paraentDeviceFlow);
                // Send rule used by every handler here: a command is queued only when the device
                // address is 1 to 254, or is 0xFF while the shared select value is non-zero.
                // Address 0, or 0xFF with select 0, queues nothing, yet the local curve is still
                // updated.
                if (((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentXoverInterface.paraentDeviceFlow.addr == 0xFF)) || (paraentXoverInterface.paraentDeviceFlow.addr >= 1 && paraentXoverInterface.paraentDeviceFlow.addr <= 254))
                {
                    // Bypass changes go through EnqueueTask on the main window's shared sender,
                    // the same queue the combo boxes, the Enter key and the reset buttons use.
                    PRILEREN_Main_Window.sendFun.EnqueueTask(data);
                }
            }
            else
            {
                paraentXoverInterface.OneXOCurveUserControl.XOlist[Convert.ToInt32(Tag)].bypassData.XOALL_Bypass = 0;
                var data = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_CHAllBypass(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, Convert.ToInt32(Tag), 0, paraentXoverInterface.paraentDeviceFlow);
                if (((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentXoverInterface.paraentDeviceFlow.addr == 0xFF)) || (paraentXoverInterface.paraentDeviceFlow.addr >= 1 && paraentXoverInterface.paraentDeviceFlow.addr <= 254))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(data);
                }
            }
            // The redraw runs after both branches, whether or not a command was queued, so the
            // curve always follows the toggle even when the device address blocks the send.
            paraentXoverInterface.OneXOCurveUserControl.SetPathStroke(Convert.ToInt32(Tag));
            paraentXoverInterface.OneXOCurveUserControl.SetGraphAllLine(-1);
        }
        /// <summary>
        /// Same flow as the channel bypass handler above, but it writes HPF_Bypass and builds the
        /// high-pass bypass command; the redraw afterwards is identical.
        /// </summary>
        private void PRILEREN_DeviceFlow_ToggleButtonXoverHighByPss_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton btn = sender as ToggleButton;
            if ((bool)btn.IsChecked)
            {
                paraentXoverInterface.OneXOCurveUserControl.XOlist[Convert.ToInt32(Tag)].bypassData.HPF_Bypass = 1;
                var data = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_HPFBypass(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, Convert.ToInt32(Tag), 1, paraentXoverInterface.paraentDeviceFlow);
                if (((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentXoverInterface.paraentDeviceFlow.addr == 0xFF)) || (paraentXoverInterface.paraentDeviceFlow.addr >= 1 && paraentXoverInterface.paraentDeviceFlow.addr <= 254))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(data);
                }
            }
            else
            {
                paraentXoverInterface.OneXOCurveUserControl.XOlist[Convert.ToInt32(Tag)].bypassData.HPF_Bypass = 0;
                var data = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_HPFBypass(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, Convert.ToInt32(Tag), 0, paraentXoverInterface.paraentDeviceFlow);
                if (((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentXoverInterface.paraentDeviceFlow.addr == 0xFF)) || (paraentXoverInterface.paraentDeviceFlow.addr >= 1 && paraentXoverInterface.paraentDeviceFlow.addr <= 254))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(data);
                }
            }
            paraentXoverInterface.OneXOCurveUserControl.SetPathStroke(Convert.ToInt32(Tag));
            paraentXoverInterface.OneXOCurveUserControl.SetGraphAllLine(-1);
        }

        /// <summary>
        /// Same flow again for the low-pass filter: it writes LPF_Bypass, builds the low-pass
        /// bypass command and then redraws the same way.
        /// </summary>
        private void PRILEREN_DeviceFlow_ToggleButtonXoverLowByPss_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton btn = sender as ToggleButton;
            if ((bool)btn.IsChecked)
            {
                paraentXoverInterface.OneXOCurveUserControl.XOlist[Convert.ToInt32(Tag)].bypassData.LPF_Bypass = 1;
                var data = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_LPFBypass(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, Convert.ToInt32(Tag), 1, paraentXoverInterface.paraentDeviceFlow);
                if (((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentXoverInterface.paraentDeviceFlow.addr == 0xFF)) || (paraentXoverInterface.paraentDeviceFlow.addr >= 1 && paraentXoverInterface.paraentDeviceFlow.addr <= 254))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(data);
                }
            }
            else
            {
                paraentXoverInterface.OneXOCurveUserControl.XOlist[Convert.ToInt32(Tag)].bypassData.LPF_Bypass = 0;
                var data = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_LPFBypass(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, Convert.ToInt32(Tag), 0, paraentXoverInterface.paraentDeviceFlow);
                if (((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentXoverInterface.paraentDeviceFlow.addr == 0xFF)) || (paraentXoverInterface.paraentDeviceFlow.addr >= 1 && paraentXoverInterface.paraentDeviceFlow.addr <= 254))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(data);
                }
            }
            paraentXoverInterface.OneXOCurveUserControl.SetPathStroke(Convert.ToInt32(Tag));
            paraentXoverInterface.OneXOCurveUserControl.SetGraphAllLine(-1);
        }
        #endregion

        #region fre
        /// <summary>
        /// Live path for frequency edits. It runs on every text change, but only after IniFun and
        /// only while the box's own isSend flag is set. It queues through EnqueueTask3 rather than
        /// the EnqueueTask used by the Enter-key path below.
        /// </summary>
        private void FreTextChange(object sender, TextChangedEventArgs e)
        {
            PublicFunction.PublicFuntion_NumericTextBox txt = sender as PublicFunction.PublicFuntion_NumericTextBox;
            if (isInit == true && txt.isSend)
            {
                // Skips input that cannot be parsed yet, such as an empty box or a lone minus
                // sign, and any text containing a space. Any other text is passed straight to
                // Convert.ToDecimal, so it has to be a decimal number by this point.
                if (!txt.Text.Equals("") && !txt.Text.Equals("-") && !txt.Text.Contains(" "))
                {
                    int i = Convert.ToInt32(Tag);
                    // Out-of-range values are dropped silently. With a Minimum of, say, 20, typing
                    // 5 on the way to 500 sends nothing until the text reaches a value within
                    // range.
                    if (Convert.ToDecimal(txt.Text) >= txt.Minimum && Convert.ToDecimal(txt.Text) <= txt.Maximum)
                    {
                        // The box's XAML name decides which filter changes; any other name falls
                        // to default and does nothing.
                        switch (txt.Name)
                        {
                            case "PRILEREN_DeviceFlow_TextBoxXoverHighFre":

                                {
                                    // The decimal is cast to ushort, which drops any fraction:
                                    // "1200.7" becomes 1200. This truncated value is what both the
                                    // curve and the device receive.
                                    ushort Data0002 = (ushort)Convert.ToDecimal(txt.Text);
                                    // Curve line names are 1-based while the channel index is
                                    // 0-based, so channel 0 updates "HP1". Frequency edits pass 2
                                    // as the fifth argument, where type changes pass 0 and order
                                    // changes pass 1.
                                    paraentXoverInterface.OneXOCurveUserControl.SetGraphLineCrossover("HP" + (i + 1), Data0002, false, i, 2, true);
                                    var data = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_HPFFre(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, i, Data0002, paraentXoverInterface.paraentDeviceFlow);
                                    if (((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentXoverInterface.paraentDeviceFlow.addr == 0xFF)) || (paraentXoverInterface.paraentDeviceFlow.addr >= 1 && paraentXoverInterface.paraentDeviceFlow.addr <= 254))
                                    {
                                        // In this control, only the TextChanged path uses
                                        // EnqueueTask3.
                                        PRILEREN_Main_Window.sendFun.EnqueueTask3(data);
                                    }
                                }
                                break;
                            case "PRILEREN_DeviceFlow_TextBoxXoverLowFre":

                                // The low-pass branch mirrors the high-pass one, using the "LP"
                                // line name and the low-pass frequency command.
                                ushort Data0001 = (ushort)Convert.ToDecimal(txt.Text);
                                paraentXoverInterface.OneXOCurveUserControl.SetGraphLineCrossover("LP" + (i + 1), Data0001, false, i, 2, true);
                                var data01 = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_LPFFre(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, i, Data0001, paraentXoverInterface.paraentDeviceFlow);
                                if (((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentXoverInterface.paraentDeviceFlow.addr == 0xFF)) || (paraentXoverInterface.paraentDeviceFlow.addr >= 1 && paraentXoverInterface.paraentDeviceFlow.addr <= 254))
                                {
                                    PRILEREN_Main_Window.sendFun.EnqueueTask3(data01);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Commit path for frequency edits: pressing Enter sends the current value again even if
        /// the text did not change. Unlike FreTextChange, it ignores isSend and queues through
        /// EnqueueTask.
        /// </summary>
        private void PreviewKeyDownFun(object sender, KeyEventArgs e)
        {
            PublicFunction.PublicFuntion_NumericTextBox txt = sender as PublicFunction.PublicFuntion_NumericTextBox;
            if (isInit == true)
            {
                if (e.Key == Key.Return)
                {
                    if (!txt.Text.Equals("") && !txt.Text.Equals("-") && !txt.Text.Contains(" "))
                    {
                        int i = Convert.ToInt32(Tag);
                        // It applies the same empty, sign-only, space and range filters as
                        // FreTextChange, so a value rejected there is rejected here too.
                        if (Convert.ToDecimal(txt.Text) >= txt.Minimum && Convert.ToDecimal(txt.Text) <= txt.Maximum)
                        {
                            switch (txt.Name)
                            {
                                case "PRILEREN_DeviceFlow_TextBoxXoverHighFre":

                                    {
                                        ushort Data0002 = (ushort)Convert.ToDecimal(txt.Text);
                                        paraentXoverInterface.OneXOCurveUserControl.SetGraphLineCrossover("HP" + (i + 1), Data0002, false, i, 2, true);
                                        var data = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_HPFFre(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, i, Data0002, paraentXoverInterface.paraentDeviceFlow);
                                        if (((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentXoverInterface.paraentDeviceFlow.addr == 0xFF)) || (paraentXoverInterface.paraentDeviceFlow.addr >= 1 && paraentXoverInterface.paraentDeviceFlow.addr <= 254))
                                        {
                                            PRILEREN_Main_Window.sendFun.EnqueueTask(data);
                                        }
                                    }
                                    break;
                                case "PRILEREN_DeviceFlow_TextBoxXoverLowFre":

                                    ushort Data0001 = (ushort)Convert.ToDecimal(txt.Text);
                                    paraentXoverInterface.OneXOCurveUserControl.SetGraphLineCrossover("LP" + (i + 1), Data0001, false, i, 2, true);
                                    var data01 = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_LPFFre(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, i, Data0001, paraentXoverInterface.paraentDeviceFlow);
                                    if (((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentXoverInterface.paraentDeviceFlow.addr == 0xFF)) || (paraentXoverInterface.paraentDeviceFlow.addr >= 1 && paraentXoverInterface.paraentDeviceFlow.addr <= 254))
                                    {
                                        PRILEREN_Main_Window.sendFun.EnqueueTask(data01);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region 高通低通滤波器配置类型选择
        /// <summary>
        /// 高通低通滤波器配置类型选择改变
        /// </summary>
        private void HLTypeSelect(object sender, SelectionChangedEventArgs e)
        {
            // Applies a new filter type for this channel. The combo box's SelectedIndex is itself
            // the type code, cast to byte, and IniFun sets SelectedIndex directly from
            // Type_Method, so the item order in the XAML has to match the stored type numbering.
            if (isInit == true)
            {
                ComboBox comb = sender as ComboBox;
                int i = Convert.ToInt32(Tag);
                switch (comb.Name)
                {
                    case "PRILEREN_DeviceFlow_ComboBoxXoverHighType":
                        // The curve is updated before the command is built, as in the other
                        // handlers, so the display changes even when the address check blocks the
                        // send.
                        paraentXoverInterface.OneXOCurveUserControl.SetGraphLineCrossover("HP" + (i + 1), (byte)comb.SelectedIndex, false, i, 0, false);
                        var data = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_HPFTypeMethod(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, i, (byte)comb.SelectedIndex, paraentXoverInterface.paraentDeviceFlow);
                        if (((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentXoverInterface.paraentDeviceFlow.addr == 0xFF)) || (paraentXoverInterface.paraentDeviceFlow.addr >= 1 && paraentXoverInterface.paraentDeviceFlow.addr <= 254))
                        {
                            PRILEREN_Main_Window.sendFun.EnqueueTask(data);
                        }
                        break;
                    case "PRILEREN_DeviceFlow_ComboBoxXoverLowType":
                        paraentXoverInterface.OneXOCurveUserControl.SetGraphLineCrossover("LP" + (i + 1), (byte)comb.SelectedIndex, false, i, 0, false);
                        var data01 = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_LPFTypeMethod(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, i, (byte)comb.SelectedIndex, paraentXoverInterface.paraentDeviceFlow);
                        if (((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentXoverInterface.paraentDeviceFlow.addr == 0xFF)) || (paraentXoverInterface.paraentDeviceFlow.addr >= 1 && paraentXoverInterface.paraentDeviceFlow.addr <= 254))
                        {
                            PRILEREN_Main_Window.sendFun.EnqueueTask(data01);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region 高通低通滤波器配置滤波器阶数选择
        /// <summary>
        /// 高低通滤波器配置阶数
        /// </summary>
        private void HLOrderSelect(object sender, SelectionChangedEventArgs e)
        {
            // Checked first, so the SelectedIndex assignments made inside IniFun do not echo back
            // to the device.
            if (isInit == true)
            {
                ComboBox comb = sender as ComboBox;
                ComboBoxItem cmb = (ComboBoxItem)comb.SelectedValue;
                // Maps the list position to an even filter order: index 0 gives 2, index 1 gives
                // 4, index 3 gives 8. IniFun reverses this with Order_Pre_Order / 2 - 1, so a
                // stored order of 8 selects index 3; the two formulas have to change together.
                byte i = Convert.ToByte((comb.SelectedIndex + 1) * 2);
                int z = Convert.ToInt32(Tag);
                switch (comb.Name)
                {
                    case "PRILEREN_DeviceFlow_ComboBoxXoverHighOrder":
                        // The same even order value goes both to the curve, with 1 as the fifth
                        // argument, and to the command, so the display and the device get the same
                        // number.
                        paraentXoverInterface.OneXOCurveUserControl.SetGraphLineCrossover("HP" + (z + 1), i, false, z, 1, false);
                        var data = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_HPFPreOrder(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, z, i, paraentXoverInterface.paraentDeviceFlow);
                        if (((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentXoverInterface.paraentDeviceFlow.addr == 0xFF)) || (paraentXoverInterface.paraentDeviceFlow.addr >= 1 && paraentXoverInterface.paraentDeviceFlow.addr <= 254))
                        {
                            PRILEREN_Main_Window.sendFun.EnqueueTask(data);
                        }
                        break;
                    case "PRILEREN_DeviceFlow_ComboBoxXoverLowOrder":
                        paraentXoverInterface.OneXOCurveUserControl.SetGraphLineCrossover("LP" + (z + 1), i, false, z, 1, false);
                        var data01 = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_LPFPreOrder(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, z, i, paraentXoverInterface.paraentDeviceFlow);
                        if (((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentXoverInterface.paraentDeviceFlow.addr == 0xFF)) || (paraentXoverInterface.paraentDeviceFlow.addr >= 1 && paraentXoverInterface.paraentDeviceFlow.addr <= 254))
                        {
                            PRILEREN_Main_Window.sendFun.EnqueueTask(data01);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region 复位按键
        /// <summary>
        /// 复位按键
        /// </summary>
        private void PRILEREN_DeviceFlow_ButtonXoverReset_Click(object sender, RoutedEventArgs e)
        {
            // The reset buttons are not gated by isInit. Each branch queues its commands in a
            // fixed order and then calls IniFun, which reloads every control from deviceAllInfor
            // with sending suppressed.
            Button btn = sender as Button;
            int z = Convert.ToInt32(Tag);
            switch (btn.Name)
            {
                case "PRILEREN_DeviceFlow_ButtonXoverHighReset":
                    {
                        // High-pass reset builds a bypass-on command (value 1) first and the
                        // high-pass reset command second, and queues them in that order.
                        var data01 = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_HPFBypass(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, z, 1, paraentXoverInterface.paraentDeviceFlow);
                        // No value is passed to the curve here. The fifth argument 3 appears only
                        // in the single-filter resets.
                        paraentXoverInterface.OneXOCurveUserControl.SetGraphLineCrossover("HP" + (z + 1), null, false, z, 3, true);
                        var data02 = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_HPFReset(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, z, paraentXoverInterface.paraentDeviceFlow);
                        if (((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentXoverInterface.paraentDeviceFlow.addr == 0xFF)) || (paraentXoverInterface.paraentDeviceFlow.addr >= 1 && paraentXoverInterface.paraentDeviceFlow.addr <= 254))
                        {
                            PRILEREN_Main_Window.sendFun.EnqueueTask(data01);
                            PRILEREN_Main_Window.sendFun.EnqueueTask(data02);
                        }
                        IniFun();
                        break;
                    }
                case "PRILEREN_DeviceFlow_ButtonXoverLowReset":
                    {
                        // Low-pass reset mirrors the high-pass branch: low-pass bypass on, the
                        // "LP" curve line with argument 3, then the low-pass reset command.
                        var data01 = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_LPFBypass(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, z, 1, paraentXoverInterface.paraentDeviceFlow);
                        paraentXoverInterface.OneXOCurveUserControl.SetGraphLineCrossover("LP" + (z + 1), null, false, z, 3, true);
                        var data02 = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_LPFReset(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, z, paraentXoverInterface.paraentDeviceFlow);
                        if (((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentXoverInterface.paraentDeviceFlow.addr == 0xFF)) || (paraentXoverInterface.paraentDeviceFlow.addr >= 1 && paraentXoverInterface.paraentDeviceFlow.addr <= 254))
                        {
                            PRILEREN_Main_Window.sendFun.EnqueueTask(data01);
                            PRILEREN_Main_Window.sendFun.EnqueueTask(data02);
                        }
                        IniFun();
                        break;
                    }
                case "PRILEREN_DeviceFlow_ButtonXoverReset":
                    {
                        // Full channel reset builds three commands: a channel-wide reset, a
                        // high-pass reset and a low-pass reset. It redraws both curve lines with
                        // argument 4, and this branch builds no bypass command.
                        var data01 = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_CHAllReset(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, z, paraentXoverInterface.paraentDeviceFlow);
                        paraentXoverInterface.OneXOCurveUserControl.SetGraphLineCrossover("HP" + (z + 1), null, false, z, 4, true);
                        var data02 = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_HPFReset(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, z, paraentXoverInterface.paraentDeviceFlow);
                        paraentXoverInterface.OneXOCurveUserControl.SetGraphLineCrossover("LP" + (z + 1), null, false, z, 4, true);
                        var data03 = PRILEREN_DeviceFlow_XoverInterface_Order.Set_Output_LPFReset(this, paraentXoverInterface.paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, z, paraentXoverInterface.paraentDeviceFlow);
                        if (((PRILEREN_DeviceFlow_UserControl.select != 0) && (paraentXoverInterface.paraentDeviceFlow.addr == 0xFF)) || (paraentXoverInterface.paraentDeviceFlow.addr >= 1 && paraentXoverInterface.paraentDeviceFlow.addr <= 254))
                        {
                            // Enqueue order follows build order, so the channel-wide reset is
                            // queued ahead of the two filter resets.
                            PRILEREN_Main_Window.sendFun.EnqueueTask(data01);
                            PRILEREN_Main_Window.sendFun.EnqueueTask(data02);
                            PRILEREN_Main_Window.sendFun.EnqueueTask(data03);
                        }
                        // IniFun runs even when the address check blocked the sends, so the
                        // controls are refreshed either way.
                        IniFun();
                        break;
                    }
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Copies this channel's stored settings from deviceAllInfor into the controls. The control
        /// must already sit in its window, because each line goes through paraentXoverInterface,
        /// and Tag must be a valid index into output_hpf, output_lpf and XOBypass.
        /// </summary>
        public void IniFun()
        {
            int i = Convert.ToInt32(Tag);
            // Cleared first so that the SelectionChanged and TextChanged events raised by the
            // assignments below do nothing. Setting IsChecked from code does not raise Click, so
            // the bypass toggles stay quiet as well.
            isInit = false;

            // Bypass flags are stored as numbers and converted with Convert.ToBoolean: 0 unchecks
            // the toggle and any non-zero value checks it.
            PRILEREN_DeviceFlow_ToggleButtonXoverBypass.IsChecked = Convert.ToBoolean(paraentXoverInterface.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[i].XOALL_Bypass);
            PRILEREN_DeviceFlow_ComboBoxXoverHighType.SelectedIndex = paraentXoverInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[i].Type_Method;
            // Reverses the order mapping in HLOrderSelect: a stored order of 4 gives index 1.
            // Integer division maps 5 to index 1 as well, and a stored 0 gives -1, which leaves
            // nothing selected.
            PRILEREN_DeviceFlow_ComboBoxXoverHighOrder.SelectedIndex = (paraentXoverInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[i].Order_Pre_Order / 2 - 1);
            // The frequency text is set from the stored number; because isInit is false, the
            // TextChanged handler returns without doing anything.
            PRILEREN_DeviceFlow_TextBoxXoverHighFre.Text = paraentXoverInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[i].Fre.ToString();
            PRILEREN_DeviceFlow_ToggleButtonXoverHighByPss.IsChecked = Convert.ToBoolean(paraentXoverInterface.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[i].HPF_Bypass);
            PRILEREN_DeviceFlow_ComboBoxXoverLowType.SelectedIndex = paraentXoverInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[i].Type_Method;
            PRILEREN_DeviceFlow_ComboBoxXoverLowOrder.SelectedIndex = paraentXoverInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[i].Order_Pre_Order / 2 - 1;
            PRILEREN_DeviceFlow_TextBoxXoverLowFre.Text = (paraentXoverInterface.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[i].Fre.ToString());
            PRILEREN_DeviceFlow_ToggleButtonXoverLowByPss.IsChecked = Convert.ToBoolean(paraentXoverInterface.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[i].LPF_Bypass);
            // Set last, after every assignment, so that only user actions from this point on reach
            // the send queue.
            isInit = true;
        }

        /// <summary>
        /// BackPress callback carrying the reply fields. Only last_cmd_state is read; addr, cmd, x
        /// and y are ignored.
        /// </summary>
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            switch (last_cmd_state)
            {
                // Status 0x01 is accepted without any action.
                case 0x01:
                    break;

                // Any other status shows a modal failure message. Nothing is queued again, and the
                // controls keep the value that was already sent.
                default:
                    MessageBox.Show("Data transmission failed!");
                    break;
            }
        }
    }
}

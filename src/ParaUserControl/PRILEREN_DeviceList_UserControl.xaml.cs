/*
 * Shows every device as a row of the shared PRILEREN_Main_Window.dtDevicesList table and turns
 * edits in that list into device commands. The two static refresh methods write incoming
 * system-info and monitor packets into a device's row and its flow control, and the bound list
 * picks up the new values. While system info is being written, the static isInit flag is false, so
 * most edit handlers ignore the changes this causes. The sending handlers read a one-based device
 * address from the control's Tag, use row address minus one, and most enqueue an order from
 * PRILEREN_DeviceList_Order on PRILEREN_Main_Window.sendFun only when that row's IsOnline is true.
 * Orders carry the shared select mask from PRILEREN_DeviceFlow_UserControl.select, and those given
 * this control as their BackPress target report back through Backfun, which completes an ID
 * change.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using PRILEREN.DLL_Common;
using PRILEREN.PublicFunction;
using PRILEREN.ParaUserControlOrder;
using PRILEREN.ParaWindows;


namespace PRILEREN.ParaUserControl
{
    /// <summary>
    /// PRILEREN_DeviceList_UserControl.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_DeviceList_UserControl : UserControl, BackPress
    {
        //刷新主窗体状态栏设备数量的委托
        public delegate void ButtonRereshFunCallback(Int32 ID);
        //主窗口的指针
        private PRILEREN_Main_Window main;
        //修修改ID时的新旧ID缓存
        public static byte oldIDBuff = 0, newIDBuff = 0;
        /// <summary>
        /// One-based address of the device most recently clicked, edited or chosen in the list;
        /// most handlers overwrite it before they send anything.
        /// </summary>
        public Int32 selectID;
        /// <summary>
        /// Static, so every instance shares it. InitSystemInfoData sets it false while it writes a
        /// row, and the lock, select, gain-text, name and list-selection handlers do nothing while
        /// it is false.
        /// </summary>
        private static Boolean isInit = true;


        /// <summary>
        /// Binds the list to the shared static device table, so rows written by the static refresh
        /// methods appear here without any reference to this instance. main is kept for Backfun and
        /// for the label double-click.
        /// </summary>
        public PRILEREN_DeviceList_UserControl(PRILEREN_Main_Window mainBuff)
        {
            InitializeComponent();
            main = mainBuff;
            Prileren_Device_List.DataContext = PRILEREN_Main_Window.dtDevicesList;
        }
        //设置对应设备选择按钮的边框颜色
        public void ButtonRereshFun(Int32 ID)
        {
            // ID is used here as a zero-based row index, unlike the one-based Tags the handlers
            // use. The row's PRILEREN_DeviceFlow cell holds that device's flow control, and the
            // cast throws if the cell holds anything else.
            PRILEREN_DeviceFlow_UserControl bufflow = (PRILEREN_DeviceFlow_UserControl)(PRILEREN_Main_Window.dtDevicesList.Rows[ID]["PRILEREN_DeviceFlow"]);
            bufflow.deviceSelectTbtn.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 83, 68, 45));
        }
        //刷新系统参数到列表
        public static void InitSystemInfoData(byte ID, Type_SysInfoSendType data)
        {
            // Setting isInit false first means that any guarded handler raised by the bound
            // controls while this row changes does nothing; it is set true again only after the
            // last write.
            isInit = false;
            PRILEREN_Main_Window.dtDevicesList.Rows[ID]["Tag"] = PublicFuntion_Common.BysteToString(data.SystemInfo_Storage.SystemSetting.name);
            // Gains arrive in tenths: a raw gain of -35 is divided by 10 to -3.5 and stored as the
            // text "-3.5". The gain handlers multiply by 10 again when sending.
            PRILEREN_Main_Window.dtDevicesList.Rows[ID]["CH1_Gain"] = (data.DSPParameter.output_gain[0].gain / 10f).ToString("f1");
            PRILEREN_Main_Window.dtDevicesList.Rows[ID]["CH2_Gain"] = (data.DSPParameter.output_gain[1].gain / 10f).ToString("f1");
            PRILEREN_Main_Window.dtDevicesList.Rows[ID]["CH3_Gain"] = (data.DSPParameter.output_gain[2].gain / 10f).ToString("f1");
            PRILEREN_Main_Window.dtDevicesList.Rows[ID]["CH4_Gain"] = (data.DSPParameter.output_gain[3].gain / 10f).ToString("f1");
            // The column stores the inverse of the device's Lock setting, so a Lock of 0 stores
            // true and any nonzero Lock stores false.
            PRILEREN_Main_Window.dtDevicesList.Rows[ID]["AMP_Lock"] = !Convert.ToBoolean(data.SystemInfo_Storage.SystemSetting.Lock);
            isInit = true;
        }
        //刷新列表状态
        public static void MonitorRefreshFun(byte addrOne, Type_Monitor data)
        {
            // addrOne is used directly as a zero-based row index, and packets for addresses above
            // 31 are dropped. The lower bound always holds for a byte.
            if (addrOne >= 0 && addrOne <= 31)
            {
                //刷新右边 列表数据
                for (int i = 0; i < 4; i++)
                {

                    // Columns 6 to 9 hold the input levels offset by 600, so a level of -200 is
                    // stored as 400. Columns 10 to 13 hold the matching input colors, 14 to 17 the
                    // output levels and 18 to 21 the output colors.
                    PRILEREN_Main_Window.dtDevicesList.Rows[addrOne][i + 6] = data.MonitorInfor.Input_Level[i] + 600;

                    // A level above 0 gets the same color used for the temperature and DSP
                    // warnings below; 0 or lower gets the plain color.
                    if (data.MonitorInfor.Input_Level[i] > 0)
                        PRILEREN_Main_Window.dtDevicesList.Rows[addrOne][i + 10] = "#BC0505";
                    else
                        PRILEREN_Main_Window.dtDevicesList.Rows[addrOne][i + 10] = "#131313";

                    PRILEREN_Main_Window.dtDevicesList.Rows[addrOne][i + 14] = data.MonitorInfor.Output_Level[i] + 600;
                    
                    if (data.MonitorInfor.Output_Level[i] > 0)
                        PRILEREN_Main_Window.dtDevicesList.Rows[addrOne][i + 18] = "#BC0505";
                    else
                        PRILEREN_Main_Window.dtDevicesList.Rows[addrOne][i + 18] = "#131313";
                }

                //刷新flow 图标 电平
                PRILEREN_DeviceFlow_UserControl bufflow = (PRILEREN_DeviceFlow_UserControl)(PRILEREN_Main_Window.dtDevicesList.Rows[addrOne]["PRILEREN_DeviceFlow"]);
                // The flow control and its center part are refreshed only while the flow control
                // is visible; the table columns above are updated either way.
                if (bufflow.IsVisible == true)
                {
                    bufflow.MonitorRefreshFun(data);
                    bufflow.PRILEREN_DeviceFlow_Center.MonitorRefreshFun(data);
                }

                //刷新右边状态栏
                PRILEREN_Main_Window.dtDevicesList.Rows[addrOne]["AMP_Temp"] = "Temp:" + data.MonitorInfor.temperature;
                // Only temperatures above 50 switch the text to the warning color; exactly 50
                // stays normal.
                if (data.MonitorInfor.temperature > 50)
                    PRILEREN_Main_Window.dtDevicesList.Rows[addrOne]["AMP_Temp_FontColor"] = "#BC0505";
                else
                    PRILEREN_Main_Window.dtDevicesList.Rows[addrOne]["AMP_Temp_FontColor"] = "#e2e2e2";


                // DSP states 0 and 5 both count as normal; any other value is shown as an error.
                if (data.MonitorInfor.state_DSP != 0 && data.MonitorInfor.state_DSP != 5)
                {
                    PRILEREN_Main_Window.dtDevicesList.Rows[addrOne]["AMP_State"] = "DSP Error";
                    PRILEREN_Main_Window.dtDevicesList.Rows[addrOne]["AMP_State_FontColor"] = "#BC0505";
                }
                else
                {
                    PRILEREN_Main_Window.dtDevicesList.Rows[addrOne]["AMP_State"] = "Normal";
                    PRILEREN_Main_Window.dtDevicesList.Rows[addrOne]["AMP_State_FontColor"] = "#e2e2e2";
                }


                // The device's select button takes the warning color when either the temperature
                // check or the DSP check above fails, and the plain color otherwise.
                if (data.MonitorInfor.temperature > 50 || (data.MonitorInfor.state_DSP != 0 && data.MonitorInfor.state_DSP != 5))
                {
                    bufflow.deviceSelectTbtn.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#BC0505"));
                }
                else
                {
                    bufflow.deviceSelectTbtn.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#acacac"));
                }

                // Only a value of exactly 1 counts as muted. The column stores the strings "true"
                // and "false", not booleans.
                Byte OutputAllMute = data.MonitorInfor.OutputAllMute;
                if (OutputAllMute.Equals(1))
                {
                    PRILEREN_Main_Window.dtDevicesList.Rows[addrOne]["AMP_Mute"] = "true";
                }
                else
                {
                    PRILEREN_Main_Window.dtDevicesList.Rows[addrOne]["AMP_Mute"] = "false";
                }

                PRILEREN_Main_Window.dtDevicesList.Rows[addrOne]["AMP_Power"] = data.MonitorInfor.Power.ToString();
            }
        }

        /// <summary>
        /// Tag holds the one-based address, so the row is addr - 1. Checking the button sends 1 and
        /// unchecking sends 0, both with the current select mask and this control as reply target.
        /// Nothing is sent for an offline row.
        /// </summary>
        private void PRILEREN_DeviceList_ToggleButtonMute_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton mutetButton = sender as ToggleButton;
            byte addr = Convert.ToByte(mutetButton.Tag.ToString());
            selectID = addr;

            if (mutetButton.IsChecked == true)
            {
                //向服务器投递输出静音命令
                if (PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["IsOnline"].Equals(true))
                    PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_Output_Mute(this, addr, PRILEREN_DeviceFlow_UserControl.select, 1, (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"]));
            }
            else
            {
                //向服务器投递输出解除静音命令
                if (PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["IsOnline"].Equals(true))
                    PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_Output_Mute(this, addr, PRILEREN_DeviceFlow_UserControl.select, 0, (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"]));
            }
        }

        /// <summary>
        /// Same pattern as mute, but the values are reversed: a checked button sends 0 and an
        /// unchecked one sends 1. No reply target is passed.
        /// </summary>
        private void PRILEREN_DeviceList_ToggleButtonPower_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton powerbtn = sender as ToggleButton;
            selectID = Convert.ToByte(powerbtn.Tag.ToString());

            if (powerbtn.IsChecked == true)
            {
                if (PRILEREN_Main_Window.dtDevicesList.Rows[Convert.ToByte(powerbtn.Tag.ToString()) - 1]["IsOnline"].Equals(true))
                    PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_DevicePowerSwitch(Convert.ToByte(powerbtn.Tag.ToString()), PRILEREN_DeviceFlow_UserControl.select, 0));
            }
            else
            {
                if (PRILEREN_Main_Window.dtDevicesList.Rows[Convert.ToByte(powerbtn.Tag.ToString()) - 1]["IsOnline"].Equals(true))
                    PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_DevicePowerSwitch(Convert.ToByte(powerbtn.Tag.ToString()), PRILEREN_DeviceFlow_UserControl.select, 1));
            }
        }

        private void PRILEREN_DeviceList_ToggleButtonLock_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing while isInit is false. Otherwise the click sends no command itself; it
            // only opens the lock window for this one device.
            if (isInit != false)
            {
                ToggleButton lockbtn = sender as ToggleButton;
                PRILEREN.ParaWindows.PRILEREN_MainTools_LockDevice_Window lockWd = null;
                byte bufid = Convert.ToByte(lockbtn.Tag.ToString());
                selectID = Convert.ToByte(lockbtn.Tag.ToString());

                if (lockbtn.IsChecked == true)
                {
                    //参数1：调用的类型(0=>锁机面板中调用，1=>左侧栏点击左上角小锁时调用);参数2：对下一步进行锁定或解锁( 1=>锁定，0=>解锁 );参数3：单个机器地址/全部机器，参数4：模式列表的初始选项(0=>单台设备);
                    lockWd = new ParaWindows.PRILEREN_MainTools_LockDevice_Window(1, 0, bufid, 0);
                    // The click has already flipped IsChecked. SetCurrentValue puts it back
                    // without replacing the binding, so the toggle keeps showing the stored lock
                    // state.
                    lockbtn.SetCurrentValue(ToggleButton.IsCheckedProperty, false);
                }
                else
                {
                    lockWd = new ParaWindows.PRILEREN_MainTools_LockDevice_Window(1, 1, bufid, 0);
                    lockbtn.SetCurrentValue(ToggleButton.IsCheckedProperty, true);
                }

                // The window is modeless and owned by the application's main window, so this
                // handler returns at once.
                lockWd.Owner = Application.Current.MainWindow;
                lockWd.Show();
            }
        }

        private void PRILEREN_DeviceList_ToggleButtonSelect_Click(object sender, RoutedEventArgs e)
        {
            if (isInit != false)
            {
                ToggleButton selectbtn = sender as ToggleButton;
                selectID = Convert.ToByte(selectbtn.Tag.ToString());
                if (selectbtn.IsChecked == true)
                {
                    // select is a 32-bit mask with bit Tag - 1 for each device: Tag 3 sets bit 2
                    // (0x04), and Tag 32 sets the top bit. The mask is static and goes out with
                    // every command sent from this list.
                    PRILEREN_DeviceFlow_UserControl.select |= ((UInt32)0x01 << (Convert.ToInt32(selectbtn.Tag.ToString()) - 1));
                }
                else
                {
                    // Unchecking clears only this device's bit and leaves the others unchanged.
                    PRILEREN_DeviceFlow_UserControl.select &= ~((UInt32)0x01 << (Convert.ToInt32(selectbtn.Tag.ToString()) - 1));
                }
            }
        }

        private void PRILEREN_DeviceList_TextBox_ID_KeyDown(object sender, KeyEventArgs e)
        {
            PublicFuntion_NumericTextBox chidTxb = (PublicFuntion_NumericTextBox)sender;
            if (e.Key == Key.Return)
            {
                PublicFuntion_NumericTextBox idTbox = (PublicFuntion_NumericTextBox)sender;
                // Only IDs 1 to 32 are accepted, matching the 32 rows and the 32 bits of the
                // select mask. chidTxb and idTbox are the same sender.
                if (!idTbox.Value.Equals("") && ((Convert.ToInt32(idTbox.Value)) >= 1) && ((Convert.ToInt32(idTbox.Value)) <= 32))
                {
                    // Tag holds the row's current ID, so entering the same ID sends nothing.
                    if(!Convert.ToByte(idTbox.Tag.ToString()).Equals(Convert.ToByte(idTbox.Value)))
                    {
                        // The pair is static, so only one ID change can be pending across all
                        // instances; pressing Return again before the reply arrives overwrites it.
                        oldIDBuff = Convert.ToByte(idTbox.Tag.ToString());  //缓存旧ID，在返回的时候向主窗体通知修改DT数据
                        newIDBuff = Convert.ToByte(idTbox.Value);           //缓存新ID，在返回的时候向主窗体通知修改DT数据
                        chidTxb.SelectAll();
                        // Set_DeviceID gets the current ID, the new ID as both a byte and a
                        // UInt32, the select mask, this control as reply target and the row's flow
                        // control. Unlike the other handlers, this one does not check IsOnline.
                        PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_DeviceID(this, Convert.ToByte(idTbox.Tag.ToString()), (Byte)Convert.ToByte(idTbox.Value), PRILEREN_DeviceFlow_UserControl.select, (UInt32)Convert.ToUInt32(idTbox.Value), (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[Convert.ToInt32(idTbox.Tag.ToString()) - 1]["PRILEREN_DeviceFlow"]));
                    }
                    // The box is reset to the current ID at once, so it keeps showing the old ID;
                    // the table changes only through Backfun.
                    idTbox.Value = Convert.ToDecimal(idTbox.Tag.ToString());
                }
            }
        }

        /// <summary>
        /// A last_cmd_state of 1 takes the success branch; any other value only shows a one-letter
        /// message box.
        /// </summary>
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            if (last_cmd_state.Equals(1))
            {
                // A newIDBuff of 0 means no change is pending, which works as a marker because
                // valid IDs start at 1. Clearing both afterwards stops a later SETID reply from
                // repeating the rename.
                if (cmd.Equals(Syspara_Struct.O_APPMSG_SETID) && newIDBuff != 0)
                {
                    main.ChanngeIDFun(oldIDBuff, newIDBuff);
                    newIDBuff = 0; oldIDBuff = 0;
                }
            }
            else
            {
                MessageBox.Show("F");
            }
        }

        private void TextBox_ChannelGin_TextChanged(object sender, TextChangedEventArgs e)
        {
            PublicFuntion_NumericTextBox chidTxb = sender as PublicFuntion_NumericTextBox;
            // Sends on every text change, not only on Return, and only when isInit and the box's
            // isSend flag are true. The text must be non-empty, not a lone minus sign, free of
            // spaces, parseable as a decimal and within Minimum and Maximum, so partial input such
            // as "-" is skipped.
            if (isInit != false && chidTxb.isSend == true && !chidTxb.Text.Equals("") && !chidTxb.Text.Equals("-") && !chidTxb.Text.Contains(" ") && decimal.TryParse(chidTxb.Text, out _) && Convert.ToDecimal(chidTxb.Text) >= chidTxb.Minimum && Convert.ToDecimal(chidTxb.Text) <= chidTxb.Maximum)
            {
                Byte addr = Convert.ToByte(chidTxb.Tag.ToString());
                // The value is scaled to tenths, and the cast truncates toward zero: "2.35"
                // becomes 23.5, then 23, which is sent as 2.3.
                Int16 chvalue = (Int16)(Convert.ToDecimal(chidTxb.Text) * 10);
                selectID = addr;

                // The box name picks the output channel, Ch1 to Ch4 as indexes 0 to 3; any other
                // name sends nothing.
                switch (chidTxb.Name)
                {
                    case "PRILEREN_DeviceList_TextBox_Ch1":
                        if (PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["IsOnline"].Equals(true))
                            PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_Output_Gain(this, addr, 0, PRILEREN_DeviceFlow_UserControl.select, chvalue));
                        break;
                    case "PRILEREN_DeviceList_TextBox_Ch2":
                        if (PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["IsOnline"].Equals(true))
                            PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_Output_Gain(this, addr, 1, PRILEREN_DeviceFlow_UserControl.select, chvalue));
                        break;
                    case "PRILEREN_DeviceList_TextBox_Ch3":
                        if (PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["IsOnline"].Equals(true))
                            PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_Output_Gain(this, addr, 2, PRILEREN_DeviceFlow_UserControl.select, chvalue));
                        break;
                    case "PRILEREN_DeviceList_TextBox_Ch4":
                        if (PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["IsOnline"].Equals(true))
                            PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_Output_Gain(this, addr, 3, PRILEREN_DeviceFlow_UserControl.select, chvalue));
                        break;
                }
            }
        }

        /// <summary>
        /// Sends the same gain on Return with the same text checks, but without testing isInit or
        /// isSend and without updating selectID. Return therefore sends even when change-driven
        /// sending is off.
        /// </summary>
        private void PreviewKeyDownFun(object sender, KeyEventArgs e)
        {
            PublicFuntion_NumericTextBox chidTxb = sender as PublicFuntion_NumericTextBox;
            if (e.Key == Key.Return && !chidTxb.Text.Equals("") && !chidTxb.Text.Equals("-") && !chidTxb.Text.Contains(" ") && decimal.TryParse(chidTxb.Text, out _) && Convert.ToDecimal(chidTxb.Text) >= chidTxb.Minimum && Convert.ToDecimal(chidTxb.Text) <= chidTxb.Maximum)
                {
                    Byte addr = Convert.ToByte(chidTxb.Tag.ToString());
                    Int16 chvalue = (Int16)(Convert.ToDecimal(chidTxb.Text) * 10);
                    switch (chidTxb.Name)
                    {
                        case "PRILEREN_DeviceList_TextBox_Ch1":
                            if (PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["IsOnline"].Equals(true))
                                PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_Output_Gain(this, addr, 0, PRILEREN_DeviceFlow_UserControl.select, chvalue));
                            break;
                        case "PRILEREN_DeviceList_TextBox_Ch2":
                            if (PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["IsOnline"].Equals(true))
                                PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_Output_Gain(this, addr, 1, PRILEREN_DeviceFlow_UserControl.select, chvalue));
                            break;
                        case "PRILEREN_DeviceList_TextBox_Ch3":
                            if (PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["IsOnline"].Equals(true))
                                PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_Output_Gain(this, addr, 2, PRILEREN_DeviceFlow_UserControl.select, chvalue));
                            break;
                        case "PRILEREN_DeviceList_TextBox_Ch4":
                            if (PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["IsOnline"].Equals(true))
                                PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_Output_Gain(this, addr, 3, PRILEREN_DeviceFlow_UserControl.select, chvalue));
                            break;
                    }
                }
        }

        private void PRILEREN_DeviceList_TextBox_Tag_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox txbox = (TextBox)sender;
            // On Return, the text is converted with StrToByte and sent as the device name, but
            // only when the row is online; txbox and textbox are the same sender.
            if (isInit != false && e.Key == Key.Return)
            {
                TextBox textbox = sender as TextBox;
                byte addr = Convert.ToByte(textbox.Tag.ToString());
                byte[] name_Buff = PublicFuntion_Common.StrToByte(textbox.Text.ToString());

                if (PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["IsOnline"].Equals(true))
                {
                    txbox.SelectAll();
                    PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_DeviceName(this, addr, PRILEREN_DeviceFlow_UserControl.select, name_Buff, (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"]));
                }
            }
        }

        private void ListSelectChange(System.Object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (isInit != false)
            {
                ListBox ibu_b = sender as ListBox;
                System.Data.DataRowView dvbuff = (System.Data.DataRowView)ibu_b.SelectedItem;
                // The selected row's ID column is one-based, the same as the button Tags. A
                // cleared selection has no row and keeps the last ID.
                if (dvbuff != null)
                {
                    this.selectID = Convert.ToInt32(dvbuff["ID"].ToString());
                }
            }
        }

        private void Label_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Label label = sender as Label;
            // The label's Tag is one-based. The row's flow control is looked up and its select
            // button is handed to main.DeviceSelectTbtnClick.
            Int32 IDbuff = Convert.ToInt32(label.Tag.ToString());
            PRILEREN_DeviceFlow_UserControl bufflow = (PRILEREN_DeviceFlow_UserControl)(PRILEREN_Main_Window.dtDevicesList.Rows[IDbuff - 1]["PRILEREN_DeviceFlow"]);
            main.DeviceSelectTbtnClick(bufflow.deviceSelectTbtn);
        }
    }
}

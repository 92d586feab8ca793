/*
 * Lets the user set the smart-power enable flag and delay on one device, on the devices marked in
 * a selection mask, or on every online device. Devices come from the shared table
 * PRILEREN_Main_Window.dtDevicesList, where row index i is device ID i+1. On load,
 * InitSystemInfoData lists the online IDs and shows the stored settings of the first one.
 * Button_Click queues one order per target on PRILEREN_Main_Window.sendFun, passing this window as
 * the BackPress callback. Each queued order increments sendPackNum and darkens the grid, and
 * Backfun decrements the count on each successful reply and restores the background when it
 * reaches zero.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System;
using PRILEREN.ParaWindowsOrder;
using PRILEREN.ParaUserControl;
using PRILEREN.ParaWindows;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_MainTools_PowerDelay_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_MainTools_PowerDelay_Window : Window, BackPress
    {
        /// <summary>
        /// Number of queued orders not yet confirmed. Button_Click raises it before each enqueue,
        /// and Backfun lowers it only when last_cmd_state is 1, so a failed reply leaves the count
        /// above zero and the grid stays dark.
        /// </summary>
        private int sendPackNum = 0;
        public PRILEREN_MainTools_PowerDelay_Window()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The ID list is rebuilt each time the window loads, so it shows which devices are
            // online at that moment.
            InitSystemInfoData();
        }
        public void InitSystemInfoData()
        {
            //动态加载DataTable中添加的设备 

            this.PRILEREN_MainTools_Combox_IDlist.Items.Clear();

            // Only online rows are added, and each is added as its ID (row + 1), so the combo
            // index is not the row index. For example, if only rows 0 and 2 are online, the items
            // are 1 and 3.
            for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
            {
                if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                {
                    this.PRILEREN_MainTools_Combox_IDlist.Items.Add((i + 1));
                }
            }
            PRILEREN_MainTools_Combox_IDlist.SelectedIndex = 0;

            // Index 0 is the single-device mode, as Button_Click shows. Setting it can raise
            // Mode_SelectionChanged, which enables the ID list.
            this.PRILEREN_MainTools_Combox_Mode.SelectedIndex = 0;
            if (this.PRILEREN_MainTools_Combox_IDlist.Items.Count > 0)
            {
                // The item text is parsed back to the device ID, and subtracting 1 gives the table
                // row. This is the only way the window maps a combo item to its device.
                PRILEREN_DeviceFlow_UserControl deviceflow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[Convert.ToInt32(this.PRILEREN_MainTools_Combox_IDlist.Items[0].ToString()) - 1]["PRILEREN_DeviceFlow"];

                // The stored enable value is used directly as the combo index, matching
                // Button_Click, which sends index 0 as flag 0 and any other index as flag 1.
                PRILEREN_MainTools_Combox_IsEnablePower.SelectedIndex = deviceflow.deviceAllInfor.SystemInfo_Storage.SmartPower.enable;

                // Written as "N s" because Button_Click strips " s" before parsing. For example, a
                // stored delay of 30 shows as "30 s".
                PRILEREN_MainTools_Combox_Between.Text = deviceflow.deviceAllInfor.SystemInfo_Storage.SmartPower.delay_second.ToString() + " s";
            }
            return;
        }
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Only mode 0 uses the ID list. In the other modes the list is disabled and its foreground
        /// is set to zero alpha, so its text becomes invisible.
        /// </summary>
        private void PRILEREN_MainTools_Combox_Mode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (PRILEREN_MainTools_Combox_Mode.SelectedIndex == 0)
            {
                PRILEREN_MainTools_Combox_IDlist.IsEnabled = true;
                PRILEREN_MainTools_Combox_IDlist.Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xe2, 0xe2, 0xe2));
            }
            else
            {
                PRILEREN_MainTools_Combox_IDlist.IsEnabled = false;
                PRILEREN_MainTools_Combox_IDlist.Foreground = new SolidColorBrush(Color.FromArgb(0x0, 0x1, 0x1, 0x1));
            }
        }
        /// <summary>
        /// Sends the settings in three ways. Mode 0 targets the chosen ID, mode 1 targets the
        /// online devices whose bit is set in PRILEREN_DeviceFlow_UserControl.select, and any other
        /// mode targets every online device.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (PRILEREN_MainTools_Combox_Mode.SelectedIndex == 0)
            {
                if (this.PRILEREN_MainTools_Combox_IDlist.Items.Count > 0)
                {
                    // Falls back to the first item when nothing is selected, since the list is
                    // known to be non-empty here.
                    int index = this.PRILEREN_MainTools_Combox_IDlist.SelectedIndex < 0 ? 0 : this.PRILEREN_MainTools_Combox_IDlist.SelectedIndex;
                    PRILEREN_DeviceFlow_UserControl deviceflow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[Convert.ToInt32(this.PRILEREN_MainTools_Combox_IDlist.Items[index].ToString()) - 1]["PRILEREN_DeviceFlow"];

                    // A device with Lock equal to 1 is skipped without notice: no order is queued
                    // and sendPackNum is unchanged.
                    if (!deviceflow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals((UInt16)1))
                    {
                        // "30 s" becomes "30" and then 30. Convert.ToByte throws on text that is
                        // not a number from 0 to 255, before the counter changes.
                        byte delay = Convert.ToByte(this.PRILEREN_MainTools_Combox_Between.Text.Replace(" s", ""));
                        // Incremented before the order is queued, so it is already counted if its
                        // reply reaches Backfun quickly.
                        this.sendPackNum++;
                        PRILEREN_MainTools_PowerDelay_Grid.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#474747"));
                        if (PRILEREN_MainTools_Combox_IsEnablePower.SelectedIndex == 0)
                        {
                            // The arguments are this window as the reply callback, the device ID,
                            // the current selection mask, the enable flag and the delay in
                            // seconds.
                            PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_PowerDelay_Order.Set_SmartPower_Second(this, Convert.ToByte(this.PRILEREN_MainTools_Combox_IDlist.Items[index].ToString()), PRILEREN_DeviceFlow_UserControl.select, 0, delay));
                        }
                        else
                        {
                            PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_PowerDelay_Order.Set_SmartPower_Second(this, Convert.ToByte(this.PRILEREN_MainTools_Combox_IDlist.Items[index].ToString()), PRILEREN_DeviceFlow_UserControl.select, 1, delay));
                        }
                    }
                }
            }

            else if (PRILEREN_MainTools_Combox_Mode.SelectedIndex == 1)
            {
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                    {
                        // Bit i of the mask belongs to table row i. For example, with select =
                        // 0b101, rows 0 and 2 (IDs 1 and 3) are targeted if they are online.
                        if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 0x01) == 1)
                        {
                            PRILEREN_DeviceFlow_UserControl deviceflow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];

                            if (!deviceflow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals((UInt16)1))
                            {
                                // The delay is parsed again for each target inside the loop, so a
                                // parse failure throws after earlier targets have already been
                                // queued.
                                byte delay = Convert.ToByte(this.PRILEREN_MainTools_Combox_Between.Text.Replace(" s", ""));
                                this.sendPackNum++;
                                PRILEREN_MainTools_PowerDelay_Grid.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#474747"));
                                if (PRILEREN_MainTools_Combox_IsEnablePower.SelectedIndex == 0)
                                {
                                    // The device ID is rebuilt from the row index rather than from
                                    // the ID list, which this mode disables.
                                    PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_PowerDelay_Order.Set_SmartPower_Second(this, (byte)(i + 1), PRILEREN_DeviceFlow_UserControl.select, 0, delay));
                                }
                                else
                                {
                                    PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_PowerDelay_Order.Set_SmartPower_Second(this, (byte)(i + 1), PRILEREN_DeviceFlow_UserControl.select, 1, delay));
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Ignores the selection mask and targets every online, unlocked device, although
                // the mask is still passed with each order.
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                    {
                        PRILEREN_DeviceFlow_UserControl deviceflow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        if (!deviceflow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals((UInt16)1))
                        {
                            byte delay = Convert.ToByte(this.PRILEREN_MainTools_Combox_Between.Text.Replace(" s", ""));
                            this.sendPackNum++;
                            PRILEREN_MainTools_PowerDelay_Grid.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#474747"));
                            if (PRILEREN_MainTools_Combox_IsEnablePower.SelectedIndex == 0)
                            {
                                PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_PowerDelay_Order.Set_SmartPower_Second(this, (byte)(i + 1), PRILEREN_DeviceFlow_UserControl.select, 0, delay));
                            }
                            else
                            {
                                PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_PowerDelay_Order.Set_SmartPower_Second(this, (byte)(i + 1), PRILEREN_DeviceFlow_UserControl.select, 1, delay));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The reply callback for each queued order. Only last_cmd_state 1 counts as success.
        /// </summary>
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            if (last_cmd_state.Equals((byte)0x01))
            {
                this.sendPackNum--;
                // The grid returns to its idle colour only once every queued order has been
                // confirmed.
                if (this.sendPackNum == 0)
                {
                    PRILEREN_MainTools_PowerDelay_Grid.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#353535"));
                }
            }
            else
            {
                // A failure shows a message for each failed reply and leaves sendPackNum
                // unchanged.
                MessageBox.Show("Data transmission failed!");
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}

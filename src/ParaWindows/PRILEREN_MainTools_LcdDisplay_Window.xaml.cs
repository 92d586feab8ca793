/*
 * Sets LCD backlight and menu return times on devices. InitSystemInfoData fills the device combo
 * with 1-based numbers of online rows and shows the first device's current times, displaying 0 as
 * "always". Button_Click sends a Set_LCD order to the chosen device in mode 0, to online devices
 * whose bit is set in select in mode 1, and to every online device otherwise. Locked devices are
 * skipped in every mode. sendPackNum counts the orders awaiting a reply; the panel background
 * stays #474747 until Backfun has seen that many successes, then returns to #353535.
 */
using PRILEREN.DLL_Common;
using PRILEREN.ParaUserControl;
using PRILEREN.ParaWindowsOrder;
using Microsoft.Win32;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_MainTools_LcdDisplay_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_MainTools_LcdDisplay_Window : Window, BackPress
    {
        /// <summary>
        /// Orders sent but not yet acknowledged; incremented per send and decremented per
        /// successful reply.
        /// </summary>
        private int sendPackNum = 0;
        /// <summary>
        /// False while InitSystemInfoData resets the combos, so the mode combo's SelectionChanged
        /// handler does nothing during that reset.
        /// </summary>
        public  bool isInit = true;
        public PRILEREN_MainTools_LcdDisplay_Window()
        {
            InitializeComponent();

            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.InitSystemInfoData();
        }
        public  void InitSystemInfoData()
        {
            isInit = false;
            this.PRILEREN_MainTools_LCD_ComboxIDLIst.Items.Clear();
            for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
            {
                if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                {
                    PRILEREN_MainTools_LCD_ComboxIDLIst.Items.Add(i + 1);
                }
            }
            // Setting these indexes can fire SelectionChanged; isInit is false here, so the mode
            // handler ignores it.
            PRILEREN_MainTools_LCD_ComboxIDLIst.SelectedIndex = 0;
            PRILEREN_MainTools_LCD_ComboxMode.SelectedIndex = 0;
            // The time boxes are filled only when some device is online, and always from the first
            // listed device. For example, a BackLight_Time of 30 shows as "30 s".
            if (PRILEREN_MainTools_LCD_ComboxIDLIst.Items.Count > 0)
            {
                PRILEREN_DeviceFlow_UserControl dev = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[Convert.ToInt32(PRILEREN_MainTools_LCD_ComboxIDLIst.Items[0].ToString()) - 1]["PRILEREN_DeviceFlow"];
                if (dev.deviceAllInfor.SystemInfo_Storage.LCD.BackLight_Time == 0)
                {
                    this.PRILEREN_MainTools_LCD_ComboxLcd.Text = "always";
                }
                else
                {
                    this.PRILEREN_MainTools_LCD_ComboxLcd.Text = dev.deviceAllInfor.SystemInfo_Storage.LCD.BackLight_Time.ToString() + " s";
                }
                if (dev.deviceAllInfor.SystemInfo_Storage.LCD.Menu_Time == 0)
                {
                    this.PRILEREN_MainTools_LCD_ComboBoxMenuBack.Text = "always";
                }
                else
                {
                    this.PRILEREN_MainTools_LCD_ComboBoxMenuBack.Text = dev.deviceAllInfor.SystemInfo_Storage.LCD.Menu_Time.ToString() + " s";
                }
            }
            isInit = true;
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
        /// Mode 0 targets one chosen device, so the device picker is usable only in that mode; in
        /// other modes its text gets alpha 0.
        /// </summary>
        private void PRILEREN_MainTools_LCD_ComboxMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isInit)
            {
                if (PRILEREN_MainTools_LCD_ComboxMode.SelectedIndex == 0)
                {
                    PRILEREN_MainTools_LCD_ComboxIDLIst.IsEnabled = true;
                    PRILEREN_MainTools_LCD_ComboxIDLIst.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 226, 226, 226));
                }
                else
                {
                    PRILEREN_MainTools_LCD_ComboxIDLIst.IsEnabled = false;
                    PRILEREN_MainTools_LCD_ComboxIDLIst.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(00, 01, 01, 01));
                }
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (PRILEREN_MainTools_LCD_ComboxMode.SelectedIndex == 0)
            {
                if (PRILEREN_MainTools_LCD_ComboxIDLIst.Items.Count > 0)
                {
                    // Falls back to the first listed device when none is selected.
                    PRILEREN_DeviceFlow_UserControl dev = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[Convert.ToInt32((PRILEREN_MainTools_LCD_ComboxIDLIst.SelectedValue ?? PRILEREN_MainTools_LCD_ComboxIDLIst.Items[0]).ToString()) - 1]["PRILEREN_DeviceFlow"];
                    if (!dev.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals(1))
                    {
                        byte lighttime = 0;
                        byte menutime = 0;
                        // Index 0 stands for "always" and is sent as 0. Any other entry has " s"
                        // removed before parsing, so "30 s" is sent as 30.
                        if (PRILEREN_MainTools_LCD_ComboxLcd.SelectedIndex != 0)
                        {
                            lighttime = (byte)Convert.ToInt32(PRILEREN_MainTools_LCD_ComboxLcd.Text.Replace(" s", ""));
                        }
                        if (PRILEREN_MainTools_LCD_ComboBoxMenuBack.SelectedIndex != 0)
                        {
                            menutime = (byte)Convert.ToInt32(PRILEREN_MainTools_LCD_ComboBoxMenuBack.Text.Replace(" s", ""));
                        }
                        // Counted before sending, so the reply that brings the count back to 0 can
                        // restore the background.
                        sendPackNum++;
                        PRILEREN_MainTools_LcdDisplay_Grid.Background = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#474747"));
                        PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_LcdDisplay_Order.Set_LCD(this, Convert.ToByte((PRILEREN_MainTools_LCD_ComboxIDLIst.SelectedValue ?? PRILEREN_MainTools_LCD_ComboxIDLIst.Items[0]).ToString()), PRILEREN_DeviceFlow_UserControl.select, lighttime, menutime));
                    }
                }
            }
            else if (PRILEREN_MainTools_LCD_ComboxMode.SelectedIndex == 1)
            {
                for (int j = 0; j < PRILEREN_Main_Window.dtDevicesList.Rows.Count; j++)
                {
                    if (PRILEREN_Main_Window.dtDevicesList.Rows[j]["IsOnline"].Equals(true))
                    {
                        // Bit j of select stands for row j, that is device j + 1. With select = 5
                        // (binary 101), devices 1 and 3 are sent to if they are online.
                        if (((PRILEREN_DeviceFlow_UserControl.select >> j) & 1) == 1)
                        {
                            PRILEREN_DeviceFlow_UserControl dev = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[j]["PRILEREN_DeviceFlow"];
                            if (!dev.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals(1))
                            {
                                byte lighttime = 0;
                                byte menutime = 0;
                                if (PRILEREN_MainTools_LCD_ComboxLcd.SelectedIndex != 0)
                                {
                                    lighttime = (byte)Convert.ToInt32(PRILEREN_MainTools_LCD_ComboxLcd.Text.Replace(" s", ""));
                                }
                                if (PRILEREN_MainTools_LCD_ComboBoxMenuBack.SelectedIndex != 0)
                                {
                                    menutime = (byte)Convert.ToInt32(PRILEREN_MainTools_LCD_ComboBoxMenuBack.Text.Replace(" s", ""));
                                }
                                sendPackNum++;
                                PRILEREN_MainTools_LcdDisplay_Grid.Background = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#474747"));
                                PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_LcdDisplay_Order.Set_LCD(this, (byte)(j + 1), PRILEREN_DeviceFlow_UserControl.select, lighttime, menutime));
                            }
                        }
                    }
                }
            }
            else
            {
                // Any other mode sends to every online, unlocked device regardless of select.
                for (int j = 0; j < PRILEREN_Main_Window.dtDevicesList.Rows.Count; j++)
                {
                    if (PRILEREN_Main_Window.dtDevicesList.Rows[j]["IsOnline"].Equals(true))
                    {
                        PRILEREN_DeviceFlow_UserControl dev = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[j]["PRILEREN_DeviceFlow"];
                        if (!dev.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals(1))
                        {
                            byte lighttime = 0;
                            byte menutime = 0;
                            if (PRILEREN_MainTools_LCD_ComboxLcd.SelectedIndex != 0)
                            {
                                lighttime = (byte)Convert.ToInt32(PRILEREN_MainTools_LCD_ComboxLcd.Text.Replace(" s", ""));
                            }
                            if (PRILEREN_MainTools_LCD_ComboBoxMenuBack.SelectedIndex != 0)
                            {
                                menutime = (byte)Convert.ToInt32(PRILEREN_MainTools_LCD_ComboBoxMenuBack.Text.Replace(" s", ""));
                            }
                            sendPackNum++;
                            PRILEREN_MainTools_LcdDisplay_Grid.Background = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#474747"));
                            PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_LcdDisplay_Order.Set_LCD(this, (byte)(j + 1), PRILEREN_DeviceFlow_UserControl.select, lighttime, menutime));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Each successful reply lowers the count, and the background goes back only when it
        /// reaches 0.
        /// </summary>
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            if (last_cmd_state.Equals(1))
            {
                sendPackNum--;
                if (sendPackNum == 0)
                {
                    PRILEREN_MainTools_LcdDisplay_Grid.Background = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#353535"));
                }
            }
            else
            {
                // A failed reply leaves sendPackNum unchanged, so the background keeps its busy
                // colour.
                System.Windows.MessageBox.Show("Data transmission failed!");
            }
        }
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

/*
 * Sends factory-reset requests, each carrying the password typed in the form, to one online
 * device, to the online devices whose bit is set in the selection mask, or to every online device.
 * Devices whose Lock setting is 1 are skipped. Button_Click counts the requests sent in
 * sendPackNum, shows an overlay and starts a timeout thread. Backfun decrements the count on each
 * reset acknowledgement and queries that device's system info; when the count reaches zero it
 * clears IsOutTime and hides the overlay. A later system-info reply refreshes that device's views.
 * If the count has not reached zero within 5 s, TimeOutFun hides the overlay and reports a
 * timeout.
 */
using System;
using PRILEREN.DLL_Common;
using PRILEREN.ParaUserControl;
using PRILEREN.ParaWindowsOrder;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_MainTools_FactoryDefault_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_MainTools_FactoryDefault_Window : Window,BackPress
    {
        /// <summary>
        /// True while reset acknowledgements are awaited; it is cleared by Backfun when all have
        /// arrived, or by TimeOutFun on timeout.
        /// </summary>
        private bool IsOutTime = true;
        public bool isInit = true;
        /// <summary>
        /// Number of reset acknowledgements still outstanding.
        /// </summary>
        int sendPackNum = 0;
        public PRILEREN_MainTools_FactoryDefault_Window()
        {
            InitializeComponent();
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
        }
        /// <summary>
        /// Lists each online row by its 1-based position (row 0 as 1), which Button_Click uses as
        /// the device address.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            isInit = false;
             PRILEREN_MainTools_Factory_ComboxIDlist.Items.Clear();
             for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
             {
                 if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                 {
                     PRILEREN_MainTools_Factory_ComboxIDlist.Items.Add(i + 1);
                 }
             }
             PRILEREN_MainTools_Factory_ComboxMode.SelectedIndex = 0;
             PRILEREN_MainTools_Factory_ComboxIDlist.SelectedIndex = 0;
             isInit = true;
        }

        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                this.DragMove();
        }


        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Skipped while Window_Loaded sets the initial indexes. Only mode 0 (single device)
        /// enables the ID list, and the other modes draw its text with alpha 0.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isInit == true)
            {
                if (PRILEREN_MainTools_Factory_ComboxMode.SelectedIndex == 0)
                {
                    PRILEREN_MainTools_Factory_ComboxIDlist.IsEnabled = true;
                    PRILEREN_MainTools_Factory_ComboxIDlist.Foreground = new SolidColorBrush(Color.FromArgb(255, 226, 226, 226));
                }
                else
                {
                    PRILEREN_MainTools_Factory_ComboxIDlist.IsEnabled = false;
                    PRILEREN_MainTools_Factory_ComboxIDlist.Foreground = new SolidColorBrush(Color.FromArgb(0, 1, 1, 1));
                }
            }
        }

        /// <summary>
        /// Only the top-row digits, keypad digits and Backspace reach the password box; marking any
        /// other key as Handled stops it.
        /// </summary>
        private void PasswordBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //Key.NumPad0~Key.NumPad9
            //Key.D0~Key.D9
            //Key.Back
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key == Key.Back)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Marshals hiding the overlay onto the UI thread, because TimeOutFun runs on a worker
        /// thread.
        /// </summary>
        public void TimeOutCall()
        {
            TimeOutCallback backinfo = new TimeOutCallback(this.TimeOutCloseOcclusionFun);
            this.Dispatcher.Invoke(backinfo);
        }
        public void TimeOutCloseOcclusionFun()
        {
            PRILEREN_MainTools_Factory_GridOcclusion.Visibility = System.Windows.Visibility.Collapsed;
        }
        private delegate void TimeOutCallback();
        /// <summary>
        /// The body runs once: it sleeps 5 s, hides the overlay, and if acknowledgements are still
        /// missing it clears the count and reports the timeout. If Backfun cleared IsOutTime in
        /// time, only the overlay is hidden.
        /// </summary>
        public void TimeOutFun()
        {
            while (IsOutTime)
            {
                //等待发送1个数据5秒 向下发送多少数据
                Thread.Sleep(5000);
                TimeOutCall();
                if (IsOutTime)
                {
                    IsOutTime = false;
                    sendPackNum = 0;
                    System.Windows.MessageBox.Show("Restore factory settings timeout!");
                }
            }
        }

        /// <summary>
        /// Mode 0 resets the one chosen device, mode 1 the selected devices, and any other mode all
        /// online devices. Each request sent adds one to sendPackNum.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (PRILEREN_MainTools_Factory_ComboxMode.SelectedIndex == 0)
            {
                sendPackNum = 0;
                if (PRILEREN_MainTools_Factory_ComboxIDlist.Items.Count > 0)
                {
                    // The selected item is the 1-based device address, so address 2 reads row 1.
                    PRILEREN_DeviceFlow_UserControl device = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[Convert.ToInt32(PRILEREN_MainTools_Factory_ComboxIDlist.SelectedItem.ToString()) - 1]["PRILEREN_DeviceFlow"];
                    if (!device.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals(1))
                    {
                        sendPackNum++;
                        byte[] BufferPassWord = PublicFuntion_Common.StrToHex2Bytes(PRILEREN_MainTools_Factory_Password.Password);
                        PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_FactoryDefault_Order.Set_TimeLimited_LimitedTimeEn(this, Convert.ToByte(PRILEREN_MainTools_Factory_ComboxIDlist.SelectedItem.ToString()), PRILEREN_DeviceFlow_UserControl.select, BufferPassWord));
                        PRILEREN_MainTools_Factory_GridOcclusion.Visibility = System.Windows.Visibility.Visible;
                        IsOutTime = true;
                        Thread _worker = new Thread(new ThreadStart(this.TimeOutFun));
                        _worker.Start();
                    }
                }
            }
            else if (PRILEREN_MainTools_Factory_ComboxMode.SelectedIndex == 1)
            {
                sendPackNum = 0;
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                    {
                        // Bit i of the shared select mask marks row i: mask 0b101 picks rows 0 and
                        // 2, which are sent to addresses 1 and 3.
                        if ((PRILEREN_DeviceFlow_UserControl.select >> i & 1u) == 1)
                        {
                            PRILEREN_DeviceFlow_UserControl device = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                            if (!device.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals(1))
                            {
                                sendPackNum++;
                                byte[] BufferPassWord = PublicFuntion_Common.StrToHex2Bytes(PRILEREN_MainTools_Factory_Password.Password);
                                PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_FactoryDefault_Order.Set_TimeLimited_LimitedTimeEn(this, (byte)(i + 1), PRILEREN_DeviceFlow_UserControl.select, BufferPassWord));
                            }
                        }
                    }
                }
                // The overlay and the timer start only when at least one request was sent, as in
                // the single mode. With zero requests, nothing waits.
                if (sendPackNum > 0)
                {
                    PRILEREN_MainTools_Factory_GridOcclusion.Visibility = System.Windows.Visibility.Visible;
                    IsOutTime = true;
                    Thread _worker = new Thread(new ThreadStart(this.TimeOutFun));
                    _worker.Start();
                }
            }
            else
            {
                sendPackNum = 0;
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                    {
                        PRILEREN_DeviceFlow_UserControl device = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        if (!device.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals(1))
                        {
                            sendPackNum++;
                            byte[] BufferPassWord = PublicFuntion_Common.StrToHex2Bytes(PRILEREN_MainTools_Factory_Password.Password);
                            PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_FactoryDefault_Order.Set_TimeLimited_LimitedTimeEn(this, (byte)(i + 1), PRILEREN_DeviceFlow_UserControl.select, BufferPassWord));
                        }
                    }
                }
                // Without any unlocked online device nothing is sent and no wait starts.
                if (sendPackNum > 0)
                {
                    PRILEREN_MainTools_Factory_GridOcclusion.Visibility = System.Windows.Visibility.Visible;
                    IsOutTime = true;
                    Thread _worker = new Thread(new ThreadStart(this.TimeOutFun));
                    _worker.Start();
                }
            }
        }
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            if (last_cmd_state.Equals(1))
            {
                if (cmd.Equals(Syspara_Struct.O_APPMSG_FECTORYPRESET))
                {
                    // sendPackNum counts factory-reset acknowledgements still outstanding. When it
                    // reaches zero, the overlay closes and the timeout loop ends. System info is
                    // queried again for each device as its acknowledgement arrives.
                    sendPackNum--;
                    PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_Main_Order.Query_SysInfo(this, addr));
                    if (sendPackNum == 0)
                    {
                        IsOutTime = false;
                        TimeOutCloseOcclusionFun();
                    }
                }
                else if (cmd.Equals(Syspara_Struct.O_APPMSG_QUERY_SYSINFO))
                {
                    // A system-info reply from address addr refreshes row addr - 1: the device
                    // list entry, the device control and its left, center and right panels.
                    PRILEREN_DeviceFlow_UserControl device = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"];
                    PRILEREN_DeviceList_UserControl.InitSystemInfoData((byte)(addr - 1), device.deviceAllInfor);
                    device.InitSystemInfoData();
                    device.PRILEREN_DeviceFlow_Left.InitSystemInfoData();
                    device.PRILEREN_DeviceFlow_Center.InitSystemInfoData();
                    device.PRILEREN_DeviceFlow_Right.AllWindowsParaRefreshfun();

                }
            }
            else
            {
                System.Windows.MessageBox.Show("Data transmission failed!");
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

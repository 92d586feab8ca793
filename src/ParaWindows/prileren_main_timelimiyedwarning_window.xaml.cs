/*
 * Shows a time-limit warning for the device addresses in IDList and talks to those devices through
 * the main window's send queue. When the window loads, it queues a time query for each device.
 * Replies come back through Backfun, which shows an out-of-time message when a device's running
 * hours exactly equal its total allowance. Clicking the button queues a Set_Warning packet for
 * each device that still has hours left, and the window closes once every one of those packets is
 * confirmed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Ink;
using PRILEREN.DLL_Common;
using PRILEREN.ParaWindowsOrder;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_Main_TimeLimiyedWarning_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_Main_TimeLimiyedWarning_Window : Window, BackPress
    {
        /// <summary>
        /// Number of Set_Warning packets still waiting for confirmation; the click handler counts
        /// them up and Backfun counts them down.
        /// </summary>
        private int sendPackNum;
        PRILEREN_Main_Window mainWindow = null;
        /// <summary>
        /// Device addresses must be filled before the window loads; address n is read from row n-1
        /// of dtDevicesList.
        /// </summary>
        public List<Byte> IDList = new List<byte>();
        public PRILEREN_Main_TimeLimiyedWarning_Window(PRILEREN_Main_Window mainW)
        {
            InitializeComponent();
            mainWindow = mainW;
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
        }

        /// <summary>
        /// Joins the addresses with two spaces, e.g. [3, 7] gives "Device ID：3  7  ".
        /// </summary>
        public void RefreshText(string mes)
        {
            string s = "";
            for (int i=0;i<IDList.Count;i++)
            {
                s = s + IDList[i].ToString() + "  ";
            }
            this.PRILEREN_MainTools_Limiter_DeviceId.Content = "Device ID：" + s;
            this.PRILEREN_MainTools_Limiter_Information.Content = mes;
        }
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // DragMove is only valid while the left button is down, hence the check.
                this.DragMove();
            }
        }
        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
            // Reset so that only the packets from this click are counted.
            sendPackNum = 0;
            for(int i=0;i<IDList.Count;i++)
            {
                PRILEREN.ParaUserControl.PRILEREN_DeviceFlow_UserControl deviceUC = (PRILEREN.ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[IDList[i]-1]["PRILEREN_DeviceFlow"];
                // Only devices with hours left are sent, e.g. 90 running hours against 80
                // authorised plus 20 additional is 90 < 100, so a packet is sent.
                if(deviceUC.deviceAllInfor.SystemInfo_Storage.LimitedTime.RunningTime_Hour < deviceUC.deviceAllInfor.SystemInfo_Storage.LimitedTime.AuthorizationTime + deviceUC.deviceAllInfor.SystemInfo_Storage.LimitedTime.AdditionalTime)
                {
                    sendPackNum++;
                    Data_Return data = PRILEREN_Main_Order.Set_Warning(this, IDList[i], PRILEREN.ParaUserControl.PRILEREN_DeviceFlow_UserControl.select, 0);
                    PRILEREN_Main_Window.sendFun.EnqueueTask(data);
                }
            }
            if(sendPackNum==0)//无设备需要发送
            {
                // Close here because no confirmation will arrive to close the window later.
                this.Close();
            }
        }

        /// <summary>
        /// Called for each reply; last_cmd_state 1 means the send succeeded.
        /// </summary>
        public void Backfun(byte addr, byte cmd, byte x, byte y,byte last_cmd_state)
        {
            if(last_cmd_state.Equals((byte)1))//数据发送成功
            {
                if (cmd.Equals(Syspara_Struct.O_APPMSG_ConfirmLIMITEDTIM))//确认
                {
                    sendPackNum--;
                    if(sendPackNum==0)
                    {
                        this.Close();
                        return;
                    }
                }
                else if(cmd.Equals(Syspara_Struct.O_APPMSG_GetLIMITEDTIME))//查询时间
                {
                    PRILEREN.ParaUserControl.PRILEREN_DeviceFlow_UserControl deviceUC = (PRILEREN.ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"];
                    // Exact equality, so a device whose running hours exceed its allowance gets no
                    // message.
                    if (deviceUC.deviceAllInfor.SystemInfo_Storage.LimitedTime.RunningTime_Hour == deviceUC.deviceAllInfor.SystemInfo_Storage.LimitedTime.AuthorizationTime + deviceUC.deviceAllInfor.SystemInfo_Storage.LimitedTime.AdditionalTime)
                    {
                        this.RefreshText("All time has run out, please contact the manufacturer!");
                        return;
                    }
                }
            }
            else
            {
                MessageBox.Show("Data transmission failed!");
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < IDList.Count; i++)
            {
                // One query per device; each answer arrives later in Backfun.
                Data_Return data = PRILEREN_Main_Order.Query_WarningTime(this, IDList[i], PRILEREN.ParaUserControl.PRILEREN_DeviceFlow_UserControl.select);
                PRILEREN_Main_Window.sendFun.EnqueueTask(data);
            }
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            // Clears the main window's reference so it no longer points at this closed window.
            mainWindow.warningWindow = null;
        }

    }
}

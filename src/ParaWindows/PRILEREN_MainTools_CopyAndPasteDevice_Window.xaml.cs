/*
 * Copies one online device's settings onto another. Both lists are filled with the 1-based numbers
 * of the online devices, and the paste button queues a paste command, covers the window with an
 * overlay and starts a thread that waits for the reply. Backfun receives the device replies: a
 * paste acknowledgement clears the timeout flag, hides the overlay and queues a system-info query,
 * and that query's reply rebuilds the target's stored data and refreshes its panels and windows.
 * IsOutTime and pasteNum are shared by the UI, the reply callback and the timer threads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using PRILEREN.DLL_Common;
using PRILEREN.ParaUserControl;
using PRILEREN.ParaWindowsOrder;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_MainTools_CopyAndPasteDevice_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_MainTools_CopyAndPasteDevice_Window : Window,BackPress
    {
        /// <summary>
        /// Set to true when a paste is sent and to false when its reply arrives or the wait times
        /// out; the timer thread reads it to decide whether to report a timeout.
        /// </summary>
        private bool IsOutTime = true;//超时
        /// <summary>
        /// Counts the pastes, so a timer thread left from an earlier paste knows a later one owns
        /// the overlay and the flag.
        /// </summary>
        private int pasteNum = 0;

        public PRILEREN_MainTools_CopyAndPasteDevice_Window()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            PRILEREN_MainTools_CopyDevice_CboSourceID.Items.Clear();
            PRILEREN_MainTools_CopyDevice_CboDestinationID.Items.Clear();
            for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
            {
                // Only rows marked online are offered, and each item is its row index plus one,
                // which Button_Click turns back into a row index by subtracting one.
                if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                {               
                    PRILEREN_MainTools_CopyDevice_CboSourceID.Items.Add(i + 1);
                    PRILEREN_MainTools_CopyDevice_CboDestinationID.Items.Add(i + 1);
                }
            }

            // Both lists start on the first online device.
            PRILEREN_MainTools_CopyDevice_CboSourceID.SelectedIndex = 0;
            PRILEREN_MainTools_CopyDevice_CboDestinationID.SelectedIndex = 0;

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
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
           this.Close();
        }



        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is sent while either list has no selection, as happens when no device is
            // online.
            if (PRILEREN_MainTools_CopyDevice_CboSourceID.SelectedValue == null || PRILEREN_MainTools_CopyDevice_CboDestinationID.SelectedValue == null)
                return;

            int source = Convert.ToInt32(PRILEREN_MainTools_CopyDevice_CboSourceID.SelectedValue.ToString());
            int destination = Convert.ToInt32(PRILEREN_MainTools_CopyDevice_CboDestinationID.SelectedValue.ToString());

            PRILEREN_DeviceFlow_UserControl sourceDevice = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[source - 1]["PRILEREN_DeviceFlow"];
            // The numbers index dtDevicesList directly, so device 3 is read from row 2.
            PRILEREN_DeviceFlow_UserControl destinationDevice = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[destination - 1]["PRILEREN_DeviceFlow"];


            // A destination whose Lock equals 1 is skipped without any message, and the overlay
            // is shown only for a paste that is sent.
            if (!destinationDevice.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals((ushort)1))
            {
                PRILEREN_MainTools_CopyDevice_GridOcclusion.Visibility = Visibility.Visible;
                // The command carries the destination address, the value currently held in
                // PRILEREN_DeviceFlow_UserControl.select, and the source address.
                PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_CopyAndPasteDevicePresetPar_Order.Set_Paster_Device(this,(byte)destination,PRILEREN_DeviceFlow_UserControl.select, (byte)source));
                IsOutTime = true;
                pasteNum++;
                Thread newTimeOutRetryThread = new Thread(TimeOutFun);
                // The new number reaches the thread boxed as an object, and the thread compares it
                // with the field after each sleep.
                newTimeOutRetryThread.Start(pasteNum);


            }

        }


        private delegate void TimeOutCallback();//将要被回调的函数

        public void TimeOutCall()
        {
            TimeOutCallback call = new TimeOutCallback(TimeOutCloseOcclusionFun);
            // The timer thread cannot touch the overlay itself, so the hide runs on the window's
            // UI thread through its dispatcher, and this call waits until that work finishes.
            this.Dispatcher.Invoke(call);
        }

        public void TimeOutCloseOcclusionFun()
        {
            PRILEREN_MainTools_CopyDevice_GridOcclusion.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Waits 10 seconds, then hides the overlay; if no reply has arrived by then, clears the
        /// flag and shows the timeout message, which also ends the loop. A thread whose paste was
        /// followed by another one ends without touching either.
        /// </summary>
        public void TimeOutFun(object paste)
        {
            while(IsOutTime)   //10sec
            {
                Thread.Sleep(10000);
                if (!paste.Equals(pasteNum))
                {
                    return;
                }
                TimeOutCall();
                if(IsOutTime)
                {
                   IsOutTime = false;
                   MessageBox.Show("Paste device information timeout!");
                }
            }
        }   

        /// <summary>
        /// 回调把数据回传到主界面处理程序
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="cmd"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="last_cmd_state"></param>
        public void Backfun(Byte addr, Byte cmd, Byte x, Byte y, Byte last_cmd_state)
        {
            // A last_cmd_state of 1 marks a successful command; any other value shows the failure
            // message, whatever the command was.
            if (last_cmd_state.Equals(1))
            {
                if (cmd.Equals(Syspara_Struct.O_APPMSG_PASTDEVICE))
                {
                    // Clearing the flag before the timer thread wakes prevents the timeout message
                    // for this paste.
                    IsOutTime = false;
                    TimeOutCloseOcclusionFun();

                    // Queries addr, the address that answered, so that the stored copy is reloaded
                    // with the pasted settings.
                    PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_Main_Order.Query_SysInfo(this, addr));
                }
                if (cmd.Equals(Syspara_Struct.O_APPMSG_QUERY_SYSINFO))
                {
                    // Reply addresses are 1-based, so row addr - 1 holds that device's panel, the
                    // same numbering the lists use.
                    PRILEREN_DeviceFlow_UserControl thisDevice = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"];

                    //从缓冲数据中建立设备数据结构
                    PRILEREN_DeviceList_UserControl.InitSystemInfoData((byte)(addr - 1), thisDevice.deviceAllInfor);
                    // The refresh runs in order: the device's stored data first, then its own
                    // view, its left and center sections, and finally the open windows of the
                    // right section.
                    thisDevice.InitSystemInfoData();
                    thisDevice.PRILEREN_DeviceFlow_Left.InitSystemInfoData();
                    thisDevice.PRILEREN_DeviceFlow_Center.InitSystemInfoData();

                    thisDevice.PRILEREN_DeviceFlow_Right.AllWindowsParaRefreshfun();
                    
                }

            }
            else
            {
                MessageBox.Show("Data transmission failed!");
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Closes the window and leaves any queued paste and its timer thread running.
            Close();
        }

    }
}

/*
 * Lists a device's valid presets and lets the user call one of them back on that device. The
 * constructor fills a two-column table from the device's cached preset data and binds it to the
 * list box. The call button queues a call-preset order and starts a background thread that waits
 * ten seconds while a mask covers the window. Backfun gets the device's reply: on success it
 * clears the timeout flag, lowers the mask and queues a system-info query, and a later reply with
 * command value 1 reloads every cached view of that device. RefreshParafun rebuilds the list and
 * the lock mask from the cache.
 */
using PRILEREN.DLL_Common;
using PRILEREN.ParaUserControl;
using PRILEREN.ParaWindowsOrder;
using System;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Input;

/// <summary>
/// V3.6.20161212 取消自动退出功能
/// </summary>
namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_MainTools_StoreCall_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_MainTools_StoreCall_Window : Window, BackPress, BackPressRefresh
    {
        private PRILEREN_DeviceFlow_UserControl DeviceFlow;

        /// <summary>
        /// Shared between the UI thread and the timeout thread: true while a call waits for its
        /// reply, and Backfun clears it on success so TimeOutFun shows no timeout message.
        /// </summary>
        bool IsOutTime = true;

        /// <summary>
        /// Each row holds the 1-based preset number as a string in ID and the decoded name in
        /// PresetName; the list box reaches it through DataContext.
        /// </summary>
        public DataTable dt = new DataTable();
        public PRILEREN_MainTools_StoreCall_Window(PRILEREN_DeviceFlow_UserControl paraentDeviceFlow)
        {
            InitializeComponent();

            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            DeviceFlow = paraentDeviceFlow;

            dt.Columns.Add("ID", typeof(string));
            dt.Columns.Add("PresetName", typeof(string));
            InitSystemInfoData(DeviceFlow);
        }
        #region 数据操作
        //  初始化解析参数
        private void InitSystemInfoData(PRILEREN_DeviceFlow_UserControl DeviceFlow)
        {
            dt.Rows.Clear();
            Type_Preset preset = DeviceFlow.deviceAllInfor.SystemInfo_Storage.Preset;
            for (int i = 0; i < preset.Preset_Info.Length; i++)
            {
                // Only slots whose Valid byte is 1 are listed, so IDs can have gaps: with slots 0
                // and 2 valid, the rows get IDs 1 and 3.
                if (preset.Preset_Info[i].Valid.Equals((byte)1))
                {
                    dt.Rows.Add(i + 1, PublicFuntion_Common.BysteToString(preset.Preset_Info[i].Name));
                }
            }
            PRILEREN_MainTools_StoreCall_ListBox.DataContext = dt;
            // With no valid preset the list is empty, nothing gets selected, and Button_Click
            // returns early.
            PRILEREN_MainTools_StoreCall_ListBox.SelectedIndex = 0;
            RefreshLockfun();
        }
        #endregion

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #region 后补数据显示    是否成功
        //memo  成功和出错统一
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            if (last_cmd_state.Equals(1))
            {
                if (cmd.Equals(Syspara_Struct.O_APPMSG_PRESET))
                {
                     // Cleared before the mask is hidden so the waiting thread, when it wakes,
                     // skips its timeout message.
                     IsOutTime = false;
                     TimeOutCloseOcclusionFun();
                     // This window is passed as the reply target, so the answer to the query comes
                     // back through Backfun.
                     PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_Main_Order.Query_SysInfo(this, addr));
                }
                else if (cmd.Equals(1))
                {
                    // addr is 1-based: address 1 is row 0 of the device list.
                    PRILEREN_DeviceFlow_UserControl DeviceFlow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"];

                    // Rebuilds the device list entry and each panel of that device's flow view
                    // from its refreshed cache.
                    PRILEREN_DeviceList_UserControl.InitSystemInfoData((byte)(addr - 1), DeviceFlow.deviceAllInfor);
                    DeviceFlow.InitSystemInfoData();
                    DeviceFlow.PRILEREN_DeviceFlow_Left.InitSystemInfoData();
                    DeviceFlow.PRILEREN_DeviceFlow_Center.InitSystemInfoData();
                    DeviceFlow.PRILEREN_DeviceFlow_Right.AllWindowsParaRefreshfun();
                }
            }
            else
            {
                MessageBox.Show(" Data transmission failed!");  //数据传输失败！
            }
        }
        #endregion

        #region 功能按钮

        // call事件

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // A device with no valid preset lists none, so there is nothing to call.
            if (PRILEREN_MainTools_StoreCall_ListBox.SelectedItem == null)
                return;
            PRILEREN_MainTools_StoreCall_GridOcclusion.Visibility = Visibility.Visible;
            DataRowView drvSelect = (DataRowView)PRILEREN_MainTools_StoreCall_ListBox.SelectedItem;
            // ID is the preset's 1-based slot number, not the list position, so gaps left by
            // invalid slots carry through to the order.
            int indexSelect = Convert.ToInt32(drvSelect["ID"].ToString());

            PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_CopyAndPasteDevicePresetPar_Order.Set_Call_Preset(this, DeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, indexSelect));
            IsOutTime = true;
            // The wait runs on its own thread so the UI stays responsive; TimeOutCall moves the
            // mask change back onto the UI thread.
            Thread thread = new Thread(TimeOutFun);
            thread.Start();          
        }

        #endregion

        #region 处理个设备的超时
        private delegate void TimeOutCallback();

        //传递到主线程
        public void TimeOutCall()
        {
            TimeOutCallback caller2 = new TimeOutCallback(TimeOutCloseOcclusionFun);
            // Invoke blocks the timeout thread until the UI thread has collapsed the mask.
            this.Dispatcher.Invoke(caller2, new object[] { });
        }
        //关闭遮罩
        public void TimeOutCloseOcclusionFun()
        {
            PRILEREN_MainTools_StoreCall_GridOcclusion.Visibility = Visibility.Collapsed;
        }

        public void TimeOutFun()
        {
            while (IsOutTime)
            {
                // Waits ten seconds. A reply that comes earlier only clears IsOutTime, so the mask
                // is still collapsed here again, but no message appears.
                Thread.Sleep(1000 * 10);
                TimeOutCall();
                // Still true means no successful reply came in time; clearing it ends the loop
                // after a single message.
                if (IsOutTime)
                {
                    IsOutTime = false;
                    MessageBox.Show("Calling the preset timeout!");  //调用预设超时！
                }
            }
        }
        #endregion

        #region 加锁的显示
        //加锁的显示
        public void RefreshLockfun()
        {
            // Convert.ToBoolean makes any nonzero Lock value show the lock mask.
            if (Convert.ToBoolean(DeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock))
            {
                PRILEREN_MainTools_StoreCall_GridLock.Visibility = Visibility.Visible;
            }
            else
            {
                PRILEREN_MainTools_StoreCall_GridLock.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        public void RefreshParafun()
        {
            InitSystemInfoData(DeviceFlow);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Takes this window out of the device flow's window list once it has closed.
            DeviceFlow.wondowList.Remove(this);
        }

        public void CloseWindows()
        {
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

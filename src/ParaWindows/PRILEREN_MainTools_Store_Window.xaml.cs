/*
 * Lists every preset slot of a device, showing either its name or "<invalid>", and lets the user
 * save a named preset into the selected slot or delete it. Selecting a row copies its number and
 * name into two text boxes. Once the device confirms, Backfun reads those boxes to update both the
 * table row and the device's cached preset data. The save and delete buttons queue an order, show
 * a mask and start a thread that waits six seconds for a reply before it reports a timeout. The
 * isInit flag mutes the selection handler while the table is rebuilt.
 */
using PRILEREN.DLL_Common;
using PRILEREN.ParaUserControl;
using PRILEREN.ParaWindowsOrder;
using System;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

/// <summary>
/// V3.6.20161212 取消自动退出功能
/// </summary>
namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_MainTools_Store_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_MainTools_Store_Window : Window, BackPress, BackPressRefresh
    {
        private PRILEREN_DeviceFlow_UserControl DeviceFlow;

        /// <summary>
        /// Shared with the timeout thread: true while a save or delete waits; Backfun clears it on
        /// a confirmed reply so no timeout message appears.
        /// </summary>
        bool IsOutTime = true;

        /// <summary>
        /// False while InitSystemInfoData rebuilds the table, so SelectionChanged does not read
        /// rows while they are being cleared and re-added.
        /// </summary>
        bool isInit = true;

        public DataTable dt = new DataTable();
        public PRILEREN_MainTools_Store_Window(PRILEREN_DeviceFlow_UserControl paraentDeviceFlow)
        {
            InitializeComponent();

            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            DeviceFlow = paraentDeviceFlow;

            dt.Columns.Add("ID", typeof(string));
            dt.Columns.Add("PresetName", typeof(string));
            InitSystemInfoData(paraentDeviceFlow);
        }
        #region 数据操作
        //  初始化解析参数
        private void InitSystemInfoData(PRILEREN_DeviceFlow_UserControl paraentDeviceFlow)
        {
            isInit = false;
            dt.Rows.Clear();
            Type_Preset preset = paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.Preset;
            // Every slot gets a row, so row i is always slot i with ID i + 1; Backfun relies on
            // this when it indexes dt.Rows with the slot number minus one.
            for (int i = 0; i < preset.Preset_Info.Length; i++)
            {
                if (preset.Preset_Info[i].Valid.Equals((byte)1))
                {
                    dt.Rows.Add(i + 1, PublicFuntion_Common.BysteToString(preset.Preset_Info[i].Name));
                }
                else
                {
                    // Empty slots show this marker. Save strips angle brackets from names, so no
                    // stored name can equal it.
                    dt.Rows.Add(i + 1, "<invalid>");
                }
            }
            PRILEREN_MainTools_Store_ListBox.DataContext = dt;
            PRILEREN_MainTools_Store_ListBox.SelectedIndex = 0;
            // The skipped SelectionChanged would have shown the first row, so it is shown here.
            PRILEREN_MainTools_Store_TextBoxPresetNo.Text = dt.Rows[0]["ID"].ToString();
            PRILEREN_MainTools_Store_TextBoxPresetName.Text = dt.Rows[0]["PresetName"].ToString();
            RefreshLockfun();
            isInit = true;
        }
        #endregion
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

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

        private void PRILEREN_MainTools_Store_ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isInit)
            {
                // The list box is bound to dt, so its selected item is a DataRowView of that
                // table.
                DataRowView drvSelect = (DataRowView)PRILEREN_MainTools_Store_ListBox.SelectedItem;
                PRILEREN_MainTools_Store_TextBoxPresetNo.Text = drvSelect["ID"].ToString();
                PRILEREN_MainTools_Store_TextBoxPresetName.Text = drvSelect["PresetName"].ToString();
            }
        }

        #region 后补数据显示    是否成功
        //memo  成功和出错统一
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            if (last_cmd_state.Equals(1))
            {
                // On a successful preset reply, x value 0 updates the slot as saved and x value 3
                // clears it as deleted; any other x changes nothing.
                if (cmd.Equals(Syspara_Struct.O_APPMSG_PRESET) && x.Equals(0))
                {
                    IsOutTime = false;
                    TimeOutCloseOcclusionFun();
                    // The slot is taken from the number text box, not the current selection: text
                    // "5" updates row 4 and Preset_Info[4].
                    int indexSelect = Convert.ToInt32(PRILEREN_MainTools_Store_TextBoxPresetNo.Text);
                    dt.Rows[indexSelect - 1]["PresetName"] = PRILEREN_MainTools_Store_TextBoxPresetName.Text.Trim();

                    // Updating the cache as well keeps a later RefreshParafun rebuild showing the
                    // saved name as a valid slot.
                    DeviceFlow.deviceAllInfor.SystemInfo_Storage.Preset.Preset_Info[indexSelect - 1].Name =
                        PublicFuntion_Common.StrToByte(PRILEREN_MainTools_Store_TextBoxPresetName.Text.Trim());

                    DeviceFlow.deviceAllInfor.SystemInfo_Storage.Preset.Preset_Info[indexSelect - 1].Valid = 1;
                }
                else if (cmd.Equals(Syspara_Struct.O_APPMSG_PRESET) && x.Equals(3))
                {
                    IsOutTime = false;
                    TimeOutCloseOcclusionFun();
                    int indexSelect = Convert.ToInt32(PRILEREN_MainTools_Store_TextBoxPresetNo.Text);
                    dt.Rows[indexSelect - 1]["PresetName"] = "<invalid>";

                    // A fresh, zero-filled 64-byte array clears the name, and Valid 0 makes the
                    // next rebuild show "<invalid>" again.
                    DeviceFlow.deviceAllInfor.SystemInfo_Storage.Preset.Preset_Info[indexSelect - 1].Name = new byte[64];

                    DeviceFlow.deviceAllInfor.SystemInfo_Storage.Preset.Preset_Info[indexSelect - 1].Valid = 0;
                }
            }
            else
            {
                // Any unsuccessful state, whatever the command, gets this message; the mask and
                // the timeout flag are left for the waiting thread.
                MessageBox.Show(" Data transmission failed!");  //数据传输失败！
            }
        }
        #endregion

        #region 处理个设备的超时
        private delegate void TimeOutCallback();
        //传递到主线程
        public void TimeOutCall()
        {
            TimeOutCallback caller2 = new TimeOutCallback(TimeOutCloseOcclusionFun);
            this.Dispatcher.Invoke(caller2, new object[] { });
        }

        //关闭遮罩
        public void TimeOutCloseOcclusionFun()
        {
            PRILEREN_MainTools_Store_GridOcclusion.Visibility = Visibility.Collapsed;
        }

        public void TimeOutFun()
        {
            while (IsOutTime)
            {
                // Waits six seconds, then collapses the mask whether or not a reply arrived.
                Thread.Sleep(1000 * 6);
                TimeOutCall();
                // Still true means no confirming reply came; clearing it ends the loop after one
                // message.
                if (IsOutTime)
                {
                    IsOutTime = false;
                    MessageBox.Show("Save the preset timeout!");  //保存预设超时！
                }
            }
        }
        #endregion

        #region 功能按钮

        // 保存、删除事件

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            // The orders get the 0-based list position; since every slot is listed, this equals
            // the slot index, so the first row sends 0 while its ID is 1.
            int indexSelect = PRILEREN_MainTools_Store_ListBox.SelectedIndex;
            // The Tag tells apart the two buttons that share this handler; any other tag sends no
            // order.
            switch (btn.Tag.ToString())
            {
                case "save":
                    {
                        PRILEREN_MainTools_Store_GridOcclusion.Visibility = Visibility.Visible;
                        // Angle brackets are removed so a stored name can never look like the
                        // "<invalid>" marker: "<A>" becomes "A".
                        string name = PRILEREN_MainTools_Store_TextBoxPresetName.Text.Trim().Replace("<", "");
                        name = name.Replace(">", "");
                        // Writes the cleaned name back into the box, because Backfun later stores
                        // the box's text as the slot name.
                        PRILEREN_MainTools_Store_TextBoxPresetName.Text = name;
                        byte[] nameBf = PublicFuntion_Common.StrToByte(name);
                        PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_CopyAndPasteDevicePresetPar_Order.Set_Save_Preset(this, DeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, indexSelect, nameBf));
                    }
                    break;
                case "delete":
                    {
                        PRILEREN_MainTools_Store_GridOcclusion.Visibility = Visibility.Visible;
                        PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_CopyAndPasteDevicePresetPar_Order.Set_Delete_Preset(this, DeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, indexSelect));
                    }
                    break;
                default:
                    break;
            }
            // Set after the order is queued; the new thread collapses the mask and reports a
            // timeout unless a reply clears the flag within six seconds.
            IsOutTime = true;
            Thread thread = new Thread(TimeOutFun);
            thread.Start();
        }

        #endregion

        #region 加锁显示
        //加锁的显示
        public void RefreshLockfun()
        {
            // Convert.ToBoolean makes any nonzero Lock value show the lock mask.
            if (Convert.ToBoolean(DeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock))
            {
                PRILEREN_MainTools_Store_GridLock.Visibility = Visibility.Visible;
            }
            else
            {
                PRILEREN_MainTools_Store_GridLock.Visibility = Visibility.Collapsed;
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

/*
 * Represents one device slot in the flow view: its address, its full parameter structure and a
 * 50-entry preset list. It shows the device's ID, name, current preset and DSP state. The
 * constructor resets the data from PublicFuntion_Common.IniData. Loaded fills the ID list from the
 * main window's device table and refreshes this slot and its left and center panels, which read
 * deviceAllInfor through their parent link. Address 255 disables ID and name editing and opens no
 * preset windows.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using PRILEREN.DLL_Common;
using PRILEREN.ParaWindows;
using PRILEREN.ParaUserControlOrder;
namespace PRILEREN.ParaUserControl
{
    /// <summary>
    /// 设备流程模块
    /// </summary>
    public partial class PRILEREN_DeviceFlow_UserControl : UserControl, BackPress
    {
        /// <summary>
        /// Static, so one value is shared by every slot and by the left panel. A nonzero value lets
        /// address 255 queue commands.
        /// </summary>
        public static uint select = 0;
        public static int visibleNum = 0;
        public static int onlineVisibleNum = 0;
         //设备ID
        public byte addr = 0;
        /// <summary>
        /// Replaced wholesale by IniDeviceData; the child panels read it for their gains, mutes and
        /// lock state.
        /// </summary>
        public Type_SysInfoSendType deviceAllInfor = new Type_SysInfoSendType();
        //新建一个储存所有preset的LIST
        public List<Type_Preset_Net> presetList = new List<Type_Preset_Net>();
        /// <summary>
        /// RefreshLockfun styles it by lock state. The ID combo box passes another slot's button to
        /// main.DeviceSelectTbtnClick.
        /// </summary>
        public ToggleButton deviceSelectTbtn = new ToggleButton();
        //主窗口
        PRILEREN_Main_Window main = null;
        //打开的子窗口列表,在主窗口显是会关闭
        public List<BackPressRefresh> wondowList = new List<BackPressRefresh>();
        /// <summary>
        /// Data is reset here so that deviceAllInfor is filled before the Loaded handler reads it.
        /// </summary>
        public PRILEREN_DeviceFlow_UserControl(byte Addr, PRILEREN_Main_Window mainBuff)
        {
            InitializeComponent();
            this.addr = Addr;
            this.main = mainBuff;
            IniDeviceData();
        }

        /// <summary>
        /// Puts the slot in its starting state; an ID change also resets the slot it leaves.
        /// </summary>
        public void IniDeviceData()
        {
            // Parses IniData into a fresh structure, discarding every value held before.
            deviceAllInfor =  (Type_SysInfoSendType)PublicFuntion_Common.ByteToStruct(PublicFuntion_Common.IniData, typeof(Type_SysInfoSendType));
            deviceAllInfor.SystemInfo_Storage.SystemSetting.Device_ID = 255;//防止错误的选择，阻止存储为陪司预设文件

            // Clearing before refilling keeps the list at exactly 50 blank presets however often
            // this runs.
            presetList.Clear();
            for (int i = 0; i < 50;i++ )
                presetList.Add(new Type_Preset_Net());
        }

        /// <summary>
        /// Loaded can run more than once, so the ID list is cleared first. Items are 1-based row
        /// positions whose Collapsed column equals "Visible", so visible rows 0 and 2 give items 1
        /// and 3.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            PRILEREN_DeviceFlow_CmbBox_Id.Items.Clear();
            //添加选择菜单设备ID号选项
            for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count;i++ )
            { 
                //添加在线设备的Id
                if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["Collapsed"].Equals("Visible"))
                    PRILEREN_DeviceFlow_CmbBox_Id.Items.Add(i + 1);
            }
                // This slot is refreshed before its children, and both children read this slot's
                // deviceAllInfor.
                InitSystemInfoData();   //将保存的共用数据刷新
                PRILEREN_DeviceFlow_Left.InitSystemInfoData();
                PRILEREN_DeviceFlow_Center.InitSystemInfoData();
        }
        /// <summary>
        /// 初始化界面数据
        /// </summary>
        public void InitSystemInfoData()
        {
            Type_SystemSetting temp_SystemSetting = deviceAllInfor.SystemInfo_Storage.SystemSetting;
            Type_Preset temp_Preset = deviceAllInfor.SystemInfo_Storage.Preset;
            // A null name skips the ID, name and preset display, but the lock refresh below still
            // runs.
            if (temp_SystemSetting.name != null)
            {
                PRILEREN_DeviceFlow_CmbBox_Id.Text = temp_SystemSetting.Device_ID.ToString();
                PRILEREN_DeviceFlow_TextBox_Tag.Text = PublicFuntion_Common.BysteToString(temp_SystemSetting.name);
                // Preset number 0 shows "None". Preset n uses slot n-1 of Preset_Info.
                if (temp_Preset.Preset_Current > 0)
                {
                    // Preset_Current 3 shows "3 " followed by the name from Preset_Info[2].
                    PRILEREN_DeviceFlow_Lable_Preset.Text = temp_Preset.Preset_Current +" "+ PublicFuntion_Common.BysteToString(temp_Preset.Preset_Info[temp_Preset.Preset_Current - 1].Name);
                }
                else
                {
                    PRILEREN_DeviceFlow_Lable_Preset.Text = "None";
                }
            }
            //根据锁定状态禁止操作
            RefreshLockfun();
        }
        /// <summary>
        /// 刷新锁定按钮
        /// </summary>
        public void RefreshLockfun()
        {
            // The lock style is used only when Lock equals 1, while the enabling below treats any
            // nonzero Lock as locked.
            if (deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals((UInt16)1))
                this.deviceSelectTbtn.Style = this.FindResource("PRILEREN_Main_StyleLock_DriverID") as Style;
            else
                this.deviceSelectTbtn.Style = this.FindResource("PRILEREN_Main_Style_DriverID") as Style;
            // Address 255 keeps ID and name disabled whatever the lock says.
            if (addr == 255)
            {
              PRILEREN_DeviceFlow_CmbBox_Id.IsEnabled = false;
              PRILEREN_DeviceFlow_TextBox_Tag.IsEnabled = false;
            }
            else
            {
                PRILEREN_DeviceFlow_CmbBox_Id.IsEnabled = !Convert.ToBoolean(deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
                PRILEREN_DeviceFlow_TextBox_Tag.IsEnabled = !Convert.ToBoolean(deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
            }
        }
        /// <summary>
        /// A state_DSP of 0 or 5 shows "Normal". Any other value, such as 3, shows "DSP Error".
        /// </summary>
        public void MonitorRefreshFun(Type_Monitor data)
        {
            //监控信息
            if (data.MonitorInfor.state_DSP != 0 && data.MonitorInfor.state_DSP != 5)
            {
                PRILEREN_DeviceFlow_Lable_State.Text = "DSP Error";
            }
            else
            {
                PRILEREN_DeviceFlow_Lable_State.Text = "Normal";
            }
        }
        /// <summary>
        /// 预设的存储和召回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Tag "0" opens the recall window and "1" the store window. Each is owned by the main
            // window, shown without blocking, and added to wondowList. Address 255 opens neither.
            Button btn = sender as Button;
            if (addr != 255)
            {
                switch (btn.Tag.ToString())
                {
                    case "0"://召回
                        PRILEREN_MainTools_StoreCall_Window StoreCall_Window = new PRILEREN_MainTools_StoreCall_Window(this);
                        StoreCall_Window.Owner = Application.Current.MainWindow;
                        StoreCall_Window.Show();
                        wondowList.Add(StoreCall_Window);
                        break;
                    case "1"://储存
                        PRILEREN_MainTools_Store_Window Store_Window = new PRILEREN_MainTools_Store_Window(this);
                        Store_Window.Owner = Application.Current.MainWindow;
                        Store_Window.Show();
                        wondowList.Add(Store_Window);
                        break;
                }
            }
        }
        /// <summary>
        /// 设备ID修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PRILEREN_DeviceFlow_CmbBox_Id_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox box = (ComboBox)sender;
            if (addr!=255&&box.SelectedValue != null)
            {
              
                // The selected item is a 1-based ID n, matching the numbering built in Loaded. Row
                // n-1 of the device table holds that device's slot, whose select button is clicked
                // through the main window.
                PRILEREN_DeviceFlow_UserControl temp_Device = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[Convert.ToInt32(box.SelectedValue.ToString()) - 1]["PRILEREN_DeviceFlow"];
                main.DeviceSelectTbtnClick(temp_Device.deviceSelectTbtn);
            }
        }
        /// <summary>
        /// 设备名称修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tag_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TextBox textbox = sender as TextBox;
                // The name is trimmed before conversion to bytes. The command is built on every
                // Enter but queued only when the address test passes.
                Byte[] Name = PublicFuntion_Common.StrToByte(textbox.Text.ToString().Trim());
                Data_Return data_Return = PRILEREN_DeviceList_Order.Set_DeviceName(this, addr, select, Name, this);

                //如果未选中的时候,则并不发送命令，即时命令发送成功后也不更新数据//发送到底层
                if ((select != 0 && addr == 255) || (addr >= 1 && addr <= 254))
                {
                    PRILEREN_Main_Window.sendFun.EnqueueTask(data_Return);
                }
            }
        }
        /// <summary>
        /// 接收到响应帧的回调函数
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="cmd"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Backfun(Byte addr, Byte cmd, Byte x, Byte y, Byte last_cmd_state)
        {
            // Any state other than 1 shows a failure box. Success does nothing here.
            if (!last_cmd_state.Equals((Byte)1))
            {
                MessageBox.Show("Data transmission failed!");
            }
        }
    
    }
}

/*
 * Shows the time-limit settings of an online device and sends new enabled and extra times, the
 * mode flag and a password to the chosen device. Devices come from the shared table
 * PRILEREN_Main_Window.dtDevicesList, where row i is device ID i+1. InitSystemInfoData rebuilds
 * the ID list with isInit set to false, so the selection handler ignores the events that rebuild
 * raises, and then fills the fields through InitDataFun. Changing the selection later reloads the
 * fields for the new device. Button_Click queues a Set_TimeLimited order with this window as the
 * BackPress callback, and sendPackNum together with Backfun darkens the grid until every order is
 * confirmed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System;
using PRILEREN.ParaWindowsOrder;
using PRILEREN.ParaUserControl;
using PRILEREN.ParaWindows;
using PRILEREN.DLL_Common;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_MainTools_TimeLimited_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_MainTools_TimeLimited_Window : Window, BackPress
    {
        /// <summary>
        /// Number of orders queued but not yet confirmed as successful. Failed replies do not lower
        /// it.
        /// </summary>
        private int sendPackNum = 0;
        /// <summary>
        /// Gates the ID-list SelectionChanged handler. It is false only while InitSystemInfoData
        /// rebuilds the list.
        /// </summary>
        public Boolean isInit = true;
        public PRILEREN_MainTools_TimeLimited_Window()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            InitSystemInfoData();
        }
        public void InitSystemInfoData()
        {
            // Clearing, adding and setting SelectedIndex below all raise SelectionChanged, which
            // must not reload the fields from a list that is only half built.
            isInit = false;
            //动态加载DataTable中添加的设备
            this.PRILEREN_MainTools_TimeLimite_ComboxIDlist.Items.Clear();
            for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
            {
                if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                {
                    // Only online rows are listed, each as its ID (row + 1).
                    this.PRILEREN_MainTools_TimeLimite_ComboxIDlist.Items.Add((i + 1));
                }

            }
            // Its SelectionChanged event is ignored because isInit is false. The explicit
            // InitDataFun call below loads the first device instead.
            PRILEREN_MainTools_TimeLimite_ComboxIDlist.SelectedIndex = 0;

            if (this.PRILEREN_MainTools_TimeLimite_ComboxIDlist.Items.Count > 0)
            {
                PRILEREN_DeviceFlow_UserControl deviceflow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[Convert.ToInt32(this.PRILEREN_MainTools_TimeLimite_ComboxIDlist.Items[0].ToString()) - 1]["PRILEREN_DeviceFlow"];

                InitDataFun(deviceflow);
            }
            isInit = true;
            return;
        }
        /// <summary>
        /// Copies five stored time-limit values into the controls. LimitedTime_En is used directly
        /// as the combo index, matching Button_Click, which sends index 0 as 0 and any other index
        /// as 1.
        /// </summary>
        public void InitDataFun(PRILEREN_DeviceFlow_UserControl deviceflow)
        {
            PRILEREN_MainTools_TimeLimite_ComboxTimeLimite.SelectedIndex = deviceflow.deviceAllInfor.SystemInfo_Storage.LimitedTime.LimitedTime_En;
            PRILEREN_MainTools_TimeLimite_TextBoxEnabledTime.Text = deviceflow.deviceAllInfor.SystemInfo_Storage.LimitedTime.AuthorizationTime.ToString();
            PRILEREN_MainTools_TimeLimite_TextBoxTotalWorkTime.Text = deviceflow.deviceAllInfor.SystemInfo_Storage.LimitedTime.RunningTime_Hour.ToString();
            PRILEREN_MainTools_TimeLimite_TextBoxExtraTime.Text = deviceflow.deviceAllInfor.SystemInfo_Storage.LimitedTime.AdditionalTime.ToString();
            PRILEREN_MainTools_TimeLimite_TextBoxResiuualTime.Text = deviceflow.deviceAllInfor.SystemInfo_Storage.LimitedTime.RemainTime.ToString();
        }
        private void PRILEREN_MainTools_TimeLimite_ComboxIDlist_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isInit)
                if (PRILEREN_MainTools_TimeLimite_ComboxIDlist.Items.Count > 0)
                {
                    // Reads the ID from the item at SelectedIndex and subtracts 1 to get the table
                    // row.
                    PRILEREN_DeviceFlow_UserControl deviceflow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[Convert.ToInt32(this.PRILEREN_MainTools_TimeLimite_ComboxIDlist.Items[PRILEREN_MainTools_TimeLimite_ComboxIDlist.SelectedIndex].ToString()) - 1]["PRILEREN_DeviceFlow"];

                    InitDataFun(deviceflow);
                }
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
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Only text that is exactly empty is rejected. Text that is not a number passes this
            // check and makes Convert.ToInt32 throw further down.
            if (!PRILEREN_MainTools_TimeLimite_TextBoxEnabledTime.Text.Equals("") && !PRILEREN_MainTools_TimeLimite_TextBoxExtraTime.Text.Equals(""))
            {
                if (this.PRILEREN_MainTools_TimeLimite_ComboxIDlist.Items.Count > 0)
                {
                    // Uses the first device when nothing is selected.
                    int index = this.PRILEREN_MainTools_TimeLimite_ComboxIDlist.SelectedIndex < 0 ? 0 : this.PRILEREN_MainTools_TimeLimite_ComboxIDlist.SelectedIndex;
                    PRILEREN_DeviceFlow_UserControl deviceflow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[Convert.ToInt32(this.PRILEREN_MainTools_TimeLimite_ComboxIDlist.Items[index].ToString()) - 1]["PRILEREN_DeviceFlow"];

                    // A locked device (Lock equal to 1) is skipped without notice, and the counter
                    // is unchanged.
                    if (!deviceflow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals((UInt16)1))
                    {
                        // The value is parsed as a signed int and then cast. In the default
                        // unchecked context, "-1" becomes 4294967295.
                        UInt32 enabltime = (UInt32)Convert.ToInt32(this.PRILEREN_MainTools_TimeLimite_TextBoxEnabledTime.Text);
                        UInt32 extratime = (UInt32)Convert.ToInt32(this.PRILEREN_MainTools_TimeLimite_TextBoxExtraTime.Text);
                        // The password box text is passed through
                        // PublicFuntion_Common.StrToHex2Bytes, and the resulting bytes go into the
                        // order unchanged.
                        byte[] passWord = PublicFuntion_Common.StrToHex2Bytes(this.PRILEREN_MainTools_TimeLimite_Password.Password);
                        // Counted before the order is queued, so that Backfun can balance it.
                        this.sendPackNum++;
                        PRILEREN_MainTools_TimeLimited_Grid.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#474747"));
                        if (PRILEREN_MainTools_TimeLimite_ComboxTimeLimite.SelectedIndex == 0)
                        {
                            // The arguments are this window as the callback, the device ID, the
                            // selection mask, the enabled time, the extra time, the mode flag and
                            // the password bytes.
                            PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_TimeLimited_Order.Set_TimeLimited(this, Convert.ToByte(this.PRILEREN_MainTools_TimeLimite_ComboxIDlist.Items[index].ToString()), PRILEREN_DeviceFlow_UserControl.select, enabltime, extratime, 0, passWord));
                        }
                        else
                        {
                            PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_TimeLimited_Order.Set_TimeLimited(this, Convert.ToByte(this.PRILEREN_MainTools_TimeLimite_ComboxIDlist.Items[index].ToString()), PRILEREN_DeviceFlow_UserControl.select, enabltime, extratime, 1, passWord));
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Reply callback for each queued order. Only last_cmd_state 1 counts as success and lowers
        /// the pending count.
        /// </summary>
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            if (last_cmd_state.Equals((byte)0x01))
            {
                this.sendPackNum--;
                if (this.sendPackNum == 0)
                {
                    // Restores the idle background once no confirmed orders remain outstanding.
                    PRILEREN_MainTools_TimeLimited_Grid.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#353535"));
                }
            }
            else
            {
                // Each failed reply shows a message and leaves sendPackNum unchanged.
                MessageBox.Show(" Data transmission failed!");
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}

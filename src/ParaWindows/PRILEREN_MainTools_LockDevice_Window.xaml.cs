/*
 * Dialog that locks or unlocks one device, the linked devices or all online devices with a
 * password, and tracks the replies. The constructor sets the title from type and then, by page,
 * either fills the ID list with the IDs of online rows in PRILEREN_Main_Window.dtDevicesList (page
 * 0) or fixes it to one address (page 1). Button_Click puts one Set_DeviceLock request per target
 * on the shared sendFun queue, counts them in sendPackNum and darkens the grid. Backfun receives
 * each reply through BackPress and records the lock state on the device row and its views. After
 * the last reply of a batch it turns the dialog to the opposite action.
 */
using System;
using System.Windows;
using System.Windows.Controls;



using System.Windows.Threading;  //DispatcherTimer



using PRILEREN.DLL_Common;
using PRILEREN.ParaUserControl;
using PRILEREN.ParaUserControlOrder;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_MainTools_LockDevice_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_MainTools_LockDevice_Window : Window, BackPress
    {
        /// <summary>
        /// Requested action as a LockType value cast to int. Backfun swaps it between Unlock and
        /// Lock after each completed batch, so the next click does the reverse.
        /// </summary>
        private int type;
        /// <summary>
        /// Which caller opened the dialog: 1 means a single fixed device. Any other value takes the
        /// mode-driven path in Button_Click, and 0 also fills the ID list in the constructor.
        /// </summary>
        private int page;

        /// <summary>
        /// One-based device address used on page 1; row addr - 1 of dtDevicesList holds that
        /// device.
        /// </summary>
        private byte addr;

        /// <summary>
        /// Number of requests in the current batch that have no DEVICELOCK reply yet; zero means
        /// the dialog is idle.
        /// </summary>
        private int sendPackNum;
        /// <summary>
        /// selectIndex picks the starting mode: 0 Single Device, 1 Link Device, 2 All Device, in
        /// the order the items are added below.
        /// </summary>
        public PRILEREN_MainTools_LockDevice_Window(int page1, int type1,byte addr1, int selectIndex)
        {
            InitializeComponent();

            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            page = page1;
            addr = addr1;
            type = type1;
            // A type other than LockType.Unlock or LockType.Lock leaves the title as it was.
            switch (type)
            {
                case (int)LockType.Unlock: PRILEREN_MainTools_LockDevice_LableTitle.Content = "Unlock  Device"; break;
                case (int)LockType.Lock: PRILEREN_MainTools_LockDevice_LableTitle.Content = "Lock Device"; break;
            }

            PRILEREN_MainTools_LockDevice_Mode.Items.Add("Single Device");
            PRILEREN_MainTools_LockDevice_Mode.Items.Add("Link Device");
            PRILEREN_MainTools_LockDevice_Mode.Items.Add("All Device");

            PRILEREN_MainTools_LockDevice_Mode.SelectedIndex = selectIndex;

            switch(page)
            {
                //Main_Tools
                case 0:
                    PRILEREN_MainTools_LockDevice_Mode.IsEnabled = true;
                    if(selectIndex == 2)
                    {
                        PRILEREN_MainTools_LockDevice_ID.IsEnabled = false;
                    }
                    else
                    {
                        PRILEREN_MainTools_LockDevice_ID.IsEnabled = true;
                    }


                    // Only rows whose IsOnline cell equals boolean true are offered. Button_Click
                    // later converts their ID text back to a byte address. With no device online
                    // the list stays empty.
                    for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                    {
                        if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                        {
                            PRILEREN_MainTools_LockDevice_ID.Items.Add(PRILEREN_Main_Window.dtDevicesList.Rows[i]["ID"].ToString());
                        }
                    }
                    PRILEREN_MainTools_LockDevice_ID.SelectedIndex = 0;
                    break;
                // Page 1 is tied to one device: the mode combo is locked and the ID list holds
                // only addr, so Button_Click ignores the mode selection there.
                case 1:
                    PRILEREN_MainTools_LockDevice_Mode.IsEnabled = false;
                    PRILEREN_MainTools_LockDevice_ID.Items.Add(addr.ToString());

                    PRILEREN_MainTools_LockDevice_ID.IsEnabled = false;

                    PRILEREN_MainTools_LockDevice_ID.SelectedIndex = 0;
                    break;
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Counting restarts with each click. Each enqueued request adds one, and each
            // DEVICELOCK reply in Backfun takes one away.
            sendPackNum = 0;

            // StrToHex2Bytes turns the password text into bytes, and every request of the batch
            // carries the same bytes.
            byte[] anbi_pw = PublicFuntion_Common.StrToHex2Bytes(PRILEREN_MainTools_LockDevice_Password.Password);
            switch (page)
            {
                case 1:
                    // Shadows the field with the zero-based row index; e.g. address 3 reads row 2.
                    // The request itself still uses the one-based this.addr.
                    byte addr = (byte)(this.addr - 1);

                    PRILEREN_DeviceFlow_UserControl deviceFlow = (PRILEREN_DeviceFlow_UserControl)(PRILEREN_Main_Window.dtDevicesList.Rows[addr]["PRILEREN_DeviceFlow"]);

                    switch (type)
                    {
                        case (int)LockType.Unlock:
                            sendPackNum++;
                            // Passing this as the sender makes the reply come back through
                            // Backfun.
                            PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_DeviceLock(this, this.addr, PRILEREN_DeviceFlow_UserControl.select, (int)LockType.Unlock, anbi_pw));

                            // The #474747 background marks a batch in flight; Backfun sets #353535
                            // again once sendPackNum reaches zero.
                            PRILEREN_MainTools_LockDevice_Grid.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#474747"));
                            break;

                        case (int)LockType.Lock:
                            sendPackNum++;
                            PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_DeviceLock(this, this.addr, PRILEREN_DeviceFlow_UserControl.select, (int)LockType.Lock, anbi_pw));

                            PRILEREN_MainTools_LockDevice_Grid.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#474747"));
                            break;
                    }
                    break;

                // Pages other than 1 branch on the text of the selected mode item, so these
                // strings must match the ones added in the constructor.
                default:
                    //Single Device
                    if (PRILEREN_MainTools_LockDevice_Mode.SelectedValue.ToString().Equals("Single Device"))
                    {
                        // The ID list holds one-based device IDs as text, so row id - 1 is that
                        // device. With no device online nothing is selected and nothing is sent.
                        if (PRILEREN_MainTools_LockDevice_ID.SelectedValue == null)
                            return;
                        byte id = Convert.ToByte(PRILEREN_MainTools_LockDevice_ID.SelectedValue);

                        PRILEREN_DeviceFlow_UserControl deviceFlow1 = (PRILEREN_DeviceFlow_UserControl)(PRILEREN_Main_Window.dtDevicesList.Rows[id - 1]["PRILEREN_DeviceFlow"]);

                        switch (type)
                        {
                            case (int)LockType.Unlock:
                                sendPackNum++;
                                // Single mode sends to the parsed ID whatever that device's stored
                                // lock state is, unlike Link mode below.
                                PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_DeviceLock(this, id, PRILEREN_DeviceFlow_UserControl.select, (int)LockType.Unlock, anbi_pw));

                                PRILEREN_MainTools_LockDevice_Grid.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#474747"));
                                break;

                            case (int)LockType.Lock:
                                sendPackNum++;
                                PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_DeviceLock(this, id, PRILEREN_DeviceFlow_UserControl.select, (int)LockType.Lock, anbi_pw));

                                PRILEREN_MainTools_LockDevice_Grid.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#474747"));
                                break;
                        }

                    }
                    else if (PRILEREN_MainTools_LockDevice_Mode.SelectedValue.ToString().Equals("Link Device"))  //Link Device
                    {
                        String info2 = string.Empty;
                        // Addresses come from row position: row i is sent to address i + 1. The
                        // table's row order must therefore match device addresses, because Backfun
                        // reads row addr - 1 for each reply.
                        for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                        {
                            if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                            {
                                PRILEREN_DeviceFlow_UserControl deviceFlow2 = (PRILEREN_DeviceFlow_UserControl)(PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"]);

                                // Link mode skips devices whose stored lock state is already the
                                // requested one.
                                if (!deviceFlow2.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals((ushort)type))
                                {
                                    // If every online device already holds the requested state,
                                    // nothing is sent, sendPackNum stays 0 and the grid keeps its
                                    // idle colour.
                                    switch (type)
                                    {
                                        //Unlock Page
                                        case (int)LockType.Unlock:
                                            sendPackNum++;
                                            PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_DeviceLock(this, (byte)(i + 1), PRILEREN_DeviceFlow_UserControl.select, (int)LockType.Unlock, anbi_pw));

                                            PRILEREN_MainTools_LockDevice_Grid.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#474747"));
                                            break;

                                        //Lock Page
                                        case (int)LockType.Lock:
                                            sendPackNum++;
                                            PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_DeviceLock(this, (byte)(i + 1), PRILEREN_DeviceFlow_UserControl.select, (int)LockType.Lock, anbi_pw));

                                            PRILEREN_MainTools_LockDevice_Grid.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#474747"));
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        String info2 = string.Empty;
                        // All Device mode sends to every online row regardless of its stored lock
                        // state, so sendPackNum ends equal to the number of online rows.
                        for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                        {
                            if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                            {
                                PRILEREN_DeviceFlow_UserControl deviceFlow2 = (PRILEREN_DeviceFlow_UserControl)(PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"]);
                                switch (type)
                                {
                                    case (int)LockType.Unlock:
                                        sendPackNum++;
                                        PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_DeviceLock(this, (byte)(i + 1), PRILEREN_DeviceFlow_UserControl.select, (int)LockType.Unlock, anbi_pw));

                                        PRILEREN_MainTools_LockDevice_Grid.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#474747"));
                                        break;

                                    case (int)LockType.Lock:
                                        sendPackNum++;
                                        PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_DeviceLock(this, (byte)(i + 1), PRILEREN_DeviceFlow_UserControl.select, (int)LockType.Lock, anbi_pw));

                                        PRILEREN_MainTools_LockDevice_Grid.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#474747"));
                                        break;
                                }
                            }
                        }
                        if (info2 != string.Empty)
                        {
                            MessageBox.Show(info2);
                        }
                    }

                    break;
            }
        }
        /// <summary>
        /// Only Single Device needs a target ID. For the other modes the ID list is disabled and
        /// its text drawn with alpha 0, which hides the choice. The full-alpha brush shows it
        /// again.
        /// </summary>
        private void PRILEREN_MainTools_LockDevice_Mode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (PRILEREN_MainTools_LockDevice_Mode.SelectedValue.ToString().Equals("Single Device"))
            {
                PRILEREN_MainTools_LockDevice_ID.IsEnabled = true;
                PRILEREN_MainTools_LockDevice_ID.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 0xe2, 0xe2, 0xe2));
            }
            else
            {
                PRILEREN_MainTools_LockDevice_ID.IsEnabled = false;
                PRILEREN_MainTools_LockDevice_ID.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x00, 0xe2, 0xe2, 0xe2));
            }
        }
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Any left-button press on the window starts a drag, so the window can be moved from
        /// anywhere on it.
        /// </summary>
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Reply callback for requests sent with this window. last_cmd_state 1 counts as success,
        /// and replies with other command codes are then ignored. Any other state shows an error
        /// and leaves sendPackNum unchanged.
        /// </summary>
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            if (last_cmd_state.Equals(1))
            {
                if (cmd.Equals(Syspara_Struct.O_APPMSG_DEVICELOCK))
                {
                    sendPackNum--;
                    if (sendPackNum == 0)
                    {
                        PRILEREN_MainTools_LockDevice_Grid.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#353535"));
                    }

                    // addr is the one-based address of the replying device, so its row is addr -
                    // 1.
                    PRILEREN_DeviceFlow_UserControl deviceFlow = (PRILEREN_DeviceFlow_UserControl)(PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"]);

                    // The stored state comes from type, the action that was sent, because type
                    // changes only after the whole batch has been answered.
                    deviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock = (ushort)type;
                    // AMP_Lock holds the inverse of the stored Lock as a boolean: a non-zero Lock
                    // gives false, and zero gives true.
                    PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["AMP_Lock"] = !Convert.ToBoolean(deviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock);
                    // The device view and its left, center and right parts are refreshed so each
                    // shows the new state.
                    deviceFlow.RefreshLockfun();
                    deviceFlow.PRILEREN_DeviceFlow_Left.RefreshLockfun();
                    deviceFlow.PRILEREN_DeviceFlow_Center.RefreshLockfun();
                    deviceFlow.PRILEREN_DeviceFlow_Right.AllWindowsRefreshfun();

                    // Every reply of a batch records the state that was sent; the dialog flips to
                    // the opposite action once, after the batch's last reply.
                    if (sendPackNum != 0)
                    {
                        return;
                    }
                    // Page 1 only relabels itself; other pages also sync the owner's ToolsUnLock
                    // toggle, so Owner must be a PRILEREN_Main_Window.
                    if(page == 1)
                    {
                        switch (type)
                        {
                            //Unlock
                            case (int)LockType.Unlock:
                                type = (int)LockType.Lock;
                                PRILEREN_MainTools_LockDevice_LableTitle.Content = "Lock Device";
                                break;

                            //lock
                            case (int)LockType.Lock:
                                type = (int)LockType.Unlock;
                                PRILEREN_MainTools_LockDevice_LableTitle.Content = "Unlock  Device";
                                break;
                        }
                    }
                    else
                    {
                        // After an unlock the owner's ToolsUnLock toggle is cleared, and after a
                        // lock it is set. The dialog then turns to the reverse action, as on page
                        // 1.
                        PRILEREN_Main_Window mw = (PRILEREN_Main_Window)Owner;
                        switch (type)
                        {
                            //Unlock
                            case (int)LockType.Unlock:
                                mw.PRILEREN_Main_Windows_ToolsUnLock.IsChecked = false;
                                type = (int)LockType.Lock;
                                PRILEREN_MainTools_LockDevice_LableTitle.Content = "Lock Device";
                                break;

                            //lock
                            case (int)LockType.Lock:
                                 mw.PRILEREN_Main_Windows_ToolsUnLock.IsChecked = true;
                                type = (int)LockType.Unlock;
                                PRILEREN_MainTools_LockDevice_LableTitle.Content = "Unlock  Device";
                                break;
                        }

                    }
                }
            }
            else
            {
                MessageBox.Show("Data Error!");
            }

        }

    }
}

/*
 * Dialog that changes the password of one device. Button_Click checks the device row's stored lock
 * state and that the two new-password entries match. It then puts a Set_Password request with the
 * old and new password bytes on the shared sendFun queue and darkens the grid. Backfun receives
 * the reply through BackPress, counts it off and restores the grid once no request is pending, or
 * reports a failure.
 */
using System;
using System.Windows;


using PRILEREN.DLL_Common;

using PRILEREN.ParaUserControl;
using PRILEREN.ParaWindowsOrder;

using System.Windows.Threading;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_MainTools_Password_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_MainTools_Password_Window : Window, BackPress
    {
        /// <summary>
        /// Password requests still waiting for a reply. It is not reset per click, so it rises with
        /// each send and falls with each successful reply.
        /// </summary>
        private int sendPackNum;
        /// <summary>
        /// One-based device ID, where row ID - 1 of dtDevicesList holds the device; zero or less
        /// means no device was chosen.
        /// </summary>
        public int ID;
        public PRILEREN_DeviceFlow_UserControl paraentDeviceFlow;
        public PRILEREN_MainTools_Password_Window(int deviceID)
        {
            InitializeComponent();

            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ID = deviceID;
            PRILEREN_MainTools_Password_Title.Content = "Device:" + ID + " Password";
        }

        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void Windows_State_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (ID > 0)
            {
                paraentDeviceFlow = (PRILEREN_DeviceFlow_UserControl)(PRILEREN_Main_Window.dtDevicesList.Rows[ID - 1]["PRILEREN_DeviceFlow"]);

                // While the device's stored Lock value is 1, no request is made and no message is
                // shown.
                if (!paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals((ushort)1))
                {
                    byte[] old_pw = PublicFuntion_Common.StrToHex2Bytes(PRILEREN_MainTools_OldPassword.Password);

                    byte[] new_pw = PublicFuntion_Common.StrToHex2Bytes(PRILEREN_MainTools_NewPassword.Password);

                    // Only the typed text of the two new-password boxes is compared here; the old
                    // password is sent to the device unchecked.
                    if (PRILEREN_MainTools_NewPassword.Password.Equals(PRILEREN_MainTools_NewAgainPassword.Password))
                    {
                        sendPackNum++;
                        PRILEREN_MainTools_Password_Grid.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#474747"));
                        // Passing this as the sender makes the reply come back through Backfun
                        // below.
                        PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_Password_Order.Set_Password(this, (byte)ID, PRILEREN_DeviceFlow_UserControl.select, (byte[])old_pw, (byte[])new_pw));
                    }
                    else
                    {
                        MessageBox.Show("Two new password input is inconsistent!");
                    }
                }
            }
            else
            {
                MessageBox.Show("Please select the device you want to modify in the device list!");
            }
        }
        /// <summary>
        /// A failed reply shows a message without changing sendPackNum, so the grid keeps its
        /// #474747 colour until the pending replies come back.
        /// </summary>
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            if (last_cmd_state.Equals(1))
            {
                sendPackNum--;
                if (sendPackNum == 0)
                {
                    PRILEREN_MainTools_Password_Grid.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#353535"));
                }
            }
            else
            {
                MessageBox.Show("Data transmission failed!");
            }
        }

        private void Button_Click_1(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

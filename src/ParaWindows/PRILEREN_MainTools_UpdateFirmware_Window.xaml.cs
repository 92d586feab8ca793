/*
 * A WPF window that upgrades one device's firmware. The constructor queues a Query_UpgradeSysInfo
 * request for each online device, and replies reach AddOneDevice, which fills the device combo box
 * and the parallel UpdataInformation list; the two must stay index-aligned. Choosing a file named
 * like firmware_V123.bin reads the whole file into byData and shows its version. Button_Click
 * checks that version against the selected device's, pauses polling, queues Set_Updata and starts
 * a timeout thread. Either Backfun, the BackPress reply, or the timeout thread then hides the
 * overlay and turns polling back on through SendMessageHelper.isPolling.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using PRILEREN.DLL_Common;
using PRILEREN.ParaWindowsOrder;
using PRILEREN.ParaUserControl;
using System.Collections.Generic;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_MainTools_UpdateFirmware_Window.xaml 的交互逻辑
    /// 设备固件升级
    /// </summary>
    public partial class PRILEREN_MainTools_UpdateFirmware_Window : Window, BackPress
    {
        //设备升级信息
        public List<Type_UPGRADE_SYSINFO> UpdataInformation = new List<Type_UPGRADE_SYSINFO>();
        //升级字节
        private byte[] byData;
        /// <summary>
        /// Lets the timeout thread hand the overlay reset to the UI thread via Dispatcher.Invoke.
        /// </summary>
        private delegate void TimeOutCallback();//延时回调函数
        private PRILEREN_Main_Window mainWindow;//主界面句柄
        /// <summary>
        /// The timeout thread: started by Button_Click and aborted by Backfun.
        /// </summary>
        private Thread _worker;
        /// <summary>
        /// Shared by the UI and timeout threads: set true when an upgrade starts and cleared by the
        /// timeout thread after it reports a timeout.
        /// </summary>
        private bool IsOutTime = true;
        /// <summary>
        /// Set only when a correctly named file is chosen; Button_Click does nothing while it is
        /// empty.
        /// </summary>
        private string localFilePath = "";
        public PRILEREN_MainTools_UpdateFirmware_Window(PRILEREN_Main_Window mainW)
        {
            InitializeComponent();
            mainWindow = mainW; //传递主界面句柄
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;//大体位置
            // Each online device answers with its version, which CmdProcess hands to AddOneDevice.
            for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
            {
                // Equals(true) holds only for a boxed boolean true, so DBNull or other cell values
                // count as offline.
                if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                {
                    // Row index i maps to address i + 1; for example, the first row queries
                    // address 1.
                    PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_Main_Order.Query_UpgradeSysInfo((byte)(i + 1)));
                }
            }
        }


        /// <summary>
        /// 增加一个设备
        /// </summary>
        /// <param name="addr">设备地址</param>
        public void AddOneDevice(byte addr, Type_UPGRADE_SYSINFO infor)
        {
            // Repeated replies from one address are ignored, so each combo item keeps exactly one
            // info entry at the same index.
            if (PRILEREN_Tools_UpdateFirmware_DeviceID.Items.IndexOf(addr) < 0)//集合里面没有
            {
                PRILEREN_Tools_UpdateFirmware_DeviceID.Items.Add(addr);
                UpdataInformation.Add(infor);
                // The first device to answer is selected, so its version is shown.
                if (PRILEREN_Tools_UpdateFirmware_DeviceID.SelectedIndex < 0)
                    PRILEREN_Tools_UpdateFirmware_DeviceID.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 删除一个元素（只能根据码值寻找）
        /// </summary>
        /// <param name="addr">删除的设备地址</param>
        public void DeleOneDevice(byte addr, Type_UPGRADE_SYSINFO infor)
        {
            // An address's position in the combo box is also its position in UpdataInformation.
            int index = PRILEREN_Tools_UpdateFirmware_DeviceID.Items.IndexOf(addr);
            if (index < 0)//集合里面没有
                return;
            // The info entry is removed first, so both lists are already aligned if removing the
            // item raises a selection change handled by DeviceID_SelectionChanged.
            UpdataInformation.RemoveAt(index);//移除对应的地址
            PRILEREN_Tools_UpdateFirmware_DeviceID.Items.Remove(addr);//删除集合内容
           
        }

        // 窗口拖动 
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed) { DragMove(); }
        }
        /// <summary>
        /// 通知主界面本窗口已关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        //窗口关闭时事件
        private void Window_Closed(object sender, EventArgs e)
        {
            mainWindow.updateWindow = null;
        }

        // 关闭按钮点击事件
        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        //选择本地文件
        private void PRILEREN_button_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog open = new System.Windows.Forms.OpenFileDialog();
            open.InitialDirectory = System.Windows.Forms.Application.StartupPath + "\\PRILERENPresectFile";
            open.Filter = "bin文件(*.bin)|*.bin";
            open.FilterIndex = 1;
            // A file whose name has no version between "firmware_V" and ".bin" is dropped like a
            // cancelled choice.
            if (open.ShowDialog() == System.Windows.Forms.DialogResult.OK && open.SafeFileName.IndexOf("firmware_V") >= 0
                && open.SafeFileName.IndexOf(".bin") > open.SafeFileName.IndexOf("firmware_V") + 10)
            {//目录不为空
                // Cleared first so that if opening the file fails, no earlier file's bytes remain.
                byData = null;
                localFilePath = open.FileName.ToString();//文件目录
                PRILEREN_Tools_UpdateFirmware_SelectFileUrl.Text = localFilePath;
                StringBuilder str = new StringBuilder();
                // The 10-character "firmware_V" prefix is skipped. Example: "firmware_V123.bin"
                // gives "123".
                string PresetVersion = open.SafeFileName.Substring(open.SafeFileName.IndexOf("firmware_V") + 10, open.SafeFileName.IndexOf(".bin") - open.SafeFileName.IndexOf("firmware_V") - 10);
                // Adds a dot after every character but the last: "123" becomes "1.2.3", shown as
                // "V1.2.3".
                for (int i = 1; i <= PresetVersion.Length; i++)
                {
                    if (i < PresetVersion.Length)
                        str.Append(PresetVersion.Substring(i - 1, 1) + ".");
                    else
                    {
                        str.Append(PresetVersion.Substring(i - 1, 1));
                    }
                }
                PRILEREN_Tools_UpdateFirmware_UpdateVersion.Text = "V" + str;//版本号
                // The whole file becomes the upgrade image in byData; Convert.ToInt32 throws
                // OverflowException if the length exceeds Int32.MaxValue.
                FileStream myfilestream = new FileStream(localFilePath, FileMode.Open);
                byData = new byte[myfilestream.Length];
                myfilestream.Seek(0, SeekOrigin.Begin);
                myfilestream.Read(byData, 0, Convert.ToInt32(myfilestream.Length));
                myfilestream.Close();

            }
            else
            {
                // Cancelling, or choosing a wrongly named file, clears the image and both text
                // boxes, but localFilePath keeps its previous value.
                byData = null;
                PRILEREN_Tools_UpdateFirmware_SelectFileUrl.Text = "";
                PRILEREN_Tools_UpdateFirmware_UpdateVersion.Text = "";
            }
        }

        /// <summary>
        /// 超时指令达到，回调
        /// </summary>
        public void TimeOutCall()
        {
            // Runs on the timeout thread, so the overlay change goes to the UI thread through
            // Dispatcher.Invoke, which waits for it to finish.
            TimeOutCallback mTimeoutCb = new TimeOutCallback(TimeOutCloseOcclusionFun);
            Dispatcher.Invoke(mTimeoutCb);
        }

        /// <summary>
        /// 超时并且关闭数据文件操作锁
        /// </summary>
        public void TimeOutCloseOcclusionFun()
        {
            PRILEREN_MainTools_UpdateFirmware_GridOcclusion.Visibility = Visibility.Hidden;//恢复
        }



        //升级超时检测
        public void TimeOutFun()
        {
            while ( IsOutTime )
            {
                // The wait grows with the image: 3000 ms, plus 20 ms per whole 25 bytes, plus 5000
                // ms. For 100000 bytes that is 3000 + 80000 + 5000 = 88000 ms, and integer
                // division drops any remainder under 25 bytes.
                Thread.Sleep(3000 + byData.Length / 25 * 20 + 5000);//超时时间与数据长度相关
                // The overlay is hidden before IsOutTime is checked, so the timeout message
                // appears with the window already unlocked.
                TimeOutCall();
                if (IsOutTime)//仍未收到回应
                {
                    // Cleared before the message box, so the loop ends after this one report.
                    IsOutTime = false;
                    MessageBox.Show("Update firmware timeout!");

                    // Resumes the sending that Button_Click paused by clearing isPolling.
                    SendMessageHelper.isPolling = true;//恢复发送线程
                }
            }

        }

        /// <summary>
        /// Nothing happens until a file has been chosen; the file's version must be at least the
        /// selected device's.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            //判断如果是旧版本则应该阻止升级
            if (!localFilePath.Equals(""))
            {
                // The digits between firmware_V and .bin are read as one integer;
                // firmware_V123.bin gives 123.
                string fileVersion = localFilePath.Substring(localFilePath.IndexOf("firmware_V") + 10, localFilePath.IndexOf(".bin") - localFilePath.IndexOf("firmware_V") - 10);//名字
                int newVersion = System.Convert.ToInt32(fileVersion);
                // The V and the dots are stripped from the shown version: V1.2.3 becomes 123, so
                // both sides compare as plain digit integers.
                int currentVersion = System.Convert.ToInt32(PRILEREN_Tools_UpdateFirmware_CurrentVersion.Text.ToString().Replace("V", "").Replace(".", ""));
                // Equal versions pass, so the same firmware can be flashed again.
                if (newVersion >= currentVersion)
                {


                    if (byData != null)
                    {
                        // The overlay blocks the window until Backfun or the timeout hides it.
                        this.PRILEREN_MainTools_UpdateFirmware_GridOcclusion.Visibility = Visibility.Visible;//显示遮挡
                        // Polling stays off for the whole upgrade; only Backfun and TimeOutFun
                        // turn it back on here.
                        SendMessageHelper.isPolling = false;//加入发送队列自动停止搜索 
                        // This window is passed together with the selected address and the whole
                        // image, and it implements BackPress through Backfun.
                        PRILEREN_Main_Window.sendFun.EnqueueTask(PRILEREN_MainTools_CopyAndPasteDevicePresetPar_Order.Set_Updata(this, Convert.ToByte(PRILEREN_Tools_UpdateFirmware_DeviceID.SelectedValue), PRILEREN_DeviceFlow_UserControl.select, byData));//发送命令

                        // 启动线程
                        IsOutTime = true;
                        // IsOutTime was set to true just above, so the new thread enters its wait
                        // loop.
                        _worker = new Thread(TimeOutFun);
                        _worker.Start();
                    }
                    else
                        MessageBox.Show("No files selected for upgrade!");
                }
                else
                {
                    MessageBox.Show("Upgrade the firmware version is lower than the current system version, can not be upgraded!");
                }
            }
        }





        //协议回调
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            // A state of 1 means success; any other value is handled as a failure.
            if (last_cmd_state.Equals(1))
            {
                // Aborting the timeout thread keeps its timeout message from appearing after a
                // reply.
                _worker.Abort();//终止超时线程
                this.PRILEREN_MainTools_UpdateFirmware_GridOcclusion.Visibility = Visibility.Hidden;//恢复
                MessageBox.Show("Upgrade firmware success!");
                SendMessageHelper.isPolling = true;//恢复发送线程
            }
            else
            {
                // Only the failure path clears forStop before polling resumes.
                SendMessageHelper.forStop = false;
                _worker.Abort();//终止超时线程
                this.PRILEREN_MainTools_UpdateFirmware_GridOcclusion.Visibility = Visibility.Hidden;//恢复
                MessageBox.Show("Upgrade firmware failed!");
                SendMessageHelper.isPolling = true;//恢复发送线程
            }
        }

        /// <summary>
        /// 设备更改时做的内容
        /// </summary>
        private void DeviceID_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, for example after the selected device
            // has been removed.
            if (PRILEREN_Tools_UpdateFirmware_DeviceID.SelectedIndex < 0)//没有选中的设备
                return;
            // Relies on UpdataInformation matching the combo box order, so the selected index
            // picks that device's info.
            PRILEREN_Tools_UpdateFirmware_CurrentVersion.Text = PublicFuntion_Common.BysteToString(UpdataInformation[PRILEREN_Tools_UpdateFirmware_DeviceID.SelectedIndex].SoftVersion);
        }

        //取消按钮
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Close();
        }

    }
}

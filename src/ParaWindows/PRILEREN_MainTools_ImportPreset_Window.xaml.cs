/*
 * Loads a preset file and sends its presets to one online device. There are two modes: one chosen
 * preset goes into one chosen device slot, or every preset goes into slots in file order.
 * Button_Click turns each file line into a byte buffer in dataBuffList and lists the buffer's
 * first 64 bytes as a name. PRILEREN_MainTools_Save_Click builds SendList and queues only its
 * head. Backfun removes the head on each acknowledgement and queues the next, so orders go out one
 * at a time. TimeOutFun runs on a worker thread and compares waittingNum with SendList's count to
 * tell whether a reply came.
 */
using PRILEREN.DLL_Common;
using PRILEREN.ParaUserControl;
using PRILEREN.ParaWindowsOrder;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_MainTools_ImportPreset_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_MainTools_ImportPreset_Window : Window, BackPress
    {
        /// <summary>
        /// Reader over the chosen preset file; Button_Click opens it and closes it again for each
        /// file picked.
        /// </summary>
        public StreamReader reader;
        /// <summary>
        /// One decoded buffer per usable line of the loaded file, in file order. A buffer's
        /// position is also its index in the file preset list and, in all-presets mode, the device
        /// slot it is written to.
        /// </summary>
        public List<byte[]> dataBuffList = new List<byte[]>();
        /// <summary>
        /// The head is the order currently in flight; Backfun removes it on success and then queues
        /// the new head.
        /// </summary>
        List<Data_Return> SendList = new List<Data_Return>(); //发送指令队列
        /// <summary>
        /// Runs TimeOutFun for the order at the head of SendList; Backfun aborts it on each
        /// acknowledgement and starts a fresh one for the next order.
        /// </summary>
        public Thread _worker;
        /// <summary>
        /// Number of 1.5 s intervals TimeOutFun has waited for the current order. Reaching 2 ends
        /// its loop, so it is reset to 0 before each new worker starts.
        /// </summary>
        public int IsOutTime = 0; //执行超时次数
        /// <summary>
        /// SendList's count when the current order was queued; a later count different from this
        /// means Backfun has accepted a reply.
        /// </summary>
        public int waittingNum = 0; //准备回码数量
        public PRILEREN_MainTools_ImportPreset_Window()
        {
            InitializeComponent();

            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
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
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            PRILEREN_MainTools_CboMode.SelectedIndex = 0;
            this.PRILEREN_MainTools_CboDevice.Items.Clear();
            // The device combo holds 1-based device numbers of online rows only. For example, if
            // rows 0 and 2 are online, the items are 1 and 3, so offline numbers are skipped.
            for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
            {
                if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                {
                    PRILEREN_MainTools_CboDevice.Items.Add(i + 1);
                }
            }
            // With no device online the combo stays empty and nothing ends up selected.
            PRILEREN_MainTools_CboDevice.SelectedIndex = 0;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Starts in the PRILERENPresectFile folder beside the executable and shows only
            // .preset files.
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.InitialDirectory = System.Windows.Forms.Application.StartupPath + "\\PRILERENPresectFile";
            dialog.Filter = "Preset文件(*.preset)|*.preset";
            dialog.FilterIndex = 1;
            string path = "";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                path = dialog.FileName.ToString();
                // The first 64 bytes of each line are copied out as the preset name shown in the
                // list; a blank or shorter line, such as a trailing empty one, holds no preset.
                reader = new StreamReader(path);
                PRILEREN_MainTools_Import_Url.Text = path;
                // A new buffer list and a cleared display list make a second file replace the
                // first rather than add to it.
                dataBuffList = new List<byte[]>();
                PRILEREN_MainTools_OpenPreset.Items.Clear();
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    byte[] dataBuff = PublicFuntion_Common.StrToHex3Bytes(line);
                    if (dataBuff.Length < 64)
                        continue;
                    dataBuffList.Add(dataBuff);
                    byte[] dataBuff2 = new byte[64];
                    for (int i = 0; i < 64; i++)
                    {
                        dataBuff2[i] = dataBuff[i];
                    }
                    PRILEREN_MainTools_OpenPreset.Items.Add(PublicFuntion_Common.BysteToString(dataBuff2));
                }
                reader.Close();
            }
        }
        private void PRILEREN_MainTools_Save_Click(object sender, RoutedEventArgs e)
        {
            SendList.Clear();
            // With no device online the device list is empty and there is nowhere to import to.
            if (PRILEREN_MainTools_CboDevice.SelectedValue == null)
                return;
            // The combo value is a 1-based device number, so the data table row is did - 1.
            int did = Convert.ToInt32(PRILEREN_MainTools_CboDevice.SelectedValue.ToString());
            PRILEREN_DeviceFlow_UserControl device = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[did - 1]["PRILEREN_DeviceFlow"];
            // A device whose Lock is 1 gets nothing, and no message is shown.
            if (!device.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals(1))
            {
                if (dataBuffList.Count > 0)
                {
                    if (PRILEREN_MainTools_CboMode.SelectedIndex == 0)
                    {
                        int index1 = PRILEREN_MainTools_OpenPreset.SelectedIndex;
                        // Nothing is sent until both a file preset and a device slot are chosen.
                        if (index1 < 0 || PRILEREN_MainTools_CboDevicePreset.SelectedValue == null)
                            return;
                        // Takes the slot number in front of the first space of the chosen item.
                        // For "3        Name" this gives 3, which is sent as zero-based slot 2.
                        int index2 = Convert.ToInt32(PRILEREN_MainTools_CboDevicePreset.SelectedValue.ToString().Substring(0, PRILEREN_MainTools_CboDevicePreset.SelectedValue.ToString().IndexOf(' ')));
                        Type_Preset_Net temp = (Type_Preset_Net)PublicFuntion_Common.ByteToStruct(dataBuffList[index1], typeof(Type_Preset_Net));
                        SendList.Add(PRILEREN_MainTools_CopyAndPasteDevicePresetPar_Order.Set_Import_Preset(this, (byte)did, PRILEREN_DeviceFlow_UserControl.select, index2 - 1, temp));
                    }
                    else
                    {
                        // Preset i goes to slot i, so a three-preset file fills slots 0 to 2
                        // (listed as 1 to 3).
                        for (int i = 0; i < dataBuffList.Count; i++)
                        {
                            Type_Preset_Net temp = (Type_Preset_Net)PublicFuntion_Common.ByteToStruct(dataBuffList[i], typeof(Type_Preset_Net));
                            SendList.Add(PRILEREN_MainTools_CopyAndPasteDevicePresetPar_Order.Set_Import_Preset(this, (byte)did, PRILEREN_DeviceFlow_UserControl.select, i, temp));
                        }
                    }
                    if (SendList.Count > 0)
                    {
                        // The Save button stays disabled and the overlay stays visible until the
                        // last reply arrives or TimeOutFun gives up; waittingNum records the count
                        // TimeOutFun compares against.
                        IsOutTime = 0;
                        PRILEREN_MainTools_ToggleButton_Save.IsEnabled = false;
                        waittingNum = SendList.Count;
                        // Only the head is queued here; each later order is queued by Backfun
                        // after the previous one is acknowledged.
                        PRILEREN_Main_Window.sendFun.EnqueueTask(SendList[0]);
                        PRILEREN_MainTools_ImportPreset_GridOcclusion.Visibility = Visibility.Visible;
                        _worker = new Thread(TimeOutFun);
                        _worker.Start();
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("No data imported!");
                }
            }
        }

        private delegate void DelegateImportPresectTimeOut();
        /// <summary>
        /// 导入预设超时处理
        /// </summary>
        public void DelegateImportPresectTimeOutCall()
        {
            // TimeOutFun runs off the UI thread, so the control changes are marshalled through the
            // Dispatcher, and Invoke waits until they finish.
            DelegateImportPresectTimeOut call = new DelegateImportPresectTimeOut(DelegateImportPresectTimeOutFun);
            this.Dispatcher.Invoke(call);
        }
        public void DelegateImportPresectTimeOutFun()
        {
            PRILEREN_MainTools_ImportPreset_GridOcclusion.Visibility = Visibility.Hidden;
            PRILEREN_MainTools_ToggleButton_Save.IsEnabled = true;
        }
        /// <summary>
        /// Trace: after 1.5 s IsOutTime is 1. If no reply has come, the head order is sent again
        /// once. After another 1.5 s IsOutTime is 2, the overlay is hidden and a failure message is
        /// shown, so about 3 s of silence ends the import.
        /// </summary>
        public void TimeOutFun()
        {
            while (IsOutTime < 2)
            {
                Thread.Sleep(1500);
                IsOutTime++;
                if (IsOutTime < 2)
                {
                    // An unchanged count means no acknowledgement came during this interval.
                    if (waittingNum == SendList.Count)
                    {
                        if (SendList.Count > 0)
                        {
                            PRILEREN_Main_Window.sendFun.EnqueueTask(SendList[0]);
                        }
                        else
                        {
                            IsOutTime = 2;
                            DelegateImportPresectTimeOutCall();
                        }
                    }
                    else
                    {
                        // The count changed, so a reply was handled; forcing IsOutTime to 2 ends
                        // the loop without the failure message.
                        IsOutTime = 2;
                        DelegateImportPresectTimeOutCall(); //停止定时器
                    }
                }
                else
                {
                    DelegateImportPresectTimeOutCall();
                    System.Windows.MessageBox.Show("Current DSP effect import failed!");
                }
            }
        }
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox box = sender as ComboBox;
            // Tag "0" marks the mode combo and Tag "2" the device combo.
            switch (box.Tag.ToString())
            {
                case "0":
                    // Single-preset mode needs both pickers; in all-presets mode they are disabled
                    // and their text gets alpha 0, which makes it invisible.
                    if (box.SelectedIndex == 0)
                    {
                        PRILEREN_MainTools_OpenPreset.IsEnabled = true;
                        PRILEREN_MainTools_OpenPreset.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 226, 226, 226));
                        PRILEREN_MainTools_CboDevicePreset.IsEnabled = true;
                        PRILEREN_MainTools_CboDevicePreset.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 226, 226, 226));
                    }
                    else
                    {
                        PRILEREN_MainTools_OpenPreset.IsEnabled = false;
                        PRILEREN_MainTools_OpenPreset.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(00, 01, 01, 01));
                        PRILEREN_MainTools_CboDevicePreset.IsEnabled = false;
                        PRILEREN_MainTools_CboDevicePreset.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(00, 01, 01, 01));
                    }
                    break;
                case "2":
                    // Rebuilds the slot list for the selected device: one item per Preset_Info
                    // entry, numbered from 1, with invalid slots shown as "<invalid>".
                    PRILEREN_MainTools_CboDevicePreset.Items.Clear();
                    int did = Convert.ToInt32(box.SelectedValue.ToString());
                    PRILEREN_DeviceFlow_UserControl ud = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[did - 1]["PRILEREN_DeviceFlow"];
                    Type_Preset sys = ud.deviceAllInfor.SystemInfo_Storage.Preset;
                    for (int i = 0; i < sys.Preset_Info.Length; i++)
                    {
                        if (sys.Preset_Info[i].Valid.Equals(1))
                        {
                            PRILEREN_MainTools_CboDevicePreset.Items.Add((i + 1) + "        " + PublicFuntion_Common.BysteToString(sys.Preset_Info[i].Name));
                        }
                        else
                        {
                            PRILEREN_MainTools_CboDevicePreset.Items.Add((i + 1) + "        <invalid>");
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Reply callback. A state of 1 means success, and only O_APPMSG_PRESET replies move the
        /// import forward. On success the head order is dropped and the next is sent; after the
        /// last, the device's cached preset table and the slot list are updated.
        /// </summary>
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            if (last_cmd_state.Equals(1))
            {
                if (cmd.Equals(Syspara_Struct.O_APPMSG_PRESET))
                {
                    // Stops the timeout loop for the acknowledged order so it can neither resend
                    // it nor report failure.
                    _worker.Abort();
                    SendList.RemoveAt(0);
                    waittingNum = SendList.Count;
                    if (SendList.Count == 0)
                    {
                        DelegateImportPresectTimeOutFun();
                        IsOutTime = 0;
                        // addr is used as the 1-based device number, matching the data table row
                        // addr - 1.
                        PRILEREN_DeviceFlow_UserControl tmp = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"];
                        Type_Preset preset = tmp.deviceAllInfor.SystemInfo_Storage.Preset;
                        if (PRILEREN_MainTools_CboMode.SelectedIndex == 0)
                        {
                            // y is used as the 1-based slot number, so its cache entry is y - 1.
                            preset.Preset_Info[y - 1].Valid = 1;
                            preset.Preset_Info[y - 1].Name = PublicFuntion_Common.StrToByte(PRILEREN_MainTools_OpenPreset.SelectedValue.ToString());
                        }
                        else
                        {
                            // Marks slots 0 to n-1 valid with the file preset names, mirroring the
                            // slot order used when sending.
                            for (int j = 0; j < PRILEREN_MainTools_OpenPreset.Items.Count; j++)
                            {
                                preset.Preset_Info[j].Valid = 1;
                                preset.Preset_Info[j].Name = PublicFuntion_Common.StrToByte(PRILEREN_MainTools_OpenPreset.Items[j].ToString());
                            }
                        }
                        PRILEREN_MainTools_CboDevicePreset.Items.Clear();
                        for (int i = 0; i < preset.Preset_Info.Length; i++)
                        {
                            if (preset.Preset_Info[i].Valid.Equals(1))
                            {
                                PRILEREN_MainTools_CboDevicePreset.Items.Add((i + 1) + "        " + PublicFuntion_Common.BysteToString(preset.Preset_Info[i].Name));
                            }
                            else
                            {
                                PRILEREN_MainTools_CboDevicePreset.Items.Add((i + 1) + "        <invalid>");
                            }
                        }
                        if (PRILEREN_MainTools_CboMode.SelectedIndex == 0)
                        {
                            // Reselects the imported slot by rebuilding the same "number, spaces,
                            // name" text the list items use.
                            PRILEREN_MainTools_CboDevicePreset.SelectedValue = y + "        " + PRILEREN_MainTools_OpenPreset.SelectedValue.ToString();
                        }
                    }
                    if (SendList.Count > 0)
                    {
                        // Sends the next order and gives it its own timeout thread with the
                        // interval count reset.
                        PRILEREN_Main_Window.sendFun.EnqueueTask(SendList[0]);
                        IsOutTime = 0;
                        _worker = new Thread(TimeOutFun);
                        _worker.Start();
                    }
                }
            }
            else
            {
                // The failure message is shown for any unsuccessful reply, whatever the command.
                System.Windows.MessageBox.Show("Data transmission failed!");
            }
        }
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

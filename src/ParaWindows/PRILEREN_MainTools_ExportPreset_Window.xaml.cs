/*
 * Exports device presets to a text file, one hex line per preset. The user first picks an output
 * file, which opens a StreamWriter that is kept until another file is chosen or the window closes.
 * Save then builds a list of preset query requests for one online device, sends only the head of
 * the list, covers the form with an overlay and starts a timeout thread. ReFreshOcclusionWindow,
 * given a device and preset number, drops the head request, writes that preset as hex and either
 * sends the next request with a fresh timer or hides the overlay. The shared counters IsOutTime
 * and waittingNum tie the timeout thread to that progress.
 */
using System;
using System.Collections.Generic;
using PRILEREN.DLL_Common;
using PRILEREN.ParaUserControl;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using PRILEREN.ParaWindowsOrder;

using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_MainTools_ExportPreset_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_MainTools_ExportPreset_Window : Window,BackPress
    {
        /// <summary>
        /// Writer on the chosen export file; it stays open across several Save runs so each run
        /// appends lines.
        /// </summary>
        public StreamWriter stremwrite;
        /// <summary>
        /// Hex text of the preset most recently written.
        /// </summary>
        public string exportContentBuff ="";
        /// <summary>
        /// Only ever decremented, in Backfun.
        /// </summary>
        private int sendPackNum = 0;
        /// <summary>
        /// Current timeout thread; ReFreshOcclusionWindow aborts it and starts a new one for each
        /// further request.
        /// </summary>
        public Thread _worker = null;
        /// <summary>
        /// Tick count of TimeOutFun's loop; reaching 2 ends the loop, and resetting it to 0
        /// restarts the wait.
        /// </summary>
        public int IsOutTime = 0;
        public int outTime = 600;
        /// <summary>
        /// SendList.Count as of the last send or reply; TimeOutFun compares the two to see whether
        /// the list has changed since then.
        /// </summary>
        public int waittingNum = 0;
        /// <summary>
        /// Pending preset queries; index 0 is the request currently awaiting a reply.
        /// </summary>
        List<Data_Return> SendList = new List<Data_Return>();
        /// <summary>
        /// Owning main window; its ExportPreset reference is cleared when this window closes.
        /// </summary>
        public PRILEREN_Main_Window mainwindow;
        /// <summary>
        /// False while InitSystemInfoData refills the combo boxes.
        /// </summary>
        public bool isInit = true;
        
        public PRILEREN_MainTools_ExportPreset_Window(PRILEREN_Main_Window main)
        {
            InitializeComponent();
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            mainwindow = main;
        }

        /// <summary>
        /// Dragging with the left button held moves the whole window.
        /// </summary>
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                this.DragMove();
        }


        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            InitSystemInfoData();
        }
        /// <summary>
        /// Lists the ID column of every online row in the device combo box, then selects the first
        /// entry of each box. When no device is online the ID list stays empty.
        /// </summary>
        public void InitSystemInfoData()
        {
            isInit = false;
             PRILEREN_MainTools_DeviceID.Items.Clear();
             for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
             {
                 if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                 {
                     PRILEREN_MainTools_DeviceID.Items.Add(PRILEREN_Main_Window.dtDevicesList.Rows[i]["ID"].ToString());
                 }
             }
             PRILEREN_MainTools_DeviceID.SelectedIndex = 0;
             PRILEREN_MainTools_Export_Mode.SelectedIndex = 0;
             PRILEREN_MainTools_Preset.SelectedIndex = 0;
             isInit = true;
        }

        /// <summary>
        /// The sender's Tag chooses the branch. Tag "0" is the export-mode box, and mode 0 (single
        /// preset) is the only mode that enables the preset box. Tag "1" is the device box, which
        /// rebuilds the preset list for the newly chosen device.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ComboBox combox = sender as System.Windows.Controls.ComboBox;
            switch (combox.Tag.ToString())
            {
                case "0":
                    if (PRILEREN_MainTools_Export_Mode.SelectedIndex == 0)
                    {
                        PRILEREN_MainTools_Preset.IsEnabled = true;
                        PRILEREN_MainTools_Preset.Foreground = new SolidColorBrush(Color.FromArgb(255, 226, 226, 226));
                    }
                    else
                    {
                        PRILEREN_MainTools_Preset.IsEnabled = false;
                        // Alpha 0 makes the disabled box's text fully transparent.
                        PRILEREN_MainTools_Preset.Foreground = new SolidColorBrush(Color.FromArgb(0, 1, 1, 1));
                    }
                    break;
                case "1":
                    PRILEREN_MainTools_Preset.Items.Clear();
                    // The device ID is taken as a 1-based row position: ID 3 reads row 2 of
                    // dtDevicesList.
                    int selectindex = Convert.ToInt32(PRILEREN_MainTools_DeviceID.SelectedValue.ToString());
                    PRILEREN_DeviceFlow_UserControl device = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[selectindex - 1]["PRILEREN_DeviceFlow"];
                    Type_Preset preset = device.deviceAllInfor.SystemInfo_Storage.Preset;
                    for (int i = 0; i < preset.Preset_Info.Length; i++)
                    {
                        // Only presets flagged Valid == 1 are listed, each as its index, eight
                        // spaces and its name, e.g. "5        Name"; Save reads the number back
                        // from this text.
                        if (preset.Preset_Info[i].Valid.Equals(1))
                        {
                            PRILEREN_MainTools_Preset.Items.Add(i + "        " + PublicFuntion_Common.BysteToString(preset.Preset_Info[i].Name));
                        }
                    }
                    // The rebuilt list starts on its first preset, as on load, so Save has one.
                    PRILEREN_MainTools_Preset.SelectedIndex = 0;
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// TimeOutFun runs on a worker thread, so closing the overlay is marshalled to the UI
        /// thread; Invoke blocks until it has run.
        /// </summary>
        public void TimeOutCall()
        {
            TimeOutCallback backinfo = new TimeOutCallback(this.TimeOutCloseOcclusionFun);
            this.Dispatcher.Invoke(backinfo);
        }
        /// <summary>
        /// Hides the overlay and re-enables Save, ending a wait.
        /// </summary>
        public void TimeOutCloseOcclusionFun()
        {
            PRILEREN_MainTools_ExportPreset_GridOcclusion.Visibility = System.Windows.Visibility.Collapsed;
            PRILEREN_MainTools_Save.IsEnabled = true;
        }
        private delegate void TimeOutCallback();


        /// <summary>
        /// Chooses the export file.
        /// </summary>
        private void PRILEREN_button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();

            //设置默认文件名  
            sfd.FileName = "Machine Preset";

            // 设置对话框的起始文件夹
            sfd.InitialDirectory = System.Windows.Forms.Application.StartupPath + "\\PRILERENPresectFile";
            
            sfd.Filter = "Preset文件(*.preset)|*.preset";
            sfd.FilterIndex = 1;

            Stream fileStream = null;
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Keeps only the folder part for display: "C:\a\b.preset" gives "C:\a".
                string FilePath = sfd.FileName.Substring(0, sfd.FileName.LastIndexOf("\\"));

                if ((fileStream = sfd.OpenFile()) != null)
                {
                    // A path chosen before is closed, so its file is not left open.
                    if (stremwrite != null)
                    {
                        stremwrite.Close();
                    }
                    //再创建一个流存储空间  
                    stremwrite = new StreamWriter(fileStream);
                    PRILEREN_MainTools_directories_text.Text = FilePath;
                }
            }

        }

        /// <summary>
        /// Clears any earlier request list, then builds one query per preset to export. Nothing is
        /// sent until an output file has been chosen.
        /// </summary>
        private void PRILEREN_MainTools_Save_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SendList.Clear();
            // With no device online the ID list is empty and there is nothing to export.
            if (PRILEREN_MainTools_DeviceID.SelectedValue == null)
                return;
            if (stremwrite != null)
            {
                int selectindex = Convert.ToInt32(PRILEREN_MainTools_DeviceID.SelectedValue.ToString());
                PRILEREN_DeviceFlow_UserControl device = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[selectindex - 1]["PRILEREN_DeviceFlow"];
                if (PRILEREN_MainTools_Export_Mode.SelectedIndex == 0)
                {
                    if (PRILEREN_MainTools_Preset.Items.Count > 0)
                    {
                        // Reads the preset index from the text before the first space: "5
                        // Name" gives 5.
                        int currentPreset = Convert.ToInt32(PRILEREN_MainTools_Preset.SelectedValue.ToString().Substring(0,PRILEREN_MainTools_Preset.SelectedValue.ToString().IndexOf(' ')));
                        SendList.Add(PRILEREN_MainTools_CopyAndPasteDevicePresetPar_Order.Set_Query_Preset(this, (byte)selectindex, PRILEREN_DeviceFlow_UserControl.select, currentPreset));//查询一个预设状态
                    }
                }
                else
                {
                    // In the other modes every valid preset of the device is queried, in index
                    // order.
                    Type_Preset preset = device.deviceAllInfor.SystemInfo_Storage.Preset;
                    for (int i = 0; i < preset.Preset_Info.Length; i++)
                    {
                        if (preset.Preset_Info[i].Valid.Equals(1))
                        {
                            SendList.Add(PRILEREN_MainTools_CopyAndPasteDevicePresetPar_Order.Set_Query_Preset(this, (byte)selectindex, PRILEREN_DeviceFlow_UserControl.select, i));//查询一个预设状态
                        }
                    }
                }
                // Requests go out only if the device's Lock setting is not 1 and at least one
                // query was built; otherwise the list stays unsent and the form stays usable.
                if (!device.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals(1) && SendList.Count > 0)
                {
                    IsOutTime = 0;
                    PRILEREN_MainTools_Save.IsEnabled = false;
                    // Snapshot of the list size, used by TimeOutFun to detect progress.
                    waittingNum = SendList.Count;
                    // Only the head is sent here; each later request is sent from
                    // ReFreshOcclusionWindow after the previous reply.
                    PRILEREN_Main_Window.sendFun.EnqueueTask(SendList[0]);
                    PRILEREN_MainTools_ExportPreset_GridOcclusion.Visibility = System.Windows.Visibility.Visible;
                    _worker = new Thread(new ThreadStart(this.TimeOutFun));
                    _worker.Start();
                }
            }
            else
            {
                System.Windows.MessageBox.Show("Not select derivation path!");
            }
          
        }


        /// <summary>
        /// Each tick sleeps 1.5 s. On tick 1, an unchanged list means no reply has come, so the
        /// head request is sent again. On tick 2 the export is treated as failed. Trace: send at 0
        /// s, resend at 1.5 s, failure message at 3 s unless ReFreshOcclusionWindow aborts this
        /// thread first.
        /// </summary>
        public void TimeOutFun()
        {
            while (IsOutTime < 2)
            {
                //等待发送1个数据3秒 向下发送多少数据
                Thread.Sleep(1500);
                IsOutTime++;

                if (IsOutTime < 2)
                {
                    // A changed list count means progress was made, so this loop just closes the
                    // overlay and stops.
                    if (waittingNum == SendList.Count)
                    {
                        if (SendList.Count > 0)
                        {
                            PRILEREN_Main_Window.sendFun.EnqueueTask(SendList[0]);
                        }
                        else
                        {
                            IsOutTime = 2;
                            TimeOutCall();
                        }
                    }
                    else
                    {
                        IsOutTime = 2;
                        TimeOutCall();
                    }
                }
                else
                {
                    // The failure path hides the overlay and re-enables Save before showing the
                    // message.
                    TimeOutCall();
                    System.Windows.MessageBox.Show("Current DSP effect saved failed!");
                }
            }
        }



        /// <summary>
        /// Handles one received preset. The abort comes first so the old timer cannot resend or
        /// fail while the list changes. Removing index 0 assumes the reply answers the head
        /// request.
        /// </summary>
        public void ReFreshOcclusionWindow(PRILEREN_DeviceFlow_UserControl device,int RevicePresectNum)
        {
            _worker.Abort();
            SendList.RemoveAt(0);
            waittingNum = SendList.Count;
            Type_Preset_Net presetparam = device.presetList[RevicePresectNum];
            // The preset struct is copied to bytes at its marshalled size and written as one hex
            // line.
            Byte[] PresectBytes = PublicFuntion_Common.StructToBytes(presetparam, Marshal.SizeOf(presetparam));
            exportContentBuff = PublicFuntion_Common.byteToHexStr(PresectBytes, PresectBytes.Length);
            stremwrite.WriteLine(exportContentBuff);
            // With requests left, the next one is sent and the two-tick timeout starts again from
            // zero.
            if (SendList.Count > 0)
            {
                PRILEREN_Main_Window.sendFun.EnqueueTask(SendList[0]);
                IsOutTime = 0;
                _worker = new Thread(new ThreadStart(this.TimeOutFun));
                _worker.Start();
            }
            else
            {
                PRILEREN_MainTools_ExportPreset_GridOcclusion.Visibility = System.Windows.Visibility.Collapsed;
                PRILEREN_MainTools_Save.IsEnabled = true;
            }
        }

        /// <summary>
        /// Handles acknowledgements. A state other than 1 reports a transmission failure.
        /// </summary>
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            if (last_cmd_state.Equals(1))
            {
                sendPackNum--;
                if (sendPackNum == 0)
                {
                    return;
                }
            }
            else
            {
                System.Windows.MessageBox.Show("Data transmission failed!");
            }
        }

        /// <summary>
        /// Closing the writer flushes the buffered lines to the export file.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            mainwindow.ExportPreset = null;
            if (stremwrite != null)
            {
                stremwrite.Close();
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

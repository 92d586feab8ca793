/*
 * Copies device presets from one online device to another, either one chosen slot or every valid
 * slot. A button click builds the list of paste commands, queues the first with the main window's
 * sender, shows an overlay and starts a timeout thread. Each successful preset acknowledgement
 * that reaches Backfun removes the head command and sends the next one. After the last
 * acknowledgement, Backfun writes the same copy into the in-memory preset tables and hides the
 * overlay. The timeout thread resends the head command once and reports a timeout if no
 * acknowledgement arrives; SendList, waittingNum and IsOutTime are shared between it and Backfun.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading;

using PRILEREN.DLL_Common;
using PRILEREN.ParaUserControl;
using PRILEREN.ParaWindowsOrder;


namespace PRILEREN.ParaWindows
{
    /// <summary>
    /// PRILEREN_MainTools_CopyAndPastePreset_Window.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_MainTools_CopyAndPastePreset_Window : Window, BackPress
    {
        #region 委托信息
        /// <summary>
        /// Parameterless signature used to hand the overlay-hiding step to the window's Dispatcher
        /// from the timeout thread.
        /// </summary>
        private delegate void DelegateImportPresectTimeOut();

        #endregion

        #region 变量信息
        
        /// <summary>
        /// Background thread running TimeOutFun for the command now in flight. Backfun aborts it on
        /// each acknowledgement and starts a new one when more commands remain.
        /// </summary>
        public Thread _worker;

        /// <summary>
        /// Pending paste commands; index 0 is the one most recently given to the sender and
        /// awaiting acknowledgement.
        /// </summary>
        private List<Data_Return> SendList = new List<Data_Return>();

        /// <summary>
        /// Count of 1.5 s ticks elapsed for the current command. The timeout loop exits at 2, and
        /// setting it to 2 ends the loop early.
        /// </summary>
        public int IsOutTime;

        /// <summary>
        /// Snapshot of SendList.Count taken when sending starts. If the list size has changed by
        /// the first tick, the timeout thread stops without resending.
        /// </summary>
        public int waittingNum;

        #endregion
        public PRILEREN_MainTools_CopyAndPastePreset_Window()
        {
            this.InitializeComponent();
           

            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
        }

        #region 按键事件处理

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        #region 窗口加载

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The device lists are rebuilt from scratch so reopening the window does not duplicate
            // IDs.
            PRILEREN_MainTools_CopyAndPastePreset_CboSourceID.Items.Clear();
            PRILEREN_MainTools_CopyAndPastePreset_CboDestID.Items.Clear();
            for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
            {

                // Only rows whose IsOnline cell holds boolean true are offered. The same IDs fill
                // both the source and destination lists, so a device can be picked as both.
                if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                {
                    PRILEREN_MainTools_CopyAndPastePreset_CboSourceID.Items.Add(PRILEREN_Main_Window.dtDevicesList.Rows[i]["ID"].ToString());
                    PRILEREN_MainTools_CopyAndPastePreset_CboDestID.Items.Add(PRILEREN_Main_Window.dtDevicesList.Rows[i]["ID"].ToString());
                }
            }

            // Mode index 0 is the single-preset copy and any other index is the copy-all mode,
            // matching the branches in Button_Click and Backfun.
            PRILEREN_MainTools_CopyAndPastePreset_CboMode.SelectedIndex = 0;
            PRILEREN_MainTools_CopyAndPastePreset_CboSourceID.SelectedIndex = 0;
            PRILEREN_MainTools_CopyAndPastePreset_CboDestID.SelectedIndex = 0;
        }

  

        #endregion

        #region 调用定时函数
        public void DelegateImportPresectTimeOutCall()
        {
            DelegateImportPresectTimeOut delegateTimer = new DelegateImportPresectTimeOut(DelegateImportPresectTimeOutFun);
            // Dispatcher.Invoke runs the delegate on the window's UI thread and blocks the timeout
            // thread until it finishes, because the overlay can only be changed from that thread.
            this.Dispatcher.Invoke(delegateTimer);

        }

        public void DelegateImportPresectTimeOutFun()
        {
            PRILEREN_MainTools_CopyPresect_GridOcclusion.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Runs on _worker. The first tick after 1.5 s resends SendList[0] if the list still has
        /// the size recorded in waittingNum and is not empty. In every other case that tick hides
        /// the overlay and ends the loop. Trace: with no acknowledgement, IsOutTime goes 0→1 and
        /// the command is resent. At 3 s it reaches 2, the overlay is hidden and the timeout
        /// message is shown.
        /// </summary>
        public void TimeOutFun()
        {
            while (IsOutTime < 2)
            {
                Thread.Sleep(1500);
                IsOutTime++;
                if (IsOutTime < 2)
                {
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
                        IsOutTime = 2;
                        DelegateImportPresectTimeOutCall();
                    }
                }
                else
                {
                    DelegateImportPresectTimeOutCall();
                    // Shown from the worker thread after the overlay has been hidden on the UI
                    // thread.
                    MessageBox.Show("Current copy preset timeout!");
                }
            }
        }

        #endregion

        #region 返回信息处理

        /// <summary>
        /// Only a success state of 1 for an O_APPMSG_PRESET command advances the queue. Other
        /// commands with a success state are ignored here, and a non-success state only shows an
        /// error without touching SendList or the timer.
        /// </summary>
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
            if (last_cmd_state.Equals(1))
            {
                if (cmd.Equals(Syspara_Struct.O_APPMSG_PRESET))
                {
                    // The pending timeout thread is stopped before the queue is changed, so it
                    // cannot resend the command just acknowledged.
                    _worker.Abort();

                    SendList.RemoveAt(0);
                    waittingNum = SendList.Count;
                    // When the queue empties, the device tables are updated only now, after the
                    // device has accepted every command. The current combo selections are read
                    // back to learn what was copied.
                    if (SendList.Count == 0)
                    {
                        DelegateImportPresectTimeOutFun();
                        IsOutTime = 0;

                        if (PRILEREN_MainTools_CopyAndPastePreset_CboMode.SelectedIndex == 0)
                        {
                            int sourceValue = Convert.ToInt32(PRILEREN_MainTools_CopyAndPastePreset_CboSourceID.SelectedValue);
                            int destValue = Convert.ToInt32(PRILEREN_MainTools_CopyAndPastePreset_CboDestID.SelectedValue);

                            // Device rows are looked up at index ID − 1, so device ID 1 maps to
                            // row 0, the same mapping used in Button_Click and the selection
                            // handler.
                            PRILEREN_DeviceFlow_UserControl sourceFlowControl = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[sourceValue - 1]["PRILEREN_DeviceFlow"];
                            PRILEREN_DeviceFlow_UserControl destFlowControl = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[destValue - 1]["PRILEREN_DeviceFlow"];

                            // Item text is the 1-based slot number, then spaces, then the name;
                            // the text before the first space is the slot, e.g. "3        Scene"
                            // gives 3.
                            int sourcePresetId = Convert.ToInt32(PRILEREN_MainTools_CopyAndPastePreset_CboSourcePresetID.SelectedValue.ToString().Substring(0, PRILEREN_MainTools_CopyAndPastePreset_CboSourcePresetID.SelectedValue.ToString().IndexOf(' ')));
                            int destPresetId = Convert.ToInt32(PRILEREN_MainTools_CopyAndPastePreset_CboDestinationPresetID.SelectedValue.ToString().Substring(0, PRILEREN_MainTools_CopyAndPastePreset_CboDestinationPresetID.SelectedValue.ToString().IndexOf(' ')));

                            // Slot indices are converted back to 0-based. Copying source slot 2 to
                            // destination slot 5 assigns Preset_Info[1] into Preset_Info[4].
                            destFlowControl.deviceAllInfor.SystemInfo_Storage.Preset.Preset_Info[destPresetId - 1] = sourceFlowControl.deviceAllInfor.SystemInfo_Storage.Preset.Preset_Info[sourcePresetId - 1];

                            Type_Preset presect = destFlowControl.deviceAllInfor.SystemInfo_Storage.Preset;

                            // The destination list is rebuilt because the copied slot's name and
                            // validity may have changed. As in the DestinationID case, every slot
                            // is listed, with invalid ones marked "<invalid>".
                            PRILEREN_MainTools_CopyAndPastePreset_CboDestinationPresetID.Items.Clear();
                            for (int i = 0; i < presect.Preset_Info.Length; i++)
                            {
                                if (presect.Preset_Info[i].Valid.Equals(1))
                                {
                                    PRILEREN_MainTools_CopyAndPastePreset_CboDestinationPresetID.Items.Add((i + 1) + "        " + PublicFuntion_Common.BysteToString(presect.Preset_Info[i].Name));
                                }
                                else
                                {
                                    PRILEREN_MainTools_CopyAndPastePreset_CboDestinationPresetID.Items.Add((i + 1) + "        <invalid>");

                                }
                            }
                            // The copied slot is reselected by matching its exact item text. That
                            // text is built with the same spacing and name conversion as the items
                            // above.
                            PRILEREN_MainTools_CopyAndPastePreset_CboDestinationPresetID.SelectedValue = destPresetId + "        " + PublicFuntion_Common.BysteToString(presect.Preset_Info[destPresetId - 1].Name);
                        }
                        else
                        {
                            int sourceValue = Convert.ToInt32(PRILEREN_MainTools_CopyAndPastePreset_CboSourceID.SelectedValue);
                            int destValue = Convert.ToInt32(PRILEREN_MainTools_CopyAndPastePreset_CboDestID.SelectedValue);

                            PRILEREN_DeviceFlow_UserControl sourceFlowControl = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[sourceValue - 1]["PRILEREN_DeviceFlow"];
                            PRILEREN_DeviceFlow_UserControl destFlowControl = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[destValue - 1]["PRILEREN_DeviceFlow"];

                            int sourcePresetId = Convert.ToInt32(PRILEREN_MainTools_CopyAndPastePreset_CboSourcePresetID.SelectedValue.ToString().Substring(0, PRILEREN_MainTools_CopyAndPastePreset_CboSourcePresetID.SelectedValue.ToString().IndexOf(' ')));
                            int destPresetId = Convert.ToInt32(PRILEREN_MainTools_CopyAndPastePreset_CboDestinationPresetID.SelectedValue.ToString().Substring(0, PRILEREN_MainTools_CopyAndPastePreset_CboDestinationPresetID.SelectedValue.ToString().IndexOf(' ')));

                            // In copy-all mode each valid source slot overwrites the same index on
                            // the destination. Destination slots whose source slot is invalid keep
                            // their current contents.
                            Type_Preset presect = sourceFlowControl.deviceAllInfor.SystemInfo_Storage.Preset;
                            for (int i = 0; i < presect.Preset_Info.Length; i++)
                            {
                                if (presect.Preset_Info[i].Valid.Equals(1))
                                {
                                    destFlowControl.deviceAllInfor.SystemInfo_Storage.Preset.Preset_Info[i] = sourceFlowControl.deviceAllInfor.SystemInfo_Storage.Preset.Preset_Info[i];

                                }
                            }

                        }
                    }

                    // The next command is sent and timed with a fresh counter and a new thread,
                    // because the previous thread was aborted above.
                    if (SendList.Count > 0)
                    {
                        PRILEREN_Main_Window.sendFun.EnqueueTask(SendList[0]);

                        IsOutTime = 0;

                        _worker = new Thread(TimeOutFun);
                        _worker.Start();
                    }
               }
            }
            else
            {
                // A failed acknowledgement leaves SendList, the overlay and the timeout thread as
                // they are, so the timeout thread still decides whether to resend.
                MessageBox.Show("Data transmission failed!");
            }
        }

        #endregion

        #region 按键事件处理
        /// <summary>
        /// One handler serves several combo boxes, told apart by their Tag text; tags not listed
        /// here are ignored.
        /// </summary>
        private void PRILEREN_MainTools_CopyAndPastePreset_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cbo = sender as ComboBox;

            switch (cbo.Tag.ToString())
            {
                case "CboMode":
                    if (cbo.SelectedIndex == 0)
                    {
                        PRILEREN_MainTools_CopyAndPastePreset_CboSourcePresetID.IsEnabled = true;
                        // Enabled preset lists get an opaque light grey text brush.
                        PRILEREN_MainTools_CopyAndPastePreset_CboSourcePresetID.Foreground = new SolidColorBrush(Color.FromArgb(255, 226, 226, 226)); ;

                        PRILEREN_MainTools_CopyAndPastePreset_CboDestinationPresetID.IsEnabled = true;
                        PRILEREN_MainTools_CopyAndPastePreset_CboDestinationPresetID.Foreground = new SolidColorBrush(Color.FromArgb(255, 226, 226, 226)); ;

                    }
                    else
                    {
                        PRILEREN_MainTools_CopyAndPastePreset_CboSourcePresetID.IsEnabled = false;
                        // A brush with alpha 0 makes the text of the disabled preset lists fully
                        // transparent, so their contents are hidden in copy-all mode.
                        PRILEREN_MainTools_CopyAndPastePreset_CboSourcePresetID.Foreground = new SolidColorBrush(Color.FromArgb(0, 1, 1, 1)); ;

                        PRILEREN_MainTools_CopyAndPastePreset_CboDestinationPresetID.IsEnabled = false;
                        PRILEREN_MainTools_CopyAndPastePreset_CboDestinationPresetID.Foreground = new SolidColorBrush(Color.FromArgb(0, 1, 1, 1)); ;

                    }
                    break;
                // The source list shows only valid presets, so an item's position need not equal
                // its slot number; the slot is always parsed from the item text.
                case "SourceID":
                    {
                        PRILEREN_MainTools_CopyAndPastePreset_CboSourcePresetID.Items.Clear();
                        int indexDevcie = Convert.ToInt32(cbo.SelectedValue.ToString());

                        PRILEREN_DeviceFlow_UserControl flowControl = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[indexDevcie - 1]["PRILEREN_DeviceFlow"];

                        Type_Preset presect = flowControl.deviceAllInfor.SystemInfo_Storage.Preset;

                        for (int i = 0; i < presect.Preset_Info.Length; i++)
                        {
                            if (presect.Preset_Info[i].Valid.Equals(1))
                            {
                                PRILEREN_MainTools_CopyAndPastePreset_CboSourcePresetID.Items.Add((i + 1).ToString() + "        " + PublicFuntion_Common.BysteToString(presect.Preset_Info[i].Name));
                            }

                        }
                        // The first valid preset is preselected. If the device has none, the list
                        // stays empty and Button_Click refuses to copy.
                        PRILEREN_MainTools_CopyAndPastePreset_CboSourcePresetID.SelectedIndex = 0;
                        break;
                    }
                // Unlike the source list, the destination list has one item per slot, valid or
                // not, so any slot can be the paste target.
                case "DestinationID":
                    {
                        PRILEREN_MainTools_CopyAndPastePreset_CboDestinationPresetID.Items.Clear();
                        int indexDevcie = Convert.ToInt32(cbo.SelectedValue.ToString());

                        PRILEREN_DeviceFlow_UserControl flowControl = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[indexDevcie - 1]["PRILEREN_DeviceFlow"];

                        Type_Preset presect = flowControl.deviceAllInfor.SystemInfo_Storage.Preset;

                        for (int i = 0; i < presect.Preset_Info.Length; i++)
                        {
                            if (presect.Preset_Info[i].Valid.Equals(1))
                            {
                                PRILEREN_MainTools_CopyAndPastePreset_CboDestinationPresetID.Items.Add((i + 1) + "        " + PublicFuntion_Common.BysteToString(presect.Preset_Info[i].Name));
                            }
                            else
                            {
                                PRILEREN_MainTools_CopyAndPastePreset_CboDestinationPresetID.Items.Add((i + 1) + "        <invalid>");

                            }
                        }
                        PRILEREN_MainTools_CopyAndPastePreset_CboDestinationPresetID.SelectedIndex = 0;
                        break;
                    }

            }

        }

        /// <summary>
        /// Builds the full command list first and then starts sending only its first entry. Backfun
        /// sends the rest one at a time as acknowledgements arrive.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SendList.Clear();

            // An empty source preset list means the source device has no valid preset, so nothing
            // is sent.
            if (PRILEREN_MainTools_CopyAndPastePreset_CboSourcePresetID.Items.Count > 0)
            {
                // Device IDs are later narrowed to byte for the command; the same values locate
                // the device rows at ID − 1.
                int indexDevcieSource = Convert.ToInt32(PRILEREN_MainTools_CopyAndPastePreset_CboSourceID.SelectedValue);
                int indexDevcieDest = Convert.ToInt32(PRILEREN_MainTools_CopyAndPastePreset_CboDestID.SelectedValue);

                PRILEREN_DeviceFlow_UserControl deviceSourcFlowControl = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[indexDevcieSource - 1]["PRILEREN_DeviceFlow"];
                PRILEREN_DeviceFlow_UserControl deviceSourcDestControl = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[indexDevcieDest - 1]["PRILEREN_DeviceFlow"];

                if (PRILEREN_MainTools_CopyAndPastePreset_CboMode.SelectedIndex == 0)
                {

                    int indexSourcePerset = Convert.ToInt32(PRILEREN_MainTools_CopyAndPastePreset_CboSourcePresetID.SelectedValue.ToString().Substring(0, PRILEREN_MainTools_CopyAndPastePreset_CboSourcePresetID.SelectedValue.ToString().IndexOf(' ')));
                    int indexDestPerset = Convert.ToInt32(PRILEREN_MainTools_CopyAndPastePreset_CboDestinationPresetID.SelectedValue.ToString().Substring(0, PRILEREN_MainTools_CopyAndPastePreset_CboDestinationPresetID.SelectedValue.ToString().IndexOf(' ')));

                    // Both slots are passed 0-based; slot 1 to slot 4 sends 3 and 0.
                    SendList.Add(PRILEREN_MainTools_CopyAndPasteDevicePresetPar_Order.Set_Paster_Preset(this, (byte)indexDevcieDest, PRILEREN_DeviceFlow_UserControl.select, (byte)indexDevcieSource, indexDestPerset - 1, indexSourcePerset - 1));
                }
                else
                {
                    // All-presets mode sends one command per listed valid preset, to the same slot
                    // on the destination; the slot number is parsed from the item text.
                    for (int i = 0; i < PRILEREN_MainTools_CopyAndPastePreset_CboSourcePresetID.Items.Count; i++)
                    {
                        // The loop reads the source list's items, so it covers exactly the valid
                        // presets that were listed when the source device was selected.
                        string item = PRILEREN_MainTools_CopyAndPastePreset_CboSourcePresetID.Items[i].ToString();
                        int slot = Convert.ToInt32(item.Substring(0, item.IndexOf(' '))) - 1;
                        SendList.Add(PRILEREN_MainTools_CopyAndPasteDevicePresetPar_Order.Set_Paster_Preset(this, (byte)indexDevcieDest, PRILEREN_DeviceFlow_UserControl.select, (byte)indexDevcieSource, slot, slot));

                    }
                }

                if (SendList.Count > 0)
                {
                    IsOutTime = 0;
                    // Recording the list size here lets the timeout thread tell a stalled command
                    // from one that has been acknowledged.
                    waittingNum = SendList.Count;
                    PRILEREN_Main_Window.sendFun.EnqueueTask(SendList[0]);

                    // The overlay is shown before the timer starts. It is hidden again by Backfun
                    // after the last acknowledgement or by the timeout thread.
                    PRILEREN_MainTools_CopyPresect_GridOcclusion.Visibility = Visibility.Visible;

                    _worker = new Thread(TimeOutFun);
                    _worker.Start();
                }
            }
            else
            {
                MessageBox.Show("The selected device is not preset and can not be copied!");
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion

    }
}

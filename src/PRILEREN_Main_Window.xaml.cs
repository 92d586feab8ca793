/*
 * Runs the main window, which manages 32 device slots. Each slot is a row of the static
 * dtDevicesList table that holds its display values and its own PRILEREN_DeviceFlow_UserControl,
 * and each slot has an ID toggle button in PRILEREN_Main_Id_Grid. The constructor builds the
 * slots, opens matching USB HID devices, starts sendFun and subscribes to incoming reports. Each
 * report is moved to the UI thread and rebuilt into a whole frame by ShowCallFun, using the static
 * ReivedBuff, headerData and crrentLen. The frame is checked and passed to CmdProcess, which
 * updates slot rows, shows ID buttons and signals SendMessageHelper._whRev. Handlers swap the
 * device list and flow views in and out of PRILEREN_Main_Device_Grid, open tool windows, copy and
 * paste single parameters, and queue mute, power and lock commands.
 */
using PRILEREN.DLL_Common;
using PRILEREN.DLL_DspFlow;
using PRILEREN.ParaUserControl;
using PRILEREN.ParaUserControlOrder;
using PRILEREN.ParaWindows;
using PRILEREN.ParaWindowsOrder;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace PRILEREN
{
    public partial class PRILEREN_Main_Window : Window, BackPress
    {
        /// <summary>
        /// One row per slot, 32 in all, where row index = device ID − 1. The table is static, so
        /// all code reaches the same rows through PRILEREN_Main_Window.dtDevicesList. Besides
        /// display values, each row holds its slot's flow control, and every method below gets a
        /// slot's control through Rows[index]["PRILEREN_DeviceFlow"].
        /// </summary>
        public static DataTable dtDevicesList = new DataTable();
        /// <summary>
        /// Rows of ID, tag and a nested table. The whole table is handed to the open-device window
        /// from MenuItem_Click.
        /// </summary>
        public DataTable OnlineDevicesList = new DataTable();
        /// <summary>
        /// A single text column. This one instance is stored in the idList column of every
        /// OnlineDevicesList row, so all those rows refer to the same table.
        /// </summary>
        public DataTable OpenDevicesList = new DataTable();
        /// <summary>
        /// Created in the constructor. Its DataReceived and DeviceRemoved events are the only route
        /// by which device reports reach ShowCallFun.
        /// </summary>
        public static USBHID usbHID = null;
        /// <summary>
        /// Started in the constructor and disposed in Window_Closed. Outgoing commands are handed
        /// to it through EnqueueTask, and CmdProcess works with its static members revPntBack,
        /// revPressBack, buffPackNum and _whRev.
        /// </summary>
        public static SendMessageHelper sendFun = null;
        /// <summary>
        /// Reports gathered for one frame that spans several reports. An empty list means the next
        /// report begins a new frame and carries its header.
        /// </summary>
        public static List<byte[]> ReivedBuff = new List<byte[]>();
        /// <summary>
        /// Header of the frame being gathered. Its addr is set to 0 when a frame ends, so a
        /// continuation report arriving with no frame open fails the 1..32 check in ShowCallFun.
        /// </summary>
        public static Type_Header headerData = new Type_Header();
        /// <summary>
        /// Running byte count of the reports in ReivedBuff. A frame is complete once this reaches
        /// headerData.length.
        /// </summary>
        public static int crrentLen = 0;

        /// <summary>
        /// Built once in the constructor. The DeviceList toggle adds the same instance back to the
        /// device grid each time.
        /// </summary>
        private PRILEREN_DeviceList_UserControl DeviceList;
        /// <summary>
        /// Kept in a field so that CmdProcess can pass each received preset to
        /// ReFreshOcclusionWindow while the export dialog is open.
        /// </summary>
        public PRILEREN_MainTools_ExportPreset_Window ExportPreset;
        /// <summary>
        /// Null while no time-limit warning is shown. CmdProcess creates it, adds or removes device
        /// addresses in its IDList, and closes it and sets it back to null once that list is empty.
        /// </summary>
        public PRILEREN_Main_TimeLimiyedWarning_Window warningWindow;
        /// <summary>
        /// Set when the firmware window is opened, so that O_UPGRADE_SENDSYSINFO replies can be
        /// added to it through AddOneDevice.
        /// </summary>
        public PRILEREN_MainTools_UpdateFirmware_Window updateWindow;
        public bool isReived = true;

        /// <summary>
        /// These three delegates wrap methods for Dispatcher.Invoke. That call runs the method on
        /// the window's UI thread and waits for it to finish.
        /// </summary>
        public delegate void ButtonRereshFunCallback(int ID);
        public delegate void DemoRereshFunCallback(int ID);
        public delegate void ShowCallback(report myRP);

        public PRILEREN_Main_Window()
        {
            InitializeComponent();

            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;        //窗启动时出现在屏幕中央

            // The order of these columns is the order the row arrays in the slot loop must follow,
            // value by value.
            dtDevicesList.Columns.Add("ID", typeof(int));
            dtDevicesList.Columns.Add("Tag", typeof(string));
            dtDevicesList.Columns.Add("CH1_Gain", typeof(string));
            dtDevicesList.Columns.Add("CH2_Gain", typeof(string));
            dtDevicesList.Columns.Add("CH3_Gain", typeof(string));
            dtDevicesList.Columns.Add("CH4_Gain", typeof(string));
            dtDevicesList.Columns.Add("Input1_Level", typeof(string));
            dtDevicesList.Columns.Add("Input2_Level", typeof(string));
            dtDevicesList.Columns.Add("Input3_Level", typeof(string));
            dtDevicesList.Columns.Add("Input4_Level", typeof(string));
            dtDevicesList.Columns.Add("Input1_State", typeof(string));
            dtDevicesList.Columns.Add("Input2_State", typeof(string));
            dtDevicesList.Columns.Add("Input3_State", typeof(string));
            dtDevicesList.Columns.Add("Input4_State", typeof(string));
            dtDevicesList.Columns.Add("Output1_Level", typeof(string));
            dtDevicesList.Columns.Add("Output2_Level", typeof(string));
            dtDevicesList.Columns.Add("Output3_Level", typeof(string));
            dtDevicesList.Columns.Add("Output4_Level", typeof(string));
            dtDevicesList.Columns.Add("Output1_State", typeof(string));
            dtDevicesList.Columns.Add("Output2_State", typeof(string));
            dtDevicesList.Columns.Add("Output3_State", typeof(string));
            dtDevicesList.Columns.Add("Output4_State", typeof(string));
            dtDevicesList.Columns.Add("AMP_Temp", typeof(string));
            dtDevicesList.Columns.Add("AMP_Temp_FontColor", typeof(string));
            dtDevicesList.Columns.Add("AMP_State", typeof(string));
            dtDevicesList.Columns.Add("AMP_State_FontColor", typeof(string));
            dtDevicesList.Columns.Add("AMP_Mute", typeof(bool));
            dtDevicesList.Columns.Add("AMP_Power", typeof(string));
            dtDevicesList.Columns.Add("AMP_Lock", typeof(bool));
            dtDevicesList.Columns.Add("AMP_Select", typeof(bool));
            dtDevicesList.Columns.Add("Ch_Background", typeof(string));
            dtDevicesList.Columns.Add("PRILEREN_DeviceFlow", typeof(PRILEREN_DeviceFlow_UserControl));
            dtDevicesList.Columns.Add("Collapsed", typeof(string));
            dtDevicesList.Columns.Add("IsOnline", typeof(bool));
            dtDevicesList.Columns.Add("IsDemo", typeof(bool));

            OnlineDevicesList.Columns.Add("ID", typeof(string));
            OnlineDevicesList.Columns.Add("DeviceTag", typeof(string));
            OnlineDevicesList.Columns.Add("idList", typeof(DataTable));
            OpenDevicesList.Columns.Add("DevicesInfo", typeof(string));

            // Builds the 32 slots. Slot i has device address i + 1, so address N always lives in
            // row N − 1.
            for (int i = 0; i < 32; i++)
            {
                PRILEREN_DeviceFlow_UserControl prileren_df = new PRILEREN_DeviceFlow_UserControl((byte)(i + 1),this);
                // The values must follow the column order defined above, one per column, 35 in
                // all. Each slot starts hidden ("Collapsed"), offline, not selected, and not in
                // demo mode, and owns its own flow control.
                dtDevicesList.Rows.Add(new object[] {
                     (i + 1).ToString(),"", "", "", "", "", "0", "0", "0", "0","#131313","#131313","#131313","#131313", "0", "0", "0", "0", "#131313","#131313","#131313","#131313", "0","#e2e2e2","Normal","#e2e2e2",false,"0",true,false,"#353535", prileren_df,"Collapsed",false,false});

                // Every ID button starts hidden. It becomes visible only through
                // AddOneDeviceButtonFun or AddDemoOneDeviceButtonFun.
                prileren_df.deviceSelectTbtn.Visibility = Visibility.Collapsed;

                // Each call adds one grid column and one child button, so child k and column k
                // both belong to slot k. The mouse and layout handlers rely on this. The row is
                // added before this call, so Rows.Count is i + 1 here: slot 11 sees 12 rows, and
                // 1200 > 1166 switches every column to Star sizing.
                CreateDeviceButtonFun(prileren_df.deviceSelectTbtn, i);
            }

            // Twenty entries that all point to the same OpenDevicesList. That table is filled only
            // by the next loop, after these rows exist.
            for (int j = 0; j < 20; j++)
            {
                OnlineDevicesList.Rows.Add(new object[] { j.ToString(), "PRILEREN-DSP-4000", OpenDevicesList});
            }

            // The three rows are added after OpenDevicesList was stored in the twenty rows above.
            // Because it is the same table object, every one of those rows still sees all three
            // lines.
            for (int j = 0; j < 3; j++)
            {
                OpenDevicesList.Rows.Add(new object[] { "ID:    " + j.ToString() + "    PRILEREN-DSP-4000" });
            }
            DeviceList = new PRILEREN_DeviceList_UserControl(this);          //列表视图    
            PRILEREN_Main_Device_Grid.Children.Add(DeviceList);             //列表视图 

            // Tries every key whose text contains "vid_0483". Each one that opens shows its own
            // message box, so several matches give several boxes. A key that fails to open is
            // passed over silently.
            usbHID = new USBHID();
            foreach (string key in usbHID.GetDeviceList())
            {
                if (key.Contains("vid_0483"))
                {
                    if (usbHID.OpenUSBHid(key))
                    {
                        MessageBox.Show("Device connection success!");
                    }
                }
            }
            // sendFun is created and started only after the USB scan. The report handlers are
            // attached after that.
            sendFun = new SendMessageHelper(this);
            sendFun.Start();

            // Both handlers pass their report to ShowCallFun through Dispatcher.Invoke. All frame
            // parsing and table updates therefore run on the UI thread, and the thread raising the
            // event waits for them to finish.
            usbHID.DataReceived += new EventHandler(this.usbHID_DataReceived);
            usbHID.DeviceRemoved += new EventHandler(this.usbHID_DeviceRemoved);
        }

        /// <summary>
        /// Sets the ID button's border to fully opaque (alpha 255), which is the look used for an
        /// offline slot. IsOnlineRereshFun calls it on the UI thread.
        /// </summary>
        public void ButtonRereshFun(int ID)
        {
            PRILEREN_DeviceFlow_UserControl dfUser = ((PRILEREN_DeviceFlow_UserControl)dtDevicesList.Rows[ID]["PRILEREN_DeviceFlow"]);
            dfUser.deviceSelectTbtn.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 83, 68, 45)); 
        }

        /// <summary>
        /// type 0 marks the slot online and type 1 marks it offline. Any other value leaves
        /// everything unchanged. In both cases isDemo is written into the row.
        /// </summary>
        public void IsOnlineRereshFun(int ID,int type,bool isDemo)
        {
            PRILEREN_DeviceFlow_UserControl dfUser;
            switch (type)
            {
                case 0:
                    // onlineVisibleNum goes up or down by one on every call, whatever the slot's
                    // earlier state. It stays in step with the number of online slots only if
                    // callers switch each slot once per change.
                    PRILEREN_DeviceFlow_UserControl.onlineVisibleNum++;
                    dtDevicesList.Rows[ID]["IsOnline"] = true;
                    dtDevicesList.Rows[ID]["Ch_Background"] = "#353535";
                    dtDevicesList.Rows[ID]["IsDemo"] = isDemo;

                    dfUser =((PRILEREN_DeviceFlow_UserControl)dtDevicesList.Rows[ID]["PRILEREN_DeviceFlow"]);
                    // Alpha 0 makes the border transparent, which is how an online button differs
                    // from the opaque border set for offline slots.
                    dfUser.deviceSelectTbtn.BorderBrush = new SolidColorBrush(Color.FromArgb(0, 83, 68, 45));
                    break;
                case 1:
                    PRILEREN_DeviceFlow_UserControl.onlineVisibleNum--;
                    dtDevicesList.Rows[ID]["IsOnline"] = false;
                    dtDevicesList.Rows[ID]["Ch_Background"] = "#53442d";
                    dtDevicesList.Rows[ID]["IsDemo"] = isDemo;

                    // Runs ButtonRereshFun through Dispatcher.Invoke, so the brush is always set
                    // on the UI thread even if this method was called from another thread.
                    ButtonRereshFunCallback delegate_ButtonRereshFun = new ButtonRereshFunCallback(ButtonRereshFun);
                    this.Dispatcher.Invoke(delegate_ButtonRereshFun, ID);
                    break;
            }
        }

        /// <summary>
        /// Builds a monitor record from the stored PublicFuntion_Common.MonitorData bytes and
        /// replaces the levels of all four inputs and all four outputs with random values. It then
        /// shows them in the list view for slot ID.
        /// </summary>
        public void DemoPressRereshFun(int ID)
        {
            Type_Monitor monitor = (Type_Monitor)PublicFuntion_Common.ByteToStruct(PublicFuntion_Common.MonitorData, typeof(Type_Monitor));
            Random r = new Random();
            for (int i = 0; i < 4; i++)
            {
                // r.Next(0, 600) gives 0 to 599, so each level lands between −600 and −1. For
                // example, a draw of 250 gives −350.
                monitor.MonitorInfor.Input_Level[i] = (Int16)(r.Next(0, 600) - 600);
                monitor.MonitorInfor.Output_Level[i] = (Int16)(r.Next(0, 600) - 600);
            }
            PRILEREN_DeviceList_UserControl.MonitorRefreshFun((byte)ID, monitor);
        }

        /// <summary>
        /// Lets code on any thread trigger a demo level refresh. Dispatcher.Invoke runs
        /// DemoPressRereshFun on the UI thread and waits for it.
        /// </summary>
        public void DemoRereshFun(int ID)
        {
            DemoRereshFunCallback delegate_DemoRereshFun = new DemoRereshFunCallback(DemoPressRereshFun);
            this.Dispatcher.Invoke(delegate_DemoRereshFun, ID);
        }

        /// <summary>
        /// The EventArgs is cast to report. A removal is then passed through the same ShowCallFun
        /// path as received data, so its reportBuff is parsed as a frame.
        /// </summary>
        private void usbHID_DeviceRemoved(object sender, EventArgs e)
        {
            report myRP = (report)e;
            ShowCallback delegate_ShowCall = new ShowCallback(ShowCallFun);
            this.Dispatcher.Invoke(delegate_ShowCall, myRP);
        }

        /// <summary>
        /// Casts the EventArgs to report and runs ShowCallFun on the UI thread, waiting for it to
        /// finish.
        /// </summary>
        private void usbHID_DataReceived(object sender, EventArgs e)
        {
            report myRP = (report)e;
            ShowCallback delegate_ShowCall = new ShowCallback(ShowCallFun);
            this.Dispatcher.Invoke(delegate_ShowCall, myRP);
        }

        /// <summary>
        /// Moves a device from slot oldID to slot newID. Both IDs are 1-based, so they index rows
        /// oldID − 1 and newID − 1. The steps run in order: hide the old button, show the new one,
        /// carry over the device data and presets, mark the new slot online, move its selection
        /// bit, and finally reset the old slot.
        /// </summary>
        public void ChanngeIDFun(int oldID,int newID)
        {
            // The layout is recomputed after each change to visibleNum. That keeps the Star or
            // fixed-width decision matched to the current count.
            DeleteOneDeviceButtonFun(oldID - 1);
            RulerDeviceButtonFun(false);
            AddOneDeviceButtonFun(newID - 1, "Visible", false);
            RulerDeviceButtonFun(false);

            PRILEREN_DeviceFlow_UserControl nowUser = (PRILEREN_DeviceFlow_UserControl)dtDevicesList.Rows[oldID - 1]["PRILEREN_DeviceFlow"];
            PRILEREN_DeviceFlow_UserControl foreUser = (PRILEREN_DeviceFlow_UserControl)dtDevicesList.Rows[newID - 1]["PRILEREN_DeviceFlow"];

            // The new slot takes the old slot's device record. Device_ID is then set to the new
            // 1-based ID.
            foreUser.deviceAllInfor = nowUser.deviceAllInfor;
            foreUser.deviceAllInfor.SystemInfo_Storage.SystemSetting.Device_ID = (uint)newID;

            // The old presets are appended after any presets the new slot already holds. They do
            // not replace them.
            for (int i = 0; i < nowUser.presetList.Count; i++)
            {
                Type_Preset_Net fpresent = nowUser.presetList[i];
                foreUser.presetList.Add(fpresent);
            }

            IsOnlineRereshFun(newID - 1, 0,false);

            PRILEREN_DeviceList_UserControl.InitSystemInfoData((byte)(newID - 1),nowUser.deviceAllInfor);
            // Moves the selection bit. For oldID 3 and newID 5 with slot 3 selected, select |= 1
            // << 4 sets 0x10, and select &= ~(1 << 2) then clears 0x04. Subtraction binds tighter
            // than <<, so 1 << newID - 1 means 1 << (newID - 1).
            if (dtDevicesList.Rows[oldID - 1]["AMP_Select"].Equals(true))
            {
                dtDevicesList.Rows[newID - 1]["AMP_Select"] = true;
                PRILEREN_DeviceFlow_UserControl.select = PRILEREN_DeviceFlow_UserControl.select | (uint)(1 << newID - 1);
            }
            else
            {
                dtDevicesList.Rows[newID - 1]["AMP_Select"] = false;
                PRILEREN_DeviceFlow_UserControl.select = PRILEREN_DeviceFlow_UserControl.select & (uint)(~(1 << newID - 1));
            }
            // The old bit is cleared in both branches, so a moved device is never selected under
            // its old ID.
            PRILEREN_DeviceFlow_UserControl.select = PRILEREN_DeviceFlow_UserControl.select & (uint)(~(1 << oldID - 1));
            dtDevicesList.Rows[oldID - 1]["AMP_Select"] = false;

            // The old slot is reset last, after its data has been moved, to its starting state,
            // so it does not share state with the new slot.
            nowUser.IniDeviceData();

            return;
        }

        #region ID按键
        /// <summary>
        /// Adds a device's ID button as a new column of PRILEREN_Main_Id_Grid. Up to 11 buttons get
        /// fixed 100-pixel columns. From 12 buttons on (1200 &gt; 1166) every column is sized by
        /// Star to share the bar. The two branches differ only in column sizing.
        /// </summary>
        public void CreateDeviceButtonFun(ToggleButton DeviceSelectTbtn, int id)
        {
            // The test uses the total row count, not visibleNum. During the constructor the count
            // is i + 1. For example, 11 rows give 1100 and fixed columns, while 12 rows give 1200
            // and Star columns.
            if (dtDevicesList.Rows.Count * 100 > 1166)
            {
                for (int i = 0; i < PRILEREN_Main_Id_Grid.ColumnDefinitions.Count; i++)
                {
                    PRILEREN_Main_Id_Grid.ColumnDefinitions[i].Width = new GridLength(1, GridUnitType.Star);
                }
                // A new ColumnDefinition has a width of 1 Star by default, so the added column
                // shares space like the ones just reset.
                PRILEREN_Main_Id_Grid.ColumnDefinitions.Add(new ColumnDefinition());

                // FindResource throws if the key is missing from the window's resources. Both
                // branches depend on "PRILEREN_Main_Style_DriverID" being defined.
                Style PRILEREN_Main_StyleDriverID = (Style)this.FindResource("PRILEREN_Main_Style_DriverID");
                DeviceSelectTbtn.Style = PRILEREN_Main_StyleDriverID;

                DeviceSelectTbtn.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#acacac"));
                DeviceSelectTbtn.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 83, 68, 45));
                DeviceSelectTbtn.Margin = new Thickness(1);
                DeviceSelectTbtn.Name = "btn_Click";
                DeviceSelectTbtn.Content = "ID" + (id + 1);
                DeviceSelectTbtn.SetValue(Grid.RowProperty, 0);
                // The button goes into the column just added, keeping child index and column index
                // equal.
                DeviceSelectTbtn.SetValue(Grid.ColumnProperty, PRILEREN_Main_Id_Grid.ColumnDefinitions.Count - 1);

                // The 0-based slot index. Click and hover handlers use it both as the row index in
                // dtDevicesList and as the column index in PRILEREN_Main_Id_Grid.
                DeviceSelectTbtn.Tag = id;

                // Handlers are attached once per button, because this method runs once per slot,
                // from the constructor.
                DeviceSelectTbtn.Click += new RoutedEventHandler(DeviceSelectTbtn_Click);
                DeviceSelectTbtn.MouseEnter += new MouseEventHandler(DeviceSelectTbtn_MouseEnter_Click);
                DeviceSelectTbtn.MouseLeave += new MouseEventHandler(DeviceSelectTbtn_MouseLeave_Click);
                PRILEREN_Main_Id_Grid.Children.Add(DeviceSelectTbtn);
            }
            else
            {
                for (int i = 0; i < PRILEREN_Main_Id_Grid.ColumnDefinitions.Count; i++)
                {
                    // Existing columns are set back to 100 pixels so that all columns match the
                    // fixed width given to the new one.
                    PRILEREN_Main_Id_Grid.ColumnDefinitions[i].Width = new GridLength(100);
                }
                PRILEREN_Main_Id_Grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(100) });

                Style PRILEREN_Main_StyleDriverID = (Style)this.FindResource("PRILEREN_Main_Style_DriverID");
                
                DeviceSelectTbtn.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#acacac"));
                DeviceSelectTbtn.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 83, 68, 45));
                DeviceSelectTbtn.Style = PRILEREN_Main_StyleDriverID;

                DeviceSelectTbtn.Margin = new Thickness(1);
                DeviceSelectTbtn.Name = "btn_Click";
                DeviceSelectTbtn.Content = "ID" + (id + 1);
                DeviceSelectTbtn.SetValue(Grid.RowProperty, 0);
                DeviceSelectTbtn.SetValue(Grid.ColumnProperty, PRILEREN_Main_Id_Grid.ColumnDefinitions.Count - 1);

                DeviceSelectTbtn.Tag = id;

                DeviceSelectTbtn.Click += new RoutedEventHandler(DeviceSelectTbtn_Click);
                DeviceSelectTbtn.MouseEnter += new MouseEventHandler(DeviceSelectTbtn_MouseEnter_Click);
                DeviceSelectTbtn.MouseLeave += new MouseEventHandler(DeviceSelectTbtn_MouseLeave_Click);
                PRILEREN_Main_Id_Grid.Children.Add(DeviceSelectTbtn);
            }
        }

        /// <summary>
        /// Hides the slot at a 0-based index and marks it offline. Indexes outside 0..31 are
        /// ignored. The caller must call RulerDeviceButtonFun afterwards, because the column widths
        /// are not changed here.
        /// </summary>
        public void DeleteOneDeviceButtonFun(int index)
        {
            if ((index >= 0) && (index <= 31))
            {
                // visibleNum drops by one on every call within range, whatever the slot's earlier
                // state. It matches the number of shown slots only if the slot passed in was
                // shown.
                PRILEREN_DeviceFlow_UserControl.visibleNum--;
                
                dtDevicesList.Rows[index]["Collapsed"] = "Collapsed";
                dtDevicesList.Rows[index]["IsOnline"] = false;
                dtDevicesList.Rows[index]["Ch_Background"] = "#53442d";
                PRILEREN_DeviceFlow_UserControl dfUser = (PRILEREN_DeviceFlow_UserControl)dtDevicesList.Rows[index]["PRILEREN_DeviceFlow"];
                dfUser.deviceSelectTbtn.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#acacac"));
                dfUser.deviceSelectTbtn.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 83, 68, 45));
                dfUser.deviceSelectTbtn.Visibility= Visibility.Collapsed;

                // If this slot's flow view is the one on screen, it is taken off. The Copy and
                // Paste items are disabled by setting their Tag to "0", because Copy and Paste
                // read Children[0] as a flow control.
                if (PRILEREN_Main_Device_Grid.Children.Contains(dfUser))
                {
                    PRILEREN_Main_Device_Grid.Children.Remove(dfUser);
                    CopyParName.Tag = "0";
                    PasteParName.Tag = "0";
                }
            }
        }

        /// <summary>
        /// Shows the slot at a 0-based index with the given Collapsed text and online flag. Indexes
        /// outside 0..31 are ignored. visibleNum rises by one on each call, and the caller
        /// recomputes widths with RulerDeviceButtonFun.
        /// </summary>
        public void AddOneDeviceButtonFun(int index, string Collapsed,bool IsOnline)
        {
            if ((index >= 0) && (index <= 31))
            {
                PRILEREN_DeviceFlow_UserControl.visibleNum++;
                
                dtDevicesList.Rows[index]["Collapsed"] = Collapsed;
                dtDevicesList.Rows[index]["IsOnline"] = IsOnline;
                PRILEREN_DeviceFlow_UserControl dfUser = ((PRILEREN_DeviceFlow_UserControl)dtDevicesList.Rows[index]["PRILEREN_DeviceFlow"]);
                // An offline slot gets an opaque border and the "#53442d" background. An online
                // slot gets a transparent border and "#353535", the same pair that
                // IsOnlineRereshFun uses.
                if (IsOnline.Equals(false))
                {
                    dfUser.deviceSelectTbtn.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 83, 68, 45));
                    dtDevicesList.Rows[index]["Ch_Background"] = "#53442d";

                }
                else
                {
                    dfUser.deviceSelectTbtn.BorderBrush = new SolidColorBrush(Color.FromArgb(0, 83, 68, 45));
                    dtDevicesList.Rows[index]["Ch_Background"] = "#353535";
                }
                // A newly shown button starts unchecked. No flow view is opened until the user
                // clicks it.
                dfUser.deviceSelectTbtn.IsChecked = false;
                dfUser.deviceSelectTbtn.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Shows a slot as a named, offline slot. With isDemo true it is given the "#353535"
        /// background instead of "#53442d". The demo toggle then marks it online through
        /// IsOnlineRereshFun.
        /// </summary>
        public void AddDemoOneDeviceButtonFun(int index, string tag,bool isDemo)
        {
            if ((index >= 0) && (index <= 31))
            {
                PRILEREN_DeviceFlow_UserControl.visibleNum++;
                dtDevicesList.Rows[index]["Tag"] = tag;
                dtDevicesList.Rows[index]["Collapsed"] = "Visible";
                dtDevicesList.Rows[index]["IsOnline"] = false;
                dtDevicesList.Rows[index]["IsDemo"] = isDemo;

                if (!isDemo)
                {
                    dtDevicesList.Rows[index]["Ch_Background"] = "#53442d";
                }
                else
                {
                    dtDevicesList.Rows[index]["Ch_Background"] = "#353535";
                }

                PRILEREN_DeviceFlow_UserControl dfUser = (PRILEREN_DeviceFlow_UserControl)dtDevicesList.Rows[index]["PRILEREN_DeviceFlow"];
                dfUser.deviceSelectTbtn.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 83, 68, 45));

                // The device record takes the slot's 1-based ID, so index 1 becomes Device_ID 2.
                dfUser.deviceAllInfor.SystemInfo_Storage.SystemSetting.Device_ID = (uint)(index + 1);
                dfUser.deviceSelectTbtn.IsChecked = false;
                dfUser.deviceSelectTbtn.Visibility = Visibility.Visible;
            }
            return;
        }

        /// <summary>
        /// Lays out the ID bar again from visibleNum. Shown buttons get Star width when more than
        /// 11 are visible (12 × 100 = 1200 &gt; 1166) and 100 pixels otherwise. Hidden buttons get
        /// width 0. When type is true, every shown button is also unchecked.
        /// </summary>
        public void RulerDeviceButtonFun(bool type)
        {
            int i;
            if (PRILEREN_Main_Id_Grid.ColumnDefinitions.Count > 0)
            {
                if (PRILEREN_DeviceFlow_UserControl.visibleNum * 100 > 1166)
                {
                    for (i = 0; i < PRILEREN_Main_Id_Grid.ColumnDefinitions.Count; i++)
                    {
                        // Reads child i as the button of column i, which holds because
                        // CreateDeviceButtonFun adds exactly one of each per slot. The cast
                        // requires every child of this grid to be a ToggleButton.
                        ToggleButton idButton = (ToggleButton)PRILEREN_Main_Id_Grid.Children[i];
                        if (idButton.IsVisible)
                        {
                            if (type)
                            {
                                idButton.IsChecked = false;
                            }
                            PRILEREN_Main_Id_Grid.ColumnDefinitions[i].Width = new GridLength(1, GridUnitType.Star);
                        }
                        else
                        {
                            // A zero-width column takes no space, so hidden slots leave no gap in
                            // the bar.
                            PRILEREN_Main_Id_Grid.ColumnDefinitions[i].Width = new GridLength(0);
                        }
                    }
                }
                else
                {
                    for (i = 0; i < PRILEREN_Main_Id_Grid.ColumnDefinitions.Count; i++)
                    {
                        ToggleButton idButton = (ToggleButton)PRILEREN_Main_Id_Grid.Children[i];
                        if (idButton.IsVisible)
                        {
                            if (type)
                            {
                                idButton.IsChecked = false;
                            }
                            PRILEREN_Main_Id_Grid.ColumnDefinitions[i].Width = new GridLength(100);
                        }
                        else
                        {
                            PRILEREN_Main_Id_Grid.ColumnDefinitions[i].Width = new GridLength(0);
                        }
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Undoes the hover widening. Every unchecked shown button goes back to Star or 100 pixels.
        /// A checked button keeps the 100 pixels set when it was clicked.
        /// </summary>
        private void DeviceSelectTbtn_MouseLeave_Click(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ToggleButton button = sender as ToggleButton;

            if (PRILEREN_Main_Id_Grid.ColumnDefinitions.Count > 0)
            {
                // Tag is converted here, so every button passed to this handler needs a numeric
                // Tag.
                int id = Convert.ToInt32(button.Tag.ToString());
                int index;

                if (PRILEREN_DeviceFlow_UserControl.visibleNum * 100 > 1166)
                {
                    for (index = 0; index < PRILEREN_Main_Id_Grid.ColumnDefinitions.Count; index++)
                    {
                        ToggleButton idButton = (ToggleButton)PRILEREN_Main_Id_Grid.Children[index];

                        if ((idButton.IsChecked == false) && (idButton.IsVisible == true))
                        {
                            PRILEREN_Main_Id_Grid.ColumnDefinitions[index].Width = new GridLength(1, GridUnitType.Star);
                        }
                    }
                }
                else
                {
                    for (index = 0; index < PRILEREN_Main_Id_Grid.ColumnDefinitions.Count; index++)
                    {
                        ToggleButton idButton = (ToggleButton)PRILEREN_Main_Id_Grid.Children[index];
                        if ((idButton.IsChecked == false) && (idButton.IsVisible == true))
                        {
                            PRILEREN_Main_Id_Grid.ColumnDefinitions[index].Width = new GridLength(100);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hover widening: unchecked shown buttons are given their normal width, then the hovered
        /// button's column is set to 100 pixels. In Star mode this makes the hovered ID stand out
        /// among the shared columns.
        /// </summary>
        private void DeviceSelectTbtn_MouseEnter_Click(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ToggleButton button = sender as ToggleButton;
            int id = Convert.ToInt32(button.Tag.ToString());

            if (PRILEREN_Main_Id_Grid.ColumnDefinitions.Count > 0)
            {
                int index;
                if (PRILEREN_DeviceFlow_UserControl.visibleNum * 100 > 1166)
                {
                    for (index = 0; index < PRILEREN_Main_Id_Grid.ColumnDefinitions.Count; index++)
                    {
                        ToggleButton idButton = (ToggleButton)PRILEREN_Main_Id_Grid.Children[index];
                        if (idButton.IsVisible)
                        {
                            if ((idButton.IsChecked == false))
                            {
                                PRILEREN_Main_Id_Grid.ColumnDefinitions[index].Width = new GridLength(1, GridUnitType.Star);
                            }
                        }
                    }
                    // id is the slot index stored in Tag, and it is used directly as the column
                    // index. This is correct because slot, child and column indexes are equal.
                    PRILEREN_Main_Id_Grid.ColumnDefinitions[id].Width = new GridLength(100);
                }
                else
                {
                    for (index = 0; index < PRILEREN_Main_Id_Grid.ColumnDefinitions.Count; index++)
                    {
                        ToggleButton idButton = (ToggleButton)PRILEREN_Main_Id_Grid.Children[index];
                        if (idButton.IsVisible)
                        {
                            if ((idButton.IsChecked == false))
                            {
                                PRILEREN_Main_Id_Grid.ColumnDefinitions[index].Width = new GridLength(100);
                            }
                        }
                    }
                    PRILEREN_Main_Id_Grid.ColumnDefinitions[id].Width = new GridLength(100);
                }
            }
        }

        /// <summary>
        /// Shows the flow view of the clicked slot. The main grid holds one view at a time, so the
        /// current one is removed first. The view's address is set, Copy and Paste are enabled, the
        /// other toggles are unchecked and the ID bar is laid out again.
        /// </summary>
        public void DeviceSelectTbtnClick(ToggleButton button)
        {
            int id = Convert.ToInt32(button.Tag.ToString());

            // Removes only child 0, so the method relies on the grid never holding more than one
            // view.
            if (PRILEREN_Main_Device_Grid.Children.Count > 0)
            {
                PRILEREN_Main_Device_Grid.Children.RemoveAt(0);
            }

            PRILEREN_DeviceFlow_UserControl dfUser = (PRILEREN_DeviceFlow_UserControl)dtDevicesList.Rows[id]["PRILEREN_DeviceFlow"];
            // The address is set back to id + 1 on every click. The Link view sets the same
            // control's addr to 0xff, so this undoes that.
            dfUser.addr = (byte)(id + 1);
            PRILEREN_Main_Device_Grid.Children.Add(dfUser);
            // Tag "1" lets Copy and Paste treat Children[0] as a PRILEREN_DeviceFlow_UserControl.
            CopyParName.Tag = "1";
            PasteParName.Tag = "1";

            dfUser.RefreshLockfun();

            // Only one of list view, link view or a device view is active, so both tab toggles are
            // cleared.
            DeviceList_ToggleButton.IsChecked = false;
            Link_ToggleButton.IsChecked = false;

            int index;
            if (PRILEREN_Main_Id_Grid.ColumnDefinitions.Count > 0)
            {
                if (PRILEREN_DeviceFlow_UserControl.visibleNum * 100 > 1166)
                {
                    for (index = 0; index < PRILEREN_Main_Id_Grid.ColumnDefinitions.Count; index++)
                    {
                        ToggleButton idButton = (ToggleButton)PRILEREN_Main_Id_Grid.Children[index];
                        if (idButton.IsVisible)
                        {
                            // Every other shown ID button is unchecked. The clicked one keeps its
                            // state here and is forced to checked at the end.
                            if (id != index)
                            {
                                idButton.IsChecked = false;
                            }
                            PRILEREN_Main_Id_Grid.ColumnDefinitions[index].Width = new GridLength(1, GridUnitType.Star);
                        }
                    }
                }
                else
                {
                    for (index = 0; index < PRILEREN_Main_Id_Grid.ColumnDefinitions.Count; index++)
                    {
                        ToggleButton idButton = (ToggleButton)PRILEREN_Main_Id_Grid.Children[index];
                        if (idButton.IsVisible)
                        {
                            if (id != index)
                            {
                                idButton.IsChecked = false;
                            }
                            PRILEREN_Main_Id_Grid.ColumnDefinitions[index].Width = new GridLength(100);
                        }
                    }
                }

                // The selected slot's column is always 100 pixels wide, even when the others share
                // space as Star columns.
                PRILEREN_Main_Id_Grid.ColumnDefinitions[id].Width = new GridLength(100);
            }

            // A ToggleButton flips IsChecked before Click is raised. Clicking a button that is
            // already checked would leave it unchecked, so it is checked again here.
            if (button.IsChecked == false)
            {
                button.IsChecked = true;
            }

            return;
        }

        private void DeviceSelectTbtn_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton button = sender as ToggleButton;

            DeviceSelectTbtnClick(button);

            return;
        }
        #endregion

        /// <summary>
        /// Switches between the device list and the linked view. Both toggles share this handler
        /// and are told apart by Tag. RulerDeviceButtonFun(true) first unchecks every ID button,
        /// because neither view belongs to one slot.
        /// </summary>
        private void DeviceListLinkTbtn_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton button = sender as ToggleButton;

            RulerDeviceButtonFun(true);

            if (PRILEREN_Main_Device_Grid.Children.Count > 0)
            {
                PRILEREN_Main_Device_Grid.Children.RemoveAt(0);
            }                     

            switch (button.Tag.ToString())
            {
                case "DeviceList":
                    CopyParName.Tag = "0";
                    PasteParName.Tag = "0";

                    Link_ToggleButton.IsChecked = false;
                    // The list view is added only if it exists and is not already a child, so the
                    // grid keeps at most one copy.
                    if ((DeviceList != null) && (!PRILEREN_Main_Device_Grid.Children.Contains(DeviceList)))
                    {
                        PRILEREN_Main_Device_Grid.Children.Add(DeviceList);
                    }
                    break;
                case "Link":
                    CopyParName.Tag = "1";
                    PasteParName.Tag = "1";

                    DeviceList_ToggleButton.IsChecked = false;
                    // select is a bitmask where bit k stands for slot k (ID k + 1). A value of 0
                    // means no slot is selected.
                    if (PRILEREN_DeviceFlow_UserControl.select != 0x00)
                    {
                        for (int i = 0; i < dtDevicesList.Rows.Count; i++)
                        {
                            if (dtDevicesList.Rows[i]["Collapsed"].Equals("Visible"))
                            {
                                // Before the link view is shown, every window listed in any shown
                                // slot's wondowList is closed.
                                PRILEREN_DeviceFlow_UserControl iTem = (PRILEREN_DeviceFlow_UserControl)dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                                // Each window's Closed handler removes it from wondowList, so
                                // the list is walked from its end.
                                for (int j = iTem.wondowList.Count - 1; j >= 0; j--)
                                {
                                    iTem.wondowList[j].CloseWindows();
                                }
                            }
                        }

                        // Only the lowest selected slot's control is shown, because of the break.
                        // With select = 0b1010, j = 1 matches first, so the control of ID 2 is
                        // used.
                        for (int j = 0; j < dtDevicesList.Rows.Count; j++)
                        {
                            if (((PRILEREN_DeviceFlow_UserControl.select >> j) & 0x01) == 1)
                            {
                                PRILEREN_DeviceFlow_UserControl iTem = (PRILEREN_DeviceFlow_UserControl)dtDevicesList.Rows[j]["PRILEREN_DeviceFlow"];
                                // The shown control is given address 0xff. DeviceSelectTbtnClick
                                // later sets it back to id + 1 when that slot is opened on its
                                // own.
                                iTem.addr = 0xff;
                                PRILEREN_Main_Device_Grid.Children.Add(iTem);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // With nothing selected, a new control with address 255 is built on each
                        // click and is not stored in any row.
                        PRILEREN_Main_Device_Grid.Children.Add(new PRILEREN_DeviceFlow_UserControl(255,this));
                    }
                    break;
            }

            // Forces the clicked tab to stay checked, since a click on an already checked tab
            // would uncheck it.
            if (button.IsChecked == false)
            {
                button.IsChecked = true;
            }

            return;
        }

        /// <summary>
        /// DragMove works only while the left button is down and throws otherwise, so the press is
        /// checked first.
        /// </summary>
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        /// <summary>
        /// Caption buttons are told apart by Tag. Close ends the process and skips any further
        /// shutdown steps.
        /// </summary>
        private void Windows_State_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;

            switch (button.Tag.ToString())
            {
                case "Close":
                    // Of all processes sharing this program's name, only the one whose Id equals
                    // the current process is killed. Other running copies are left alone.
                    System.Diagnostics.Process current = System.Diagnostics.Process.GetCurrentProcess();
                    System.Diagnostics.Process[] currentuser = System.Diagnostics.Process.GetProcessesByName(current.ProcessName);
                    foreach (System.Diagnostics.Process uu in currentuser)
                    {
                        if (uu.Id == current.Id)
                        {
                            uu.Kill();
                        }
                    }
                    Environment.Exit(0);
                    break;
                // Restore toggles between Maximized and Normal, so the same button both maximizes
                // and restores.
                case "Restore":
                    if (this.WindowState == WindowState.Maximized)
                    {
                        this.WindowState = WindowState.Normal;
                    }
                    else
                    {
                        this.WindowState = WindowState.Maximized;
                    }
                    break;
                case "Min":
                    this.WindowState = WindowState.Minimized;
                    break;
            }

            return;
        }

        /// <summary>
        /// Copy and Paste act on the focused parameter button in the shown flow view. Those buttons
        /// are children 0 to 27 of PRILEREN_DeviceFlow_Right_Grid.
        /// </summary>
        private void MenuItemCopyPaste_Click(object sender, RoutedEventArgs e)
        {
            // The item is chosen by Name, and whether it is enabled by Tag. Tag is "1" only while
            // a flow control is the grid's child, which is set by DeviceSelectTbtnClick or the
            // Link tab.
            MenuItem CopyAndPasteItem = sender as MenuItem;
            switch (CopyAndPasteItem.Name.ToString())
            {
                case "CopyParName":
                    if (CopyAndPasteItem.Tag.ToString().Equals("1"))
                    {
                        // Assumes Children[0] is a flow control. This holds while Tag is "1",
                        // because the list view sets it to "0".
                        PRILEREN_DeviceFlow_UserControl dfUser = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Device_Grid.Children[0];
                        for (int i = 0; i < dfUser.PRILEREN_DeviceFlow_Right.PRILEREN_DeviceFlow_Right_Grid.Children.Count; i++)
                        {
                            Button button = (Button)dfUser.PRILEREN_DeviceFlow_Right.PRILEREN_DeviceFlow_Right_Grid.Children[i];
                            if (button.IsFocused)
                            {
                                // The copied parameter lives in static fields of
                                // PRILEREN_DeviceFlow_Right_UserControl. A copy made in one
                                // device's view can therefore be pasted into another's.
                                PRILEREN_DeviceFlow_Right_UserControl.copySoureTag = Convert.ToInt32(button.Tag.ToString());
                                PRILEREN_DeviceFlow_Right_UserControl.copySoureObj = dfUser.PRILEREN_DeviceFlow_Right.SoureObjBack(PRILEREN_DeviceFlow_Right_UserControl.copySoureTag);
                                dfUser.PRILEREN_DeviceFlow_Right.Cursor = Cursors.ArrowCD;
                            }
                        }
                    }
                    break;
                case "PasteParName":
                    if (CopyAndPasteItem.Tag.ToString().Equals("1"))
                    {
                        PRILEREN_DeviceFlow_UserControl dfUser = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Device_Grid.Children[0];
                        // Nothing is pasted into a device whose Lock is 1.
                        if (!dfUser.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals(1))
                        {
                            for (int i = 0; i < dfUser.PRILEREN_DeviceFlow_Right.PRILEREN_DeviceFlow_Right_Grid.Children.Count; i++)
                            {
                                Button button = (Button)dfUser.PRILEREN_DeviceFlow_Right.PRILEREN_DeviceFlow_Right_Grid.Children[i];
                                if (button.IsFocused)
                                {
                                    if (PRILEREN_DeviceFlow_Right_UserControl.copySoureTag != -1)
                                    {
                                        // Pasting is allowed only when both tags give the same
                                        // remainder modulo 7. Source 3 can go to 10 or 17 (both
                                        // give 3) but not to 4. A tag of −1 means nothing has been
                                        // copied yet.
                                        if (((Convert.ToInt32(button.Tag.ToString()) % 7) == (PRILEREN_DeviceFlow_Right_UserControl.copySoureTag % 7)) && (PRILEREN_DeviceFlow_Right_UserControl.copySoureObj != null))
                                        {
                                            dfUser.PRILEREN_DeviceFlow_Right.PasteSoureObjBack(Convert.ToInt32(button.Tag.ToString()), PRILEREN_DeviceFlow_Right_UserControl.copySoureObj);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens a tool window chosen by the menu item's Tag. Every window is owned by
        /// Application.Current.MainWindow. Most are shown without blocking, but Export Preset opens
        /// as a modal dialog.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item_Click = sender as MenuItem;

            switch (item_Click.Tag.ToString())
            {
                case "NewDevice":
                    PRILEREN_MainTools_NewDevice_Window newDevice = new PRILEREN_MainTools_NewDevice_Window(this);
                    newDevice.Owner = Application.Current.MainWindow;
                    newDevice.Show();
                    break;
                case "OpenDevice":
                    // The open-device window receives the whole OnlineDevicesList, including the
                    // OpenDevicesList table shared by every row.
                    PRILEREN_MainTools_OpenDevice_Window openDevice = new PRILEREN_MainTools_OpenDevice_Window(OnlineDevicesList);
                    openDevice.Owner = Application.Current.MainWindow;
                    openDevice.Show();
                    break;
                case "SaveDevice": 
                    PRILEREN_MainTools_SaveDevice_Window saveDevice = new PRILEREN_MainTools_SaveDevice_Window(dtDevicesList);
                    saveDevice.Owner = Application.Current.MainWindow;
                    saveDevice.Show();
                    break;
                case "CopyAndPasteDevice":
                    PRILEREN_MainTools_CopyAndPasteDevice_Window copyAndPasteDevice = new PRILEREN_MainTools_CopyAndPasteDevice_Window();
                    copyAndPasteDevice.Owner = Application.Current.MainWindow;
                    copyAndPasteDevice.Show();
                    break;
                case "ImportPreset":
                    PRILEREN_MainTools_ImportPreset_Window inportPreset = new PRILEREN_MainTools_ImportPreset_Window();
                    inportPreset.Owner = Application.Current.MainWindow;
                    inportPreset.Show();
                    break;
                case "ExportPreset":
                    // Stored in ExportPreset before ShowDialog blocks. Preset replies that arrive
                    // while the dialog is open then reach it through CmdProcess.
                    ExportPreset = new PRILEREN_MainTools_ExportPreset_Window(this);
                    ExportPreset.Owner = Application.Current.MainWindow;
                    ExportPreset.ShowDialog();
                    break;
                case "CopyAndPastePreset":
                    PRILEREN_MainTools_CopyAndPastePreset_Window copyAndPastePreset = new PRILEREN_MainTools_CopyAndPastePreset_Window();
                    copyAndPastePreset.Owner = Application.Current.MainWindow;
                    copyAndPastePreset.Show();
                    break;
                case "DeleteDevice":
                    PRILEREN_MainTools_DeleteDevice_Window deleteDevice = new PRILEREN_MainTools_DeleteDevice_Window(this);
                    deleteDevice.Owner = Application.Current.MainWindow;
                    deleteDevice.Show();
                    break;
                case "PowerDelay":
                    PRILEREN_MainTools_PowerDelay_Window powerDelay = new PRILEREN_MainTools_PowerDelay_Window();
                    powerDelay.Owner = Application.Current.MainWindow;
                    powerDelay.Show();
                    break;
                case "LcdDispaly":
                    PRILEREN_MainTools_LcdDisplay_Window lcdDispaly = new PRILEREN_MainTools_LcdDisplay_Window();
                    lcdDispaly.Owner = Application.Current.MainWindow;
                    lcdDispaly.Show();
                    break;
                case "TimeLimited":
                    PRILEREN_MainTools_TimeLimited_Window timeLimited = new PRILEREN_MainTools_TimeLimited_Window();
                    timeLimited.Owner = Application.Current.MainWindow;
                    timeLimited.Show();
                    break;
                case "FactoryDefault":
                    PRILEREN_MainTools_FactoryDefault_Window factoryDefault = new PRILEREN_MainTools_FactoryDefault_Window();
                    factoryDefault.Owner = Application.Current.MainWindow;
                    factoryDefault.Show();
                    break;
                case "LockDevice":
                    // Lock and Unlock open the same window and differ only in the second argument,
                    // 1 for Lock and 0 for Unlock.
                    PRILEREN_MainTools_LockDevice_Window lockDevice = new PRILEREN_MainTools_LockDevice_Window(0,1,0,0);
                    lockDevice.Owner = Application.Current.MainWindow;
                    lockDevice.Show();
                    break;
                case "UnlockDevice":
                    PRILEREN_MainTools_LockDevice_Window unlockDevice = new PRILEREN_MainTools_LockDevice_Window(0, 0,0,0);
                    unlockDevice.Owner = Application.Current.MainWindow;
                    unlockDevice.Show();
                    break;
                case "Password":
                    // Uses the slot currently chosen in the device list view.
                    PRILEREN_MainTools_Password_Window password = new PRILEREN_MainTools_Password_Window(DeviceList.selectID);
                    password.Owner = Application.Current.MainWindow;
                    password.Show();
                    break;
                case "UpdateFirmware":
                    // Kept in updateWindow so that CmdProcess can add each O_UPGRADE_SENDSYSINFO
                    // reply to it.
                    updateWindow = new PRILEREN_MainTools_UpdateFirmware_Window(this);
                    updateWindow.Owner = Application.Current.MainWindow;
                    updateWindow.Show();
                    break;
                case "AboutProduct":
                    PRILEREN_MainTools_AboutProduct_Window aboutProduct = new PRILEREN_MainTools_AboutProduct_Window();
                    aboutProduct.Owner = Application.Current.MainWindow;
                    aboutProduct.Show();
                    break;
                case "AboutSoft":
                    PRILEREN_MainTools_AboutSoftWare_Window aboutSoftWare = new PRILEREN_MainTools_AboutSoftWare_Window();
                    aboutSoftWare.Owner = Application.Current.MainWindow;
                    aboutSoftWare.Show();
                    break;
            }

            return;
        }

        /// <summary>
        /// On close, sendFun is disposed and then the process ends itself the same way the Close
        /// caption button does.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            // sendFun is disposed before the process is killed, while the process is still
            // running.
            sendFun.Dispose();

            System.Diagnostics.Process current = System.Diagnostics.Process.GetCurrentProcess();
            System.Diagnostics.Process[] currentuser = System.Diagnostics.Process.GetProcessesByName(current.ProcessName);
            foreach (System.Diagnostics.Process uu in currentuser)
            {
                if (uu.Id == current.Id)
                {
                    uu.Kill();
                }
            }

            Environment.Exit(0);
            return;
        }

        /// <summary>
        /// Toolbar buttons are told apart by Name. New, Import and Export open the same windows as
        /// the menu. Copy and Paste repeat the menu logic but read the Tags of the menu items
        /// CopyParName and PasteParName.
        /// </summary>
        private void PRILEREN_Main_Windows_Tools_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;

            switch (button.Name.ToString())
            {
                case "PRILEREN_Main_Windows_ToolsNew":
                    PRILEREN_MainTools_NewDevice_Window newDevice = new PRILEREN_MainTools_NewDevice_Window(this);
                    newDevice.Owner = Application.Current.MainWindow;
                    newDevice.Show();
                    break;
                // Open and Save have no action on the toolbar. They are reachable only through the
                // menu.
                case "PRILEREN_Main_Windows_ToolsOpen":
                    break;
                case "PRILEREN_Main_Windows_ToolsSave":
                    break;
                case "PRILEREN_Main_Windows_ToolsInport":
                    PRILEREN_MainTools_ImportPreset_Window inportPreset = new PRILEREN_MainTools_ImportPreset_Window();
                    inportPreset.Owner = Application.Current.MainWindow;
                    inportPreset.Show();
                    break;
                case "PRILEREN_Main_Windows_ToolsExport":
                    ExportPreset = new PRILEREN_MainTools_ExportPreset_Window(this);
                    ExportPreset.Owner = Application.Current.MainWindow;
                    ExportPreset.ShowDialog();
                    break;
                case "PRILEREN_Main_Windows_ToolsCopy":
                    // Copy reads the focused parameter button from the shown flow view into the
                    // shared static copy fields. The enable check is the Tag that
                    // DeviceSelectTbtnClick and the tab handler set.
                    if (CopyParName.Tag.ToString().Equals("1"))
                    {
                        PRILEREN_DeviceFlow_UserControl dfUser = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Device_Grid.Children[0];
                        for (int i = 0; i < dfUser.PRILEREN_DeviceFlow_Right.PRILEREN_DeviceFlow_Right_Grid.Children.Count; i++)
                        {
                            Button childButton = (Button)dfUser.PRILEREN_DeviceFlow_Right.PRILEREN_DeviceFlow_Right_Grid.Children[i];
                            if (childButton.IsFocused)
                            {
                                PRILEREN_DeviceFlow_Right_UserControl.copySoureTag = Convert.ToInt32(childButton.Tag.ToString());
                                PRILEREN_DeviceFlow_Right_UserControl.copySoureObj = dfUser.PRILEREN_DeviceFlow_Right.SoureObjBack(PRILEREN_DeviceFlow_Right_UserControl.copySoureTag);
                                dfUser.PRILEREN_DeviceFlow_Right.Cursor = Cursors.ArrowCD;
                            }
                        }
                    }
                    break;
                case "PRILEREN_Main_Windows_ToolsPaste":
                    if (PasteParName.Tag.ToString().Equals("1"))
                    {
                        PRILEREN_DeviceFlow_UserControl dfUser = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Device_Grid.Children[0];
                        // Same rules as the menu paste: no paste into a locked device, a source
                        // must exist, and both tags must give the same remainder modulo 7.
                        if (!dfUser.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals(1))
                        {
                            for (int i = 0; i < dfUser.PRILEREN_DeviceFlow_Right.PRILEREN_DeviceFlow_Right_Grid.Children.Count; i++)
                            {
                                Button childButton = (Button)dfUser.PRILEREN_DeviceFlow_Right.PRILEREN_DeviceFlow_Right_Grid.Children[i];
                                if (childButton.IsFocused)
                                {
                                    if (PRILEREN_DeviceFlow_Right_UserControl.copySoureTag != -1)
                                    {
                                        if (((Convert.ToInt32(childButton.Tag.ToString()) % 7) == (PRILEREN_DeviceFlow_Right_UserControl.copySoureTag % 7)) && (PRILEREN_DeviceFlow_Right_UserControl.copySoureObj != null))
                                        {
                                            dfUser.PRILEREN_DeviceFlow_Right.PasteSoureObjBack(Convert.ToInt32(childButton.Tag.ToString()), PRILEREN_DeviceFlow_Right_UserControl.copySoureObj);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The BackPress member for this window. Whatever last_cmd_state holds, it returns without
        /// changing any state.
        /// </summary>
        public void Backfun(byte addr ,byte cmd,byte x,byte y,byte last_cmd_state)
        {
            if (last_cmd_state.Equals(1))
            {
                return;
            }
        }
 
        /// <summary>
        /// Rebuilds frames from HID reports. A frame's header gives its address and total length. A
        /// frame longer than one report is gathered in ReivedBuff until crrentLen reaches that
        /// length. Each whole frame is cut to its length, passed through byteArrayCRC, and its
        /// payload goes to CmdProcess. Frames whose address is outside 1..32 are dropped.
        /// </summary>
        public void ShowCallFun(report myRP)
        {
            // An empty buffer means this report starts a frame, so its first bytes are read as the
            // header.
            if (ReivedBuff.Count == 0)
            {
                headerData = (Type_Header)PublicFuntion_Common.ByteToStruct(myRP.reportBuff, typeof(Type_Header));

                if ((headerData.addr >= 1) && (headerData.addr <= 32))
                {
                    // The frame is longer than this report, so the report is stored and counted
                    // and the frame stays open for later reports.
                    if (headerData.length > myRP.reportBuff.Length)
                    {
                        ReivedBuff.Add(myRP.reportBuff);
                        crrentLen = crrentLen + myRP.reportBuff.Length;
                    }
                    else
                    {
                        // The whole frame fits in this report. Bytes beyond headerData.length are
                        // cut off before the check, and the frame is closed whether or not the
                        // check passes.
                        byte[] currentBuff = PublicFuntion_Common.ClipByteArray(myRP.reportBuff, 0, (int)headerData.length);
                        if (PublicFuntion_Common.byteArrayCRC(currentBuff))
                        {
                            if ((headerData.length >= 14) && (headerData.length <= currentBuff.Length))
                            {
                                // The payload starts at byte 12 and is length − 14 bytes long,
                                // leaving out the first 12 and the last 2 bytes of the frame. A
                                // 40-byte frame gives bytes 12 to 37, 26 bytes in all. Frames
                                // shorter than 14 bytes are skipped.
                                byte[] data = PublicFuntion_Common.ClipByteArray(currentBuff, 12, (int)(headerData.length - 14));
                                CmdProcess(headerData, data);
                            }
                        }
                        // Setting addr to 0 closes the frame, so a later report that goes to the
                        // continuation branch with an empty state fails the address check.
                        headerData.addr = 0;
                        crrentLen = 0;
                    }
                }
            }
            else
            {
                // Continuation: the report is added only while a frame is open with a valid
                // address.
                if ((headerData.addr >= 1) && (headerData.addr <= 32))
                {
                    crrentLen = crrentLen + myRP.reportBuff.Length;
                    ReivedBuff.Add(myRP.reportBuff);

                    // For example, with a header length of 150 and 64-byte reports, the count goes
                    // 64, 128, 192. At 192 the reports are joined in arrival order, cut to 150
                    // bytes, and bytes 12 to 147 are passed on.
                    if (crrentLen >= headerData.length)
                    {
                        byte[] currentBuff = new byte[0];
                        for(int i = 0;i < ReivedBuff.Count;i++)
                        {
                            currentBuff = PublicFuntion_Common.MergerByteArray(currentBuff, ReivedBuff[i]);
                        }
                        if (currentBuff.Length >= (int)headerData.length)
                        {
                            byte[] crcBuff = PublicFuntion_Common.ClipByteArray(currentBuff, 0, (int)headerData.length);
                            if (PublicFuntion_Common.byteArrayCRC(crcBuff))
                            {
                                if ((headerData.length >= 14) && (headerData.length <= crcBuff.Length))
                                {
                                    byte[] data = PublicFuntion_Common.ClipByteArray(crcBuff, 12, (int)(headerData.length - 14));
                                    CmdProcess(headerData, data);
                                }
                            }
                        }
                        // The state is cleared once the count is reached, even if the check
                        // failed, so the next report starts a new frame.
                        ReivedBuff.Clear();
                        crrentLen = 0;
                        headerData.addr = 0;
                    }
                } 
            }
        }

        /// <summary>
        /// Acts on a checked frame by its Cmd, but only while demo mode is off. Every case first
        /// checks that addr is 1..32. Every case then signals SendMessageHelper._whRev. revPntBack
        /// is reset to −1 only when it equals the frame's PktCnt, except for monitor replies, which
        /// always reset it.
        /// </summary>
        public void CmdProcess(Type_Header headerData, byte[] data)
        {
            // While the Demo toggle is checked, all incoming frames are ignored, so live data
            // cannot overwrite the demo display.
            if (PRILEREN_Main_Windows_ToolsDemo.IsChecked == false)
            {
                switch (headerData.Cmd)
                {
                    case AppOP_Order.O_APPMSG_MSGREV://消息同步回复
                        if ((headerData.addr >= 1) && (headerData.addr <= 32))
                        {
                            // The record is used only if the payload holds at least one full
                            // Type_SysInfoSendType. A shorter payload still signals _whRev below.
                            if (data.Length >= Marshal.SizeOf(typeof(Type_SysInfoSendType)))
                            {
                                Type_SysInfoSendType sendSI = (Type_SysInfoSendType)PublicFuntion_Common.ByteToStruct(data, typeof(Type_SysInfoSendType));
                                PRILEREN_DeviceFlow_UserControl dfUser = (PRILEREN_DeviceFlow_UserControl)dtDevicesList.Rows[headerData.addr - 1]["PRILEREN_DeviceFlow"];
                                dfUser.deviceAllInfor = sendSI;
                                // buffPackNum for this address is set to 0 on every system-info or
                                // monitor reply.
                                SendMessageHelper.buffPackNum[headerData.addr - 1] = 0;
                                // A slot that is shown but still offline is made online here. That
                                // is the end of the sequence started by the Query_SysInfo sent
                                // when the device first appeared. If the slot is already online,
                                // the reply is passed to revPressBack with cmd 1 and state 1.
                                if (dtDevicesList.Rows[headerData.addr - 1]["Collapsed"].ToString().Equals("Visible") && dtDevicesList.Rows[headerData.addr - 1]["IsOnline"].Equals(false))
                                {
                                    if (sendSI.SystemInfo_Storage.SystemSetting.Lock.Equals(1))
                                    {
                                        // Locked devices (Lock == 1) get the lock style on their
                                        // ID button. Others get the normal style.
                                        dfUser.deviceSelectTbtn.Style = (Style)this.FindResource("PRILEREN_Main_StyleLock_DriverID");
                                    }
                                    else
                                    {
                                        dfUser.deviceSelectTbtn.Style = (Style)this.FindResource("PRILEREN_Main_Style_DriverID");
                                    }

                                    IsOnlineRereshFun(headerData.addr - 1, 0, false);
                                    PRILEREN_DeviceList_UserControl.InitSystemInfoData((byte)(headerData.addr - 1), sendSI);
                                }
                                else
                                {
                                    if (SendMessageHelper.revPressBack != null)
                                    {
                                        SendMessageHelper.revPressBack.Backfun(headerData.addr, 1, 0, 0, 1);
                                    }
                                }
                            }
                            // revPntBack is cleared only when it matches this frame's packet
                            // count, so a reply to an earlier request leaves the current request
                            // marked as pending.
                            if (SendMessageHelper.revPntBack.Equals((int)headerData.PktCnt))
                            {
                                SendMessageHelper.revPntBack = -1;
                            }
                            SendMessageHelper._whRev.Set();
                        }
                        break;
                    case AppOP_Order.O_UPGRADE_SENDSYSINFO://区分反馈指令
                        if ((headerData.addr >= 1) && (headerData.addr <= 32))
                        {
                            Type_UPGRADE_SYSINFO sendSI = (Type_UPGRADE_SYSINFO)PublicFuntion_Common.ByteToStruct(data, typeof(Type_UPGRADE_SYSINFO));
                            if (updateWindow != null)
                            {
                                updateWindow.AddOneDevice(headerData.addr, sendSI);
                            }

                            if (SendMessageHelper.revPntBack.Equals((int)headerData.PktCnt))
                            {
                                SendMessageHelper.revPntBack = -1;
                            }
                            SendMessageHelper._whRev.Set();
                        }
                        break;
                    case AppOP_Order.O_APPMSG_PRESET_LOAD://预设指令
                        if ((headerData.addr >= 1) && (headerData.addr <= 32))
                        {
                            // The payload must hold a Type_CMDPacket followed by a
                            // Type_Preset_Net. The packet is read from the front and the preset
                            // from the bytes after it.
                            if (data.Length >= Marshal.SizeOf(typeof(Type_Preset_Net)) + Marshal.SizeOf(typeof(Type_CMDPacket)))
                            {
                                Type_CMDPacket cmdpacket = (Type_CMDPacket)PublicFuntion_Common.ByteToStruct(PublicFuntion_Common.ClipByteArray(data, 0, Marshal.SizeOf(typeof(Type_CMDPacket))), typeof(Type_CMDPacket));

                                Type_Preset_Net fpresent = (Type_Preset_Net)PublicFuntion_Common.ByteToStruct(PublicFuntion_Common.ClipByteArray(data, Marshal.SizeOf(typeof(Type_CMDPacket)), data.Length - Marshal.SizeOf(typeof(Type_CMDPacket))), typeof(Type_Preset_Net));

                                PRILEREN_DeviceFlow_UserControl user = (PRILEREN_DeviceFlow_UserControl)dtDevicesList.Rows[headerData.addr - 1]["PRILEREN_DeviceFlow"];
                                // Y is 1-based: Y = 3 writes presetList[2], replacing the entry
                                // already stored there.
                                user.presetList[cmdpacket.Y - 1] = fpresent;
                                if (ExportPreset != null)
                                {
                                    ExportPreset.ReFreshOcclusionWindow(user, cmdpacket.Y - 1);
                                }                              
                            }
                            if (SendMessageHelper.revPntBack.Equals((int)headerData.PktCnt))
                            {
                                SendMessageHelper.revPntBack = -1;
                            }
                            SendMessageHelper._whRev.Set();
                        }
                        break;

                    case AppOP_Order.O_APPMSG_SENDMONITOR://监测消息返回
                        if ((headerData.addr >= 1) && (headerData.addr <= 32))
                        {
                            if (data.Length >= Marshal.SizeOf(typeof(Type_Monitor)))
                            {
                                // Any full monitor reply sets this address's buffPackNum back to 0
                                // before the reply is examined further.
                                SendMessageHelper.buffPackNum[headerData.addr - 1] = 0;
                                Type_Monitor monitor = (Type_Monitor)PublicFuntion_Common.ByteToStruct(data, typeof(Type_Monitor));
                                // last_pck_num 0, from an address other than newIDBuff, is treated
                                // as a routine status report. Anything else is treated as a reply
                                // to a command.
                                if ((monitor.last_pck_num.Equals(0) && (!headerData.addr.Equals(PRILEREN_DeviceList_UserControl.newIDBuff))))
                                {
                                    if (dtDevicesList.Rows[headerData.addr - 1]["IsOnline"].Equals(false))
                                    {
                                        // A device heard for the first time gets a visible but
                                        // offline button, and a system-info query is queued. Its
                                        // reply (O_APPMSG_MSGREV) then marks the slot online. A
                                        // slot already shown is marked online at once.
                                        if (dtDevicesList.Rows[headerData.addr - 1]["Collapsed"].ToString().Equals("Collapsed"))
                                        {
                                            AddOneDeviceButtonFun(headerData.addr - 1, "Visible", false);
                                            RulerDeviceButtonFun(false);
                                            sendFun.EnqueueTask(PRILEREN_Main_Order.Query_SysInfo(headerData.addr));
                                        }
                                        else
                                        {
                                            IsOnlineRereshFun(headerData.addr - 1, 0, false);
                                        }

                                    }
                                    else
                                    {
                                        // Only online slots have their levels shown. The
                                        // time-limit flag then decides whether this address is
                                        // listed in the warning window.
                                        PRILEREN_DeviceList_UserControl.MonitorRefreshFun((byte)(headerData.addr - 1), monitor);

                                        if (monitor.MonitorInfor.state_TimeMessage.Equals((byte)1))
                                        {
                                            if (warningWindow == null)
                                            {
                                                warningWindow = new PRILEREN_Main_TimeLimiyedWarning_Window(this);
                                                warningWindow.IDList.Add(headerData.addr);
                                                warningWindow.RefreshText("All time is running out, please contact the manufacturer!");

                                                warningWindow.Owner = Application.Current.MainWindow;
                                                warningWindow.Show();
                                            }
                                            else
                                            {
                                                // An address is added only once. Repeat reports from
                                                // a device already listed leave the window alone.
                                                if (warningWindow.IDList.IndexOf(headerData.addr) < 0)
                                                {
                                                    warningWindow.IDList.Add(headerData.addr);
                                                    warningWindow.RefreshText("All time is running out, please contact the manufacturer!");
                                                }
                                            }
                                        }else
                                        {
                                            // When a device reports the flag cleared, it is
                                            // removed from the list. The shared warning window
                                            // closes and is set to null once no listed address
                                            // remains.
                                            if (warningWindow != null)
                                            {
                                                if(warningWindow.IDList.IndexOf(headerData.addr) >= 0)
                                                {
                                                    warningWindow.IDList.Remove(headerData.addr);
                                                }
                                                if(warningWindow.IDList.Count == 0)
                                                {
                                                    warningWindow.Close();
                                                    warningWindow = null;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Command replies go to revPressBack only for the address in
                                    // newIDBuff or when last_pck_num equals revPntBack. This skips
                                    // replies to commands no longer awaited.
                                    if (headerData.addr.Equals(PRILEREN_DeviceList_UserControl.newIDBuff) || (Convert.ToInt32(monitor.last_pck_num).Equals(SendMessageHelper.revPntBack)))
                                    {
                                        if (SendMessageHelper.revPressBack != null)
                                        {
                                            SendMessageHelper.revPressBack.Backfun(headerData.addr, (byte)monitor.MonitorInfor.cmd, (byte)monitor.MonitorInfor.X, (byte)monitor.MonitorInfor.Y, monitor.last_cmd_state);
                                        }
                                    }
                                }
                            }

                            // Unlike the other cases, revPntBack is reset to −1 here for every
                            // monitor reply, after _whRev has been signalled.
                            SendMessageHelper._whRev.Set();
                            SendMessageHelper.revPntBack = -1;
                        }
                        break;
                    case AppOP_Order.O_APPMSG_SENDLIMITEDTIME:
                        if ((headerData.addr >= 1) && (headerData.addr <= 32))
                        {
                            if (data.Length >= Marshal.SizeOf(typeof(Type_LimitedTime)))
                            {
                                Type_LimitedTime wts = (Type_LimitedTime)PublicFuntion_Common.ByteToStruct(data, typeof(Type_LimitedTime));
                                PRILEREN_DeviceFlow_UserControl dfUser = (PRILEREN_DeviceFlow_UserControl)dtDevicesList.Rows[headerData.addr - 1]["PRILEREN_DeviceFlow"];
                                // The received time limits replace the LimitedTime part of the
                                // slot's stored record. The change is then reported to
                                // revPressBack as O_APPMSG_GetLIMITEDTIME with state 1.
                                dfUser.deviceAllInfor.SystemInfo_Storage.LimitedTime = wts;
                                if (SendMessageHelper.revPressBack != null)
                                {
                                    SendMessageHelper.revPressBack.Backfun(headerData.addr, (byte)Syspara_Struct.O_APPMSG_GetLIMITEDTIME, (byte)0x00, (byte)0x00, 0x01);
                                }
                            }
                            if (SendMessageHelper.revPntBack.Equals((int)headerData.PktCnt))
                            {
                                SendMessageHelper.revPntBack = -1;
                            }
                            SendMessageHelper._whRev.Set();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Checked: demo mode is set in SendMessageHelper, and every shown slot is marked online as
        /// a demo. If no slot is shown, slot index 1 (ID 2) is made into a demo slot. Unchecked:
        /// every shown slot is marked offline.
        /// </summary>
        private void PRILEREN_Main_Windows_ToolsDemo_Click(object sender, RoutedEventArgs e)
        {
            if (PRILEREN_Main_Windows_ToolsDemo.IsChecked == true)
            {
                SendMessageHelper.isDemo = true;
                int count = 0;
                for (int i = 0; i < dtDevicesList.Rows.Count; i++)
                {
                    // Each slot switched here changes onlineVisibleNum by one through
                    // IsOnlineRereshFun.
                    if (dtDevicesList.Rows[i]["Collapsed"].Equals("Visible"))
                    {
                        IsOnlineRereshFun(i, 0, true);
                        count++;
                    }
                }
                if (count == 0)
                {
                    // Index 1 is ID 2. The button is shown, the bar is laid out again, and the
                    // slot is marked online in that order, and the list view is then filled from
                    // the slot's stored record.
                    AddDemoOneDeviceButtonFun(1, "demo",true);
                    RulerDeviceButtonFun(false);
                    IsOnlineRereshFun(1, 0, true);

                    PRILEREN_DeviceFlow_UserControl dfUser = (PRILEREN_DeviceFlow_UserControl)dtDevicesList.Rows[1]["PRILEREN_DeviceFlow"];
                    PRILEREN_DeviceList_UserControl.InitSystemInfoData(1, dfUser.deviceAllInfor);
                }
 
            }
            else
            {
                SendMessageHelper.isDemo = false;
                for (int i = 0; i < dtDevicesList.Rows.Count; i++)
                {
                    if (dtDevicesList.Rows[i]["Collapsed"].Equals("Visible"))
                    {
                        IsOnlineRereshFun(i, 1,false);
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Toolbar toggles chosen by Name. Mute and Power queue one command per online, unlocked
        /// slot and pass the shared select mask along. Unlock opens the lock window instead.
        /// </summary>
        private void PRILEREN_Main_Windows_Tools_ToggleButtonClick(object sender, RoutedEventArgs e)
        {
            ToggleButton button = sender as ToggleButton;
            switch (button.Name.ToString())
            {
                case "PRILEREN_Main_Windows_ToolsMute":
                    for (int i = 0; i < dtDevicesList.Rows.Count; i++)
                    {
                        if (dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                        {
                            PRILEREN_DeviceFlow_UserControl user = ((PRILEREN_DeviceFlow_UserControl)dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"]);
                            if (!user.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals(1))
                            {
                                // Convert.ToByte on the toggle's bool? gives 1 when checked and 0
                                // when unchecked, so the command carries the toggle's new state.
                                sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_Output_Mute(this, (byte)(i + 1), PRILEREN_DeviceFlow_UserControl.select, Convert.ToByte(button.IsChecked), (PRILEREN_DeviceFlow_UserControl)dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"]));
                            }
                        }
                    }
                    break;
                case "PRILEREN_Main_Windows_ToolsPower":
                    for (int i = 0; i < dtDevicesList.Rows.Count; i++)
                    {
                        if (dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                        {
                            PRILEREN_DeviceFlow_UserControl user = ((PRILEREN_DeviceFlow_UserControl)dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"]);
                            if (!user.deviceAllInfor.SystemInfo_Storage.SystemSetting.Lock.Equals(1))
                            {
                                sendFun.EnqueueTask(PRILEREN_DeviceList_Order.Set_DevicePowerSwitch((byte)(i + 1), PRILEREN_DeviceFlow_UserControl.select, Convert.ToByte(button.IsChecked)));
                            }
                        }
                    }
                    break;
                case "PRILEREN_Main_Windows_ToolsUnLock":
                    // The second argument is 1 when the toggle has just been checked and 0
                    // otherwise. The fourth argument is 2, while the menu's Lock and Unlock pass
                    // 0.
                    PRILEREN_MainTools_LockDevice_Window lockDevice = new PRILEREN_MainTools_LockDevice_Window(0, Convert.ToByte(button.IsChecked), 0, 2);
                    lockDevice.Owner = Application.Current.MainWindow;
                    lockDevice.Show();
                    // The toggle is flipped back right after the window opens, so the click itself
                    // leaves its checked state unchanged.
                    button.IsChecked = !button.IsChecked;
                    break;
            }
            return;
        }
    }
}

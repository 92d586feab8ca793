/*
 * Drives a panel of processing-block buttons whose integer Tag packs two values: Tag % 7 picks the
 * block type (0 input, 1 boost, 2 crossover, 3 EQ, 4 delay, 5 limiter, 6 output, going by the
 * windows opened) and Tag / 7 picks the channel. Double-clicking a button opens that block's
 * editor window, owned by the main window and added to the parent control's wondowList. Ctrl+C
 * copies the block's current settings from the parent's deviceAllInfor into a static clipboard
 * (copySoureTag, copySoureObj). Ctrl+V on a button of the same block type passes that clipboard to
 * PRILEREN_DeviceFlow_Right_Order, whose Data_Return results go onto PRILEREN_Main_Window.sendFun
 * when the address test passes. Mouse enter and leave switch the cursor to show valid paste
 * targets, and the two refresh methods reach every window registered in wondowList.
 */
using PRILEREN.DLL_Common;
using PRILEREN.DLL_DspFlow;
using PRILEREN.ParaUserControlOrder;
using PRILEREN.ParaWindows;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
namespace PRILEREN.ParaUserControl
{
    /// <summary>
    /// PRILEREN_DeviceFlow_Right_UserControl.xaml 的交互逻辑
    /// </summary>
    public partial class PRILEREN_DeviceFlow_Right_UserControl : UserControl,BackPress
    {
        /// <summary>
        /// Resolved again on every access rather than cached, so it always reflects the current
        /// parent; the handlers below read it many times per call, and each read repeats the walk
        /// and its casts.
        /// </summary>
        public PRILEREN_DeviceFlow_UserControl paraentDeviceFlow
        {
            get
            {
                // This walks exactly three levels up the visual tree: this control, then a Grid,
                // then a Grid, then PRILEREN_DeviceFlow_UserControl. If the control is nested any
                // other way, a cast throws InvalidCastException; if a parent is missing, it throws
                // NullReferenceException. Every use of paraentDeviceFlow depends on this layout.
                Grid grid1 = (Grid)this.Parent;
                Grid grid = (Grid)grid1.Parent;
                return (PRILEREN_DeviceFlow_UserControl)grid.Parent;
            }
        }
        public PRILEREN_DeviceFlow_Right_UserControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Static, so one clipboard is shared by every instance of this control, and a copy made in
        /// one instance can be pasted in another; -1 means nothing is copied. Example: Tag 10 gives
        /// type 10 % 7 = 3 and channel 10 / 7 = 1.
        /// </summary>
        public static int copySoureTag = -1;
        /// <summary>
        /// Holds the snapshot built by SoureObjBack for copySoureTag; its runtime type must match
        /// copySoureTag % 7, because PasteSoureObjBack casts it by that value.
        /// </summary>
        public static object copySoureObj = null;
        /// <summary>
        /// 设计界面弹出新窗口实现
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Button button=sender as Button;
            // Opening any editor cancels a pending copy and restores the normal cursor, so a later
            // Ctrl+V does nothing until Ctrl+C is pressed again.
            copySoureTag = -1;
            copySoureObj = null;
            Cursor = Cursors.Arrow;
            // Tag must hold an integer string; a null Tag or non-numeric text throws here. A
            // negative Tag gives a negative remainder in C#, which matches no case, so no window
            // opens.
            switch (Convert.ToInt32(button.Tag.ToString()) % 7)
            {
                case 0:
                    PRILEREN_DeviceFlow_InPutInterface_Window prileRen_DeviceFlow_InPutInterface_Window1 = new PRILEREN_DeviceFlow_InPutInterface_Window(paraentDeviceFlow);
                    prileRen_DeviceFlow_InPutInterface_Window1.Owner = Application.Current.MainWindow;
                    prileRen_DeviceFlow_InPutInterface_Window1.Show();
                    // Adding the window to wondowList is what lets AllWindowsRefreshfun and
                    // AllWindowsParaRefreshfun reach it later; a window opened without this step
                    // would never be refreshed.
                    paraentDeviceFlow.wondowList.Add(prileRen_DeviceFlow_InPutInterface_Window1);
                    break;
                case 1:
                    PRILEREN_DeviceFlow_BoostInterface_Window prileRen_DeviceFlow_BoostInterface_Window1 = new PRILEREN_DeviceFlow_BoostInterface_Window(paraentDeviceFlow);
                    prileRen_DeviceFlow_BoostInterface_Window1.Owner = Application.Current.MainWindow;
                    prileRen_DeviceFlow_BoostInterface_Window1.Show();
                    paraentDeviceFlow.wondowList.Add(prileRen_DeviceFlow_BoostInterface_Window1);
                    break;
                case 2:
                    PRILEREN_DeviceFlow_XoverInterface_Window prileRen_DeviceFlow_XoverInterface_Window = new PRILEREN_DeviceFlow_XoverInterface_Window(paraentDeviceFlow);
                    prileRen_DeviceFlow_XoverInterface_Window.Owner = Application.Current.MainWindow;
                    prileRen_DeviceFlow_XoverInterface_Window.Show();
                    paraentDeviceFlow.wondowList.Add(prileRen_DeviceFlow_XoverInterface_Window);
                    break;
                case 3:
                    // Only the EQ window also gets the channel. Example: Tag 17 gives 17 % 7 = 3,
                    // which selects EQ, and 17 / 7 = 2, which is the channel passed in. The other
                    // windows get only the parent control.
                    PRILEREN_DeviceFlow_EQInterface_Window prileRen_DeviceFlow_EQInterface_Window = new PRILEREN_DeviceFlow_EQInterface_Window(paraentDeviceFlow,Convert.ToInt32(button.Tag.ToString()) / 7);
                    prileRen_DeviceFlow_EQInterface_Window.Owner = Application.Current.MainWindow;
                    prileRen_DeviceFlow_EQInterface_Window.Show();
                    paraentDeviceFlow.wondowList.Add(prileRen_DeviceFlow_EQInterface_Window);
                    break;
                case 4:
                    PRILEREN_DeviceFlow_DelayInterface_Window prileRen_DeviceFlow_DelayInterface_Window = new PRILEREN_DeviceFlow_DelayInterface_Window(paraentDeviceFlow);
                    prileRen_DeviceFlow_DelayInterface_Window.Owner = Application.Current.MainWindow;
                    prileRen_DeviceFlow_DelayInterface_Window.Show();
                    paraentDeviceFlow.wondowList.Add(prileRen_DeviceFlow_DelayInterface_Window);
                    break;
                case 5:
                    PRILEREN_DeviceFlow_LimiterInterface_Window prileRen_DeviceFlow_LimiterInterface_Window = new PRILEREN_DeviceFlow_LimiterInterface_Window(paraentDeviceFlow);
                    prileRen_DeviceFlow_LimiterInterface_Window.Owner = Application.Current.MainWindow;
                    prileRen_DeviceFlow_LimiterInterface_Window.Show();
                    paraentDeviceFlow.wondowList.Add(prileRen_DeviceFlow_LimiterInterface_Window);
                    break;
                case 6:
                    PRILEREN_DeviceFlow_OutPutInterface_Window prileRen_DeviceFlow_OutPutInterface_Window = new PRILEREN_DeviceFlow_OutPutInterface_Window(paraentDeviceFlow);
                    prileRen_DeviceFlow_OutPutInterface_Window.Owner = Application.Current.MainWindow;
                    prileRen_DeviceFlow_OutPutInterface_Window.Show();
                    paraentDeviceFlow.wondowList.Add(prileRen_DeviceFlow_OutPutInterface_Window);
                    break;
            }
        }
        private void Button_KeyDown(object sender, KeyEventArgs e)
        {                  
            // The modifier test masks the Control bit, so Ctrl+Shift+C also counts as a copy. The
            // tag is saved before SoureObjBack runs because both values are needed for later
            // pastes, and the ArrowCD cursor signals that a copy is pending.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.C)
            {
                Button button = sender as Button;
                copySoureTag = Convert.ToInt32(button.Tag.ToString());
                copySoureObj = SoureObjBack(copySoureTag);
                Cursor = Cursors.ArrowCD;
            }
            // A paste needs a pending copy and the same block type. Example: after copying Tag 3
            // (EQ, channel 0), pasting on Tag 10 matches because 10 % 7 = 3, while pasting on Tag
            // 4 is ignored. The clipboard is not cleared afterwards, so one copy can be pasted
            // onto several channels.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.V)
            {
                Button button = sender as Button;
                if (copySoureTag != -1)
                {
                    if (Convert.ToInt32(button.Tag.ToString()) % 7 == copySoureTag % 7)
                    {
                        // copySoureObj is null when the copied button was an output block (type
                        // 6), because SoureObjBack has no case for it, so output blocks can be
                        // copied but never pasted.
                        if (copySoureObj != null)
                        {
                            PasteSoureObjBack(Convert.ToInt32(button.Tag.ToString()), copySoureObj);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds a snapshot of one block's settings from the parent's deviceAllInfor, using tag /
        /// 7 as the index into the per-channel arrays. It returns null for type 6 or a negative
        /// tag. A channel index beyond an array's length throws IndexOutOfRangeException.
        /// </summary>
        public object SoureObjBack(int tag)
        {
            object objBack = null;
            int type = tag % 7;
            switch (type)
            {
                case 0:
                    Type_Copy_InPut type_InPut = new Type_Copy_InPut();
                    // Only channels 0 to 3 map to ch1 to ch4; for a higher channel, ch_LingMinDu
                    // keeps whatever value a new Type_Copy_InPut starts with.
                    switch (tag / 7)
                    {
                        case 0:
                            type_InPut.ch_LingMinDu = this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch1;
                            break;
                        case 1:
                            type_InPut.ch_LingMinDu = this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch2;
                            break;
                        case 2:
                            type_InPut.ch_LingMinDu = this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch3;
                            break;
                        case 3:
                            type_InPut.ch_LingMinDu = this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch4;
                            break;
                    }
                    // When mixrouter is null, the sensitivity is still copied and ch_mixrouter
                    // keeps its initial value, which the paste still sends.
                    if (paraentDeviceFlow.deviceAllInfor.DSPParameter.mixrouter != null)
                    {
                        type_InPut.ch_mixrouter = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.mixrouter[tag / 7];
                    }
                    objBack = type_InPut;
                    break;
                case 1:
                    Type_Copy_Boost type_Boost = new Type_Copy_Boost();
                    // Both arrays must be present; if either one is null, neither field is set,
                    // and the empty Type_Copy_Boost is still returned and can be pasted with its
                    // initial values.
                    if (this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost_bypass != null && this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost != null)
                    {
                        type_Boost.ch_dynamicbassboost_bypass = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost_bypass[tag / 7];
                        type_Boost.ch_dynamicbassboost = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[tag / 7];
                    }
                    objBack = type_Boost;
                    break;
                case 2:
                    Type_Copy_Xover type_Copy_Xover = new Type_Copy_Xover();
                    // All three sources must be non-null before any crossover field is copied;
                    // otherwise the returned object keeps its initial values for bypass, HPF and
                    // LPF alike.
                    if (this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass != null
                        && this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_hpf != null  && this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_lpf != null
                        )
                    {
                        type_Copy_Xover.ch_XOBypass = this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[tag / 7];
                        type_Copy_Xover.ch_hpf = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[tag / 7];
                        type_Copy_Xover.ch_lpf = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[tag / 7];
                    }
                    objBack = type_Copy_Xover;
                    break;
                case 3:
                    Type_Copy_EQ type_Copy_EQ = new Type_Copy_EQ();
                    if (this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass != null 
                        && paraentDeviceFlow.deviceAllInfor.DSPParameter.output_eq != null)
                    {
                        type_Copy_EQ.ch_EQBypass = this.paraentDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[tag / 7];
                        type_Copy_EQ.ch_output_eq = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_eq[tag / 7];
                    }
                    objBack = type_Copy_EQ;
                    break;
                case 4:
                    Type_ADAU_Delay Time_Delay = new Type_ADAU_Delay();
                    // When output_delay is null, a newly constructed Type_ADAU_Delay is returned
                    // in place of channel data. Otherwise the array element itself is assigned,
                    // not a new object built here.
                    if (paraentDeviceFlow.deviceAllInfor.DSPParameter.output_delay !=null)
                    {
                        Time_Delay = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_delay[tag / 7];
                    }
                    objBack = Time_Delay;
                    break;
                case 5:
                    Type_ADAU_Limiter type_LImiter = new Type_ADAU_Limiter();
                    // Same rule as the delay case: a null output_limiter leaves a newly
                    // constructed Type_ADAU_Limiter as the result.
                    if (paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter != null)
                    {
                        type_LImiter = this.paraentDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[tag / 7];
                    }
                    objBack = type_LImiter;
                    break;
            }
            return objBack;
        }
        /// <summary>
        /// Applies a snapshot to the channel tag / 7 for block type tag % 7. The cast in each case
        /// requires SoureObjBack to be the type that SoureObjBack(...) built for the same
        /// remainder; Button_KeyDown ensures this by comparing remainders first. Every paste
        /// builder runs whether or not its result is later sent.
        /// </summary>
        public void PasteSoureObjBack(int tag, Object SoureObjBack)
        {
            int type = tag % 7;
            switch (type)
            {
                case 0:
                    Type_Copy_InPut type_Input = (Type_Copy_InPut)SoureObjBack;
                    // Both builders receive this control, the parent, its addr and the shared
                    // static select. Their Data_Return values are only queued below, so the
                    // builders run even when nothing is transmitted.
                    Data_Return Draw_InPutLingMinDu = PRILEREN_DeviceFlow_Right_Order.Paste_Intput_LingMinDu(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, tag / 7, type_Input.ch_LingMinDu, paraentDeviceFlow);
                    Data_Return Draw_InPutMixRouter = PRILEREN_DeviceFlow_Right_Order.Paste_MixRouter(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, tag / 7, type_Input.ch_mixrouter, paraentDeviceFlow);
                    // The send test is true for addr 1 to 254 whatever select holds, and for addr
                    // 255 only when select is non-zero. Example: addr 255 with select 0 fails, and
                    // addr 0 always fails, so no task is queued in either case.
                    if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 255) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                    {
                        // Tasks are queued in the order built, sensitivity before mix routing, and
                        // sendFun receives them in that sequence.
                        PRILEREN_Main_Window.sendFun.EnqueueTask(Draw_InPutLingMinDu);
                        PRILEREN_Main_Window.sendFun.EnqueueTask(Draw_InPutMixRouter);
                    }
                    break;
                case 1:
                    Type_Copy_Boost type_Boost = (Type_Copy_Boost)SoureObjBack;
                    Data_Return Draw_OutputBoostBass = PRILEREN_DeviceFlow_Right_Order.Paste_Output_BoostBass(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, tag / 7, type_Boost.ch_dynamicbassboost, paraentDeviceFlow);
                    Data_Return Draw_OutputBoostBypass = PRILEREN_DeviceFlow_Right_Order.Paste_Output_BoostBypass(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, tag / 7, type_Boost.ch_dynamicbassboost_bypass, paraentDeviceFlow);
                    if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 255) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                    {
                        PRILEREN_Main_Window.sendFun.EnqueueTask(Draw_OutputBoostBass);
                        PRILEREN_Main_Window.sendFun.EnqueueTask(Draw_OutputBoostBypass);
                    }
                    break;
                case 2:
                    Type_Copy_Xover type_Copy_Xover = (Type_Copy_Xover)SoureObjBack;
                    Data_Return Draw_OutPutHPF = PRILEREN_DeviceFlow_Right_Order.Paste_Output_HPF(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, tag / 7, type_Copy_Xover.ch_hpf, paraentDeviceFlow);
                    Data_Return Draw_OutPutLPF = PRILEREN_DeviceFlow_Right_Order.Paste_Output_LPF(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, tag / 7, type_Copy_Xover.ch_lpf, paraentDeviceFlow);
                    // The crossover paste builds three items, and they are queued in HPF, LPF,
                    // bypass order inside the send test below.
                    Data_Return Draw_OutPutkXOBypass = PRILEREN_DeviceFlow_Right_Order.Paste_Output_HLypass(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, tag / 7, type_Copy_Xover.ch_XOBypass, paraentDeviceFlow);
                    if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 255) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                    {
                        PRILEREN_Main_Window.sendFun.EnqueueTask(Draw_OutPutHPF);
                        PRILEREN_Main_Window.sendFun.EnqueueTask(Draw_OutPutLPF);
                        PRILEREN_Main_Window.sendFun.EnqueueTask(Draw_OutPutkXOBypass);
                    }
                    break;
                case 3:
                    Type_Copy_EQ type_Copy_EQ = (Type_Copy_EQ)SoureObjBack;
                    Data_Return Draw_OutputEQ = PRILEREN_DeviceFlow_Right_Order.Paste_Output_EQ(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, tag / 7, type_Copy_EQ.ch_output_eq, paraentDeviceFlow);
                    Data_Return Draw_OutputEQBypass = PRILEREN_DeviceFlow_Right_Order.Paste_Output_EQBypass(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, tag / 7, type_Copy_EQ.ch_EQBypass, paraentDeviceFlow);
                    if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 255) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                    {
                        PRILEREN_Main_Window.sendFun.EnqueueTask(Draw_OutputEQ);
                        PRILEREN_Main_Window.sendFun.EnqueueTask(Draw_OutputEQBypass);
                    }
                    break;
                case 4:
                    Type_ADAU_Delay type_ADAU_Delay = (Type_ADAU_Delay)SoureObjBack;
                    // Delay and limiter snapshots are passed whole rather than split into fields,
                    // so each produces a single queued task.
                    Data_Return Draw_OutputDelay = PRILEREN_DeviceFlow_Right_Order.Paste_Output_Delay(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, tag / 7, type_ADAU_Delay, paraentDeviceFlow);
                    if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 255) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                    {
                        PRILEREN_Main_Window.sendFun.EnqueueTask(Draw_OutputDelay);
                    }
                    break;
                case 5:
                    Type_ADAU_Limiter type_Limiter = (Type_ADAU_Limiter)SoureObjBack;
                    // Same send test as the other cases, so a limiter paste to addr 255 with
                    // select 0 changes nothing on the send queue.
                    Data_Return Draw_OutputLimiter = PRILEREN_DeviceFlow_Right_Order.Past_Output_Limiter(this, paraentDeviceFlow.addr, PRILEREN_DeviceFlow_UserControl.select, tag / 7, type_Limiter, paraentDeviceFlow);
                    if ((PRILEREN_DeviceFlow_UserControl.select != 0 && paraentDeviceFlow.addr == 255) || (paraentDeviceFlow.addr >= 1 && paraentDeviceFlow.addr <= 254))
                    {
                        PRILEREN_Main_Window.sendFun.EnqueueTask(Draw_OutputLimiter);
                    }
                    break;
            }
        }
        /// <summary>
        /// Sets the cursor of this whole control, not of the button, and only when the hovered
        /// button has the same block type as the pending copy; in every other case the cursor is
        /// left as it is.
        /// </summary>
        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            Button Buttondrawlingmindu = sender as Button;
            if (copySoureTag != -1)
            {
                if (Convert.ToInt32(Buttondrawlingmindu.Tag.ToString()) % 7 == copySoureTag % 7)
                {
                    Cursor = Cursors.ArrowCD;
                }
            }
        }
        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            // Resets the cursor unconditionally, so the copy indicator set by Ctrl+C also
            // disappears once the pointer leaves a button, even though the copy stays pending.
            Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// BackPress callback: returns silently when last_cmd_state equals 1, and for any other
        /// value shows a message box reading "F". The other parameters are not read.
        /// </summary>
        public void Backfun(byte addr, byte cmd, byte x, byte y, byte last_cmd_state)
        {
          if(last_cmd_state.Equals((byte)1))
          {
              return;
          }
          MessageBox.Show("F");
        }

        public void AllWindowsRefreshfun()
        {
            // Count is read on each pass, so the loop covers windows added during the loop;
            // windows are never removed here, so every window ever registered gets called.
            for (int i = 0; i < paraentDeviceFlow.wondowList.Count; i++)
            {
                paraentDeviceFlow.wondowList[i].RefreshLockfun();
            }
        }
        /// <summary>
        /// Same walk as AllWindowsRefreshfun, but it calls RefreshParafun on each registered window
        /// instead of RefreshLockfun.
        /// </summary>
        public void AllWindowsParaRefreshfun()
        {
            for (int i = 0; i < paraentDeviceFlow.wondowList.Count; i++)
            {
                paraentDeviceFlow.wondowList[i].RefreshParafun();
            }
        }
    }
}

/*
 * Pushes output-channel EQ edits from the UI model to a device over RS485 and keeps the local
 * copies of the device parameters in step. Each method first writes the new value into the
 * in-memory parameter tree of the given device-flow control. If that control is the one with
 * address 255, the same value is also copied into every device row picked by the static selection
 * mask. The method then serializes either one EQ band, a whole channel's EQ, or the whole
 * sound-parameter config. It bumps the shared packet counter, sends one unicast frame and wraps
 * the result in a Data_Return.
 */
using System;
using System.Runtime.InteropServices;
using PRILEREN.DLL_Common;
using PRILEREN.DLL_DspFlow;
using PRILEREN.ParaUserControl;
using PRILEREN.ParaWindowsOrder;

namespace PRILEREN.ParaWindowsOrder
{
    /// <summary>
    /// Stateless helper: every member is static. The only state it touches is the device models it
    /// is handed, the static selection mask, the device table of the main window and the global
    /// packet counter Syspara_Struct.PktCnt.
    /// </summary>
    internal class PRILEREN_DeviceFlow_EQInterface_Order
    {


        #region 系统输出设备EQ通道设置

        /// <summary>
        /// Sets the centre frequency of one band (orderNum) of one output channel (chNum), then
        /// sends that whole band struct, not just the frequency. Fre, Response, Gain and Q all use
        /// the same frame shape: a Type_CMDPacket header followed by the serialized band. So any
        /// field the local model holds for that band is re-sent along with the change.
        /// </summary>
        public static Data_Return Set_Output_EQFre(BackPress backData, Byte addr, UInt32 select, int chNum, int orderNum, float fre, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            //全局赋值处理
            if (oneDeviceFlow.addr.Equals((byte)255))
            {
                // Address 255 marks the control that stands for all devices. With a mask of 0,
                // only that control's own model changes below; no other rows are touched.
                if (PRILEREN_DeviceFlow_UserControl.select != 0)
                {
                    // Row i of dtDevicesList is matched to bit i of the mask, so the row order
                    // must stay in line with how the mask bits were set.
                    for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                    {
                        // Tests bit i of the mask: with a mask of 5 (binary 101), rows 0 and 2 get
                        // the value and row 1 is skipped.
                        if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                        {
                            // Each row keeps its device control in the PRILEREN_DeviceFlow column;
                            // the explicit cast throws if that cell holds anything else.
                            PRILEREN_DeviceFlow_UserControl oneDeviceFlowTemp = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                            //赋值操作
                            oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[orderNum].Fre = fre;
                        }
                    }
                }
            }

            // The local model is written before serializing because the payload is built from the
            // model, not from the fre argument. Reordering these lines would send the old value.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[orderNum].Fre = fre;
            // X is 51 plus the channel index and Y is the band index plus one. For chNum 1 and
            // orderNum 2 this gives X 52, Y 3, Z 0.
            Type_CMDPacket cmdPacket = new Type_CMDPacket() { X = (UInt16)(51 + chNum), Y = (UInt16)(orderNum + 1), Z = 0 };
            // Header bytes come first, and MergerByteArray below appends the band bytes after
            // them.
            Byte[] cmdBytes = PublicFuntion_Common.StructToBytes(cmdPacket, Marshal.SizeOf(cmdPacket));
            // Marshal.SizeOf on the band struct fixes the payload length, so the band struct
            // layout sets the frame size.
            Byte[] para_temp = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[orderNum], Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[orderNum]));
            // The shared counter is bumped once per frame and then read twice, for the send call
            // and for Data_Return, so both carry the same number. Any other sender that bumps it
            // in between would change the value the second read sees.
            Syspara_Struct.PktCnt++;
            // One frame goes to addr with the caller's select argument, which is separate from the
            // static mask used above. The fan-out loop only updated local models and sent nothing
            // to those devices. Data_Return also receives a monitor-info query built by
            // Query_MonitorInfo1 for the same address.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdBytes, para_temp)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        /// <summary>
        /// Same flow as Set_Output_EQFre, but stores the band's Response value; the frame header
        /// and the band payload are built the same way.
        /// </summary>
        public static Data_Return Set_Output_EQResponse(BackPress backData, Byte addr, UInt32 select, int chNum, int orderNum, ushort response, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            //全局赋值处理
            if (oneDeviceFlow.addr.Equals((byte)255))
            {
                if (PRILEREN_DeviceFlow_UserControl.select != 0)
                {
                    for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                    {
                        if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                        {
                            PRILEREN_DeviceFlow_UserControl oneDeviceFlowTemp = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                            //赋值操作
                            oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[orderNum].Response = response;
                        }
                    }
                }
            }

            // Written before serialization so the new response is the one that goes on the wire.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[orderNum].Response = response;
            // Header for chNum 0, orderNum 0 is X 51, Y 1, Z 0.
            Type_CMDPacket cmdPacket = new Type_CMDPacket() { X = (UInt16)(51 + chNum), Y = (UInt16)(orderNum + 1), Z = 0 };
            Byte[] cmdBytes = PublicFuntion_Common.StructToBytes(cmdPacket, Marshal.SizeOf(cmdPacket));
            Byte[] para_temp = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[orderNum], Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[orderNum]));
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdBytes, para_temp)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        /// <summary>
        /// Same flow as Set_Output_EQFre, but stores the band gain as a signed short before the
        /// whole band is serialized and sent.
        /// </summary>
        public static Data_Return Set_Output_EQGain(BackPress backData, Byte addr, UInt32 select, int chNum, int orderNum, short gain, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            //全局赋值处理
            if (oneDeviceFlow.addr.Equals((byte)255))
            {
                if (PRILEREN_DeviceFlow_UserControl.select != 0)
                {
                    for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                    {
                        if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                        {
                            PRILEREN_DeviceFlow_UserControl oneDeviceFlowTemp = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                            //赋值操作
                            oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[orderNum].Gain = gain;
                        }
                    }
                }
            }

            // Model first, then bytes; the payload reads this field back out of the model.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[orderNum].Gain = gain;
            Type_CMDPacket cmdPacket = new Type_CMDPacket() { X = (UInt16)(51 + chNum), Y = (UInt16)(orderNum + 1), Z = 0 };
            Byte[] cmdBytes = PublicFuntion_Common.StructToBytes(cmdPacket, Marshal.SizeOf(cmdPacket));
            Byte[] para_temp = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[orderNum], Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[orderNum]));
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdBytes, para_temp)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        /// <summary>
        /// Same flow as Set_Output_EQFre, but stores the band's Q value before the whole band is
        /// serialized and sent.
        /// </summary>
        public static Data_Return Set_Output_EQQ(BackPress backData, Byte addr, UInt32 select, int chNum, int orderNum, uint q, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            //全局赋值处理
            if (oneDeviceFlow.addr.Equals((byte)255))
            {
                if (PRILEREN_DeviceFlow_UserControl.select != 0)
                {
                    for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                    {
                        if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                        {
                            PRILEREN_DeviceFlow_UserControl oneDeviceFlowTemp = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                            //赋值操作
                            oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[orderNum].Q = q;
                        }
                    }
                }
            }

            // Model first, then bytes; the payload reads this field back out of the model.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[orderNum].Q = q;
            Type_CMDPacket cmdPacket = new Type_CMDPacket() { X = (UInt16)(51 + chNum), Y = (UInt16)(orderNum + 1), Z = 0 };
            Byte[] cmdBytes = PublicFuntion_Common.StructToBytes(cmdPacket, Marshal.SizeOf(cmdPacket));
            Byte[] para_temp = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[orderNum], Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[orderNum]));
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdBytes, para_temp)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        /// <summary>
        /// Bypass differs from the band setters: the flag is kept in two places, the DSP band
        /// struct and the per-channel bypass flags of SoundParaConfig. Only SoundParaConfig is
        /// sent, under a different message id and with no Type_CMDPacket header. So the DSP band
        /// copy changes locally but is not transmitted by this call.
        /// </summary>
        public static Data_Return Set_Output_EQBypass(BackPress backData, Byte addr, UInt32 select, int chNum, int orderNum, byte byPass, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {

            //全局赋值处理
            if (oneDeviceFlow.addr.Equals((byte)255))
            {
                if (PRILEREN_DeviceFlow_UserControl.select != 0)
                {
                    for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                    {
                        if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                        {
                            PRILEREN_DeviceFlow_UserControl oneDeviceFlowTemp = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                            //赋值操作
                            oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[orderNum].Bypass = byPass;
                            // Maps band index 0 to 9 onto the named flags EQ1_Bypass to
                            // EQ10_Bypass; orderNum 3, for example, sets EQ4_Bypass. An index
                            // outside 0 to 9 matches no case, so the config flag stays as it was.
                            switch (orderNum)
                            {
                                case 0:
                                    // Each case writes into the selected row's model, not into
                                    // oneDeviceFlow; the global control's own copy is set after
                                    // the loop.
                                    oneDeviceFlowTemp.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ1_Bypass = byPass;
                                    break;
                                case 1:
                                    oneDeviceFlowTemp.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ2_Bypass = byPass;
                                    break;
                                case 2:
                                    oneDeviceFlowTemp.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ3_Bypass = byPass;
                                    break;
                                case 3:
                                    oneDeviceFlowTemp.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ4_Bypass = byPass;
                                    break;
                                case 4:
                                    oneDeviceFlowTemp.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ5_Bypass = byPass;
                                    break;
                                case 5:
                                    oneDeviceFlowTemp.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ6_Bypass = byPass;
                                    break;
                                case 6:
                                    oneDeviceFlowTemp.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ7_Bypass = byPass;
                                    break;
                                case 7:
                                    oneDeviceFlowTemp.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ8_Bypass = byPass;
                                    break;
                                case 8:
                                    oneDeviceFlowTemp.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ9_Bypass = byPass;
                                    break;
                                case 9:
                                    oneDeviceFlowTemp.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ10_Bypass = byPass;
                                    break;
                            }
                        }
                    }
                }
            }

            // The DSP band copy is kept in step here even though this method sends only the config
            // struct.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[orderNum].Bypass = byPass;
            // Same index-to-flag mapping as in the loop above; both switches must change together
            // or selected devices and the global control drift apart.
            switch (orderNum)
            {
                case 0:
                    oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ1_Bypass = byPass;
                    break;
                case 1:
                    oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ2_Bypass = byPass;
                    break;
                case 2:
                    oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ3_Bypass = byPass;
                    break;
                case 3:
                    oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ4_Bypass = byPass;
                    break;
                case 4:
                    oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ5_Bypass = byPass;
                    break;
                case 5:
                    oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ6_Bypass = byPass;
                    break;
                case 6:
                    oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ7_Bypass = byPass;
                    break;
                case 7:
                    oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ8_Bypass = byPass;
                    break;
                case 8:
                    oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ9_Bypass = byPass;
                    break;
                case 9:
                    oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQ10_Bypass = byPass;
                    break;
            }
            // The whole SoundParaConfig is serialized, so every other field in it is re-sent with
            // the one changed flag.
            Byte[] para_temp = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig, Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig));
            // Counter bumped once for this frame and read again for Data_Return.
            Syspara_Struct.PktCnt++;
            // Uses the config message id and sends the bare config bytes, unlike the band setters,
            // which prefix a command header.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_SOUNDPARACONFIG, addr, Syspara_Struct.PktCnt, select, para_temp), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        /// <summary>
        /// Sets the channel-wide EQALL_Bypass flag in SoundParaConfig for chNum and sends the whole
        /// config. The DSP band structs are not touched.
        /// </summary>
        public static Data_Return Set_Output_CHALLBypass(BackPress backData, Byte addr, UInt32 select, int chNum, byte byPass,  PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            //全局赋值处理
            if (oneDeviceFlow.addr.Equals((byte)255))
            {
                if (PRILEREN_DeviceFlow_UserControl.select != 0)
                {
                    for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                    {
                        if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                        {
                            PRILEREN_DeviceFlow_UserControl oneDeviceFlowTemp = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                            //赋值操作
                            oneDeviceFlowTemp.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQALL_Bypass = byPass;
                        }
                    }
                }
            }

            // Written into the model first because the payload below is read from it.
            oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].EQALL_Bypass = byPass;
            // Same whole-config payload as Set_Output_EQBypass, so the per-band flags go out as
            // they stand in the model.
            Byte[] para_temp = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig, Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig));
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_SOUNDPARACONFIG, addr, Syspara_Struct.PktCnt, select, para_temp), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        /// <summary>
        /// Writes the fixed value 0x07ff into the All field of the channel's bypass entry, on
        /// selected rows and on this control, then sends the whole config. No DSP band struct
        /// changes.
        /// </summary>
        public static Data_Return Set_Output_CHALLBypassReset(BackPress backData, Byte addr, UInt32 select, int chNum, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            //全局赋值处理
            if (oneDeviceFlow.addr.Equals((byte)255))
            {
                if (PRILEREN_DeviceFlow_UserControl.select != 0)
                {
                    for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                    {
                        if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                        {
                            PRILEREN_DeviceFlow_UserControl oneDeviceFlowTemp = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                            //赋值操作
                            oneDeviceFlowTemp.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].All = 0x07ff;
                        }
                    }
                }
            }

            // 0x07ff sets the low eleven bits of All. It is the same value the loop writes to each
            // selected device.
            oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum].All = 0x07ff;
            // Payload is read from the model after the reset above, so the reset value is what
            // gets sent.
            Byte[] para_temp = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig, Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig));
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_SOUNDPARACONFIG, addr, Syspara_Struct.PktCnt, select, para_temp), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        /// <summary>
        /// Resets one band of one channel to fixed values and sends that band with a header, as the
        /// single-field setters do. The frequency comes from a per-band table; Response, Bypass,
        /// Gain and Q get the same values for every band.
        /// </summary>
        public static Data_Return Set_Output_EQOneBandReset(BackPress backData, Byte addr, UInt32 select, int chNum, int bandNum, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            //全局赋值处理
            if (oneDeviceFlow.addr.Equals((byte)255))
            {
                if (PRILEREN_DeviceFlow_UserControl.select != 0)
                {
                    for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                    {
                        if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                        {
                            PRILEREN_DeviceFlow_UserControl oneDeviceFlowTemp = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                            //赋值操作
                            switch (bandNum)
                            {
                                // Per-band frequency table: bands 0 to 9 get 35, 75, 150, 350,
                                // 650, 1500, 3000, 6000, 10000 and 18000. A bandNum outside 0 to 9
                                // matches no case, so Fre keeps its value while the other fields
                                // are still reset.
                                case 0:
                                    oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 35;
                                    break;
                                case 1:
                                    oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 75;
                                    break;
                                case 2:
                                    oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 150;
                                    break;
                                case 3:
                                    oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 350;
                                    break;
                                case 4:
                                    oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 650;
                                    break;
                                case 5:
                                    oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 1500;
                                    break;
                                case 6:
                                    oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 3000;
                                    break;
                                case 7:
                                    oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 6000;
                                    break;
                                case 8:
                                    oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 10000;
                                    break;
                                case 9:
                                    oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 18000;
                                    break;
                            }

                            // These four writes apply whatever bandNum is, unlike the frequency
                            // switch above.
                            oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Response = 0;
                            oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Bypass = 1;
                            oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Gain = 0;
                            oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Q = 0x00000007;
                        }
                    }
                }
            }

            // Same frequency table as the loop above; the two copies must stay equal so selected
            // devices and the global control hold the same defaults.
            switch (bandNum)
            {
                case 0:
                    oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 35;
                    break;
                case 1:
                    oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 75;
                    break;
                case 2:
                    oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 150;
                    break;
                case 3:
                    oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 350;
                    break;
                case 4:
                    oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 650;
                    break;
                case 5:
                    oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 1500;
                    break;
                case 6:
                    oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 3000;
                    break;
                case 7:
                    oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 6000;
                    break;
                case 8:
                    oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 10000;
                    break;
                case 9:
                    oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Fre = 18000;
                    break;
            }

            // Bypass is set only in the DSP band struct; the SoundParaConfig bypass flags are left
            // as they are.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Response = 0;
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Bypass = 1;
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Gain = 0;
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum].Q = 0x00000007;
            // Header uses bandNum plus one for Y, matching the single-field setters. For chNum 2
            // and bandNum 9 this gives X 53, Y 10.
            Type_CMDPacket cmdPacket = new Type_CMDPacket() { X = (UInt16)(51 + chNum), Y = (UInt16)(bandNum + 1), Z = 0 };
            Byte[] cmdBytes = PublicFuntion_Common.StructToBytes(cmdPacket, Marshal.SizeOf(cmdPacket));
            // Only the reset band is serialized; the other bands of the channel are not sent.
            Byte[] para_temp = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum], Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[bandNum]));
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdBytes, para_temp)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        /// <summary>
        /// Resets all ten bands of one channel to the same defaults as Set_Output_EQOneBandReset.
        /// It then sends the whole channel EQ struct in one frame instead of one frame per band.
        /// </summary>
        public static Data_Return Set_Output_EQCHReset(BackPress backData, Byte addr, UInt32 select, int chNum,  PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            //全局赋值处理
            if (oneDeviceFlow.addr.Equals((byte)255))
            {
                if (PRILEREN_DeviceFlow_UserControl.select != 0)
                {
                    for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                    {
                        if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                        {
                            PRILEREN_DeviceFlow_UserControl oneDeviceFlowTemp = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                            //赋值操作
                            for (int j = 0; j < 10; j++)
                            {
                                // The switch on j walks the same frequency table: j 0 to 9 gives
                                // 35 up to 18000, and every index in the loop has a case.
                                switch (j)
                                {
                                    case 0:
                                        oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 35;
                                        break;
                                    case 1:
                                        oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 75;
                                        break;
                                    case 2:
                                        oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 150;
                                        break;
                                    case 3:
                                        oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 350;
                                        break;
                                    case 4:
                                        oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 650;
                                        break;
                                    case 5:
                                        oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 1500;
                                        break;
                                    case 6:
                                        oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 3000;
                                        break;
                                    case 7:
                                        oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 6000;
                                        break;
                                    case 8:
                                        oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 10000;
                                        break;
                                    case 9:
                                        oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 18000;
                                        break;
                                }
                                // Response, Bypass, Gain and Q are set the same way for every band
                                // of the selected row.
                                oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Response = 0;
                                oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Bypass = 1;
                                oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Gain = 0;
                                oneDeviceFlowTemp.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Q = 0x00000007;
                            }
                        }
                    }
                }
            }

            // Applies the same ten defaults to this control's own model; this must run before
            // serialization below reads output_eq[chNum].
            for (int j = 0; j < 10; j++)
            {
                switch (j)
                {
                    case 0:
                        oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 35;
                        break;
                    case 1:
                        oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 75;
                        break;
                    case 2:
                        oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 150;
                        break;
                    case 3:
                        oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 350;
                        break;
                    case 4:
                        oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 650;
                        break;
                    case 5:
                        oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 1500;
                        break;
                    case 6:
                        oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 3000;
                        break;
                    case 7:
                        oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 6000;
                        break;
                    case 8:
                        oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 10000;
                        break;
                    case 9:
                        oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Fre = 18000;
                        break;
                }
                oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Response = 0;
                oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Bypass = 1;
                oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Gain = 0;
                oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Q = 0x00000007;
            }
            // Y is 0 here, while the band frames use band index plus one, so this header has a
            // value no single-band frame uses. For chNum 0 the header is X 51, Y 0, Z 0.
            Type_CMDPacket cmdPacket = new Type_CMDPacket() { X = (UInt16)(51 + chNum), Y = 0, Z = 0 };
            Byte[] cmdBytes = PublicFuntion_Common.StructToBytes(cmdPacket, Marshal.SizeOf(cmdPacket));
            // Serializes the whole output_eq entry for the channel, so the payload size follows
            // that struct's marshaled size rather than one band's.
            Byte[] para_temp = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum], Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum]));
            Syspara_Struct.PktCnt++;
            // One frame carries the full channel reset; the counter value it uses is the one
            // bumped just above.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdBytes, para_temp)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }


        #endregion


    }
}

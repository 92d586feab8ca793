/*
 * Changes crossover filter settings (high-pass, low-pass and combined bypass) for one output
 * channel and sends the result to a device over the RS485 helpers. Each method follows the same
 * path. When the target's addr equals 255 and the shared static select mask is non-zero, it first
 * copies the same edit into every device row whose bit is set. It then writes the target's
 * in-memory parameters, serializes them and sends them to addr. The static Syspara_Struct.PktCnt
 * counter is shared across every call and goes up once per send.
 */
using System;
using System.Windows;
using PRILEREN.DLL_Common;

namespace PRILEREN.ParaWindowsOrder
{
    /// <summary>
    /// Stateless holder of static setters. All mutable state lives in the device user controls, the
    /// device table on PRILEREN_Main_Window and the static Syspara_Struct.PktCnt counter.
    /// </summary>
    class PRILEREN_DeviceFlow_XoverInterface_Order
    {
        #region HPF  PRE ORDER
        /// <summary>
        /// Sets the high-pass pre-order for channel chNum. The DSP payload sent is built only from
        /// oneDeviceFlow's output_hpf entry, so the selected rows are updated in memory but their
        /// values never go into this packet.
        /// </summary>
        public static DLL_Common.Data_Return Set_Output_HPFPreOrder(BackPress backData, Byte addr, UInt32 select, int chNum, Byte preOrder, PRILEREN.ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            // Declared at method scope only so the loop below can reuse it; nothing reads it after
            // the loop.
            int deviceCount = 0;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl otherDeviceFlow = null;

            // The fan-out runs only when the target's addr.Equals(255) is true and the static
            // select mask on the user-control type is non-zero. That static mask, not the select
            // parameter, picks the rows. The parameter is only forwarded to SendUnicasttData.
            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                // Row index deviceCount doubles as the bit position in the mask. Row order in
                // dtDevicesList must therefore match the bit layout used to build select.
                for (deviceCount = 0; deviceCount < PRILEREN_Main_Window.dtDevicesList.Rows.Count; deviceCount++)
                {
                    // Tests bit deviceCount of the mask. For example, a mask of 5 (binary 101)
                    // selects rows 0 and 2 and skips row 1.
                    if (((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> deviceCount) & 0x1) == 0x01)
                    {
                        // Each selected row must hold a PRILEREN_DeviceFlow_UserControl in its
                        // "PRILEREN_DeviceFlow" column. Any other object makes this cast throw.
                        otherDeviceFlow = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[deviceCount]["PRILEREN_DeviceFlow"];
                        // chNum must be a valid index into this row's output_hpf as well as the
                        // target's, or indexing fails partway through the loop and leaves earlier
                        // rows already changed.
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Order_Pre_Order = preOrder;
                    }
                }
            }
            // Must run before the serialization below, because cmdData is taken from this entry
            // and would otherwise carry the old pre-order.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Order_Pre_Order = preOrder;
            // cmd flag
            DLL_DspFlow.Type_CMDPacket cmdPacket = new DLL_DspFlow.Type_CMDPacket();
            // High-pass packets use X = 43 + chNum. For example, chNum 2 gives 45. The low-pass
            // methods use base 47 instead, so the two ranges meet when chNum reaches 4.
            cmdPacket.X = (ushort)(43 + chNum);
            cmdPacket.Y = 0;
            cmdPacket.Z = 0;
            // Serializes the header with its marshalled size. With Y and Z zeroed, only X varies
            // between calls.
            byte[] cmdFlag = PublicFuntion_Common.StructToBytes(cmdPacket, System.Runtime.InteropServices.Marshal.SizeOf(cmdPacket));
            // The whole output_hpf entry is sent, not just the changed field, so every other field
            // of the entry goes out with its current in-memory value.
            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum]));


            // The counter is incremented before the call below, so the same new value is passed
            // both to Data_Return and to SendUnicasttData as the packet count.
            Syspara_Struct.PktCnt++;
            // Arguments evaluate left to right. SendUnicasttData therefore runs before
            // Query_MonitorInfo1(addr) is called, and both results go into the returned
            // Data_Return. The payload is cmdFlag and cmdData merged, with the flag given first.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr,
                                                                             Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdFlag, cmdData)),
                                                                                 PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion

        #region HPF TYPE METHOD
        /// <summary>
        /// Sets the high-pass type/method byte for channel chNum. It uses the same fan-out, header
        /// base 43 and full output_hpf payload as the pre-order setter, so only the changed field
        /// differs.
        /// </summary>
        public static DLL_Common.Data_Return Set_Output_HPFTypeMethod(BackPress backData, Byte addr, UInt32 select, int chNum, Byte typeMethod, PRILEREN.ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int deviceCount = 0;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl otherDeviceFlow = null;

            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (deviceCount = 0; deviceCount < PRILEREN_Main_Window.dtDevicesList.Rows.Count; deviceCount++)
                {
                    if (((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> deviceCount) & 0x1) == 0x01)
                    {
                        otherDeviceFlow = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[deviceCount]["PRILEREN_DeviceFlow"];
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Type_Method = typeMethod;
                    }
                }
            }
            // The target is written after the selected rows. If the target is also one of those
            // rows, it simply receives the same value twice.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Type_Method = typeMethod;
            // cmd flag
            DLL_DspFlow.Type_CMDPacket cmdPacket = new DLL_DspFlow.Type_CMDPacket();
            // Same base as the other high-pass setters. The device sees which field changed only
            // through the struct contents, not through the header.
            cmdPacket.X = (ushort)(43 + chNum);
            cmdPacket.Y = 0;
            cmdPacket.Z = 0;
            byte[] cmdFlag = PublicFuntion_Common.StructToBytes(cmdPacket, System.Runtime.InteropServices.Marshal.SizeOf(cmdPacket));
            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum]));


            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr,
                                                                             Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdFlag, cmdData)),
                                                                                 PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion

        #region HPF FRE
        /// <summary>
        /// Sets the high-pass frequency as a 16-bit value for channel chNum. Selected rows get the
        /// same frequency, and the packet carries oneDeviceFlow's full output_hpf entry.
        /// </summary>
        public static DLL_Common.Data_Return Set_Output_HPFFre(BackPress backData, Byte addr, UInt32 select, int chNum, UInt16 fre, PRILEREN.ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int deviceCount = 0;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl otherDeviceFlow = null; 

            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (deviceCount = 0; deviceCount < PRILEREN_Main_Window.dtDevicesList.Rows.Count; deviceCount++)
                {
                    if (((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> deviceCount) & 0x1) == 0x01)
                    {
                        otherDeviceFlow = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[deviceCount]["PRILEREN_DeviceFlow"];
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Fre = fre;
                    }
                }
            }
            // The frequency is stored unchecked. Whatever UInt16 the caller passes, from 0 to
            // 65535, is serialized as is.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Fre = fre;
            // cmd flag
            DLL_DspFlow.Type_CMDPacket cmdPacket = new DLL_DspFlow.Type_CMDPacket();
            cmdPacket.X = (ushort)(43 + chNum);
            cmdPacket.Y = 0;
            cmdPacket.Z = 0;
            byte[] cmdFlag = PublicFuntion_Common.StructToBytes(cmdPacket, System.Runtime.InteropServices.Marshal.SizeOf(cmdPacket));
            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum]));


            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr,
                                                                             Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdFlag, cmdData)),
                                                                                 PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion

        #region HPF BYPASS
        /// <summary>
        /// Sets high-pass bypass for channel chNum. Unlike the other high-pass setters, it sends
        /// the whole SoundParaConfig block under O_APPMSG_SOUNDPARACONFIG, with no command header.
        /// </summary>
        public static DLL_Common.Data_Return Set_Output_HPFBypass(BackPress backData, Byte addr, UInt32 select, int chNum, byte byPass, PRILEREN.ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int deviceCount = 0;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl otherDeviceFlow = null; 

            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (deviceCount = 0; deviceCount < PRILEREN_Main_Window.dtDevicesList.Rows.Count; deviceCount++)
                {
                    if (((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> deviceCount) & 0x1) == 0x01)
                    {
                        otherDeviceFlow = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[deviceCount]["PRILEREN_DeviceFlow"];
                        // Bypass is kept in two places per device: the stored XOBypass entry and
                        // the DSP output_hpf entry. Both are written so they stay equal.
                        otherDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[chNum].HPF_Bypass = byPass;
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Bypass = byPass;
                    }
                }
            }
            // The DSP-side Bypass on the next line changes only in memory in this call. It is not
            // in the payload, which is built from SoundParaConfig alone.
            oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[chNum].HPF_Bypass = byPass;
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Bypass = byPass;
            // The entire SoundParaConfig structure is serialized, so every channel's XOBypass
            // values and any other fields in that block are resent along with this change.
            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig, System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig));



            Syspara_Struct.PktCnt++;
            // No cmdFlag is merged here. The message type O_APPMSG_SOUNDPARACONFIG, rather than a
            // header X value, tells which block the bytes fill.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_SOUNDPARACONFIG, addr,
                                                                             Syspara_Struct.PktCnt, select, cmdData),
                                                                                 PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion

        #region HPF RESET
        /// <summary>
        /// Restores the high-pass entry of channel chNum to fixed defaults on the target and on
        /// each selected row, then sends the entry as an ordinary audio-parameter packet with
        /// header base 43.
        /// </summary>
        public static DLL_Common.Data_Return Set_Output_HPFReset(BackPress backData, Byte addr, UInt32 select, int chNum, PRILEREN.ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int deviceCount = 0;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl otherDeviceFlow = null; 

            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (deviceCount = 0; deviceCount < PRILEREN_Main_Window.dtDevicesList.Rows.Count; deviceCount++)
                {
                    if (((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> deviceCount) & 0x1) == 0x01)
                    {
                        otherDeviceFlow = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[deviceCount]["PRILEREN_DeviceFlow"];
                        // Same literal defaults as the target block below. Changing a default
                        // means editing both blocks, or the target and the selected rows will
                        // disagree.
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Order_Pre_Order = 8;
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Order_Max_Order = 8;
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Type_Method = 0;
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Response = 1;
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].MuteFlag = 0;
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Bypass = 1;
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Fre = 300;
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Q = 7;
                    }
                }
            }
            // High-pass defaults are: pre and max order 8, type 0, response 1, mute 0, bypass 1,
            // frequency 300, Q 7. The low-pass reset differs only in response (0) and frequency
            // (8000).
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Order_Pre_Order = 8;
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Order_Max_Order = 8;
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Type_Method = 0;
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Response = 1;
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].MuteFlag = 0;
            // Only the DSP-side Bypass is reset. The XOBypass entry in SoundParaConfig is left as
            // it was and is not sent by this method.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Bypass = 1;
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Fre = 300;
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Q = 7;
            // cmd flag
            DLL_DspFlow.Type_CMDPacket cmdPacket = new DLL_DspFlow.Type_CMDPacket();
            // The reset reuses the same header base as the individual high-pass setters. The
            // device receives the same message shape as any other high-pass edit.
            cmdPacket.X = (ushort)(43 + chNum);
            cmdPacket.Y = 0;
            cmdPacket.Z = 0;
            byte[] cmdFlag = PublicFuntion_Common.StructToBytes(cmdPacket, System.Runtime.InteropServices.Marshal.SizeOf(cmdPacket));
            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum]));

            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr,
                                                                             Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdFlag, cmdData)),
                                                                                 PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion

        #region LPF ORDER
        /// <summary>
        /// Sets the low-pass pre-order for channel chNum. It mirrors the high-pass version but
        /// writes output_lpf and uses header base 47.
        /// </summary>
        public static DLL_Common.Data_Return Set_Output_LPFPreOrder(BackPress backData, Byte addr, UInt32 select, int chNum, Byte preOrder, PRILEREN.ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int deviceCount = 0;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl otherDeviceFlow = null; 

            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (deviceCount = 0; deviceCount < PRILEREN_Main_Window.dtDevicesList.Rows.Count; deviceCount++)
                {
                    if (((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> deviceCount) & 0x1) == 0x01)
                    {
                        otherDeviceFlow = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[deviceCount]["PRILEREN_DeviceFlow"];
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Order_Pre_Order = preOrder;
                    }
                }
            }
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Order_Pre_Order = preOrder;
            // cmd flag
            DLL_DspFlow.Type_CMDPacket cmdPacket = new DLL_DspFlow.Type_CMDPacket();
            // Low-pass packets use X = 47 + chNum. For example, chNum 0 gives 47 and chNum 3 gives
            // 50.
            cmdPacket.X = (ushort)(47 + chNum);
            cmdPacket.Y = 0;
            cmdPacket.Z = 0;
            byte[] cmdFlag = PublicFuntion_Common.StructToBytes(cmdPacket, System.Runtime.InteropServices.Marshal.SizeOf(cmdPacket));
            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum]));


            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr,
                                                                             Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdFlag, cmdData)),
                                                                                 PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion

        #region LPF TYPE METHOD
        /// <summary>
        /// Sets the low-pass type/method byte for channel chNum, following the same fan-out, header
        /// and full-entry payload as the other low-pass setters.
        /// </summary>
        public static DLL_Common.Data_Return Set_Output_LPFTypeMethod(BackPress backData, Byte addr, UInt32 select, int chNum, Byte typeMethod, PRILEREN.ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int deviceCount = 0;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl otherDeviceFlow = null; 

            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (deviceCount = 0; deviceCount < PRILEREN_Main_Window.dtDevicesList.Rows.Count; deviceCount++)
                {
                    if (((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> deviceCount) & 0x1) == 0x01)
                    {
                        otherDeviceFlow = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[deviceCount]["PRILEREN_DeviceFlow"];
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Type_Method = typeMethod;
                    }
                }
            }
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Type_Method = typeMethod;
            // cmd flag
            DLL_DspFlow.Type_CMDPacket cmdPacket = new DLL_DspFlow.Type_CMDPacket();
            cmdPacket.X = (ushort)(47 + chNum);
            cmdPacket.Y = 0;
            cmdPacket.Z = 0;
            byte[] cmdFlag = PublicFuntion_Common.StructToBytes(cmdPacket, System.Runtime.InteropServices.Marshal.SizeOf(cmdPacket));
            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum]));


            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr,
                                                                             Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdFlag, cmdData)),
                                                                                 PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion

        #region LPF FRE
        /// <summary>
        /// Sets the low-pass frequency for channel chNum. Selected rows receive the same UInt16
        /// value, and the packet carries oneDeviceFlow's whole output_lpf entry.
        /// </summary>
        public static DLL_Common.Data_Return Set_Output_LPFFre(BackPress backData, Byte addr, UInt32 select, int chNum, UInt16 fre, PRILEREN.ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int deviceCount = 0;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl otherDeviceFlow = null; 

            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (deviceCount = 0; deviceCount < PRILEREN_Main_Window.dtDevicesList.Rows.Count; deviceCount++)
                {
                    if (((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> deviceCount) & 0x1) == 0x01)
                    {
                        otherDeviceFlow = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[deviceCount]["PRILEREN_DeviceFlow"];
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Fre = fre;
                    }
                }
            }
            // The target's output_lpf entry must hold the new frequency before serialization,
            // since cmdData is read back from this entry below.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Fre = fre;
            // cmd flag
            DLL_DspFlow.Type_CMDPacket cmdPacket = new DLL_DspFlow.Type_CMDPacket();
            cmdPacket.X = (ushort)(47 + chNum);
            cmdPacket.Y = 0;
            cmdPacket.Z = 0;
            byte[] cmdFlag = PublicFuntion_Common.StructToBytes(cmdPacket, System.Runtime.InteropServices.Marshal.SizeOf(cmdPacket));
            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum]));


            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr,
                                                                             Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdFlag, cmdData)),
                                                                                 PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion

        #region LPF BYPASS
        /// <summary>
        /// Sets low-pass bypass for channel chNum. Like the high-pass bypass setter, it writes both
        /// stored copies and sends the full SoundParaConfig block rather than a DSP packet.
        /// </summary>
        public static DLL_Common.Data_Return Set_Output_LPFBypass(BackPress backData, Byte addr, UInt32 select, int chNum, byte byPass, PRILEREN.ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int deviceCount = 0;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl otherDeviceFlow = null; 

            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (deviceCount = 0; deviceCount < PRILEREN_Main_Window.dtDevicesList.Rows.Count; deviceCount++)
                {
                    if (((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> deviceCount) & 0x1) == 0x01)
                    {
                        otherDeviceFlow = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[deviceCount]["PRILEREN_DeviceFlow"];
                        otherDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[chNum].LPF_Bypass = byPass;
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Bypass = byPass;
                    }
                }
            }
            // The stored XOBypass flag and the DSP output_lpf Bypass are updated together. Only
            // the former reaches the device in this call, inside SoundParaConfig.
            oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[chNum].LPF_Bypass = byPass;
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Bypass = byPass;
            // Serializes the whole SoundParaConfig with its marshalled size. Any earlier unsent
            // in-memory edits to that block go out with this change.
            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig, System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig));

            


            Syspara_Struct.PktCnt++;
            // The payload is sent raw, with no command header, under the sound-config message
            // type. The return value is built the same way as in the audio-parameter setters.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_SOUNDPARACONFIG, addr,
                                                                             Syspara_Struct.PktCnt, select, cmdData),
                                                                                 PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion

        #region LPF RESET
        /// <summary>
        /// Restores the low-pass entry of channel chNum to defaults on the target and on each
        /// selected row, then sends it with header base 47.
        /// </summary>
        public static DLL_Common.Data_Return Set_Output_LPFReset(BackPress backData, Byte addr, UInt32 select, int chNum, PRILEREN.ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int deviceCount = 0;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl otherDeviceFlow = null; 
            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (deviceCount = 0; deviceCount < PRILEREN_Main_Window.dtDevicesList.Rows.Count; deviceCount++)
                {
                    if (((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> deviceCount) & 0x1) == 0x01)
                    {
                        otherDeviceFlow = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[deviceCount]["PRILEREN_DeviceFlow"];
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Order_Pre_Order = 8;
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Order_Max_Order = 8;
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Type_Method = 0;
                        // Response is 0 here, while the high-pass reset uses 1. The two reset
                        // methods are not symmetric in this field.
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Response = 0;
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].MuteFlag = 0;
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Bypass = 1;
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Fre = 8000;
                        otherDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Q = 7;
                    }
                }
            }
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Order_Pre_Order = 8;
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Order_Max_Order = 8;
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Type_Method = 0;
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Response = 0;
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].MuteFlag = 0;
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Bypass = 1;
            // Default low-pass frequency is 8000, against 300 for the high-pass reset. Both are
            // written as plain literals in two places each.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Fre = 8000;
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Q = 7;
            // cmd flag
            DLL_DspFlow.Type_CMDPacket cmdPacket = new DLL_DspFlow.Type_CMDPacket();
            cmdPacket.X = (ushort)(47 + chNum);
            cmdPacket.Y = 0;
            cmdPacket.Z = 0;
            byte[] cmdFlag = PublicFuntion_Common.StructToBytes(cmdPacket, System.Runtime.InteropServices.Marshal.SizeOf(cmdPacket));
            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum]));
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr,
                                                                             Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdFlag, cmdData)),
                                                                                 PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion

        #region LPF and HPF OR BOTH BYPASS
        /// <summary>
        /// Sets the combined crossover bypass field XOALL_Bypass for channel chNum. It touches only
        /// SoundParaConfig, leaving both DSP filter entries unchanged, and sends that block.
        /// </summary>
        public static DLL_Common.Data_Return Set_Output_CHAllBypass(BackPress backData, Byte addr, UInt32 select, int chNum, byte byPass, PRILEREN.ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int deviceCount = 0;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl otherDeviceFlow = null; 

            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (deviceCount = 0; deviceCount < PRILEREN_Main_Window.dtDevicesList.Rows.Count; deviceCount++)
                {
                    if (((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> deviceCount) & 0x1) == 0x01)
                    {
                        otherDeviceFlow = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[deviceCount]["PRILEREN_DeviceFlow"];
                        // Only XOALL_Bypass changes on each selected row. Their per-filter
                        // HPF_Bypass and LPF_Bypass entries keep their current values.
                        otherDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[chNum].XOALL_Bypass = byPass;
                    }
                }
            }
            // The target's field is set before serialization so the outgoing SoundParaConfig bytes
            // already contain the new value.
            oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[chNum].XOALL_Bypass = byPass;
            // The whole configuration block is sent even though one byte changed, so the device's
            // copy of the other channels is overwritten with this app's in-memory values.
            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig, System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig));

            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_SOUNDPARACONFIG, addr,
                                                                             Syspara_Struct.PktCnt, select, cmdData),
                                                                                 PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion

        #region LPF and HPF OR Both RESET
        /// <summary>
        /// Writes the literal 7 into the All field of channel chNum's XOBypass entry on the target
        /// and selected rows, then sends the full SoundParaConfig block.
        /// </summary>
        public static DLL_Common.Data_Return Set_Output_CHAllReset(BackPress backData, Byte addr, UInt32 select, int chNum, PRILEREN.ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int deviceCount = 0;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl otherDeviceFlow = null; 

            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (deviceCount = 0; deviceCount < PRILEREN_Main_Window.dtDevicesList.Rows.Count; deviceCount++)
                {
                    if (((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> deviceCount) & 0x1) == 0x01)
                    {
                        otherDeviceFlow = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[deviceCount]["PRILEREN_DeviceFlow"];
                        // The same literal is used for the target below. Any change to the reset
                        // value must be made in both places.
                        otherDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[chNum].All = 7;
                    }
                }
            }
            // Only the All field is assigned. The DSP output_hpf and output_lpf entries are not
            // reset by this method and are not part of its payload.
            oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[chNum].All = 7;
            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig, System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig));

            Syspara_Struct.PktCnt++;
            // Sent under O_APPMSG_SOUNDPARACONFIG without a header. Like every other setter, it
            // advances PktCnt first and calls Query_MonitorInfo1(addr) after the send.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_SOUNDPARACONFIG, addr,
                                                                             Syspara_Struct.PktCnt, select, cmdData),
                                                                                 PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion
    }
}

/*
 * Updates one dynamic bass boost setting of one output channel in the stored device parameters,
 * then turns that channel's parameter block into a packet. Every method follows the same path.
 * First, it optionally copies the new value into each device-table row picked by the bits of the
 * static PRILEREN_DeviceFlow_UserControl.select. Next, it stores the value in oneDeviceFlow. It
 * then serializes a three-field command header plus the channel's whole block, increments the
 * shared Syspara_Struct.PktCnt and passes the merged bytes to RS485Heard_Struct.SendUnicasttData.
 * The value must be stored before serializing, because the block is read back from oneDeviceFlow.
 */
using PRILEREN.DLL_Common;
using PRILEREN.DLL_DspFlow;
using PRILEREN.ParaUserControl;
using System;
using System.Runtime.InteropServices;

namespace PRILEREN.ParaWindowsOrder
{
    /// <summary>
    /// Has no fields of its own. Every method reads or writes shared static state: the table
    /// PRILEREN_Main_Window.dtDevicesList, the static select mask and the packet counter
    /// Syspara_Struct.PktCnt.
    /// </summary>
    class PRILEREN_DeviceFlow_BoostInterface_Order
    {
        /// <summary>   设置输出低通截止频率(0--设备端数据组包) </summary>
        /// <param name="backData">         The back data. </param>
        /// <param name="chNum">            Number of chs. </param>
        /// <param name="lowpassFreq">      The lowpassfreq. </param>
        /// <param name="oneDeviceFlow">    The one device flow. </param>
        /// <returns>   A Data_Return. </returns>
        public static Data_Return Set_Output_BoostLowpassFreq(BackPress backData, Byte addr, uint select, int chNum, Byte lowpassFreq, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            // The copy to other rows runs only when the edited control has address 255 and the
            // static mask is non-zero. That mask is the static
            // PRILEREN_DeviceFlow_UserControl.select, not the select parameter, which is only
            // passed on to SendUnicasttData.
            if (oneDeviceFlow.addr==255&&PRILEREN_DeviceFlow_UserControl.select!=0)
            {
                // Row i of the device table is matched to bit i of the mask, so rows whose bit is
                // clear keep their old value.
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)//解析主界面列表所有行数）
                {
                    // Example: a mask of 5 (binary 101) updates rows 0 and 2; for row 1, (5 >> 1)
                    // & 1 is 0, so it is skipped.
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                    {
                        // Each row must hold a PRILEREN_DeviceFlow_UserControl in this column. Any
                        // other value makes the cast throw.
                        PRILEREN_DeviceFlow_UserControl record = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];//拿出AT101的数据
                        // A chNum outside the per-channel array throws here on the first selected
                        // row, before oneDeviceFlow changes or any packet is built.
                        record.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum].LowpassFreq = lowpassFreq;
                    }

                }
            }
            // oneDeviceFlow is updated whether or not the copy loop ran, because the packet below
            // is serialized from its block only. The selected rows get the new value locally, but
            // nothing from them is sent.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum].LowpassFreq = lowpassFreq;
            //1、包头包尾
            DLL_DspFlow.Type_CMDPacket cmdPacket = new DLL_DspFlow.Type_CMDPacket();
            // The first header field selects the parameter block as 35 plus the channel, so chNum
            // 0 gives 35 and chNum 2 gives 37. The other two fields stay zero for this block.
            cmdPacket.X = (ushort)(35 + chNum);
            cmdPacket.Y = 0;
            cmdPacket.Z = 0;
            // Header bytes come first in the payload, and their length is the marshalled
            // (unmanaged) size of Type_CMDPacket.
            byte[] cmdFlag = PublicFuntion_Common.StructToBytes(cmdPacket, Marshal.SizeOf(cmdPacket));

            // The whole block for this channel is serialized, not only the changed field, so every
            // other boost setting is resent with whatever value oneDeviceFlow holds now.
            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum], Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum]));

            // The counter is incremented before use. Both reads of it below happen before any call
            // in the return statement runs, so the packet and the Data_Return carry the same new
            // number.
            Syspara_Struct.PktCnt++;
            // Arguments are evaluated left to right: the merged bytes are built and sent first,
            // then Query_MonitorInfo1 runs for the same address, and only then is Data_Return
            // built from both results.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdFlag, cmdData)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));//设备地址，序列号，设备类型
        }
        /// <summary>   设置输出动态低音增强高阈值(0--设备端数据组包) </summary>
        /// <param name="backData">         The back data. </param>
        /// <param name="chNum">            Number of chs. </param>
        /// <param name="highThresh">      The high threshold. </param>
        /// <param name="oneDeviceFlow">    The one device flow. </param>
        /// <returns>   A Data_Return. </returns>
        public static Data_Return Set_Output_BoostHighThresh(BackPress backData, Byte addr, uint select, int chNum, sbyte highThresh, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            // Same flow as the lowpass setter, changing only HighThresh. The value is a signed
            // byte, so a negative threshold is stored and sent as given.
            if (oneDeviceFlow.addr == 255 && PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)//解析主界面列表所有行数）
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                    {
                        PRILEREN_DeviceFlow_UserControl record = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];//拿出AT101的数据
                        // Each selected row gets only HighThresh changed; its other boost fields
                        // stay as they were in that row.
                        record.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum].HighThresh = highThresh;
                    }

                }
            }
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum].HighThresh = highThresh;
            //1、包头包尾
            DLL_DspFlow.Type_CMDPacket cmdPacket = new DLL_DspFlow.Type_CMDPacket();
            // All boost fields of a channel live in one block, so every boost setter sends an
            // identical header for the same chNum; for chNum 1 this is 36.
            cmdPacket.X = (ushort)(35 + chNum);
            cmdPacket.Y = 0;
            cmdPacket.Z = 0;
            byte[] cmdFlag = PublicFuntion_Common.StructToBytes(cmdPacket, Marshal.SizeOf(cmdPacket));

            // The serialized block includes the new HighThresh together with the current lowpass,
            // low threshold, boost and other fields from oneDeviceFlow.
            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum], Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum]));

            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdFlag, cmdData)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));//设备地址，序列号，设备类型
        }
        /// <summary>   设置输出动态低音增强时间常数(0--设备端数据组包) </summary>
        /// <param name="backData">         The back data. </param>
        /// <param name="chNum">            Number of chs. </param>
        /// <param name="timeConstant">      The time constant. </param>
        /// <param name="oneDeviceFlow">    The one device flow. </param>
        /// <returns>   A Data_Return. </returns>
        public static Data_Return Set_Output_BoostTimeConstant(BackPress backData, Byte addr, uint select, int chNum, ushort timeConstant, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {            
            // Same flow as the other boost setters. TimeConstant is an unsigned 16-bit value (0 to
            // 65535) and is copied into selected rows only in the address-255 case.
            if (oneDeviceFlow.addr == 255 && PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)//解析主界面列表所有行数）
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                    {
                        PRILEREN_DeviceFlow_UserControl record = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];//拿出AT101的数据
                        // Only TimeConstant is overwritten in each selected row's block.
                        record.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum].TimeConstant = timeConstant;
                    }

                }
            }
            // Must come before serialization below, or the packet would carry the previous time
            // constant.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum].TimeConstant = timeConstant;
            //1、包头包尾
            DLL_DspFlow.Type_CMDPacket cmdPacket = new DLL_DspFlow.Type_CMDPacket();
            // chNum 3 gives 38, the same header the other boost setters use for that channel.
            cmdPacket.X = (ushort)(35 + chNum);
            cmdPacket.Y = 0;
            cmdPacket.Z = 0;
            byte[] cmdFlag = PublicFuntion_Common.StructToBytes(cmdPacket, Marshal.SizeOf(cmdPacket));

            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum], Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum]));

            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdFlag, cmdData)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));//设备地址，序列号，设备类型
        }
        /// <summary>   设置输出动态低音增强压缩比(0--设备端数据组包) </summary>
        /// <param name="backData">         The back data. </param>
        /// <param name="chNum">            Number of chs. </param>
        /// <param name="compressionRatio">      The compression ratio. </param>
        /// <param name="oneDeviceFlow">    The one device flow. </param>
        /// <returns>   A Data_Return. </returns>
        public static Data_Return Set_Output_BoostCompressionRatio(BackPress backData, Byte addr, uint select, int chNum, ushort compressionRatio, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            // Same flow as the other boost setters, for the unsigned 16-bit CompressionRatio.
            if (oneDeviceFlow.addr == 255 && PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)//解析主界面列表所有行数）
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                    {
                        PRILEREN_DeviceFlow_UserControl record = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];//拿出AT101的数据
                        record.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum].CompressionRatio = compressionRatio;
                    }

                }
            }
            // oneDeviceFlow's copy is the one that is sent, so this store decides what reaches the
            // packet.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum].CompressionRatio = compressionRatio;
            //1、包头包尾
            DLL_DspFlow.Type_CMDPacket cmdPacket = new DLL_DspFlow.Type_CMDPacket();
            // Header depends only on chNum, not on which field changed.
            cmdPacket.X = (ushort)(35 + chNum);
            cmdPacket.Y = 0;
            cmdPacket.Z = 0;
            byte[] cmdFlag = PublicFuntion_Common.StructToBytes(cmdPacket, Marshal.SizeOf(cmdPacket));

            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum], Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum]));

            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdFlag, cmdData)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));//设备地址，序列号，设备类型
        }
        /// <summary>   设置输出动态低音增强低阈值(0--设备端数据组包) </summary>
        /// <param name="backData">         The back data. </param>
        /// <param name="chNum">            Number of chs. </param>
        /// <param name="lowThresh">      The low threshold. </param>
        /// <param name="oneDeviceFlow">    The one device flow. </param>
        /// <returns>   A Data_Return. </returns>
        public static Data_Return Set_Output_BoostLowThresh(BackPress backData, Byte addr, uint select, int chNum, sbyte lowThresh, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {            
            // Same flow as HighThresh, with a signed-byte LowThresh. No check here compares it
            // with HighThresh, so any pair of values is stored and sent.
            if (oneDeviceFlow.addr == 255 && PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)//解析主界面列表所有行数）
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                    {
                        PRILEREN_DeviceFlow_UserControl record = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];//拿出AT101的数据
                        record.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum].LowThresh = lowThresh;
                    }

                }
            }
            // Stored before the block is serialized, so the packet carries this LowThresh and the
            // current HighThresh together.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum].LowThresh = lowThresh;
            //1、包头包尾
            DLL_DspFlow.Type_CMDPacket cmdPacket = new DLL_DspFlow.Type_CMDPacket();
            // Example: chNum 0 gives header 35, shared with every other boost setter on channel 0.
            cmdPacket.X = (ushort)(35 + chNum);
            cmdPacket.Y = 0;
            cmdPacket.Z = 0;
            byte[] cmdFlag = PublicFuntion_Common.StructToBytes(cmdPacket, Marshal.SizeOf(cmdPacket));

            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum], Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum]));

            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdFlag, cmdData)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));//设备地址，序列号，设备类型
        }
        /// <summary>   设置输出动态低音增强提升量(0--设备端数据组包) </summary>
        /// <param name="backData">         The back data. </param>
        /// <param name="chNum">            Number of chs. </param>
        /// <param name="boost">      The boost. </param>
        /// <param name="oneDeviceFlow">    The one device flow. </param>
        /// <returns>   A Data_Return. </returns>
        public static Data_Return Set_Output_BoostBoost(BackPress backData, Byte addr, uint select, int chNum, Byte  boost, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            // Same flow as the other boost setters, for the unsigned-byte Boost amount (0 to 255).
            if (oneDeviceFlow.addr == 255 && PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)//解析主界面列表所有行数）
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                    {
                        PRILEREN_DeviceFlow_UserControl record = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];//拿出AT101的数据
                        record.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum].Boost = boost;
                    }

                }
            }
            // This value and the channel's other stored boost fields are all resent in the block
            // below.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum].Boost = boost;
            //1、包头包尾
            DLL_DspFlow.Type_CMDPacket cmdPacket = new DLL_DspFlow.Type_CMDPacket();
            cmdPacket.X = (ushort)(35 + chNum);
            cmdPacket.Y = 0;
            cmdPacket.Z = 0;
            byte[] cmdFlag = PublicFuntion_Common.StructToBytes(cmdPacket, Marshal.SizeOf(cmdPacket));

            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum], Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum]));

            // Every setter increments the same static counter, so each call, in any of these
            // classes, advances the numbering by one.
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdFlag, cmdData)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));//设备地址，序列号，设备类型
        }

        /// <summary>   设置输出动态低音增强低音频率(0--设备端数据组包) </summary>
        /// <param name="backData">         The back data. </param>
        /// <param name="chNum">            Number of chs. </param>
        /// <param name="BassFreq">      The bass frequency. </param>
        /// <param name="oneDeviceFlow">    The one device flow. </param>
        /// <returns>   A Data_Return. </returns>
        public static Data_Return Set_Output_BoostBassFreq(BackPress backData, Byte addr, uint select, int chNum, ushort BassFreq, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            // Same flow as the other boost setters, for the unsigned 16-bit BassFreq.
            if (oneDeviceFlow.addr == 255 && PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)//解析主界面列表所有行数）
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                    {
                        PRILEREN_DeviceFlow_UserControl record = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];//拿出AT101的数据
                        record.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum].BassFreq = BassFreq;
                    }

                }
            }
            // Stored in oneDeviceFlow whether or not the copy loop ran above.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum].BassFreq = BassFreq;
            //1、包头包尾
            DLL_DspFlow.Type_CMDPacket cmdPacket = new DLL_DspFlow.Type_CMDPacket();
            // Example: chNum 2 gives 37.
            cmdPacket.X = (ushort)(35 + chNum);
            cmdPacket.Y = 0;
            cmdPacket.Z = 0;
            byte[] cmdFlag = PublicFuntion_Common.StructToBytes(cmdPacket, Marshal.SizeOf(cmdPacket));

            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum], Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum]));

            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdFlag, cmdData)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));//设备地址，序列号，设备类型
        }
        /// <summary>   设置输出动态低音增强旁路(0--设备端数据组包) </summary>
        /// <param name="backData">         The back data. </param>
        /// <param name="chNum">            Number of chs. </param>
        /// <param name="num">      The bypass value. </param>
        /// <param name="oneDeviceFlow">    The one device flow. </param>
        /// <returns>   A Data_Return. </returns>
        public static Data_Return Set_Output_BoostBypass(BackPress backData, Byte addr, uint select, int chNum, byte num, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            // The copy loop and store work as in the boost setters, but they write to the separate
            // output_dynamicbassboost_bypass array.
            if (oneDeviceFlow.addr == 255 && PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)//解析主界面列表所有行数）
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                    {
                        PRILEREN_DeviceFlow_UserControl record = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];//拿出AT101的数据
                        record.deviceAllInfor.DSPParameter.output_dynamicbassboost_bypass[chNum].Num = num;
                    }

                }
            }
            // Only Num of the bypass entry is set, and the boost block is left unchanged.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost_bypass[chNum].Num = num;
            //1、包头包尾
            DLL_DspFlow.Type_CMDPacket cmdPacket = new DLL_DspFlow.Type_CMDPacket();
            // Bypass uses its own header range, 39 plus the channel, so chNum 0 gives 39. A boost
            // setter called with chNum 4 would also produce 39.
            cmdPacket.X = (ushort)(39 + chNum);
            cmdPacket.Y = 0;
            cmdPacket.Z = 0;
            byte[] cmdFlag = PublicFuntion_Common.StructToBytes(cmdPacket, Marshal.SizeOf(cmdPacket));

            // Only the bypass entry for the channel is serialized; the boost parameters are not
            // resent by this call.
            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost_bypass[chNum], Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost_bypass[chNum]));

            Syspara_Struct.PktCnt++;
            // Returns the same shape as the other setters: the new counter, the send result and a
            // Query_MonitorInfo1 request for addr.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdFlag, cmdData)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));//设备地址，序列号，设备类型
        }

        
    }
}

/*
 * Sets one output delay field of a channel in the stored device parameters and sends that
 * channel's whole delay block under header 59 plus the channel number. The length setter finds its
 * record at table row addr - 1 and does not copy to other rows. The delay setter copies into rows
 * picked by the static select mask when the control has address 255, then updates oneDeviceFlow,
 * which the packet is built from.
 */
using PRILEREN.DLL_Common;
using PRILEREN.DLL_DspFlow;
using System;
using System.Runtime.InteropServices;

namespace PRILEREN.ParaWindowsOrder
{
    class PRILEREN_DeviceFlow_DelayInterface_Order
    {
        /// <summary>   通道len类型(0--设备端数据组包) </summary>
        /// <param name="backData">         The back data. </param>
        /// <param name="chNum">            Number of chs. </param>
        /// <param name="len">    			The len. </param>
        /// <returns>   A Data_Return. </returns>
        public static Data_Return Set_Output_DelayLen(BackPress backData, Byte addr, uint select, int chNum, UInt16 len)
        {
            // Assumes address n sits at row n - 1, so addr 3 reads row 2 while addr 0 gives index
            // -1 and throws. Only that row is changed.
            ParaUserControl.PRILEREN_DeviceFlow_UserControl record = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"];//拿出AT101的数据
            record.deviceAllInfor.DSPParameter.output_delay[chNum].Len = len;

            //1、包头包尾
            DLL_DspFlow.Type_CMDPacket cmdPacket = new DLL_DspFlow.Type_CMDPacket();//最前面3个字的数据
            // Len and Delay share this header, since both live in output_delay[chNum]; chNum 1
            // gives 60. Whichever setter runs, the other field is resent from the stored record.
            cmdPacket.X = (ushort)(59 + chNum);
            cmdPacket.Y = 0;
            cmdPacket.Z = 0;
            byte[] cmdFlag = PublicFuntion_Common.StructToBytes(cmdPacket, Marshal.SizeOf(cmdPacket));

            byte[] cmdData = PublicFuntion_Common.StructToBytes(record.deviceAllInfor.DSPParameter.output_delay[chNum], Marshal.SizeOf(record.deviceAllInfor.DSPParameter.output_delay[chNum]));

            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdFlag, cmdData)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
            //设备地址，序列号，设备类型
        }
        /// <summary>   通道delay类型(0--设备端数据组包) </summary>
        /// <param name="backData">         The back data. </param>
        /// <param name="chNum">            Number of chs. </param>
        /// <param name="delay">    			The delay. </param>
        /// <returns>   A Data_Return. </returns>
        public static Data_Return Set_Output_DelayDelay(BackPress backData, Byte addr, uint select, int chNum, UInt16 delay, ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            // Works as in the boost setters: address 255 plus a non-zero static mask copies Delay
            // into each row whose bit is set, and Len is left as it is.
            if (oneDeviceFlow.addr == 255 && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)//解析主界面列表所有行数）
                {
                    if (((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                    {
                        ParaUserControl.PRILEREN_DeviceFlow_UserControl record = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];//拿出AT101的数据
                        record.deviceAllInfor.DSPParameter.output_delay[chNum].Delay = delay;
                    }

                }
            }
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_delay[chNum].Delay = delay;
            //1、包头包尾
            DLL_DspFlow.Type_CMDPacket cmdPacket = new DLL_DspFlow.Type_CMDPacket();//最前面3个字的数据
            cmdPacket.X = (ushort)(59 + chNum);
            cmdPacket.Y = 0;
            cmdPacket.Z = 0;
            byte[] cmdFlag = PublicFuntion_Common.StructToBytes(cmdPacket, Marshal.SizeOf(cmdPacket));

            // Built from oneDeviceFlow only, so the Len values of the rows updated above are not
            // sent.
            byte[] cmdData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_delay[chNum], Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_delay[chNum]));

            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdFlag, cmdData)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
            //设备地址，序列号，设备类型
        }
    }
}

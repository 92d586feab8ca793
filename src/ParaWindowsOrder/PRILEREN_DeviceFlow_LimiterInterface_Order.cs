/*
 * Pushes output-channel limiter settings to a device. Each public method writes one limiter field,
 * or all six for the reset, into the in-memory parameter store of the given device flow. When that
 * flow's addr is 255 and the static select mask is nonzero, it also writes the field into every
 * device row whose bit is set in that mask. It then builds a command header whose X is 63 plus the
 * channel number, appends that channel's serialized limiter struct, and passes both to the RS485
 * unicast builder under the audio-parameter message type. Every method increments the shared
 * packet counter first and returns a Data_Return that pairs the send packet with a monitor query
 * for the same addr.
 */
using System;

namespace PRILEREN.ParaWindowsOrder
{
    /// <summary>
    /// Holds only static methods and keeps no state of its own. The device table in
    /// PRILEREN_Main_Window.dtDevicesList, the static select mask and
    /// DLL_Common.Syspara_Struct.PktCnt are shared with the rest of the program, so every caller
    /// advances the same counter.
    /// </summary>
    class PRILEREN_DeviceFlow_LimiterInterface_Order
    {
        #region 设置 输出通道硬件限幅 门槛值

        /// <summary>
        /// 设置 输出通道硬件限幅 门槛值
        /// </summary>
        /// <param name="backData"></param>
        /// <param name="addr"></param>
        /// <param name="select"></param>
        /// <param name="chNum"></param>
        /// <param name="threshold"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static DLL_Common.Data_Return Set_Output_LimiterThreshold(BackPress backData, byte addr, uint select, int chNum, Int16 threshold, ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl tempDevice;


            // The mask tested here is the static PRILEREN_DeviceFlow_UserControl.select, not the
            // select parameter; the parameter is only passed on to SendUnicasttData. If addr is
            // not 255 or the mask is zero, only oneDeviceFlow is updated.
            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                // The row index i doubles as the bit position in the mask. With a mask of 5
                // (binary 101), rows 0 and 2 are updated and row 1 is skipped. C# takes a uint
                // shift count modulo 32, so row 32 would test bit 0 again.
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if ((((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> i) & 0x00000001) == 1))
                    {
                        // The "PRILEREN_DeviceFlow" cell of each selected row must hold a
                        // PRILEREN_DeviceFlow_UserControl, or the cast throws. chNum must also be
                        // a valid index into output_limiter for every selected device.
                        tempDevice = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        tempDevice.deviceAllInfor.DSPParameter.output_limiter[chNum].Threshold = threshold;
                    }
                }
            }
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum].Threshold = threshold;

            // X identifies the limiter block by channel: chNum 0 gives 63 and chNum 2 gives 65. Y
            // and Z stay zero in every limiter command in this class.
            DLL_DspFlow.Type_CMDPacket type_CMDPacket = new DLL_DspFlow.Type_CMDPacket
            {
                X = (ushort)(63 + chNum),
                Y = 0x0000,
                Z = 0x0000
            };
            // Marshal.SizeOf returns the unmanaged size, so the header bytes follow the struct's
            // marshalled layout rather than its managed field sizes.
            Byte[] cmdPacket = DLL_Common.PublicFuntion_Common.StructToBytes(type_CMDPacket, System.Runtime.InteropServices.Marshal.SizeOf(type_CMDPacket));

            // The whole limiter struct for the channel is sent, not just the changed field. The
            // packet therefore carries all of that channel's values as held in oneDeviceFlow; the
            // copies in other selected rows are updated locally but add no bytes.
            Byte[] structByte = DLL_Common.PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum]));

            // The counter is incremented before use so that the same number is passed both to
            // SendUnicasttData and to the Data_Return.
            DLL_Common.Syspara_Struct.PktCnt++;
            // The body is the header bytes followed by the limiter bytes, in that order. C#
            // evaluates arguments left to right, so the unicast packet is built before
            // Query_MonitorInfo1(addr) runs. The values 20 and false are passed to Data_Return as
            // given.
            return new DLL_Common.Data_Return(backData, addr, DLL_Common.Syspara_Struct.PktCnt, 20, false, DLL_Common.RS485Heard_Struct.SendUnicasttData(DLL_Common.Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, DLL_Common.Syspara_Struct.PktCnt, select, DLL_Common.PublicFuntion_Common.MergerByteArray(cmdPacket, structByte)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion

        #region 设置输出通道硬件限幅的攻击比例
        /// <summary>
        /// 设置输出通道硬件限幅的攻击比例
        /// </summary>
        /// <param name="backData"></param>
        /// <param name="addr"></param>
        /// <param name="select"></param>
        /// <param name="ratio"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static DLL_Common.Data_Return Set_Output_LimiterRatio(BackPress backData, byte addr, uint select, int chNum, ushort ratio, ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl tempDevice;


            // Rows are chosen by the same rule as the threshold setter: the static mask is used
            // only when oneDeviceFlow.addr is 255.
            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if ((((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> i) & 0x00000001) == 1))
                    {
                        tempDevice = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // Ratio takes a ushort while Threshold takes an Int16; neither setter
                        // checks the range before storing the value.
                        tempDevice.deviceAllInfor.DSPParameter.output_limiter[chNum].Ratio = ratio;
                    }
                }
            }
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum].Ratio = ratio;

            // Every limiter setter uses the same header, X = 63 + chNum, so the header does not
            // say which field changed. The device receives the full struct each time.
            DLL_DspFlow.Type_CMDPacket type_CMDPacket = new DLL_DspFlow.Type_CMDPacket
            {
                X = (ushort)(63 + chNum),
                Y = 0x0000,
                Z = 0x0000
            };
            Byte[] cmdPacket = DLL_Common.PublicFuntion_Common.StructToBytes(type_CMDPacket, System.Runtime.InteropServices.Marshal.SizeOf(type_CMDPacket));

            Byte[] structByte = DLL_Common.PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum]));

            DLL_Common.Syspara_Struct.PktCnt++;
            // Apart from the field it stores, this method sends the same packet shape as the
            // threshold setter.
            return new DLL_Common.Data_Return(backData, addr, DLL_Common.Syspara_Struct.PktCnt, 20, false, DLL_Common.RS485Heard_Struct.SendUnicasttData(DLL_Common.Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, DLL_Common.Syspara_Struct.PktCnt, select, DLL_Common.PublicFuntion_Common.MergerByteArray(cmdPacket, structByte)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion

        #region 设置输出通道硬件限幅RMS时间常数
        /// <summary>
        /// 设置输出通道硬件限幅RMS时间常数
        /// </summary>
        /// <param name="backData"></param>
        /// <param name="addr"></param>
        /// <param name="select"></param>
        /// <param name="RMSTCms"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static DLL_Common.Data_Return Set_Output_LimiterRMSTCms(BackPress backData, byte addr, uint select, int chNum, ushort RMSTCms, ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl tempDevice;


            // Selection works as in the setters above; with a mask of 0, only the target flow
            // changes.
            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if ((((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> i) & 0x00000001) == 1))
                    {
                        tempDevice = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // The value is copied into each selected device's store without any check
                        // on the time value.
                        tempDevice.deviceAllInfor.DSPParameter.output_limiter[chNum].RMSTCms = RMSTCms;
                    }
                }
            }
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum].RMSTCms = RMSTCms;

            DLL_DspFlow.Type_CMDPacket type_CMDPacket = new DLL_DspFlow.Type_CMDPacket
            {
                X = (ushort)(63 + chNum),
                Y = 0x0000,
                Z = 0x0000
            };
            Byte[] cmdPacket = DLL_Common.PublicFuntion_Common.StructToBytes(type_CMDPacket, System.Runtime.InteropServices.Marshal.SizeOf(type_CMDPacket));

            Byte[] structByte = DLL_Common.PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum]));

            DLL_Common.Syspara_Struct.PktCnt++;
            // The counter is incremented once per call, so two quick calls produce two distinct
            // packet numbers even when they target the same channel.
            return new DLL_Common.Data_Return(backData, addr, DLL_Common.Syspara_Struct.PktCnt, 20, false, DLL_Common.RS485Heard_Struct.SendUnicasttData(DLL_Common.Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, DLL_Common.Syspara_Struct.PktCnt, select, DLL_Common.PublicFuntion_Common.MergerByteArray(cmdPacket, structByte)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion

        #region 设置输出通道硬件限幅攻击保持时间
        /// <summary>
        /// 设置输出通道硬件限幅攻击保持时间
        /// </summary>
        /// <param name="backData"></param>
        /// <param name="addr"></param>
        /// <param name="select"></param>
        /// <param name="holdms"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static DLL_Common.Data_Return Set_Output_LimiterHoldms(BackPress backData, byte addr, uint select, int chNum, ushort holdms, ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl tempDevice;


            // Selection follows the same static-mask rule as the other limiter setters.
            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if ((((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> i) & 0x00000001) == 1))
                    {
                        tempDevice = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // Only the hold field changes, but the full struct of each selected device
                        // keeps its other values.
                        tempDevice.deviceAllInfor.DSPParameter.output_limiter[chNum].Holdms = holdms;
                    }
                }
            }
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum].Holdms = holdms;

            // The header is identical to the other setters for the same chNum.
            DLL_DspFlow.Type_CMDPacket type_CMDPacket = new DLL_DspFlow.Type_CMDPacket
            {
                X = (ushort)(63 + chNum),
                Y = 0x0000,
                Z = 0x0000
            };

            Byte[] cmdPacket = DLL_Common.PublicFuntion_Common.StructToBytes(type_CMDPacket, System.Runtime.InteropServices.Marshal.SizeOf(type_CMDPacket));

            Byte[] structByte = DLL_Common.PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum]));

            DLL_Common.Syspara_Struct.PktCnt++;
            // The return value pairs this send with a monitor query for the same addr.
            return new DLL_Common.Data_Return(backData, addr, DLL_Common.Syspara_Struct.PktCnt, 20, false, DLL_Common.RS485Heard_Struct.SendUnicasttData(DLL_Common.Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, DLL_Common.Syspara_Struct.PktCnt, select, DLL_Common.PublicFuntion_Common.MergerByteArray(cmdPacket, structByte)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion

        #region  设置设备输出通道硬件限幅 释放时间
        /// <summary>
        /// 设置设备输出通道硬件限幅 释放时间
        /// </summary>
        /// <param name="backData"></param>
        /// <param name="addr"></param>
        /// <param name="select"></param>
        /// <param name="decayms"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static DLL_Common.Data_Return Set_Output_LimiterDecayms(BackPress backData, byte addr, uint select, int chNum, ushort decayms, ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl tempDevice;


            // Selection follows the same static-mask rule as the other limiter setters.
            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if ((((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> i) & 0x00000001) == 1))
                    {
                        tempDevice = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // Each selected device stores the decay value unchanged, with no range
                        // check.
                        tempDevice.deviceAllInfor.DSPParameter.output_limiter[chNum].Decayms = decayms;
                    }
                }
            }
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum].Decayms = decayms;

            DLL_DspFlow.Type_CMDPacket type_CMDPacket = new DLL_DspFlow.Type_CMDPacket
            {
                X = (ushort)(63 + chNum),
                Y = 0x0000,
                Z = 0x0000
            };

            Byte[] cmdPacket = DLL_Common.PublicFuntion_Common.StructToBytes(type_CMDPacket, System.Runtime.InteropServices.Marshal.SizeOf(type_CMDPacket));

            Byte[] structByte = DLL_Common.PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum]));

            DLL_Common.Syspara_Struct.PktCnt++;
            // The packet shape is the same as in the other limiter setters: header, then the full
            // limiter struct.
            return new DLL_Common.Data_Return(backData, addr, DLL_Common.Syspara_Struct.PktCnt, 20, false, DLL_Common.RS485Heard_Struct.SendUnicasttData(DLL_Common.Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, DLL_Common.Syspara_Struct.PktCnt, select, DLL_Common.PublicFuntion_Common.MergerByteArray(cmdPacket, structByte)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion

        #region  设置设备输出通道硬件限幅 bypass
        /// <summary>
        /// 设置设备输出通道硬件限幅 bypass
        /// </summary>
        /// <param name="backData"></param>
        /// <param name="addr"></param>
        /// <param name="select"></param>
        /// <param name="bypass"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static DLL_Common.Data_Return Set_Output_LimiterBypass(BackPress backData, byte addr, uint select, int chNum, ushort bypass, ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl tempDevice;


            // Selection follows the same static-mask rule as the other limiter setters.
            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if ((((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> i) & 0x00000001) == 1))
                    {
                        tempDevice = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // Bypass is stored as a ushort as received; this code does not restrict it
                        // to 0 or 1.
                        tempDevice.deviceAllInfor.DSPParameter.output_limiter[chNum].Bypass = bypass;
                    }
                }
            }
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum].Bypass = bypass;
            DLL_DspFlow.Type_CMDPacket type_CMDPacket = new DLL_DspFlow.Type_CMDPacket
            {
                X = (ushort)(63 + chNum),
                Y = 0x0000,
                Z = 0x0000
            };

            Byte[] cmdPacket = DLL_Common.PublicFuntion_Common.StructToBytes(type_CMDPacket, System.Runtime.InteropServices.Marshal.SizeOf(type_CMDPacket));

            Byte[] structByte = DLL_Common.PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum]));

            DLL_Common.Syspara_Struct.PktCnt++;
            // The packet shape is the same as in the other limiter setters.
            return new DLL_Common.Data_Return(backData, addr, DLL_Common.Syspara_Struct.PktCnt, 20, false, DLL_Common.RS485Heard_Struct.SendUnicasttData(DLL_Common.Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, DLL_Common.Syspara_Struct.PktCnt, select, DLL_Common.PublicFuntion_Common.MergerByteArray(cmdPacket, structByte)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion

        #region 设置输出通道硬件限幅参数恢复到出厂值
        /// <summary>
        /// 设置输出通道硬件限幅参数恢复到出厂值
        /// </summary>
        /// <param name="backData"></param>
        /// <param name="addr"></param>
        /// <param name="select"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static DLL_Common.Data_Return Set_Output_LimiterReset(BackPress backData, byte addr, uint select, int chNum, ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl tempDevice;


            // The reset applies the same mask rule, so a multi-device reset covers every selected
            // row as well as the target.
            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if ((((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> i) & 0x00000001) == 1))
                    {
                        tempDevice = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];

                        // Fixed values are written to all six fields of the channel: threshold
                        // -450, decay 14, hold 14, ratio 10, RMS time constant 1000, bypass 1. The
                        // same numbers are repeated for oneDeviceFlow below, so changing one means
                        // editing both places.
                        tempDevice.deviceAllInfor.DSPParameter.output_limiter[chNum].Threshold = -450;

                        tempDevice.deviceAllInfor.DSPParameter.output_limiter[chNum].Decayms = 14;

                        tempDevice.deviceAllInfor.DSPParameter.output_limiter[chNum].Holdms = 14;

                        tempDevice.deviceAllInfor.DSPParameter.output_limiter[chNum].Ratio = 10;

                        tempDevice.deviceAllInfor.DSPParameter.output_limiter[chNum].RMSTCms = 1000;

                        tempDevice.deviceAllInfor.DSPParameter.output_limiter[chNum].Bypass = 1;
                    }
                }
            }
            // The target flow receives the same six values unconditionally, before its struct is
            // serialized.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum].Threshold = -450;

            oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum].Decayms = 14;

            oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum].Holdms = 14;

            oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum].Ratio = 10;

            oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum].RMSTCms = 1000;

            oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum].Bypass = 1;

            // The header is the same as in the field setters; what makes this a reset is only the
            // contents of the struct.
            DLL_DspFlow.Type_CMDPacket type_CMDPacket = new DLL_DspFlow.Type_CMDPacket
            {
                X = (ushort)(63 + chNum),
                Y = 0x0000,
                Z = 0x0000
            };

            Byte[] cmdPacket = DLL_Common.PublicFuntion_Common.StructToBytes(type_CMDPacket, System.Runtime.InteropServices.Marshal.SizeOf(type_CMDPacket));

            // Because the full struct is sent, one packet carries all six reset values to the
            // device.
            Byte[] structByte = DLL_Common.PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum]));

            DLL_Common.Syspara_Struct.PktCnt++;
            // One counter increment and one unicast packet are used, as in the single-field
            // setters.
            return new DLL_Common.Data_Return(backData, addr, DLL_Common.Syspara_Struct.PktCnt, 20, false, DLL_Common.RS485Heard_Struct.SendUnicasttData(DLL_Common.Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, DLL_Common.Syspara_Struct.PktCnt, select, DLL_Common.PublicFuntion_Common.MergerByteArray(cmdPacket, structByte)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion
    }
}

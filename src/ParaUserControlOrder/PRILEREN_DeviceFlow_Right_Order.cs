/*
 * Copies one channel's settings for one processing block into a device's in-memory parameter
 * model, then hands them to RS485Heard_Struct.SendUnicasttData for the unit at addr. The blocks
 * are input sensitivity, mixer row, bass boost and its switch, high-pass, low-pass, crossover
 * bypass, equaliser, equaliser bypass, delay and limiter. Every method runs in the same order: a
 * group fan-out into other device rows, then the target control's own model, then serialisation
 * read back from that model. Two payload shapes appear: the whole SoundParaConfig structure, or a
 * Type_CMDPacket whose X names the block, merged with that block's bytes. Each call raises the
 * shared Syspara_Struct.PktCnt once and returns the send result, that counter and a
 * Query_MonitorInfo1 result for addr inside a Data_Return.
 */
using System;
using System.Windows;

using PRILEREN.ParaUserControl;
using PRILEREN.ParaWindowsOrder;
using PRILEREN.DLL_DspFlow;
using PRILEREN.DLL_Common;

namespace PRILEREN.ParaUserControlOrder
{
    /// <summary>
    /// Every member is static and holds no state of its own. The methods read and write shared
    /// statics: the selection mask on PRILEREN_DeviceFlow_UserControl, the device table on
    /// PRILEREN_Main_Window and the packet counter on Syspara_Struct. Keeping the counter increment
    /// and the reads that follow it together relies on calls not running concurrently.
    /// </summary>
    class PRILEREN_DeviceFlow_Right_Order//设备参数右方区域指令
    {

        /// <summary>
        /// 粘贴输入灵敏度
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="chNum"></param>
        /// <param name="input_LingMinDu"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static Data_Return Paste_Intput_LingMinDu(BackPress backData, byte addr, uint select, int chNum, byte input_LingMinDu, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            // i is the row index for the fan-out loop; chNum is the same for every selected row,
            // so the same channel field changes on each selected device.
            int i;
            // The group fan-out runs only when this control is the 0xff entry and at least one bit
            // of the static mask is set. With addr 0xff and an empty mask, only this control's own
            // model below is updated. The uint select parameter is a different value; it is passed
            // on to SendUnicasttData and is not consulted for this loop.
            if (oneDeviceFlow.addr.Equals((byte)0xff) && PRILEREN_DeviceFlow_UserControl.select != 0)//自己为复选框的时候
            {
                // Rows are visited in table order, and mask bits at positions at or above
                // Rows.Count are never tested, so only existing rows can be touched.
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    // Bit i of the mask stands for row i: a mask of 0b0101 selects rows 0 and 2
                    // and skips row 1.
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 0x01) == 1)//已经选择第几台设备
                    {
                        // The PRILEREN_DeviceFlow column must hold the device's user control,
                        // otherwise this cast throws.
                        PRILEREN_DeviceFlow_UserControl tempDevice = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // chNum 0 to 3 map to fields ch1 to ch4; any other value falls to default
                        // and leaves that device unchanged, with no error raised.
                        switch (chNum)
                        {
                            case 0:
                                {
                                    tempDevice.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch1 = input_LingMinDu;

                                    break;
                                }
                            case 1:
                                {
                                    tempDevice.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch2 = input_LingMinDu;

                                    break;
                                }
                            case 2:
                                {
                                    tempDevice.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch3 = input_LingMinDu;

                                    break;
                                }
                            case 3:
                                {
                                    tempDevice.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch4 = input_LingMinDu;

                                    break;
                                }
                            default:break;
                        }
                    }
                }
            }


            // Same mapping for the target control. This switch has no default, so a chNum outside
            // 0 to 3 changes nothing here, yet the frame below is still built from the unchanged
            // configuration.
            switch (chNum)
            {
                case 0:
                    {
                        oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch1 = input_LingMinDu;

                        break;
                    }
                case 1:
                    {
                        oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch2 = input_LingMinDu;

                        break;
                    }
                case 2:
                    {
                        oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch3 = input_LingMinDu;

                        break;
                    }
                case 3:
                    {
                        oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch4 = input_LingMinDu;

                        break;
                    }
                    
            }

            // The whole SoundParaConfig structure is marshalled, not just the one byte, so the
            // payload also carries every other field of that structure as currently held in this
            // control's model. Marshal.SizeOf gives the structure's unmanaged size, so the buffer
            // length matches its marshalled layout.
            byte[] buffer = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig, System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig));

            // The counter is raised before the return expression reads it, and C# evaluates
            // arguments left to right, so SendUnicasttData and Data_Return both receive the same
            // new value.
            Syspara_Struct.PktCnt++;
            // Only one SendUnicasttData call is made, addressed to addr with the caller's select
            // value; the other selected devices were changed only in the local model above.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_SOUNDPARACONFIG, addr, Syspara_Struct.PktCnt, select, buffer), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        /// <summary>
        /// 粘贴迷你矩阵结构体
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="chNum"></param>
        /// <param name="data"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static Data_Return Paste_MixRouter(BackPress backData, byte addr, uint select, int chNum, Type_MixRouter data, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            // chNum picks the mixer row in mixrouter and must be a valid index there; otherwise
            // the indexer throws on the first selected device, before any model is changed.
            if (oneDeviceFlow.addr.Equals((byte)0xff) && PRILEREN_DeviceFlow_UserControl.select != 0)//自己为复选框的时候
            {
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 0x01) == 1)//已经选择第几台设备
                    {
                        PRILEREN_DeviceFlow_UserControl tempDevice = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // The array is cloned again on every pass, before the assignment, so each
                        // selected device receives a freshly allocated array.
                        data.mixrouter_Out_In = (Type_ADAU_Gain[])data.mixrouter_Out_In.Clone();
                        tempDevice.deviceAllInfor.DSPParameter.mixrouter[chNum] = data;
                    }
                }
            }

            // Each destination gets its own copy of the array, so it shares none with the source.
            data.mixrouter_Out_In = (Type_ADAU_Gain[])data.mixrouter_Out_In.Clone();
            oneDeviceFlow.deviceAllInfor.DSPParameter.mixrouter[chNum] = data;

            Type_CMDPacket cmd = new Type_CMDPacket();
            // Mixer rows use block numbers spaced five apart starting at 15: chNum 0 gives X = 15
            // and chNum 2 gives X = 25; Y and Z stay zero.
            cmd.X = (ushort)(15 + chNum * 5);
            cmd.Y = 0;
            cmd.Z = 0;
            byte[] cmdData = PublicFuntion_Common.StructToBytes(cmd, System.Runtime.InteropServices.Marshal.SizeOf(cmd));
            // The payload is read back from the model element just stored rather than from data,
            // which is why the model must be written first; reversing the order would send the
            // previous row.
            byte[] paraData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.mixrouter[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.mixrouter[chNum]));

            Syspara_Struct.PktCnt++;
            // The command header comes first and the block bytes second in the merged payload,
            // sent with the channel-mixer message type instead of the audio-parameter type used by
            // the filter, equaliser, delay, limiter and bass-boost pastes.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_ChannelMixer, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdData, paraData)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        
        
        /// <summary>
        /// 粘贴声音发生器动态低音增强
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="chNum"></param>
        /// <param name="data"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static Data_Return Paste_Output_BoostBass(BackPress backData, byte addr, uint select, int chNum, Type_ADAU_DynamicBass data, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            if (oneDeviceFlow.addr.Equals((byte)0xff) && PRILEREN_DeviceFlow_UserControl.select != 0)//自己为复选框的时候
            {
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 0x01) == 1)//已经选择第几台设备
                    {
                        PRILEREN_DeviceFlow_UserControl tempDevice = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // The value is stored as passed in, into the output_dynamicbassboost slot
                        // for chNum on each selected device.
                        tempDevice.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum] = data;
                    }
                }
            }

            // The target control is written after the fan-out; for a group entry this is the 0xff
            // control itself, whose model is also the source of the payload below.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum] = data;

            Type_CMDPacket cmd = new Type_CMDPacket();
            // Bass-boost blocks start at 35 with one number per channel: chNum 1 gives X = 36.
            cmd.X = (ushort)(35 + chNum);
            cmd.Y = 0;
            cmd.Z = 0;
            byte[] cmdData = PublicFuntion_Common.StructToBytes(cmd, System.Runtime.InteropServices.Marshal.SizeOf(cmd));
            byte[] paraData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost[chNum]));

            Syspara_Struct.PktCnt++;
            // Sent as O_APPMSG_AUDIO_PARA with the header-plus-block payload, the same pattern the
            // switch, high-pass, low-pass, equaliser, delay and limiter methods follow.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdData, paraData)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        /// <summary>
        /// 粘贴声音动态低音增强开关
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="chNum"></param>
        /// <param name="data"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static Data_Return Paste_Output_BoostBypass(BackPress backData, byte addr, uint select, int chNum, Type_ADAU_ROUTER data, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            if (oneDeviceFlow.addr.Equals((byte)0xff) && PRILEREN_DeviceFlow_UserControl.select != 0)//自己为复选框的时候
            {
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 0x01) == 1)//已经选择第几台设备
                    {
                        PRILEREN_DeviceFlow_UserControl tempDevice = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // The on/off state lives in its own array, separate from the boost
                        // parameters in output_dynamicbassboost, so pasting one does not alter the
                        // other.
                        tempDevice.deviceAllInfor.DSPParameter.output_dynamicbassboost_bypass[chNum] = data;
                    }
                }
            }

            oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost_bypass[chNum] = data;

            Type_CMDPacket cmd = new Type_CMDPacket();
            // Switch blocks follow the boost blocks, starting at 39: chNum 0 gives X = 39 and
            // chNum 3 gives X = 42.
            cmd.X = (ushort)(39 + chNum);
            cmd.Y = 0;
            cmd.Z = 0;
            byte[] cmdData = PublicFuntion_Common.StructToBytes(cmd, System.Runtime.InteropServices.Marshal.SizeOf(cmd));
            byte[] paraData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost_bypass[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_dynamicbassboost_bypass[chNum]));

            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdData, paraData)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        /// <summary>
        /// 粘贴声音高通参数
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="chNum"></param>
        /// <param name="data"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static Data_Return Paste_Output_HPF(BackPress backData, byte addr, uint select, int chNum, Type_ADAU_XO data, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            if (oneDeviceFlow.addr.Equals((byte)0xff) && PRILEREN_DeviceFlow_UserControl.select != 0)//自己为复选框的时候
            {
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 0x01) == 1)//已经选择第几台设备
                    {
                        PRILEREN_DeviceFlow_UserControl tempDevice = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // The whole high-pass slot is replaced, including its Bypass byte, so a
                        // paste also copies the source's bypass state.
                        tempDevice.deviceAllInfor.DSPParameter.output_hpf[chNum] = data;
                    }
                }
            }

            // The target's slot is written last, and paraData below is serialised from this slot.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum] = data;

            Type_CMDPacket cmd = new Type_CMDPacket();
            // High-pass blocks start at 43: chNum 2 gives X = 45.
            cmd.X = (ushort)(43 + chNum);
            cmd.Y = 0;
            cmd.Z = 0;
            byte[] cmdData = PublicFuntion_Common.StructToBytes(cmd, System.Runtime.InteropServices.Marshal.SizeOf(cmd));
            byte[] paraData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum]));

            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdData, paraData)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        /// <summary>
        /// 粘贴声音高拉参数是否旁路
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="chNum"></param>
        /// <param name="data"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static Data_Return Paste_Output_HLypass(BackPress backData, byte addr, uint select, int chNum, Type_XO_Bypass data, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            if (oneDeviceFlow.addr.Equals((byte)0xff) && PRILEREN_DeviceFlow_UserControl.select != 0)//自己为复选框的时候
            {
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 0x01) == 1)//已经选择第几台设备
                    {
                        PRILEREN_DeviceFlow_UserControl tempDevice = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];

                        // The bypass pair is stored in the saved configuration and also copied
                        // into the Bypass bytes of the high-pass and low-pass model entries, so
                        // both views of the same switch agree on every selected device.
                        tempDevice.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[chNum] = data;

                        tempDevice.deviceAllInfor.DSPParameter.output_hpf[chNum].Bypass = (byte)data.HPF_Bypass;
                        tempDevice.deviceAllInfor.DSPParameter.output_lpf[chNum].Bypass = (byte)data.LPF_Bypass;
                    }
                }
            }

            oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_XOBypass.XOBypass[chNum] = data;

            // Only the model's filter Bypass bytes are touched here; no filter-block payload is
            // built, so the change is sent only through the SoundParaConfig payload below.
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_hpf[chNum].Bypass = (byte)data.HPF_Bypass;
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum].Bypass = (byte)data.LPF_Bypass;


            // As with input sensitivity, the complete SoundParaConfig is marshalled, so every
            // other stored configuration field goes out with this change.
            byte[] buff = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig, System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig));

            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_SOUNDPARACONFIG, addr, Syspara_Struct.PktCnt, select, buff), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        /// <summary>
        /// 粘贴声音低通参数
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="chNum"></param>
        /// <param name="data"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static Data_Return Paste_Output_LPF(BackPress backData, byte addr, uint select, int chNum, Type_ADAU_XO data, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            if (oneDeviceFlow.addr.Equals((byte)0xff) && PRILEREN_DeviceFlow_UserControl.select != 0)//自己为复选框的时候
            {
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 0x01) == 1)//已经选择第几台设备
                    {
                        PRILEREN_DeviceFlow_UserControl tempDevice = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // The whole low-pass slot is replaced, Bypass byte included, in the same
                        // way as the high-pass paste.
                        tempDevice.deviceAllInfor.DSPParameter.output_lpf[chNum] = data;
                    }
                }
            }

            oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum] = data;

            Type_CMDPacket cmd = new Type_CMDPacket();
            // Low-pass blocks start at 47: chNum 1 gives X = 48.
            cmd.X = (ushort)(47 + chNum);
            cmd.Y = 0;
            cmd.Z = 0;
            byte[] cmdData = PublicFuntion_Common.StructToBytes(cmd, System.Runtime.InteropServices.Marshal.SizeOf(cmd));
            byte[] paraData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_lpf[chNum]));


            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdData, paraData)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        /// <summary>
        /// 粘贴音频均衡器
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="chNum"></param>
        /// <param name="data"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static Data_Return Paste_Output_EQ(BackPress backData, byte addr, uint select, int chNum, Type_ADAU_EQ10 data, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            if (oneDeviceFlow.addr.Equals((byte)0xff) && PRILEREN_DeviceFlow_UserControl.select != 0)//自己为复选框的时候
            {
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 0x01) == 1)//已经选择第几台设备
                    {
                        PRILEREN_DeviceFlow_UserControl tempDevice = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // oneEQ is cloned again for every selected device, before assignment, so
                        // each receives a freshly allocated band array.
                        data.oneEQ = (Type_ADAU_EQ[])data.oneEQ.Clone();
                        tempDevice.deviceAllInfor.DSPParameter.output_eq[chNum] = data;
                    }
                }
            }

            // Each destination gets its own copy of the array, so it shares none with the source.
            data.oneEQ = (Type_ADAU_EQ[])data.oneEQ.Clone();
            oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum] = data;

            Type_CMDPacket cmd = new Type_CMDPacket();
            // Equaliser blocks start at 51: chNum 3 gives X = 54.
            cmd.X = (ushort)(51 + chNum);
            cmd.Y = 0;
            cmd.Z = 0;
            byte[] cmdData = PublicFuntion_Common.StructToBytes(cmd, System.Runtime.InteropServices.Marshal.SizeOf(cmd));
            // The serialised slot includes the oneEQ band array cloned above, read from the
            // target's model after assignment.
            byte[] paraData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum]));

            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdData, paraData)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        /// <summary>
        /// 粘贴声音均衡器的旁路
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="chNum"></param>
        /// <param name="data"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static Data_Return Paste_Output_EQBypass(BackPress backData, byte addr, uint select, int chNum, Type_EQ_Bypass data, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            if (oneDeviceFlow.addr.Equals((byte)0xff) && PRILEREN_DeviceFlow_UserControl.select != 0)//自己为复选框的时候
            {
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 0x01) == 1)//已经选择第几台设备
                    {
                        PRILEREN_DeviceFlow_UserControl tempDevice = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // The loop bound is fixed at 10, so oneEQ must hold at least ten bands or
                        // the indexer throws.
                        for (int j = 0; j < 10; j++)
                        {
                            // Band j takes bit j + 1 of data.All, and bit 0 is never read.
                            // Example: All = 0x0006 sets Bypass to 1 on bands 0 and 1 and to 0 on
                            // bands 2 to 9; bits 11 and above are ignored.
                            tempDevice.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[j].Bypass = (ushort)((data.All >> (j + 1)) & 0x01);
                        }
                        // The raw Type_EQ_Bypass value is also stored in the saved configuration,
                        // so it and the per-band flags describe the same state.
                        tempDevice.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum] = data;
                    }
                }
            }

            // i, freed by the row loop, is reused here as the band index with the same bit
            // mapping.
            for (i = 0; i < 10; i++)
            {
                oneDeviceFlow.deviceAllInfor.DSPParameter.output_eq[chNum].oneEQ[i].Bypass = (ushort)((data.All >> (i + 1)) & 0x01);
            }

            oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Ch_EQBypass.EQBypass[chNum] = data;

            // Only SoundParaConfig is serialised; the per-band Bypass values just written into
            // output_eq are not part of this payload, so the unit receives the change only through
            // the configuration message.
            byte[] buff = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig, System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig));

            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_SOUNDPARACONFIG, addr, Syspara_Struct.PktCnt, select, buff), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }



        /// <summary>
        /// 粘贴音频delay的值
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="chNum"></param>
        /// <param name="data"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static Data_Return Paste_Output_Delay(BackPress backData, byte addr, uint select, int chNum, Type_ADAU_Delay data, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            if (oneDeviceFlow.addr.Equals((byte)0xff) && PRILEREN_DeviceFlow_UserControl.select != 0)//自己为复选框的时候
            {
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 0x01) == 1)//已经选择第几台设备
                    {
                        PRILEREN_DeviceFlow_UserControl tempDevice = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // The delay value is stored as passed in, into each selected device's
                        // output_delay slot for chNum.
                        tempDevice.deviceAllInfor.DSPParameter.output_delay[chNum] = data;
                    }
                }
            }

            oneDeviceFlow.deviceAllInfor.DSPParameter.output_delay[chNum] = data;


            Type_CMDPacket cmd = new Type_CMDPacket();
            // Delay blocks start at 59: chNum 0 gives X = 59 and chNum 2 gives X = 61.
            cmd.X = (ushort)(59 + chNum);
            cmd.Y = 0;
            cmd.Z = 0;
            byte[] cmdData = PublicFuntion_Common.StructToBytes(cmd, System.Runtime.InteropServices.Marshal.SizeOf(cmd));
            byte[] paraData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_delay[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_delay[chNum]));

            Syspara_Struct.PktCnt++;
            // Same header-plus-block payload and audio-parameter message type as the filter
            // pastes, with a fresh counter value.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdData, paraData)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }


        /// <summary>
        /// 粘贴音频限幅的值
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="chNum"></param>
        /// <param name="data"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static Data_Return Past_Output_Limiter(BackPress backData, byte addr, uint select, int chNum, Type_ADAU_Limiter data, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            if (oneDeviceFlow.addr.Equals((byte)0xff) && PRILEREN_DeviceFlow_UserControl.select != 0)//自己为复选框的时候
            {
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 0x01) == 1)//已经选择第几台设备
                    {
                        PRILEREN_DeviceFlow_UserControl tempDevice = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // The limiter value is stored as passed in, into each selected device's
                        // output_limiter slot for chNum.
                        tempDevice.deviceAllInfor.DSPParameter.output_limiter[chNum] = data;
                    }
                }
            }

            oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum] = data;

            Type_CMDPacket cmd = new Type_CMDPacket();
            // Limiter blocks start at 63: chNum 1 gives X = 64.
            cmd.X = (ushort)(63 + chNum);
            cmd.Y = 0;
            cmd.Z = 0;
            byte[] cmdData = PublicFuntion_Common.StructToBytes(cmd, System.Runtime.InteropServices.Marshal.SizeOf(cmd));
            byte[] paraData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum], System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_limiter[chNum]));

            Syspara_Struct.PktCnt++;
            // As with every method here, the counter was raised exactly once for this paste,
            // whether or not the group fan-out ran.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(cmdData, paraData)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

    }
}

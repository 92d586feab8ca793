/*
 * Static helpers that each change one audio setting in a device's in-memory parameter model and
 * build the outgoing packet for it. Every method follows the same path. When the passed control's
 * addr is 0xff and the shared PRILEREN_DeviceFlow_UserControl.select mask is non-zero, the value
 * is first written into each selected row of PRILEREN_Main_Window.dtDevicesList. It is then
 * written into the passed control's model, the affected struct is serialized,
 * Syspara_Struct.PktCnt is incremented, and a Data_Return is built around the bytes from
 * RS485Heard_Struct.SendUnicasttData. The sensitivity setter sends the whole SoundParaConfig under
 * O_APPMSG_SOUNDPARACONFIG; the others prefix a Type_CMDPacket whose X picks the target and send
 * under O_APPMSG_AUDIO_PARA.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using PRILEREN.DLL_Common;
using PRILEREN.DLL_DspFlow;
using PRILEREN.ParaUserControl;

namespace PRILEREN.ParaWindowsOrder
{
    /// <summary>
    /// Has no fields of its own; its static methods work on state owned by other classes: the
    /// shared select mask, the device table and the packet counter.
    /// </summary>
    class PRILEREN_DeviceFlow_InPutInterface_Order
    {      
        /// <summary>
        /// 设置输入端灵敏度
        /// </summary>
        /// <param name="backData">回调函数</param>
        /// <param name="addr">目标地址</param>
        /// <param name="select">选中设备</param>
        /// <param name="chNum">通道序号</param>
        /// <param name="input_LingMinDu">灵敏度（-14.5~16）</param>
        /// <param name="oneDeviceFlow">控件对象</param>
        /// <returns></returns>
        public static Data_Return Set_Intput_LingMinDu(BackPress backData, byte addr, UInt32 select, int chNum, byte input_LingMinDu, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {     
            //查询时的操作
            if (oneDeviceFlow.addr.Equals((byte)0xff) && PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                //遍历所有被选中了的设备并更新
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    // Bit i of the shared select mask marks row i of the device table as selected;
                    // for example, a mask of 0b101 updates rows 0 and 2. Each such row's
                    // PRILEREN_DeviceFlow column must hold a PRILEREN_DeviceFlow_UserControl, or
                    // the cast fails.
                    if ((PRILEREN_DeviceFlow_UserControl.select >> i & 1) == 1)
                    {
                        //被选中的设备
                        PRILEREN_DeviceFlow_UserControl deviceFlow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                       
                        // chNum 0 to 3 maps to ch1 to ch4; any other value leaves this row's
                        // sensitivity unchanged.
                        switch (chNum)
                        {
                            case 0:
                                deviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch1 = input_LingMinDu;
                                break;
                            case 1:
                                deviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch2 = input_LingMinDu;
                                break;
                            case 2:
                                deviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch3 = input_LingMinDu;
                                break;
                            case 3:
                                deviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch4 = input_LingMinDu;
                                break;
                        }
                    }
                }
            }
            
            // Same mapping for the passed control; for chNum outside 0..3 no field changes, yet
            // the packet below is still built and sent with the struct's existing values.
            switch (chNum)
            {
                case 0:
                    oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch1 = input_LingMinDu;
                    break;
                case 1:
                    oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch2 = input_LingMinDu;
                    break;
                case 2:
                    oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch3 = input_LingMinDu;
                    break;
                case 3:
                    oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.input_LingMinDu.ch4 = input_LingMinDu;
                    break;
            }

            // The entire SoundParaConfig struct is serialized, so the packet carries every field
            // of it, not only the channel just changed; the byte count comes from Marshal.SizeOf,
            // the struct's unmanaged layout size.
            byte[] parameter = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig, Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig));

            //包序号自增
            Syspara_Struct.PktCnt++;

            // PktCnt was incremented just before, so the same new value goes into both the
            // Data_Return and the packet built by SendUnicasttData. The select passed here is the
            // method parameter, not the shared mask tested above. Unlike the other setters, no
            // Type_CMDPacket precedes the payload.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_SOUNDPARACONFIG, addr, Syspara_Struct.PktCnt, select, parameter), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        /// <summary>
        /// 设置输入输出通道的增益
        /// </summary>
        /// <param name="backData">回调函数</param>
        /// <param name="addr">目标地址</param>
        /// <param name="select">选中设备</param>
        /// <param name="chNum">通道序号</param>
        /// <param name="gain">增益</param>
        /// <param name="oneDeviceFlow">控件对象</param>
        public static Data_Return Set_MixRouter(BackPress backData, byte addr, UInt32 select, int chNum, int selectNum, short gain, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            //查询时的操作
            if (oneDeviceFlow.addr.Equals((byte)0xff) && PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                //遍历所有被选中了的设备并更新
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    // Same bit test as in the sensitivity setter: bit i of the shared mask selects
                    // row i.
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                    {
                        //被选中的设备
                        PRILEREN_DeviceFlow_UserControl deviceFlow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // chNum picks the mixrouter entry and selectNum the mixrouter_Out_In entry
                        // inside it; both are used directly as indexes, here and for the passed
                        // control below.
                        deviceFlow.deviceAllInfor.DSPParameter.mixrouter[chNum].mixrouter_Out_In[selectNum].gain = gain;
                    }
                }
            }

            //用于更新UI界面
            oneDeviceFlow.deviceAllInfor.DSPParameter.mixrouter[chNum].mixrouter_Out_In[selectNum].gain = gain;

            Type_CMDPacket cmd = new Type_CMDPacket();
            // X encodes the route as 15 + chNum * 5 + selectNum; for example, chNum 2 with
            // selectNum 3 gives 15 + 10 + 3 = 28. With selectNum in 0..4, chNum 0 covers 15..19
            // and chNum 1 starts at 20, so each pair gets its own value.
            cmd.X = (ushort)(15 + chNum * 5 + selectNum);
            cmd.Y = 0;
            cmd.Z = 0;
            byte[] CMDarry = PublicFuntion_Common.StructToBytes(cmd, Marshal.SizeOf(cmd));
            // Only the single mixrouter_Out_In element is serialized, not the whole mix table, so
            // the payload holds that element's gain plus any other fields the element has.
            byte[] parameter = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.mixrouter[chNum].mixrouter_Out_In[selectNum], Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.mixrouter[chNum].mixrouter_Out_In[selectNum]));

            //包序号自增
            Syspara_Struct.PktCnt++;

            // The command bytes and the element bytes are passed to MergerByteArray in that order
            // to form the payload sent under O_APPMSG_AUDIO_PARA; the incremented PktCnt goes into
            // both the packet and the Data_Return.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(CMDarry, parameter)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        /// <summary>
        /// 设置噪声通路的通道序号选择
        /// </summary>
        /// <param name="backData">回调函数</param>
        /// <param name="addr">目标地址</param>
        /// <param name="select">选中设备</param>
        /// <param name="num">通道序号(0~3)</param>
        /// <param name="oneDeviceFlow">控件对象</param>
        /// <returns></returns>
        public static Data_Return Set_Gen_Sel(BackPress backData, byte addr, UInt32 select, byte num, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            //查询时的操作
            if (oneDeviceFlow.addr.Equals((byte)0xff) && PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                //遍历所有被选中了的设备并更新
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    // Same row selection as above; rows whose bit is clear keep their previous
                    // noise_sel.
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                    {
                        //被选中的设备
                        PRILEREN_DeviceFlow_UserControl deviceFlow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // Num is stored as given; the documented 0..3 range is not checked
                        // anywhere in this method.
                        deviceFlow.deviceAllInfor.DSPParameter.noise_sel.Num = num;
                    }
                }
            }
            
            //用于更新UI界面
            oneDeviceFlow.deviceAllInfor.DSPParameter.noise_sel.Num = num;

            Type_CMDPacket cmd = new Type_CMDPacket();
            // X of 13 addresses noise_sel; Y and Z stay 0, as in every setter that builds a
            // command block.
            cmd.X = (ushort)13;
            cmd.Y = 0;
            cmd.Z = 0;
            byte[] CMDarry = PublicFuntion_Common.StructToBytes(cmd, Marshal.SizeOf(cmd));
            // Serialized after Num has been set on the passed control, so the packet carries the
            // new selection.
            byte[] parameter = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.noise_sel, Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.noise_sel));

            //包序号自增
            Syspara_Struct.PktCnt++;

            // Same send path as Set_MixRouter: command block first, then the struct bytes, with a
            // freshly incremented PktCnt.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(CMDarry, parameter)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        /// <summary>
        /// 设置播放音乐增益
        /// </summary>
        /// <param name="backData">回调函数</param>
        /// <param name="addr">目标地址</param>
        /// <param name="select">选中设备</param>
        /// <param name="gain">播放音乐增益</param>
        /// <param name="oneDeviceFlow">控件对象</param>
        public static Data_Return Set_Gen_Gain(BackPress backData, byte addr, UInt32 select, short gain, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            //查询时的操作
            if (oneDeviceFlow.addr.Equals((byte)0xff) && PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                //遍历所有被选中了的设备并更新
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    // Only the gain field of noise_gain is changed in each selected row; other
                    // fields of that struct keep their values.
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                    {
                        //被选中的设备
                        PRILEREN_DeviceFlow_UserControl deviceFlow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        deviceFlow.deviceAllInfor.DSPParameter.noise_gain.gain = gain;
                    }
                }
            }
            
            //用于更新UI界面
            oneDeviceFlow.deviceAllInfor.DSPParameter.noise_gain.gain = gain;

            Type_CMDPacket cmd = new Type_CMDPacket();
            // X of 14 addresses the noise_gain struct serialized below.
            cmd.X = 14;
            cmd.Y = 0;
            cmd.Z = 0;
            byte[] CMDarry = PublicFuntion_Common.StructToBytes(cmd, Marshal.SizeOf(cmd));
            // The whole noise_gain struct is sent, so any other fields it holds go out with their
            // current values from the passed control.
            byte[] parameter = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.noise_gain, Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.noise_gain));

            //包序号自增
            Syspara_Struct.PktCnt++;

            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(CMDarry, parameter)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        /// <summary>
        /// 设置噪声增益
        /// </summary>
        /// <param name="backData">回调函数</param>
        /// <param name="addr">目标地址</param>
        /// <param name="select">选中设备</param>
        /// <param name="gain">噪声增益</param>
        /// <param name="oneDeviceFlow">控件对象</param>
        /// <returns></returns>
        public static Data_Return Set_Noice_Gain(BackPress backData, byte addr, UInt32 select, short gain, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            //查询时的操作
            if (oneDeviceFlow.addr.Equals((byte)0xff) && PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                //遍历所有被选中了的设备并更新
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                    {
                        //被选中的设备
                        PRILEREN_DeviceFlow_UserControl deviceFlow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // Gain belongs to signal_sine, the same struct whose Fre the frequency
                        // setter changes.
                        deviceFlow.deviceAllInfor.DSPParameter.signal_sine.Gain= gain;
                    }
                }
            }
            
            //用于更新UI界面
            oneDeviceFlow.deviceAllInfor.DSPParameter.signal_sine.Gain = gain;

            Type_CMDPacket cmd = new Type_CMDPacket();
            // X of 77 is shared with Set_Noice_Fre. Both send the whole signal_sine struct, so
            // changing the gain also resends the Fre currently held in the passed control's model,
            // and the reverse.
            cmd.X = 77;
            cmd.Y = 0;
            cmd.Z = 0;
            byte[] CMDarry = PublicFuntion_Common.StructToBytes(cmd, Marshal.SizeOf(cmd));
            // The struct comes from the passed control only, so Fre values stored in the other
            // selected rows are not what this packet carries.
            byte[] parameter = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.signal_sine, Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.signal_sine));

            //包序号自增
            Syspara_Struct.PktCnt++;

            // Each call increments PktCnt once, so calling this setter and then Set_Noice_Fre
            // yields two packets with consecutive counter values and the same X.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(CMDarry, parameter)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        /// <summary>
        /// 设置噪声频率
        /// </summary>
        /// <param name="backData">回调函数</param>
        /// <param name="addr">目标地址</param>
        /// <param name="select">选中设备</param>
        /// <param name="fre">噪声频率</param>
        /// <param name="oneDeviceFlow">控件对象</param>
        /// <returns></returns>
        public static Data_Return Set_Noice_Fre(BackPress backData, byte addr, UInt32 select, float fre, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            //查询时的操作
            if (oneDeviceFlow.addr.Equals((byte)0xff) && PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                //遍历所有被选中了的设备并更新
                for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> i) & 1) == 1)
                    {
                        //被选中的设备
                        PRILEREN_DeviceFlow_UserControl deviceFlow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // Fre is stored as the float given; no range check or conversion is
                        // applied before it is serialized.
                        deviceFlow.deviceAllInfor.DSPParameter.signal_sine.Fre = fre;
                    }
                }
            }
           
            //用于更新UI界面
            oneDeviceFlow.deviceAllInfor.DSPParameter.signal_sine.Fre = fre;

            Type_CMDPacket cmd = new Type_CMDPacket();
            // Same X as the gain setter, so the receiver gets Gain and Fre together in one
            // payload.
            cmd.X = 77;
            cmd.Y = 0;
            cmd.Z = 0;
            byte[] CMDarry = PublicFuntion_Common.StructToBytes(cmd, Marshal.SizeOf(cmd));
            // Serialized after Fre is updated, so the payload pairs the new frequency with
            // whatever Gain the passed control currently holds.
            byte[] parameter = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.signal_sine, Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.signal_sine));

            //包序号自增
            Syspara_Struct.PktCnt++;

            // backData, addr and the incremented PktCnt are passed along with the packet bytes and
            // the Query_MonitorInfo1(addr) result, in the same argument order as every other
            // setter here.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(CMDarry, parameter)), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
    }
}

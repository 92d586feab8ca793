/*
 * Sets the output mode of channel pair 1-2 or 3-4. The mode byte is written into SoundParaConfig
 * of the given device flow, and into each masked device row when addr is 255 and the static select
 * mask is nonzero. The whole SoundParaConfig struct is then serialized and sent as a unicast
 * sound-parameter-config message under the incremented shared packet counter, paired with a
 * monitor query for the same addr.
 */
using System;

namespace PRILEREN.ParaWindowsOrder
{
    class PRILEREN_DeviceFlow_OutPutInterface_Order
    {
        #region 设置输出通道1和2的横隔选择
        /// <summary>
        /// 设置输出通道1和2的横隔选择
        /// </summary>
        /// <param name="backData"></param>
        /// <param name="addr"></param>
        /// <param name="select"></param>
        /// <param name="mode"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static DLL_Common.Data_Return Set_Output_Mode1_2(BackPress backData, byte addr, uint select, byte mode, ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl tempDevice;


            // The static select mask picks rows by bit index, as in the limiter setters; the
            // select parameter is only passed on to SendUnicasttData.
            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if ((((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> i) & 0x00000001) == 1))
                    {
                        tempDevice = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        // The mode byte is stored as given, with no check on its value.
                        tempDevice.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.OutputMode.Ch1_2 = mode;
                    }
                }
            }
            oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.OutputMode.Ch1_2 = mode;

            // There is no command header here: the body is the complete SoundParaConfig, so both
            // pair modes and every other field in it are sent together.
            Byte[] structByte = DLL_Common.PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig, System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig));
            DLL_Common.Syspara_Struct.PktCnt++;
            // The message type is O_APPMSG_SOUNDPARACONFIG rather than the audio-parameter type
            // used for limiter commands.
            return new DLL_Common.Data_Return(backData, addr, DLL_Common.Syspara_Struct.PktCnt, 20, false, DLL_Common.RS485Heard_Struct.SendUnicasttData(DLL_Common.Syspara_Struct.O_APPMSG_SOUNDPARACONFIG, addr, DLL_Common.Syspara_Struct.PktCnt, select, structByte), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion

        #region 设置输出通道3和4的横隔选择
        /// <summary>
        /// 设置输出通道3和4的横隔选择
        /// </summary>
        /// <param name="backData"></param>
        /// <param name="addr"></param>
        /// <param name="select"></param>
        /// <param name="mode"></param>
        /// <param name="oneDeviceFlow"></param>
        /// <returns></returns>
        public static DLL_Common.Data_Return Set_Output_Mode3_4(BackPress backData, byte addr, uint select, byte mode, ParaUserControl.PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            int i;
            ParaUserControl.PRILEREN_DeviceFlow_UserControl tempDevice;


            // Uses the same selection rule as the 1-2 setter.
            if (oneDeviceFlow.addr.Equals(255) && ParaUserControl.PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
                {
                    if ((((ParaUserControl.PRILEREN_DeviceFlow_UserControl.select >> i) & 0x00000001) == 1))
                    {
                        tempDevice = (ParaUserControl.PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[i]["PRILEREN_DeviceFlow"];
                        tempDevice.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.OutputMode.Ch3_4 = mode;
                    }
                }
            }
            oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.OutputMode.Ch3_4 = mode;

            Byte[] structByte = DLL_Common.PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig, System.Runtime.InteropServices.Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig));
            DLL_Common.Syspara_Struct.PktCnt++;
            // Because the whole struct is resent, the Ch1_2 value held in oneDeviceFlow is sent
            // along with the new Ch3_4 value.
            return new DLL_Common.Data_Return(backData, addr, DLL_Common.Syspara_Struct.PktCnt, 20, false, DLL_Common.RS485Heard_Struct.SendUnicasttData(DLL_Common.Syspara_Struct.O_APPMSG_SOUNDPARACONFIG, addr, DLL_Common.Syspara_Struct.PktCnt, select, structByte), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        #endregion
    }
}

/*
 * Sets the input or output all-mute flag in a device's sound configuration and builds the frame
 * that sends it. If the given device has address 255, each method first copies the flag into every
 * device row whose bit is set in the static PRILEREN_DeviceFlow_UserControl.select mask. It then
 * updates the given device, serializes its whole SoundParaConfig, and increments the shared
 * Syspara_Struct.PktCnt. The result is a Data_Return holding a unicast O_APPMSG_SOUNDPARACONFIG
 * frame and a Query_MonitorInfo1 frame.
 */
using System.Runtime.InteropServices;

using PRILEREN.ParaWindowsOrder;
using PRILEREN.DLL_Common;
using PRILEREN.ParaUserControl;
using PRILEREN.ParaWindows;

namespace PRILEREN.ParaUserControlOrder
{
    class PRILEREN_DeviceFlow_Center_Order
    {


        public static PRILEREN.DLL_Common.Data_Return Set_Input_ALLMute(BackPress backData,byte addr, uint select,byte mute, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {

            #region set
            // Address 255 with a nonzero static mask spreads the change to other devices. Bit j of
            // that mask selects row j of dtDevicesList, so mask 0b101 updates rows 0 and 2. The
            // select parameter is not consulted here.
            if (oneDeviceFlow.addr == 255 && PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (int j = 0; j < PRILEREN_Main_Window.dtDevicesList.Rows.Count; j++)
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> j) & 1) == 1)
                    {
                        PRILEREN_DeviceFlow_UserControl tempDevice = (PRILEREN_DeviceFlow_UserControl)(PRILEREN_Main_Window.dtDevicesList.Rows[j]["PRILEREN_DeviceFlow"]);
                        tempDevice.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.InputAllMute = mute;

                    }

                }
            }
            #endregion

            oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.InputAllMute = mute;
            // Serialized after the assignment above so the payload carries the new mute value
            // along with the rest of the stored configuration.
            byte[] _config_byte = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig, Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig));
             
            // Incremented before the frame is built so the frame and the returned Data_Return
            // carry the same counter value.
            Syspara_Struct.PktCnt++;
            //Device query
            return new Data_Return(backData,addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_SOUNDPARACONFIG, addr, Syspara_Struct.PktCnt,select, _config_byte), PRILEREN_Main_Order.Query_MonitorInfo1(addr));

        }


        public static PRILEREN.DLL_Common.Data_Return Set_Output_AllMute(BackPress backData,byte addr, uint select, byte mute, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            #region set
            if (oneDeviceFlow.addr == 255 && PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (int j = 0; j < PRILEREN_Main_Window.dtDevicesList.Rows.Count; j++)
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> j) & 1) == 1)
                    {
                        PRILEREN_DeviceFlow_UserControl tempDevice = (PRILEREN_DeviceFlow_UserControl)(PRILEREN_Main_Window.dtDevicesList.Rows[j]["PRILEREN_DeviceFlow"]);
                        tempDevice.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Output_Mute.OutputAllMute = mute;

                    }

                }
            }
            #endregion


            // Follows the same flow as Set_Input_ALLMute, but the flag sits inside Output_Mute,
            // which is still sent as part of the whole SoundParaConfig.
            oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Output_Mute.OutputAllMute = mute;
            byte[] _config_byte = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig, Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig));

            Syspara_Struct.PktCnt++;
            byte[] frame = RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_SOUNDPARACONFIG, addr, Syspara_Struct.PktCnt, select, _config_byte);
            //Device query
            return new Data_Return(backData,addr, Syspara_Struct.PktCnt, 20, false, frame, PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }


    }
}

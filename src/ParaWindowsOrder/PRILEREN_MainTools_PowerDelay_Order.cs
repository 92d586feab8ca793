/*
 * Updates the smart-power settings of one device. The enable flag and delay seconds are written
 * into the device's cached SmartPower struct, found at row address minus one. The whole struct is
 * then serialized and sent as one O_APPMSG_SMARTPOWER frame with a follow-up monitor query. Any
 * other SmartPower fields go out with their cached values.
 */
using PRILEREN.DLL_Common;
using PRILEREN.ParaUserControl;
using System;

namespace PRILEREN.ParaWindowsOrder
{
    class PRILEREN_MainTools_PowerDelay_Order
    {
        public static Data_Return Set_SmartPower_Second(BackPress backData, Byte addr, uint select, Byte enable, Byte second)
        {
            PRILEREN_DeviceFlow_UserControl deviceFlow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"];
            deviceFlow.deviceAllInfor.SystemInfo_Storage.SmartPower.enable = enable;
            deviceFlow.deviceAllInfor.SystemInfo_Storage.SmartPower.delay_second = second;
            Byte[] strSetData = PublicFuntion_Common.StructToBytes(deviceFlow.deviceAllInfor.SystemInfo_Storage.SmartPower, System.Runtime.InteropServices.Marshal.SizeOf(deviceFlow.deviceAllInfor.SystemInfo_Storage.SmartPower));
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_SMARTPOWER, addr, Syspara_Struct.PktCnt, select, strSetData), PRILEREN_Main_Order.Query_MonitorInfo1(addr));     //每次设置完后立即查询下，确保所有数据都发送，可以避免数据在发送过程中，值从设备端发送过来！
        }
    }
}

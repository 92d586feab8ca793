/*
 * Changes the LCD timing settings of one device. It writes the new values into that device's
 * cached LCD struct in dtDevicesList, then serializes the whole struct and sends it as a single
 * O_APPMSG_LCD frame with a follow-up monitor query. Because the full struct goes out each time, a
 * setter for one field also resends the other field's cached value.
 */
using PRILEREN.DLL_Common;
using PRILEREN.ParaUserControl;
using System;

namespace PRILEREN.ParaWindowsOrder
{
    class PRILEREN_MainTools_LcdDisplay_Order
    {
        /// <summary>
        /// Sets both times in one frame. The cache is changed before sending and nothing restores
        /// it, so it keeps the new values whatever the device replies.
        /// </summary>
        public static Data_Return Set_LCD(BackPress backData, Byte addr, uint select, Byte backLightTime, Byte menu_Time)
        {
            PRILEREN_DeviceFlow_UserControl deviceFlow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"];
            deviceFlow.deviceAllInfor.SystemInfo_Storage.LCD.BackLight_Time = backLightTime;
            deviceFlow.deviceAllInfor.SystemInfo_Storage.LCD.Menu_Time = menu_Time;
            // Marshal.SizeOf of the LCD struct sets the byte count, so the frame body is exactly
            // the struct's unmanaged layout.
            Byte[] strSetData = PublicFuntion_Common.StructToBytes(deviceFlow.deviceAllInfor.SystemInfo_Storage.LCD, System.Runtime.InteropServices.Marshal.SizeOf(deviceFlow.deviceAllInfor.SystemInfo_Storage.LCD));
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_LCD, addr, Syspara_Struct.PktCnt, select, strSetData), PRILEREN_Main_Order.Query_MonitorInfo1(addr));     //每次设置完后立即查询下，确保所有数据都发送，可以避免数据在发送过程中，值从设备端发送过来！
        }
        /// <summary>
        /// Only BackLight_Time changes. Menu_Time goes out with whatever the cache holds, so a
        /// cached value that differs from the device would overwrite the device's menu time.
        /// </summary>
        public static Data_Return Set_LCD_BackLightTime(BackPress backData, Byte addr, uint select, Byte backLightTime)
        {
            PRILEREN_DeviceFlow_UserControl deviceFlow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"];
            deviceFlow.deviceAllInfor.SystemInfo_Storage.LCD.BackLight_Time = backLightTime;
            Byte[] strSetData = PublicFuntion_Common.StructToBytes(deviceFlow.deviceAllInfor.SystemInfo_Storage.LCD, System.Runtime.InteropServices.Marshal.SizeOf(deviceFlow.deviceAllInfor.SystemInfo_Storage.LCD));
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_LCD, addr, Syspara_Struct.PktCnt, select, strSetData), PRILEREN_Main_Order.Query_MonitorInfo1(addr));     //每次设置完后立即查询下，确保所有数据都发送，可以避免数据在发送过程中，值从设备端发送过来！
        }
        /// <summary>
        /// Mirror of Set_LCD_BackLightTime: Menu_Time is replaced and BackLight_Time is resent from
        /// the cache.
        /// </summary>
        public static Data_Return Set_LCD_MenuTime(BackPress backData, Byte addr, uint select, Byte menu_Time)
        {
            PRILEREN_DeviceFlow_UserControl deviceFlow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"];
            deviceFlow.deviceAllInfor.SystemInfo_Storage.LCD.Menu_Time = menu_Time;
            Byte[] strSetData = PublicFuntion_Common.StructToBytes(deviceFlow.deviceAllInfor.SystemInfo_Storage.LCD, System.Runtime.InteropServices.Marshal.SizeOf(deviceFlow.deviceAllInfor.SystemInfo_Storage.LCD));
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_LCD, addr, Syspara_Struct.PktCnt, select, strSetData), PRILEREN_Main_Order.Query_MonitorInfo1(addr));     //每次设置完后立即查询下，确保所有数据都发送，可以避免数据在发送过程中，值从设备端发送过来！
        }
    }
}

/*
 * Builds the limited-time protection orders for one device. Each method finds the device's flow
 * control by its 1-based address and writes the new value or values into the cached LimitedTime
 * settings. It then fills a new Type_LimitedTime_Net from that cache, adds the admin password and
 * serializes the struct to bytes. The bytes are wrapped in a unicast O_APPMSG_LIMITEDTIME packet
 * carrying the next packet count. That packet is returned as a Data_Return, together with a
 * Query_MonitorInfo1 order for the same address.
 */
using PRILEREN.DLL_Common;
using PRILEREN.ParaUserControl;

namespace PRILEREN.ParaWindowsOrder
{
    // 限时保护  状态：已完成
    class PRILEREN_MainTools_TimeLimited_Order
    {
        // 设置限时配置  查询差值  设置
        // 单设置
        public static Data_Return Set_TimeLimited(BackPress backData, byte addr, uint select, uint authorizationTime, uint additionalTime, ushort limitedTimeEn, byte[] password)
        {
            // addr is 1-based: address 1 is row 0 of the device list.
            PRILEREN_DeviceFlow_UserControl DeviceFlow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"];
            // The cache is written before the packet is built, so it already holds the new values
            // when the order is queued.
            DeviceFlow.deviceAllInfor.SystemInfo_Storage.LimitedTime.AuthorizationTime = authorizationTime;
            DeviceFlow.deviceAllInfor.SystemInfo_Storage.LimitedTime.AdditionalTime = additionalTime;
            DeviceFlow.deviceAllInfor.SystemInfo_Storage.LimitedTime.LimitedTime_En = limitedTimeEn;

            Type_LimitedTime_Net timechange;
            timechange = new Type_LimitedTime_Net();
            timechange.AdditionalTime = DeviceFlow.deviceAllInfor.SystemInfo_Storage.LimitedTime.AdditionalTime;
            timechange.AuthorizationTime = DeviceFlow.deviceAllInfor.SystemInfo_Storage.LimitedTime.AuthorizationTime;
            timechange.LimitedTime_En = DeviceFlow.deviceAllInfor.SystemInfo_Storage.LimitedTime.LimitedTime_En;
            timechange.Admin_Password = password;
            // Serialized at the struct's marshalled size, so the byte count follows its interop
            // layout rather than its managed fields.
            byte[] data = PublicFuntion_Common.StructToBytes(timechange, System.Runtime.InteropServices.Marshal.SizeOf(timechange));

            // PktCnt is a shared static counter incremented before use; the Data_Return and the
            // packet header both carry that same new value.
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_LIMITEDTIME, addr, Syspara_Struct.PktCnt, select, data), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        // 设置授权时长
        public static Data_Return Set_TimeLimited_AuthorizationTime(BackPress backData, byte addr, uint select, uint authorizationTime, byte[] password)
        {
            // Only the authorization time changes in the cache; the other fields are sent again
            // from the cache, so each order carries a whole settings struct.
            PRILEREN_DeviceFlow_UserControl DeviceFlow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"];
            DeviceFlow.deviceAllInfor.SystemInfo_Storage.LimitedTime.AuthorizationTime = authorizationTime;

            Type_LimitedTime_Net timechange;
            timechange = new Type_LimitedTime_Net();
            timechange.AdditionalTime = DeviceFlow.deviceAllInfor.SystemInfo_Storage.LimitedTime.AdditionalTime;
            timechange.AuthorizationTime = DeviceFlow.deviceAllInfor.SystemInfo_Storage.LimitedTime.AuthorizationTime;
            timechange.LimitedTime_En = DeviceFlow.deviceAllInfor.SystemInfo_Storage.LimitedTime.RunningTime_Minites;
            timechange.Admin_Password = password;
            byte[] data = PublicFuntion_Common.StructToBytes(timechange, System.Runtime.InteropServices.Marshal.SizeOf(timechange));
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_LIMITEDTIME, addr, Syspara_Struct.PktCnt, select, data), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        // 设置附加时长
        public static Data_Return Set_TimeLimited_AdditionalTime(BackPress backData, byte addr, uint select, uint additionalTime, byte[] password)
        {
            // Only the additional time changes in the cache; the authorization time is sent again
            // from the cache alongside it.
            PRILEREN_DeviceFlow_UserControl DeviceFlow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"];
            DeviceFlow.deviceAllInfor.SystemInfo_Storage.LimitedTime.AdditionalTime = additionalTime;

            Type_LimitedTime_Net timechange;
            timechange = new Type_LimitedTime_Net();
            timechange.AdditionalTime = DeviceFlow.deviceAllInfor.SystemInfo_Storage.LimitedTime.AdditionalTime;
            timechange.AuthorizationTime = DeviceFlow.deviceAllInfor.SystemInfo_Storage.LimitedTime.AuthorizationTime;
            timechange.LimitedTime_En = DeviceFlow.deviceAllInfor.SystemInfo_Storage.LimitedTime.RunningTime_Minites;
            timechange.Admin_Password = password;
            byte[] data = PublicFuntion_Common.StructToBytes(timechange, System.Runtime.InteropServices.Marshal.SizeOf(timechange));
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_LIMITEDTIME, addr, Syspara_Struct.PktCnt, select, data), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        // 设置限制门是否开启
        public static Data_Return Set_TimeLimited_LimitedTimeEn(BackPress backData, byte addr, uint select, ushort limitedTimeEn, byte[] password)
        {
            // Only the enable field changes in the cache; both time values are sent again from the
            // cache, so the device receives the full settings.
            PRILEREN_DeviceFlow_UserControl DeviceFlow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"];
            DeviceFlow.deviceAllInfor.SystemInfo_Storage.LimitedTime.LimitedTime_En = limitedTimeEn;

            Type_LimitedTime_Net timechange;
            timechange = new Type_LimitedTime_Net();
            timechange.AdditionalTime = DeviceFlow.deviceAllInfor.SystemInfo_Storage.LimitedTime.AdditionalTime;
            timechange.AuthorizationTime = DeviceFlow.deviceAllInfor.SystemInfo_Storage.LimitedTime.AuthorizationTime;
            timechange.LimitedTime_En = DeviceFlow.deviceAllInfor.SystemInfo_Storage.LimitedTime.LimitedTime_En;
            timechange.Admin_Password = password;
            byte[] data = PublicFuntion_Common.StructToBytes(timechange, System.Runtime.InteropServices.Marshal.SizeOf(timechange));
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_LIMITEDTIME, addr, Syspara_Struct.PktCnt, select, data), PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
    }
}

/*
 * Builds the Data_Return requests that the main window queues for sending. Each request wraps a
 * unicast frame from RS485Heard_Struct.SendUnicasttData made of a command code, the device
 * address, a packet counter, a select mask and a payload. Most builders first increment the shared
 * Syspara_Struct.PktCnt and pass the new value to both the frame and the request, so the two carry
 * the same number. The monitor query uses counter 0 and leaves PktCnt unchanged. The BackPress
 * overloads carry a reply target, and the two warning methods also attach a raw monitor-query
 * frame.
 */
using System;

namespace PRILEREN.ParaWindowsOrder
{
    class PRILEREN_Main_Order
    {
        /// <summary>
        /// 单个同址发送
        /// </summary>
        /// <param name="addr"></param>
        /// <returns></returns>
        public static PRILEREN.DLL_Common.Data_Return Query_SysInfo(byte addr)
        {
            // PktCnt is incremented before each use, and as a byte it wraps, so replies can be
            // matched to this request.
            PRILEREN.DLL_Common.Syspara_Struct.PktCnt++;
            // The final null leaves out the extra frame that Set_Warning and Query_WarningTime
            // pass in that position.
            return new PRILEREN.DLL_Common.Data_Return(addr,
                PRILEREN.DLL_Common.Syspara_Struct.PktCnt, 1000, true,   //1000 => 10 秒超时
                PRILEREN.DLL_Common.RS485Heard_Struct.SendUnicasttData( //相应地址的上传命令
                PRILEREN.DLL_Common.Syspara_Struct.O_APPMSG_QUERY_SYSINFO,
                addr, PRILEREN.DLL_Common.Syspara_Struct.PktCnt, 0, new byte[0]), null);
        }
        /// <summary>
        /// The same query with a reply target, a wait of 600 instead of 1000, and the flag false,
        /// which the inline comment ties to ignoring receive timeouts.
        /// </summary>
        public static PRILEREN.DLL_Common.Data_Return Query_SysInfo(BackPress backData ,byte addr)
        {
            PRILEREN.DLL_Common.Syspara_Struct.PktCnt++;
            return new PRILEREN.DLL_Common.Data_Return(backData, addr,
                PRILEREN.DLL_Common.Syspara_Struct.PktCnt, 600, false,   //忽略接收超时错误
                PRILEREN.DLL_Common.RS485Heard_Struct.SendUnicasttData( //相应地址的上传命令
                PRILEREN.DLL_Common.Syspara_Struct.O_APPMSG_QUERY_SYSINFO,
                addr, PRILEREN.DLL_Common.Syspara_Struct.PktCnt, 0, new byte[0]), null);
        }

        /// <summary>
        /// Asks one device for its software and hardware version; the reply, O_UPGRADE_SENDSYSINFO,
        /// adds the device to the Update Firmware window.
        /// </summary>
        public static PRILEREN.DLL_Common.Data_Return Query_UpgradeSysInfo(byte addr)
        {
            PRILEREN.DLL_Common.Syspara_Struct.PktCnt++;
            return new PRILEREN.DLL_Common.Data_Return(addr,
                PRILEREN.DLL_Common.Syspara_Struct.PktCnt, 1000, true,
                PRILEREN.DLL_Common.RS485Heard_Struct.SendUnicasttData(
                PRILEREN.DLL_Common.Syspara_Struct.O_APPMSG_UPGRADE_SYSINFO,
                addr, PRILEREN.DLL_Common.Syspara_Struct.PktCnt, 0, new byte[0]), null);
        }

        /// <summary>
        /// 投递查询 监控数据命令
        /// </summary>
        /// <returns></returns>
        public static PRILEREN.DLL_Common.Data_Return Query_MonitorInfo(byte addr)
        {
            // Passes counter 0 in both places and does not touch PktCnt, so repeated monitor polls
            // never advance the counter other requests use.
            return new PRILEREN.DLL_Common.Data_Return(addr, 0, 20, false,   //1000 => 10 秒超时
                PRILEREN.DLL_Common.RS485Heard_Struct.SendUnicasttData( //相应地址的上传命令
                PRILEREN.DLL_Common.Syspara_Struct.O_APPMSG_QUERY_Type,
                addr, 0, 0, new byte[0]), null);
        }
        /// <summary>
        /// Returns only the raw frame of the same monitor query, used as the extra frame of
        /// Set_Warning and Query_WarningTime.
        /// </summary>
        public static byte[] Query_MonitorInfo1(byte addr)
        {
            return PRILEREN.DLL_Common.RS485Heard_Struct.SendUnicasttData(PRILEREN.DLL_Common.Syspara_Struct.O_APPMSG_QUERY_Type, addr, 0, 0, new byte[0]);
        }

        /// <summary>
        /// 锁定新 设置限定时间报警
        /// </summary>
        /// <returns></returns>
        public static PRILEREN.DLL_Common.Data_Return Set_Warning(BackPress backData, byte addr, UInt32 select, byte data)
        {
            PRILEREN.DLL_Common.Syspara_Struct.PktCnt++;
            // The payload is the single data byte.
            byte[] buff = new byte[1];
            buff[0] = data;
            // Unlike the queries, this frame carries the caller's select mask instead of 0.
            byte[] frame = PRILEREN.DLL_Common.RS485Heard_Struct.SendUnicasttData(
                PRILEREN.DLL_Common.Syspara_Struct.O_APPMSG_ConfirmLIMITEDTIM, addr, PRILEREN.DLL_Common.Syspara_Struct.PktCnt, select, buff);
            // Query_MonitorInfo1 runs after the frame is built but does not change PktCnt, so the
            // request and the frame keep the same counter.
            return new PRILEREN.DLL_Common.Data_Return(backData, (byte)addr,
                (byte)PRILEREN.DLL_Common.Syspara_Struct.PktCnt, 40, false,   //1000 => 10 秒超时
                frame, Query_MonitorInfo1(addr));
        }

        public static PRILEREN.DLL_Common.Data_Return Query_WarningTime(BackPress backData, byte addr, UInt32 select)
        {
            // Sends an empty payload and attaches the monitor frame in the same way as
            // Set_Warning.
            PRILEREN.DLL_Common.Syspara_Struct.PktCnt++;
            return new PRILEREN.DLL_Common.Data_Return(backData, (byte)addr,
                (byte)PRILEREN.DLL_Common.Syspara_Struct.PktCnt, 60, false,   //1000 => 10 秒超时
                PRILEREN.DLL_Common.RS485Heard_Struct.SendUnicasttData(PRILEREN.DLL_Common.Syspara_Struct.O_APPMSG_GetLIMITEDTIME,
                addr, PRILEREN.DLL_Common.Syspara_Struct.PktCnt, 0, new byte[0]), Query_MonitorInfo1(addr));
        }
    }
}

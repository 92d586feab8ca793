/*
 * Sends one O_APPMSG_FECTORYPRESET frame whose payload is a Type_RunFectoryPreset_Net with
 * Admin_Password taken from the caller and other fields left at their defaults. It is paired with
 * a monitor query for the same address. The payload is a single frame and is not split.
 */
using PRILEREN.DLL_DspFlow;
using PRILEREN.DLL_Common;
using System;

namespace PRILEREN.ParaWindowsOrder
{
    class PRILEREN_MainTools_FactoryDefault_Order
    {
        public static Data_Return Set_TimeLimited_LimitedTimeEn(BackPress backData, Byte addr, uint select, byte[] password)
        {
            Type_RunFectoryPreset_Net Data;
            Data = new Type_RunFectoryPreset_Net();
            Data.Admin_Password = password;
            Byte[] strSetData = PublicFuntion_Common.StructToBytes(Data, System.Runtime.InteropServices.Marshal.SizeOf(Data));
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 2000,false,RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_FECTORYPRESET, addr, Syspara_Struct.PktCnt, select, strSetData), PRILEREN_Main_Order.Query_MonitorInfo1(addr));     //每次设置完后立即查询下，确保所有数据都发送，可以避免数据在发送过程中，值从设备端发送过来！
        }
    }
}

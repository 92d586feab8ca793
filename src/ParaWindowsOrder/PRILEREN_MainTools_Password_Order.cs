/*
 * Builds a single O_APPMSG_ADMINPASSWORD frame carrying a Type_SetPassword_Net with the old and
 * new admin passwords, paired with a monitor query for the same address. The struct is serialized
 * at its marshalled size and sent without splitting.
 */
using PRILEREN.DLL_Common;
using System;

namespace PRILEREN.ParaWindowsOrder
{
    class PRILEREN_MainTools_Password_Order
    {
        public static Data_Return Set_Password(BackPress backData, Byte addr, uint select, Byte[] oldPassword, Byte[] newPassword)
        {
            Type_SetPassword_Net Data;
            Data = new Type_SetPassword_Net();
            Data.Old_Admin_Password = oldPassword;
            Data.New_Admin_Password = newPassword;
            Byte[] strSetData = PublicFuntion_Common.StructToBytes(Data, System.Runtime.InteropServices.Marshal.SizeOf(Data));
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 40, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_ADMINPASSWORD, addr, Syspara_Struct.PktCnt, select, strSetData), PRILEREN_Main_Order.Query_MonitorInfo1(addr));     //每次设置完后立即查询下，确保所有数据都发送，可以避免数据在发送过程中，值从设备端发送过来！
        }
    }
}

using PRILEREN.DLL_Common;
using PRILEREN.ParaWindowsOrder;
using System;
using Xunit;

namespace PRILEREN.Tests
{
    /// <summary>
    /// One class, so the tests that advance Syspara_Struct.PktCnt do not run in parallel.
    /// </summary>
    public class MainOrderTests
    {
        [Fact]
        public void MonitorQueryFrameCarriesHeaderAndChecksum()
        {
            Data_Return task = PRILEREN_Main_Order.Query_MonitorInfo(3);
            Type_Header header = (Type_Header)PublicFuntion_Common.ByteToStruct(task.data, typeof(Type_Header));

            Assert.Equal(3, header.addr);
            Assert.Equal(0x15, header.Cmd);
            Assert.Equal(0, header.PktCnt);
            Assert.Equal(14u, header.length);
            Assert.Equal(14, task.data.Length);
            Assert.True(PublicFuntion_Common.byteArrayCRC(task.data));

            task.data[5] ^= 0x01;
            Assert.False(PublicFuntion_Common.byteArrayCRC(task.data));
        }

        [Fact]
        public void UpgradeInfoQueryIsAddressedNumberedAndChecksummed()
        {
            byte before = Syspara_Struct.PktCnt;
            Data_Return task = PRILEREN_Main_Order.Query_UpgradeSysInfo(7);
            Type_Header header = (Type_Header)PublicFuntion_Common.ByteToStruct(task.data, typeof(Type_Header));

            Assert.Equal(7, header.addr);
            Assert.Equal(7, task.addr);
            Assert.Equal(0x03, header.Cmd);
            Assert.Equal((byte)(before + 1), header.PktCnt);
            Assert.Equal(header.PktCnt, task.PktCnt);
            Assert.True(PublicFuntion_Common.byteArrayCRC(task.data));
        }

        private static byte[] Payload(byte[] frame)
        {
            return PublicFuntion_Common.ClipByteArray(frame, 12, frame.Length - 14);
        }

        [Fact]
        public void PasswordFrameCarriesOldThenNewPassword()
        {
            byte[] oldPw = PublicFuntion_Common.StrToHex2Bytes("1234");
            byte[] newPw = PublicFuntion_Common.StrToHex2Bytes("98765");
            Data_Return task = PRILEREN_MainTools_Password_Order.Set_Password(null, 4, 0x08, oldPw, newPw);
            Type_Header header = (Type_Header)PublicFuntion_Common.ByteToStruct(task.data, typeof(Type_Header));

            Assert.Equal(0x0F, header.Cmd);
            Assert.Equal(4, header.addr);
            Assert.Equal(0x08u, header.Select);
            Assert.True(PublicFuntion_Common.byteArrayCRC(task.data));
            Assert.Equal(PublicFuntion_Common.MergerByteArray(oldPw, newPw), Payload(task.data));
            Assert.Equal(PRILEREN_Main_Order.Query_MonitorInfo1(4), task.dataMonitor);
        }

        [Fact]
        public void FactoryDefaultFrameCarriesThePassword()
        {
            byte[] pw = PublicFuntion_Common.StrToHex2Bytes("2468");
            Data_Return task = PRILEREN_MainTools_FactoryDefault_Order.Set_TimeLimited_LimitedTimeEn(null, 9, 0, pw);
            Type_Header header = (Type_Header)PublicFuntion_Common.ByteToStruct(task.data, typeof(Type_Header));

            Assert.Equal(0x0E, header.Cmd);
            Assert.Equal(9, header.addr);
            Assert.True(PublicFuntion_Common.byteArrayCRC(task.data));
            Assert.Equal(pw, Payload(task.data));
        }
    }
}

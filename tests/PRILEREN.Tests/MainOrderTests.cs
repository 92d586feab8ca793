using PRILEREN.DLL_Common;
using PRILEREN.ParaWindowsOrder;
using System;
using Xunit;

namespace PRILEREN.Tests
{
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
    }
}

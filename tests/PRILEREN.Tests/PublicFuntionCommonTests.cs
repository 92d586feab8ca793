/*
 * Tests the shared byte helpers against the device's wire formats. One test frames a 150-byte
 * payload, splits it into reports and joins them back, then checks the checksum and payload slice.
 * Another round-trips the 4192-byte default image through ByteToStruct and StructToBytes and
 * checks its curve values. Others check zero-filling of short replies and the fixed-width name and
 * password encodings. The last exports a preset as a hex line and imports it again.
 */
using PRILEREN.DLL_Common;
using PRILEREN.DLL_DspFlow;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Xunit;

namespace PRILEREN.Tests
{
    public class PublicFuntionCommonTests
    {
        [Fact]
        public void LongFrameSurvivesReportsAndChecksumCatchesAChange()
        {
            byte[] payload = new byte[150];
            for (int i = 0; i < payload.Length; i++)
            {
                payload[i] = (byte)(i * 7);
            }
            // Payload bytes are i * 7 truncated to a byte, so the data varies and is not all zero.
            byte[] frame = RS485Heard_Struct.SendUnicasttData(0x1F, 5, 9, 0x10, payload);

            // As the sender cuts it and ShowCallFun joins the reports and clips the frame.
            List<byte[]> reports = RS485Heard_Struct.IntercepteData(frame, 64);
            byte[] joined = new byte[0];
            foreach (byte[] report in reports)
            {
                joined = PublicFuntion_Common.MergerByteArray(joined, report);
            }
            Type_Header header = (Type_Header)PublicFuntion_Common.ByteToStruct(joined, typeof(Type_Header));
            // The header's length field bounds the checked frame. The slice below is length - 14
            // long and must equal the 150-byte payload, so length is 164: 12 header bytes, the
            // payload, then 2 trailing bytes.
            byte[] crcBuff = PublicFuntion_Common.ClipByteArray(joined, 0, (int)header.length);

            // 164 bytes in 64-byte reports needs three reports, because two would hold only 128.
            Assert.Equal(3, reports.Count);
            Assert.True(PublicFuntion_Common.byteArrayCRC(crcBuff));
            Assert.Equal(payload, PublicFuntion_Common.ClipByteArray(crcBuff, 12, (int)header.length - 14));

            // Byte 100 lies inside the payload, which runs from 12 to 161, so flipping one bit
            // there must make the checksum fail.
            crcBuff[100] ^= 0x40;
            Assert.False(PublicFuntion_Common.byteArrayCRC(crcBuff));
            // A one-byte buffer cannot hold a frame and must be rejected.
            Assert.False(PublicFuntion_Common.byteArrayCRC(new byte[] { 0 }));
        }

        [Fact]
        public void DefaultImageRoundTripsWithUsableCurveValues()
        {
            byte[] ini = PublicFuntion_Common.IniData;
            Type_SysInfoSendType info = (Type_SysInfoSendType)PublicFuntion_Common.ByteToStruct(ini, typeof(Type_SysInfoSendType));

            // The exact byte-for-byte round trip shows that the marshalled size of
            // Type_SysInfoSendType matches the 4192-byte image.
            Assert.Equal(4192, ini.Length);
            Assert.Equal(ini, PublicFuntion_Common.StructToBytes(info, Marshal.SizeOf(info)));
            // Each of the four output channels must have nonzero frequency and Q in every EQ band
            // and crossover, a nonzero crossover order and a nonzero limiter ratio.
            for (int ch = 0; ch < 4; ch++)
            {
                foreach (Type_ADAU_EQ band in info.DSPParameter.output_eq[ch].oneEQ)
                {
                    Assert.True(band.Fre > 0 && band.Q > 0);
                }
                foreach (Type_ADAU_XO xo in new[] { info.DSPParameter.output_hpf[ch], info.DSPParameter.output_lpf[ch] })
                {
                    Assert.True(xo.Fre > 0 && xo.Q > 0 && xo.Order_Pre_Order > 0);
                }
                Assert.True(info.DSPParameter.output_limiter[ch].Ratio > 0);
            }
        }

        [Fact]
        public void ShortBufferReadsMissingBytesAsZero()
        {
            byte[] shortReply = new byte[] { (byte)'V', (byte)'1', (byte)'.', (byte)'2' };
            // The reply holds only the four version characters, and every byte after them must
            // read as zero.
            Type_UPGRADE_SYSINFO info = (Type_UPGRADE_SYSINFO)PublicFuntion_Common.ByteToStruct(shortReply, typeof(Type_UPGRADE_SYSINFO));

            Assert.Equal("V1.2", PublicFuntion_Common.BysteToString(info.SoftVersion));
            Assert.Equal(new byte[10], info.u8HardVersion);
        }

        [Fact]
        public void NamesAndPasswordsFitTheirFields()
        {
            string longName = new string('n', 70);

            Assert.Equal("Stage left", PublicFuntion_Common.BysteToString(PublicFuntion_Common.StrToByte("Stage left")));
            // Names are fixed at 64 bytes, so a 70-character name keeps its first 64 characters.
            Assert.Equal(64, PublicFuntion_Common.StrToByte(longName).Length);
            Assert.Equal(longName.Substring(0, 64), PublicFuntion_Common.BysteToString(PublicFuntion_Common.StrToByte(longName)));
            Assert.Equal("", PublicFuntion_Common.BysteToString(new byte[64]));
            // Password fields are always 22 bytes, whether the input is empty or 30 digits long.
            // Equal inputs must give equal bytes and different inputs different bytes.
            Assert.Equal(22, PublicFuntion_Common.StrToHex2Bytes("").Length);
            Assert.Equal(22, PublicFuntion_Common.StrToHex2Bytes(new string('9', 30)).Length);
            Assert.Equal(PublicFuntion_Common.StrToHex2Bytes("1234"), PublicFuntion_Common.StrToHex2Bytes("1234"));
            Assert.NotEqual(PublicFuntion_Common.StrToHex2Bytes("1234"), PublicFuntion_Common.StrToHex2Bytes("1235"));
        }

        [Fact]
        public void ExportedPresetLineImportsUnchanged()
        {
            Type_SysInfoSendType info = (Type_SysInfoSendType)PublicFuntion_Common.ByteToStruct(PublicFuntion_Common.IniData, typeof(Type_SysInfoSendType));
            Type_Preset_Net preset = new Type_Preset_Net();
            preset.Name = PublicFuntion_Common.StrToByte("Club");
            preset.SoundParaConfig = info.SystemInfo_Storage.SoundParaConfig;
            preset.DSPParameter = info.DSPParameter;
            // Changing a gain and an EQ band gain away from the defaults shows that edited values
            // survive the trip.
            preset.DSPParameter.output_gain[2].gain = -125;
            preset.DSPParameter.output_eq[1].oneEQ[3].Gain = 35;
            byte[] bytes = PublicFuntion_Common.StructToBytes(preset, Marshal.SizeOf(preset));

            string line = PublicFuntion_Common.byteToHexStr(bytes, bytes.Length);
            // A leading space, a space inside the line and a trailing tab are added to the
            // exported line, and StrToHex3Bytes must skip them to rebuild the same 812 bytes.
            byte[] back = PublicFuntion_Common.StrToHex3Bytes(" " + line.Insert(10, " ") + "\t");
            Type_Preset_Net imported = (Type_Preset_Net)PublicFuntion_Common.ByteToStruct(back, typeof(Type_Preset_Net));

            Assert.Equal(812, bytes.Length);
            Assert.Equal(bytes, back);
            Assert.Equal("Club", PublicFuntion_Common.BysteToString(imported.Name));
            Assert.Equal(-125, imported.DSPParameter.output_gain[2].gain);
            Assert.Equal(35, imported.DSPParameter.output_eq[1].oneEQ[3].Gain);
        }
    }
}

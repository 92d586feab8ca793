/*
 * Builds the outgoing byte streams for bulk transfers, whole-device pastes and preset commands
 * (query, call, delete, save, import, paste) sent to one device. Bulk methods serialize a
 * marshalled struct or a caller buffer and cut it into pieces with
 * RS485Heard_Struct.IntercepteData. They prefix each piece with a serialized Type_CMDPacket, frame
 * it through SendUnicasttData, and join all frames into one buffer. Short preset commands send
 * only the Type_CMDPacket. Every method bumps the shared Syspara_Struct.PktCnt once, uses that
 * value in all its frames and in the returned Data_Return, and all but Set_Query_Preset attach a
 * Query_MonitorInfo1 request for the same address.
 */
using PRILEREN.DLL_Common;
using PRILEREN.DLL_DspFlow;
using PRILEREN.ParaUserControl;
using System;
using System.Collections.Generic;

namespace PRILEREN.ParaWindowsOrder
{
    class PRILEREN_MainTools_CopyAndPasteDevicePresetPar_Order
    {
        /// <summary>
        /// Sends a caller-supplied buffer as an O_APPMSG_UPGRADE transfer. Unlike the other bulk
        /// methods here, the piece sequence goes in cmd.X while Y and Z stay zero.
        /// </summary>
        public static Data_Return Set_Updata(BackPress backData, Byte addr, uint select, Byte[] sendData2)
        {
            Byte[] sendData = new Byte[0];
            // Incremented once before the loop, so every piece of this transfer carries the same
            // packet count. Moving it into the loop would give each frame its own count.
            Syspara_Struct.PktCnt++;
            // 44 is the size argument for the split. Each returned piece is later prefixed with
            // the command header, so a frame body is the header followed by the piece.
            List<Byte[]> strSendData = RS485Heard_Struct.IntercepteData(sendData2, 44);
            for (int i = 0; i < strSendData.Count; i++)
            {
                // Only the final piece takes the else branch. With a single piece the loop runs
                // once, and that piece is marked final at once.
                if (i != (strSendData.Count - 1))
                {
                    // Pieces are numbered from 1: with three pieces the headers get X = 1, then 2,
                    // then 0xFFFF for the third.
                    Type_CMDPacket cmd = new Type_CMDPacket { X = (ushort)(i + 1), Y = 0, Z = 0 };
                    byte[] temp = PublicFuntion_Common.StructToBytes(cmd, (System.Runtime.InteropServices.Marshal.SizeOf(cmd)));
                    strSendData[i] = PublicFuntion_Common.MergerByteArray(temp, strSendData[i]);
                    // Each framed piece is appended to sendData, so the returned buffer holds all
                    // frames back to back in sequence order.
                    sendData = PublicFuntion_Common.MergerByteArray(sendData, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_UPGRADE, addr, Syspara_Struct.PktCnt, select, strSendData[i]));
                }
                else
                {
                    // 0xFFFF takes the place of a sequence number on the last piece.
                    Type_CMDPacket cmd = new Type_CMDPacket { X = 0XFFff, Y = 0, Z = 0 };
                    byte[] temp = PublicFuntion_Common.StructToBytes(cmd, (System.Runtime.InteropServices.Marshal.SizeOf(cmd)));
                    strSendData[i] = PublicFuntion_Common.MergerByteArray(temp, strSendData[i]);
                    sendData = PublicFuntion_Common.MergerByteArray(sendData, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_UPGRADE, addr, Syspara_Struct.PktCnt, select, strSendData[i]));
                }
            }
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 2000, 3000, 20, false, sendData, PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
        /// <summary>
        /// Copies the cached configuration of the device at SoureAddr to DesAddr in one
        /// O_APPMSG_PASTDEVICE transfer.
        /// </summary>
        public static Data_Return Set_Paster_Device(BackPress backData, Byte DesAddr, uint select, Byte SoureAddr)
        {
            // Device rows are indexed by address minus one, so address 1 is row 0. The source
            // values come from this cached control, not from a fresh read of the device.
            PRILEREN_DeviceFlow_UserControl sourceDevice = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[SoureAddr - 1]["PRILEREN_DeviceFlow"];
            Type_PastDevice Data;
            Data = new Type_PastDevice();
            // Name, LCD, SmartPower, sound configuration and DSP parameters are taken from the
            // source cache. Nothing outside these fields of Type_PastDevice is filled in.
            Data.name = sourceDevice.deviceAllInfor.SystemInfo_Storage.SystemSetting.name;
            Data.LCD = sourceDevice.deviceAllInfor.SystemInfo_Storage.LCD;
            Data.SmartPower = sourceDevice.deviceAllInfor.SystemInfo_Storage.SmartPower;
            Data.SoundParaConfig = sourceDevice.deviceAllInfor.SystemInfo_Storage.SoundParaConfig;
            Data.DSPParameter = sourceDevice.deviceAllInfor.DSPParameter;
            // Marshal.SizeOf gives the struct's unmanaged size, which sets how many bytes
            // StructToBytes produces and so the total payload split below.
            Byte[] strSetData = PublicFuntion_Common.StructToBytes(Data, System.Runtime.InteropServices.Marshal.SizeOf(Data));
            Byte[] sendData = new Byte[0];
            Syspara_Struct.PktCnt++;
            List<Byte[]> strSendData = RS485Heard_Struct.IntercepteData(strSetData, 44);
            for (int i = 0; i < strSendData.Count; i++)
            {
                // A fresh header is built for each piece with X and Y zero. Here the sequence goes
                // in Z: pieces get Z = 1, 2, … and the last gets 0xFFFF.
                Type_CMDPacket cmd = new Type_CMDPacket { X = 0, Y = 0, Z = 0 };
                if (i != (strSendData.Count - 1))
                {
                    cmd.Z = (ushort)(i + 1);
                    byte[] temp = PublicFuntion_Common.StructToBytes(cmd, (System.Runtime.InteropServices.Marshal.SizeOf(cmd)));
                    strSendData[i] = PublicFuntion_Common.MergerByteArray(temp, strSendData[i]);
                    sendData = PublicFuntion_Common.MergerByteArray(sendData, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_PASTDEVICE, DesAddr, Syspara_Struct.PktCnt, select, strSendData[i]));
                }
                else
                {
                    cmd.Z = 0xFFff;
                    byte[] temp = PublicFuntion_Common.StructToBytes(cmd, (System.Runtime.InteropServices.Marshal.SizeOf(cmd)));
                    strSendData[i] = PublicFuntion_Common.MergerByteArray(temp, strSendData[i]);
                    sendData = PublicFuntion_Common.MergerByteArray(sendData, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_PASTDEVICE, DesAddr, Syspara_Struct.PktCnt, select, strSendData[i]));
                }
            }
            return new Data_Return(backData, DesAddr, Syspara_Struct.PktCnt, 2000, 10, 10, false, sendData, PRILEREN_Main_Order.Query_MonitorInfo1(DesAddr));     //每次设置完后立即查询下，确保所有数据都发送，可以避免数据在发送过程中，值从设备端发送过来！
        }
        /// <summary>
        /// Asks the device for preset slot index with X = 1. The header alone is the payload, so no
        /// splitting occurs.
        /// </summary>
        public static Data_Return Set_Query_Preset(BackPress backData, Byte addr, uint select, int index)
        {
            // Y is one-based: index 0 from the caller requests slot 1.
            Type_CMDPacket cmd = new Type_CMDPacket { X = 1, Y = (ushort)(index + 1), Z = 0 };
            byte[] temp = PublicFuntion_Common.StructToBytes(cmd, (System.Runtime.InteropServices.Marshal.SizeOf(cmd)));
            Syspara_Struct.PktCnt++;
            // Passes null where the other methods pass a follow-up Query_MonitorInfo1 request. It
            // also passes true in the flag position where they pass false.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 600, true, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_PRESET, addr, Syspara_Struct.PktCnt, select, temp), null);
        }
        /// <summary>
        /// Recalls a preset with X = 2, sent as a single header-only frame.
        /// </summary>
        public static Data_Return Set_Call_Preset(BackPress backData, Byte addr, uint select, int index)
        {
            // The index is sent as given, without the +1 used by query, delete and save. Index 3
            // goes out as Y = 3 here, while Set_Query_Preset would send Y = 4.
            Type_CMDPacket cmd = new Type_CMDPacket { X = 2, Y = (ushort)index, Z = 0 };
            byte[] temp = PublicFuntion_Common.StructToBytes(cmd, (System.Runtime.InteropServices.Marshal.SizeOf(cmd)));
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 2000, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_PRESET, addr, Syspara_Struct.PktCnt, select, temp), PRILEREN_Main_Order.Query_MonitorInfo1(addr));     //每次设置完后立即查询下，确保所有数据都发送，可以避免数据在发送过程中，值从设备端发送过来！ 
        }
        /// <summary>
        /// Deletes a preset slot with X = 3, again as a single header-only frame.
        /// </summary>
        public static Data_Return Set_Delete_Preset(BackPress backData, Byte addr, uint select, int index)
        {
            // Same one-based mapping as the query: index 2 gives Y = 3.
            Type_CMDPacket cmd = new Type_CMDPacket { X = 3, Y = (ushort)(index + 1), Z = 0 };
            byte[] temp = PublicFuntion_Common.StructToBytes(cmd, (System.Runtime.InteropServices.Marshal.SizeOf(cmd)));
            Syspara_Struct.PktCnt++;
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 40, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_PRESET, addr, Syspara_Struct.PktCnt, select, temp), PRILEREN_Main_Order.Query_MonitorInfo1(addr));     //每次设置完后立即查询下，确保所有数据都发送，可以避免数据在发送过程中，值从设备端发送过来！ 
        }
        /// <summary>
        /// Stores the addressed device's cached DSP parameters and sound configuration under
        /// dataName into preset slot index on that same device.
        /// </summary>
        public static Data_Return Set_Save_Preset(BackPress backData, Byte addr, uint select, int index, byte[] dataName)
        {
            // Source and destination are the same address here. The saved values are whatever the
            // local cache holds at the time of the call.
            PRILEREN_DeviceFlow_UserControl deviceFlow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"];
            Type_Preset_Net Data;
            Data = new Type_Preset_Net();
            Data.Name = dataName;
            Data.DSPParameter = deviceFlow.deviceAllInfor.DSPParameter;
            Data.SoundParaConfig = deviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig;
            Byte[] strSetData = PublicFuntion_Common.StructToBytes(Data, System.Runtime.InteropServices.Marshal.SizeOf(Data));
            Byte[] sendData = new Byte[0];
            Syspara_Struct.PktCnt++;
            List<Byte[]> strSendData = RS485Heard_Struct.IntercepteData(strSetData, 44);
            for (int i = 0; i < strSendData.Count; i++)
            {
                // X = 0 with Y set to the one-based slot is used for a preset write. The slot is
                // repeated in every piece while Z carries the sequence; index 4 gives Y = 5 in
                // every header.
                Type_CMDPacket cmd = new Type_CMDPacket { X = 0, Y = (ushort)(index + 1), Z = 0 };
                if (i != (strSendData.Count - 1))
                {
                    cmd.Z = (ushort)(i + 1);
                    byte[] temp = PublicFuntion_Common.StructToBytes(cmd, (System.Runtime.InteropServices.Marshal.SizeOf(cmd)));
                    strSendData[i] = PublicFuntion_Common.MergerByteArray(temp, strSendData[i]);
                    sendData = PublicFuntion_Common.MergerByteArray(sendData, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_PRESET, addr, Syspara_Struct.PktCnt, select, strSendData[i]));
                }
                else
                {
                    cmd.Z = 0xFFff;
                    byte[] temp = PublicFuntion_Common.StructToBytes(cmd, (System.Runtime.InteropServices.Marshal.SizeOf(cmd)));
                    strSendData[i] = PublicFuntion_Common.MergerByteArray(temp, strSendData[i]);
                    sendData = PublicFuntion_Common.MergerByteArray(sendData, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_PRESET, addr, Syspara_Struct.PktCnt, select, strSendData[i]));
                }
            }
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 2000, 10, 10, false, sendData, PRILEREN_Main_Order.Query_MonitorInfo1(addr));     //每次设置完后立即查询下，确保所有数据都发送，可以避免数据在发送过程中，值从设备端发送过来！
        }
        /// <summary>
        /// Writes a caller-built Type_Preset_Net into slot index of the device, using the same
        /// piece layout as Set_Save_Preset.
        /// </summary>
        public static Data_Return Set_Import_Preset(BackPress backData, Byte addr, uint select, int index, Type_Preset_Net pastData)
        {
            PRILEREN_DeviceFlow_UserControl deviceFlow = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"];
            // The payload comes entirely from pastData. Nothing from the device cache goes into
            // it.
            Byte[] strSetData = PublicFuntion_Common.StructToBytes(pastData, System.Runtime.InteropServices.Marshal.SizeOf(pastData));
            Byte[] sendData = new Byte[0];
            Syspara_Struct.PktCnt++;
            List<Byte[]> strSendData = RS485Heard_Struct.IntercepteData(strSetData, 44);
            for (int i = 0; i < strSendData.Count; i++)
            {
                Type_CMDPacket cmd = new Type_CMDPacket { X = 0, Y = (ushort)(index + 1), Z = 0 };
                if (i != (strSendData.Count - 1))
                {
                    cmd.Z = (ushort)(i + 1);
                    byte[] temp = PublicFuntion_Common.StructToBytes(cmd, (System.Runtime.InteropServices.Marshal.SizeOf(cmd)));
                    strSendData[i] = PublicFuntion_Common.MergerByteArray(temp, strSendData[i]);
                    sendData = PublicFuntion_Common.MergerByteArray(sendData, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_PRESET, addr, Syspara_Struct.PktCnt, select, strSendData[i]));
                }
                else
                {
                    cmd.Z = 0xFFff;
                    byte[] temp = PublicFuntion_Common.StructToBytes(cmd, (System.Runtime.InteropServices.Marshal.SizeOf(cmd)));
                    strSendData[i] = PublicFuntion_Common.MergerByteArray(temp, strSendData[i]);
                    sendData = PublicFuntion_Common.MergerByteArray(sendData, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_PRESET, addr, Syspara_Struct.PktCnt, select, strSendData[i]));
                }
            }
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 2000, 10, 10, false, sendData, PRILEREN_Main_Order.Query_MonitorInfo1(addr));     //每次设置完后立即查询下，确保所有数据都发送，可以避免数据在发送过程中，值从设备端发送过来！
        }
        /// <summary>
        /// Writes a preset to slot DesIndex of device DesAddr, filling it from the cached data of
        /// device SoureAddr.
        /// </summary>
        public static Data_Return Set_Paster_Preset(BackPress backData, Byte DesAddr, uint select, Byte SoureAddr, int DesIndex, int SoureIndex)
        {
            PRILEREN_DeviceFlow_UserControl sourceDevice = (PRILEREN_DeviceFlow_UserControl)PRILEREN_Main_Window.dtDevicesList.Rows[SoureAddr - 1]["PRILEREN_DeviceFlow"];
            Type_Preset_Net Data;
            Data = new Type_Preset_Net();
            // Only the name comes from the stored preset list at SoureIndex, so SoureIndex has to
            // be within Preset_Info's bounds.
            Data.Name = sourceDevice.deviceAllInfor.SystemInfo_Storage.Preset.Preset_Info[SoureIndex].Name;
            // DSP parameters and sound configuration are the source device's current values, not
            // the ones kept for preset SoureIndex.
            Data.DSPParameter = sourceDevice.deviceAllInfor.DSPParameter;
            Data.SoundParaConfig = sourceDevice.deviceAllInfor.SystemInfo_Storage.SoundParaConfig;
            Byte[] strSetData = PublicFuntion_Common.StructToBytes(Data, System.Runtime.InteropServices.Marshal.SizeOf(Data));
            Byte[] sendData = new Byte[0];
            Syspara_Struct.PktCnt++;
            List<Byte[]> strSendData = RS485Heard_Struct.IntercepteData(strSetData, 44);
            for (int i = 0; i < strSendData.Count; i++)
            {
                // The destination slot is one-based: DesIndex 0 is written as Y = 1.
                Type_CMDPacket cmd = new Type_CMDPacket { X = 0, Y = (ushort)(DesIndex + 1), Z = 0 };
                if (i != (strSendData.Count - 1))
                {
                    cmd.Z = (ushort)(i + 1);
                    byte[] temp = PublicFuntion_Common.StructToBytes(cmd, (System.Runtime.InteropServices.Marshal.SizeOf(cmd)));
                    strSendData[i] = PublicFuntion_Common.MergerByteArray(temp, strSendData[i]);
                    sendData = PublicFuntion_Common.MergerByteArray(sendData, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_PRESET, DesAddr, Syspara_Struct.PktCnt, select, strSendData[i]));
                }
                else
                {
                    cmd.Z = 0xFFff;
                    byte[] temp = PublicFuntion_Common.StructToBytes(cmd, (System.Runtime.InteropServices.Marshal.SizeOf(cmd)));
                    strSendData[i] = PublicFuntion_Common.MergerByteArray(temp, strSendData[i]);
                    sendData = PublicFuntion_Common.MergerByteArray(sendData, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_PRESET, DesAddr, Syspara_Struct.PktCnt, select, strSendData[i]));
                }
            }
            return new Data_Return(backData, DesAddr, Syspara_Struct.PktCnt, 2000, 10, 10, false, sendData, PRILEREN_Main_Order.Query_MonitorInfo1(DesAddr));     //每次设置完后立即查询下，确保所有数据都发送，可以避免数据在发送过程中，值从设备端发送过来！
        }
    }
}

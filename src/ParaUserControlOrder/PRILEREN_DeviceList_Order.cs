/*
 * Builds outgoing RS485 unicast command packets for a single device. Each static method packs a
 * setting into a marshalled struct and serializes it to bytes. It then takes the next value of the
 * shared counter Syspara_Struct.PktCnt and frames the payload under a message code. The packet is
 * wrapped in a Data_Return together with a follow-up monitor query for the device. Most methods
 * also write the new value into the device's cached settings before sending. Every call consumes
 * one counter value from the same global counter.
 */
namespace PRILEREN.ParaUserControlOrder
{
    using PRILEREN.DLL_Common;
    using PRILEREN.DLL_DspFlow;
    using PRILEREN.ParaUserControl;
    using PRILEREN.ParaWindowsOrder;
    using System.Runtime.InteropServices;

    internal class PRILEREN_DeviceList_Order
    {
        /// <summary>
        /// The cached Device_ID is changed before the packet is even built, so it holds the new
        /// value whether or not the device ever answers.
        /// </summary>
        public static Data_Return Set_DeviceID(BackPress backData, byte addr, byte addrNew, uint select, uint device_ID, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.Device_ID = device_ID;
            Type_DeviceID structure = new Type_DeviceID {
                Device_ID = device_ID
            };
            byte[] nextData = PublicFuntion_Common.StructToBytes(structure, Marshal.SizeOf(structure));
            // The counter is bumped first and then read twice, so the framed packet and the
            // Data_Return record the same value.
            Syspara_Struct.PktCnt++;
            byte[] packet = RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_SETID, addr, Syspara_Struct.PktCnt, select, nextData);
            // The packet is addressed to addr, while the follow-up monitor query is built for
            // addrNew rather than addr.
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 60, false, packet, PRILEREN_Main_Order.Query_MonitorInfo1(addrNew));
        }

        /// <summary>
        /// Unlike Set_DeviceID and Set_DeviceName, the lock state and password are not written to
        /// any cached settings; they go only into the outgoing payload.
        /// </summary>
        public static Data_Return Set_DeviceLock(BackPress backData, byte addr, uint select, ushort isLock, byte[] password)
        {
            PRILEREN_DeviceFlow_UserControl okDevice = (PRILEREN_DeviceFlow_UserControl) PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"];
            Type_DeviceLock_Net structure = new Type_DeviceLock_Net {
                Lock = isLock,
                Admin_Password = password
            };
            byte[] nextData = PublicFuntion_Common.StructToBytes(structure, Marshal.SizeOf(structure));
            Syspara_Struct.PktCnt++;
            byte[] packet = RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_DEVICELOCK, addr, Syspara_Struct.PktCnt, select, nextData);
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 0x14, false, packet, PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        /// <summary>
        /// Uses the Data_Return overload without a BackPress argument, and leaves the cached
        /// settings untouched.
        /// </summary>
        public static Data_Return Set_DevicePowerSwitch(byte addr, uint select, byte powerSwitch)
        {
            Type_DevicePowerSwitch structure = new Type_DevicePowerSwitch {
                PowerSwitch = powerSwitch
            };
            byte[] nextData = PublicFuntion_Common.StructToBytes(structure, Marshal.SizeOf(structure));
            Syspara_Struct.PktCnt++;
            byte[] packet = RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_POWERSWITCH, addr, Syspara_Struct.PktCnt, select, nextData);
            return new Data_Return(addr, Syspara_Struct.PktCnt, 10, false, packet, PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        public static Data_Return Set_DeviceName(BackPress backData, byte addr, uint select, byte[] name, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            // The name is stored in the cache first, and the struct then takes its Name from the
            // cache rather than from the parameter.
            oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.name = name;
            Type_DeviceName structure = new Type_DeviceName {
                Name = oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SystemSetting.name
            };
            byte[] nextData = PublicFuntion_Common.StructToBytes(structure, Marshal.SizeOf(structure));
            Syspara_Struct.PktCnt++;
            byte[] packet = RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_SETNAME, addr, Syspara_Struct.PktCnt, select, nextData);
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, packet, PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        public static Data_Return Set_Output_Gain(BackPress backData, byte addr, ushort x, uint select, short gain)
        {
            // addr is 1-based: address 1 reads row 0 of dtDevicesList, so row order must follow
            // device addresses; addr 0 gives index -1 and the lookup throws.
            PRILEREN_DeviceFlow_UserControl okDevice = (PRILEREN_DeviceFlow_UserControl) PRILEREN_Main_Window.dtDevicesList.Rows[addr - 1]["PRILEREN_DeviceFlow"];
            okDevice.deviceAllInfor.DSPParameter.output_gain[x].gain = gain;
            // The command header selects the output channel by offset: x = 0 gives X = 0x37, x = 2
            // gives X = 0x39; Y and Z stay zero.
            Type_CMDPacket type_Packet = new Type_CMDPacket {
                X = (ushort) (0x37 + x),
                Y = 0,
                Z = 0
            };
            byte[] bufPacket = PublicFuntion_Common.StructToBytes(type_Packet, Marshal.SizeOf(type_Packet));
            // The payload is the header bytes followed by the whole serialized output_gain entry
            // for channel x, so every other field of that entry is sent as cached.
            byte[] bufTypePackage = PublicFuntion_Common.StructToBytes(okDevice.deviceAllInfor.DSPParameter.output_gain[x], Marshal.SizeOf(okDevice.deviceAllInfor.DSPParameter.output_gain[x]));
            Syspara_Struct.PktCnt++;
            byte[] packet = RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(bufPacket, bufTypePackage));
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, packet, PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }

        public static Data_Return Set_Output_Mute(BackPress backData, byte addr, uint select, byte mute, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Output_Mute.OutputAllMute = mute;
            // The entire SoundParaConfig is serialized, not only the mute flag, so every other
            // sound setting in the cache is resent with it and must already be current.
            byte[] nextData = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig, Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig));
            Syspara_Struct.PktCnt++;
            byte[] packet = RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_SOUNDPARACONFIG, addr, Syspara_Struct.PktCnt, select, nextData);
            return new Data_Return(backData, addr, Syspara_Struct.PktCnt, 20, false, packet, PRILEREN_Main_Order.Query_MonitorInfo1(addr));
        }
    }
}

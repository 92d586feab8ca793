/*
 * Builds frames that change one output channel's gain or mute on a device. Both methods work in
 * the same order: if the given device has address 255 and the static
 * PRILEREN_DeviceFlow_UserControl.select mask is nonzero, the value is first copied into every
 * dtDevicesList row whose bit is set. The value is then stored on the given device, serialized,
 * and sent with a freshly incremented Syspara_Struct.PktCnt. Gain goes out as a small addressed
 * parameter packet under O_APPMSG_AUDIO_PARA, while mute resends the whole SoundParaConfig under
 * O_APPMSG_SOUNDPARACONFIG. Each returns a Data_Return that also carries a Query_MonitorInfo1
 * frame for the same address.
 */
using System;

using System.Runtime.InteropServices;

using PRILEREN.ParaWindowsOrder;
using PRILEREN.DLL_Common;
using PRILEREN.ParaUserControl;

using PRILEREN.ParaWindows;

namespace PRILEREN.ParaUserControlOrder
{
    class PRILEREN_DeviceFlow_Left_Order
    {

        #region Output
        public static PRILEREN.DLL_Common.Data_Return Set_Output_Gain(BackPress backData,byte addr, uint select, int chNum, Int16 gain, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {


            #region set
            // Bit j of the static mask picks row j, so mask 0b11 updates rows 0 and 1, and chNum
            // indexes output_gain on each of them.
            if (oneDeviceFlow.addr == 255 && PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (int j = 0; j < PRILEREN_Main_Window.dtDevicesList.Rows.Count; j++)
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> j) & 1) == 1)
                    {
                        PRILEREN_DeviceFlow_UserControl tempDevice = (PRILEREN_DeviceFlow_UserControl)(PRILEREN_Main_Window.dtDevicesList.Rows[j]["PRILEREN_DeviceFlow"]);
                        tempDevice.deviceAllInfor.DSPParameter.output_gain[chNum].gain = gain;
                    }

                }
            }
            #endregion


            {

                oneDeviceFlow.deviceAllInfor.DSPParameter.output_gain[chNum].gain = gain;

                
                DLL_DspFlow.Type_CMDPacket _addrPkt = new DLL_DspFlow.Type_CMDPacket();
                // X is 55 plus the channel index, so chNum 2 gives 57, while Y and Z stay 0.
                _addrPkt.X = (ushort)(55 + chNum);
                _addrPkt.Y = 0;
                _addrPkt.Z = 0;
                byte[] _addr_byte = PublicFuntion_Common.StructToBytes(_addrPkt, Marshal.SizeOf(_addrPkt));
                byte[] _gain_byte = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.DSPParameter.output_gain[chNum], Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.DSPParameter.output_gain[chNum]));

                Syspara_Struct.PktCnt++;
                // The payload is the serialized address packet followed by this one channel's gain
                // struct, not the full DSP parameter set.
                byte[] frame = RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_AUDIO_PARA, addr, Syspara_Struct.PktCnt, select, PublicFuntion_Common.MergerByteArray(_addr_byte, _gain_byte));

                //Device query
                return new Data_Return(backData,addr, Syspara_Struct.PktCnt, 20, false, frame, PRILEREN_Main_Order.Query_MonitorInfo1(addr));
                
            }



        }




        #endregion

        public static PRILEREN.DLL_Common.Data_Return Set_Output_Mute(BackPress backData,byte addr, uint select, int chNum, byte mute, PRILEREN_DeviceFlow_UserControl oneDeviceFlow)
        {
            #region set
            if (oneDeviceFlow.addr == 255 && PRILEREN_DeviceFlow_UserControl.select != 0)
            {
                for (int j = 0; j < PRILEREN_Main_Window.dtDevicesList.Rows.Count; j++)
                {
                    if (((PRILEREN_DeviceFlow_UserControl.select >> j) & 1) == 1)
                    {
                        PRILEREN_DeviceFlow_UserControl tempDevice = (PRILEREN_DeviceFlow_UserControl)(PRILEREN_Main_Window.dtDevicesList.Rows[j]["PRILEREN_DeviceFlow"]);
                        // Only chNum 0 to 3 map to Ch1_Mute through Ch4_Mute, so any other value
                        // leaves the rows unchanged.
                        switch (chNum)
                        {
                            case 0:
                                tempDevice.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Output_Mute.Ch1_Mute = mute;
                                break;
                            case 1:
                                tempDevice.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Output_Mute.Ch2_Mute = mute;
                                break;
                            case 2:
                                tempDevice.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Output_Mute.Ch3_Mute = mute;
                                break;
                            case 3:
                                tempDevice.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Output_Mute.Ch4_Mute = mute;
                                break;
                        }
                    }

                }
            }
            #endregion

            // As in the loop, chNum 1 sets Ch2_Mute. A chNum outside 0 to 3 changes nothing, yet
            // the configuration is still serialized and sent below.
            switch (chNum)
            {
                case 0:
                    oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Output_Mute.Ch1_Mute = mute;
                    break;
                case 1:
                    oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Output_Mute.Ch2_Mute = mute;
                    break;
                case 2:
                    oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Output_Mute.Ch3_Mute = mute;
                    break;
                case 3:
                    oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig.Output_Mute.Ch4_Mute = mute;
                    break;
            }
            // The whole SoundParaConfig is serialized, so every other mute flag and setting in it
            // is resent with its current stored value.
            byte[] _config_byte = PublicFuntion_Common.StructToBytes(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig, Marshal.SizeOf(oneDeviceFlow.deviceAllInfor.SystemInfo_Storage.SoundParaConfig));
       
            // Incremented right before the frame is built so the frame and the Data_Return share
            // the same counter value.
            Syspara_Struct.PktCnt++;
            //Device query
            return new Data_Return(backData,addr, Syspara_Struct.PktCnt, 20, false, RS485Heard_Struct.SendUnicasttData(Syspara_Struct.O_APPMSG_SOUNDPARACONFIG, addr, Syspara_Struct.PktCnt, select, _config_byte), PRILEREN_Main_Order.Query_MonitorInfo1(addr));

        }


    }
}

/*
 * Defines the fixed-layout records exchanged with devices: a packet header, sound and DSP
 * parameter blocks, password and lock requests, system settings, time limits, presets, and version
 * and upgrade info. C# structs default to sequential layout, so field order here is the marshalled
 * byte order, and each MarshalAs ByValArray SizeConst fixes how many elements an array contributes
 * to that image. Larger records nest smaller ones: Type_SysInfoSendType wraps the stored system
 * info plus the DSP block, and Type_Preset_Net_Out prefixes one preset with a command packet.
 * Several *_Net types are reduced variants of stored types, so their layouts differ and must be
 * filled field by field.
 */
using System;

namespace PRILEREN.DLL_Common
{
	//HID设备结构体
	public struct HIDD_ATTRIBUTES
	{
		/// <summary>
		/// Field order and widths follow the Windows HIDD_ATTRIBUTES layout: a 4-byte size followed
		/// by three 16-bit identifiers.
		/// </summary>
		public int Size;
		public UInt16 VendorID;
		public UInt16 ProductID;
		public UInt16 VersionNumber;
	};	


    /// <summary>
    /// 包头
    /// </summary>
	public  struct Type_Header
	{
	    /// <summary>
	    /// Four single-byte fields come first, so the two UInt32 fields start at offsets 4 and 8
	    /// and the header marshals to 12 bytes with no padding.
	    /// </summary>
	    public byte addr;
        public byte fun;
        public byte Cmd;
        public byte PktCnt;
        public UInt32 length;
        public UInt32 Select;
	};

    /// <summary>
    /// XOBypass数据
    /// </summary>
    public struct Type_XO_Bypass_4
    {
        /// <summary>
        /// SizeConst fixes the marshalled image at four Type_XO_Bypass entries.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public DLL_Common.Type_XO_Bypass[] XOBypass;
    };
 
    /// <summary>
    /// EQBypass数据
    /// </summary>
    public struct Type_EQ_Bypass_4 {      
       /// <summary>
       /// The same four-entry fixed layout as the crossover wrapper, here for EQ bypass entries.
       /// </summary>
       [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public DLL_Common.Type_EQ_Bypass[] EQBypass;
    };


    /// <summary>
    /// 声音参数配置结构体
    /// </summary>
    public  struct Type_JaltaTra_ParaConfig
	{
        /// <summary>
        /// Unlike Type_JaltaTra_ParaConfig_Net, this also carries InputAllMute and Output_Mute. The
        /// two layouts differ and cannot be copied into each other byte for byte.
        /// </summary>
        public  Type_inputLingMinDu input_LingMinDu;
        public  Type_Output_Mode OutputMode;
        public  byte InputAllMute;//输入静音
        public  Type_Output_Mute Output_Mute;
        /// <summary>
        /// The wrapper struct places all four bypass entries inline in this record rather than
        /// behind a separate reference.
        /// </summary>
        public  Type_XO_Bypass_4 Ch_XOBypass;
        public  Type_EQ_Bypass_4 Ch_EQBypass;
	};


    /// <summary>
    /// 声音参数配置结构体
    /// </summary>
    internal struct Type_JaltaTra_ParaConfig_Net
    {
        /// <summary>
        /// Used inside Type_PastParameter_Net; the remaining fields keep the same relative order as
        /// in the full config.
        /// </summary>
        public Type_inputLingMinDu input_LingMinDu;
        public Type_Output_Mode OutputMode;
        public Type_XO_Bypass_4 Ch_XOBypass;
        public Type_EQ_Bypass_4 Ch_EQBypass;
    };

    /// <summary>
    /// DSP参数
    /// </summary>
    internal struct Type_DSPParameter
    {
        /// <summary>
        /// A subset of Type_DSPParametersSendType with no header, no input gain or mute and no
        /// output gain or mute; the remaining fields keep their relative order, so converting
        /// between the two has to go field by field.
        /// </summary>
        public DLL_DspFlow.Type_ADAU_ROUTER noise_sel;//噪声发生器的选择
        public DLL_DspFlow.Type_ADAU_Gain noise_gain;//噪音增益
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public DLL_DspFlow.Type_MixRouter[] mixrouter;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public DLL_DspFlow.Type_ADAU_DynamicBass[] output_dynamicbassboost;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public DLL_DspFlow.Type_ADAU_ROUTER[] output_dynamicbassboost_bypass;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public DLL_DspFlow.Type_ADAU_XO[] output_hpf;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public DLL_DspFlow.Type_ADAU_XO[] output_lpf;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public DLL_DspFlow.Type_ADAU_EQ10[] output_eq;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public DLL_DspFlow.Type_ADAU_Delay[] output_delay;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public DLL_DspFlow.Type_ADAU_Limiter[] output_limiter;
        public DLL_DspFlow.Type_ADAU_SINE signal_sine;
    };

    /// <summary>
    /// LCD数据
    /// </summary>
    public struct Type_LCD
    {
        /// <summary>
        /// Each time is a single byte, so its value is limited to 0 to 255.
        /// </summary>
        public byte BackLight_Time;
        public byte Menu_Time;
    };

    /// <summary>
    /// 仅供设置密码使用
    /// </summary>
    public struct Type_SetPassword_Net
    {
        /// <summary>
        /// The old and new passwords each take a fixed 22 bytes, 44 bytes in total.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 22)]
        public byte[] Old_Admin_Password;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 22)]
        public byte[] New_Admin_Password;
    }


    /// <summary>
    /// 一键复位 激活
    /// </summary>
    internal struct Type_RunFectoryPreset_Net
    {
        /// <summary>
        /// Carries only the 22-byte password, in the same shape used by the lock and time-limit
        /// requests.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 22)]
        public byte[] Admin_Password;
    }


    /// <summary>
    /// 设备解锁
    /// </summary>
    internal struct Type_DeviceLock_Net
    {
        /// <summary>
        /// Lock takes 2 bytes and the byte-aligned password follows at offset 2, giving a 24-byte
        /// image.
        /// </summary>
        public UInt16 Lock;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 22)]
        public byte[] Admin_Password;
    }

    /// <summary>
    /// 行政授权时间
    /// </summary>
    internal struct Type_LimitedTime_Net
    {
        /// <summary>
        /// Holds the authorization, additional and enable fields of Type_LimitedTime, without
        /// running or remaining time, plus the password: 4 + 4 + 2 + 22 gives a 32-byte image.
        /// </summary>
        public UInt32 AuthorizationTime;//授权时间
        public UInt32 AdditionalTime;//附加时间
        public UInt16 LimitedTime_En;//使能
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 22)]
        public byte[] Admin_Password;
    }


    /// <summary>
    /// 系统设置
    /// </summary>
    public struct Type_SystemSetting
    {
        /// <summary>
        /// The 64-byte name pushes Device_ID to offset 68, Lock to 72 and the password to 74, for
        /// 96 bytes in all.
        /// </summary>
        public UInt32 type;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] name;
        public UInt32 Device_ID;
        public UInt16 Lock;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 22)]
        public byte[] Admin_Password;

    };

    /// <summary>
    /// 设备名称
    /// </summary>
    internal struct Type_DeviceName
    {
        /// <summary>
        /// The same 64-byte name field that Type_SystemSetting and Type_PastDevice carry, here on
        /// its own.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] Name;
    };



    /// <summary>
    /// 设备ID
    /// </summary>
    internal struct Type_DeviceID
    {
        public UInt32 Device_ID;
    };

    /// <summary>
    /// 定时开关机
    /// </summary>
    public struct Type_SmartPower
    {
        /// <summary>
        /// Both fields are single bytes, so the delay caps at 255.
        /// </summary>
        public byte delay_second;
        public byte enable;
    };

    /// <summary>
    /// 电源开关
    /// </summary>
    internal struct Type_DevicePowerSwitch
    {
        public byte PowerSwitch;
    };

    /// <summary>
    /// 行政授权时间
    /// </summary>
    public struct Type_LimitedTime
    {
        /// <summary>
        /// Four UInt32 and two UInt16 fields give a 20-byte record; the running time is split
        /// between hours here and minutes in the last field.
        /// </summary>
        public UInt32 RunningTime_Hour;//运行时间(小时)
        public UInt32 RemainTime;//剩余时间
        public UInt32 AuthorizationTime;//授权时间
        public UInt32 AdditionalTime;//附加时间
        public UInt16 LimitedTime_En;//使能
        public UInt16 RunningTime_Minites;//运行时间(分钟)
    };

    /// <summary>
    /// 版本号
    /// </summary>
    public struct Type_Version
    {
        /// <summary>
        /// Both versions are fixed 10-byte arrays, the same shape as Type_UPGRADE_SYSINFO.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] u8FirmwareVersion;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] u8HardVersion;
    }

    /// <summary>
    /// 预设
    /// </summary>
    public  struct Type_Preset_Net
    {
        /// <summary>
        /// A preset is its 64-byte name, the full sound config including both mute fields, and the
        /// full DSP block including its header.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] Name;
        public Type_JaltaTra_ParaConfig SoundParaConfig;
        public DLL_DspFlow.Type_DSPParametersSendType DSPParameter;

    }

    /// <summary>
    /// 预设发送
    /// </summary>
    public struct Type_Preset_Net_Out
    {
        /// <summary>
        /// Bundles a command packet with one preset so that both marshal as a single block.
        /// </summary>
        public DLL_DspFlow.Type_CMDPacket oneHeard;
        public Type_Preset_Net data_Preset;
    }


    /// <summary>
    /// 监测信号
    /// </summary>
    public  struct Type_Monitor
    {
               public Type_Level MonitorInfor;
               public byte last_cmd_state;
               public byte last_pck_num;
    }


    /// <summary>
    /// 预设
    /// </summary>
    public struct Type_Preset
    {
        /// <summary>
        /// Preset_Info is fixed at 50 slots, and each of the two count and index fields is a single
        /// byte.
        /// </summary>
        public Byte Preset_Num;//预设的个数
        public Byte Preset_Current;//当前的预设
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 50)]
        public Type_PresetInfo[] Preset_Info;//预设的名字，和是否已经保存过了
    };

    /// <summary>
    /// 预设
    /// </summary>
    public struct Type_PresetInfo
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] Name;
        /// <summary>
        /// Each slot is 64 name bytes plus two single bytes, 66 bytes; fifty slots make 3300 bytes
        /// inside Type_Preset.
        /// </summary>
        public byte Number;//预设编号
        public byte Valid;//有效性
    };

    /// <summary>
    /// JaltaTra系统数据
    /// </summary>
    public  struct Type_SystemInfo_Storage
    {
        /// <summary>
        /// Collects version, settings, time limits, preset table, sound config, LCD and power
        /// settings into one record; Type_SysInfoSendType pairs it with the DSP block.
        /// </summary>
        public Type_Version Version;
        public Type_SystemSetting SystemSetting;
        public Type_LimitedTime LimitedTime;
        public Type_Preset Preset;
        public Type_JaltaTra_ParaConfig SoundParaConfig;
        public Type_LCD LCD;
        public Type_SmartPower SmartPower;
    };

    /// <summary>
    /// 待存储的数据 
    /// </summary>
    public  struct Type_SysInfoSendType
    {
        public Type_SystemInfo_Storage SystemInfo_Storage;
        public DLL_DspFlow.Type_DSPParametersSendType DSPParameter;
    };

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
    internal struct Type_PastDevice
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] name;
        /// <summary>
        /// Keeps the name, LCD, SmartPower and sound config pieces of the stored system info plus
        /// the DSP block, leaving out version, type, ID, lock, password, time limit and preset
        /// table.
        /// </summary>
        public Type_LCD LCD;
        public Type_SmartPower SmartPower;
        public Type_JaltaTra_ParaConfig SoundParaConfig;
        public DLL_DspFlow.Type_DSPParametersSendType DSPParameter;

    };
    /// <summary>
    /// 粘贴参数
    /// </summary>
    internal struct Type_PastParameter_Net
    {
        /// <summary>
        /// A reduced pair: the sound config without mutes and the DSP block without its header and
        /// input and output gain and mute.
        /// </summary>
        public Type_JaltaTra_ParaConfig_Net SoundParaConfig;
        public Type_DSPParameter DSPParameter;

    };

    public struct Type_UPGRADE_SYSINFO
    {
        /// <summary>
        /// The upgrade window shows SoftVersion as the device's current version by converting it
        /// with PublicFuntion_Common.BysteToString.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] SoftVersion;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] u8HardVersion;
    }
}

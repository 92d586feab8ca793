/*
 * Defines the DSP parameter records: small blocks for gain, routing, mute, dynamic bass, limiter,
 * delay, sine generator and 10-band EQ; the full Type_DSPParametersSendType image with its tag,
 * CRC and length header; and copy structs that hold one channel's section. Per-channel arrays are
 * fixed at four entries by SizeConst, and each mix router entry holds five input gains, so these
 * counts are set by the attributes rather than by the managed arrays. Layouts are sequential, so
 * field order is byte order.
 */
using System;

namespace PRILEREN.DLL_DspFlow
{
    #region DSP
    /// <summary>
    /// 发送控制命令包
    /// </summary>
    public struct Type_CMDPacket
    {
        /// <summary>
        /// Three UInt16: 6 bytes, placed ahead of the preset in Type_Preset_Net_Out.
        /// </summary>
        public UInt16 X;
        public UInt16 Y;
        public UInt16 Z;
    };
    #endregion
    #region 数据结构

    /// <summary>
    /// 输入口衰减
    /// </summary>
    public struct Type_MixRouter
    {
        /// <summary>
        /// Five 16-bit gains per output; with four outputs in the DSP block this makes a 4 by 5
        /// matrix, 40 bytes.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 5)]
        public Type_ADAU_Gain[] mixrouter_Out_In;//每个输出对应各输入的衰减量
    }

    /// <summary>
    /// 高低音
    /// </summary>
    public  struct Type_ADAU_DynamicBass
    {
        /// <summary>
        /// Byte fields come in pairs so that every UInt16 sits at an even offset: bytes at 0 and 1,
        /// words at 2 and 4, bytes at 6 and 7, a word at 8, 10 bytes with no padding.
        /// </summary>
        public Byte LowpassFreq;      //设置低通频率
        /// <summary>
        /// As a signed byte, each threshold is limited to -128 to 127.
        /// </summary>
        public SByte HighThresh;    //High Threshold 门限设置，负数
        public UInt16 TimeConstant;  //时间常数
        public UInt16 CompressionRatio;      //压缩比
        public SByte LowThresh;      //Low Threshold 门限设置，负数
        public Byte Boost;        //增强倍数
        public UInt16  BassFreq;    //bass强化的频率 
    }

    /// <summary>
    /// 增益
    /// </summary>
    public  struct Type_ADAU_Gain
    {
        public Int16 gain;  //增益
    }

    /// <summary>
    /// 路由选择
    /// </summary>
    public struct Type_ADAU_ROUTER
    {
        public Byte Num;
    }

    /// <summary>
    /// 静音
    /// </summary>
    public struct Type_ADAU_Mute
    {
        public byte mute;//0x00 unMute  0x01-Mute
    }

    /// <summary>
    /// 限幅设置
    /// </summary>
    public  struct Type_ADAU_Limiter
    {
        /// <summary>
        /// Threshold is the only signed field; six 16-bit fields make 12 bytes.
        /// </summary>
        public Int16 Threshold; //Threshold门限设置
        public UInt16 Ratio;       //ratio比值
        public UInt16 RMSTCms;     //Release Time Constant 时间常数设置
        public UInt16 Holdms;      //Hold 时间设置
        public UInt16 Decayms;    //Decay Time Constant 衰减时间常数

        /// <summary>
        /// A full 16-bit flag, unlike the single-byte mute and router selectors.
        /// </summary>
        public UInt16 Bypass;   //Bypass 限制器是否起作用
    }

    /// <summary>
    /// 信号正弦波
    /// </summary>
    public  struct Type_ADAU_SINE
    {
        /// <summary>
        /// A 4-byte float frequency and a 4-byte signed gain, 8 bytes.
        /// </summary>
        public float Fre; //频率
        public int Gain; //增益
    }

    /// <summary>
    /// 延时
    /// </summary>
    public  struct Type_ADAU_Delay
    {
        /// <summary>
        /// Two unsigned 16-bit values, 4 bytes per channel.
        /// </summary>
        public UInt16 Delay;
        public UInt16 Len;
    }

    /// <summary>
    /// DSP头
    /// </summary>
    public struct Type_DSPFlow_Header
    {
        /// <summary>
        /// Tag, Crc and TotalLen together form a 20-byte header at the start of
        /// Type_DSPParametersSendType.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 16)]//数组大小固定为16个字节
        public byte[] Tag;//固定16个字节作为头
        public UInt16 Crc;//校验
        public UInt16 TotalLen;//数据总长度
    }
    

    /// <summary>
    /// 待存储的数据 
    /// </summary>
    public  struct Type_DSPParametersSendType
    {
        /// <summary>
        /// Type_DSPParameter repeats a subset of these fields in the same relative order, so
        /// reordering fields here breaks that correspondence.
        /// </summary>
        public Type_DSPFlow_Header dataHeader;

        //输入增益/输入静音
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public Type_ADAU_Gain[] input_gain;
        /// <summary>
        /// One byte per channel, so the input and output mute arrays are 4 bytes each.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public Type_ADAU_Mute[] input_mute;

        //输入通道噪音/噪音增益
        public Type_ADAU_ROUTER noise_sel; //噪声发生器的选择
        /// <summary>
        /// One noise selector and one noise gain serve the whole block, unlike the per-channel
        /// arrays around them.
        /// </summary>
        public Type_ADAU_Gain noise_gain;//噪音增益

        //通道与输入衰减
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public Type_MixRouter[] mixrouter;

        //低音加强
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public Type_ADAU_DynamicBass[] output_dynamicbassboost;


        //低音旁路
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public Type_ADAU_ROUTER[] output_dynamicbassboost_bypass;

        //高通滤波
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public Type_ADAU_XO[] output_hpf;


        //低通滤波
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public Type_ADAU_XO[] output_lpf;

        //均衡调节
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public Type_ADAU_EQ10[] output_eq;

        //增益调节
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public Type_ADAU_Gain[] output_gain;

        //延时
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public Type_ADAU_Delay[] output_delay;

        //限幅
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public Type_ADAU_Limiter[] output_limiter;

        //静音
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public Type_ADAU_Mute[] output_mute;

        //信号正弦波
        public Type_ADAU_SINE signal_sine;
    };

    /// <summary>
    /// 10段EQ
    /// </summary>
    public  struct Type_ADAU_EQ10
    {
        /// <summary>
        /// Ten bands per channel; with four channels output_eq holds 40 bands.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 10)]
        public Type_ADAU_EQ[] oneEQ;
    };

    /// <summary>
    /// 拷贝高低音数据
    /// </summary>
    public struct Type_Copy_Boost
    {
        /// <summary>
        /// One channel's entries from output_dynamicbassboost and output_dynamicbassboost_bypass,
        /// kept together.
        /// </summary>
        public Type_ADAU_DynamicBass ch_dynamicbassboost;
        public Type_ADAU_ROUTER ch_dynamicbassboost_bypass;
    };


    /// <summary>
    /// 拷贝EQ数据
    /// </summary>
    public struct Type_Copy_EQ
    {
        /// <summary>
        /// Combines the EQ bypass from the sound config with the ten EQ bands from the DSP block,
        /// so an EQ copy spans both records.
        /// </summary>
        public DLL_Common.Type_EQ_Bypass ch_EQBypass;
        public Type_ADAU_EQ10 ch_output_eq;
    };

    /// <summary>
    /// 拷贝Xover数据
    /// </summary>
    public struct Type_Copy_Xover
    {
        /// <summary>
        /// The crossover bypass from the sound config plus that channel's high-pass and low-pass
        /// entries from the DSP block.
        /// </summary>
        public DLL_Common.Type_XO_Bypass ch_XOBypass;
        public Type_ADAU_XO ch_hpf;
        public Type_ADAU_XO ch_lpf;
    };

    /// <summary>
    /// 拷贝InPut数据
    /// </summary>
    public struct Type_Copy_InPut
    {
        /// <summary>
        /// A single byte here, whereas the sound config holds a Type_inputLingMinDu; ch_mixrouter
        /// is one output's five input gains.
        /// </summary>
        public byte ch_LingMinDu;
        public Type_MixRouter ch_mixrouter;
    };

    #endregion
}

/*
 * Defines structs that pack device flags and small fields into one byte or ushort and expose each
 * field through shift-and-mask properties. Type_Level is read-only, with four-element short arrays
 * for input and output levels marked for by-value marshalling. The other structs have setters that
 * rewrite one field while keeping the rest. Every setter except the lowest field's leaves value
 * unmasked, so each value must fit its field's width: 0–1 for flags, 0–3 in Type_inputLingMinDu.
 */
using System.Runtime.InteropServices;

namespace PRILEREN.DLL_Common
{
   public struct Type_Level
   {
      /// <summary>
      /// SizeConst 4 makes marshalling copy exactly four shorts for each array, so a shorter array
      /// fails to marshal.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
      public short[] Input_Level;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
      public short[] Output_Level;
      public byte state;
      public byte state_DSP
      {
         get
         {
            // Bits 1–3 of state: for example, state 0x0B (1011) keeps 0x0B after the 0x0f mask and
            // shifts to 5.
            return (byte)((state & 0x0f) >> 1);
         }
      }
      public byte state_TimeMessage
      {
         get
         {
            // Bit 6 of state, as 0 or 1.
            return (byte)((state >> 6) & 0x01);
         }
      }
      public byte temperature;
      public byte All;
      public byte Power
      {
          get
          {
              // The low three bits of All, giving 0–7.
              return (byte)(All & 0x07);
          }
      }
      public byte OutputAllMute//总静音
      {
         get
         {
            // After All >> 3, bit 3 is the total mute and bits 4–7 are CH1–CH4. For example, All
            // 0x58 shifts to 0x0B, giving total mute 1, CH1 1, CH2 0, CH3 1 and CH4 0.
            return (byte)((All >> 3) & 0x01);
         }
      }
      public byte Ch1_Mute//CH1
      {
         get
         {
            return (byte)(((All >> 3) & 0x02) >> 1);
         }
      }
      public byte Ch2_Mute//CH2
      {
         get
         {
            return (byte)(((All >> 3) & 0x04) >> 2);
         }
      }
      public byte Ch3_Mute//CH3
      {
         get
         {
            return (byte)(((All >> 3) & 0x08) >> 3);
         }
      }
      public byte Ch4_Mute//CH4
      {
         get
         {
            return (byte)(((All >> 3) & 0x10) >> 4);
         }
      }
      public byte cmd;
      public byte X;
      public byte Y;
   }

   /// <summary>
   /// Bit 0 holds Ch1_2 and bit 1 holds Ch3_4. All is private, so only these two properties read or
   /// change it.
   /// </summary>
   public struct Type_Output_Mode
   {
      private byte All;
      public byte Ch1_2//输出模式Ch1+2 //静音：0   
      {
         set
         {
             All = (byte)((All & 0xfe) | (value & 0x01));
         }
         get
         {
            return (byte)(All & 0x01);
         }
      }
      public byte Ch3_4//输出模式Ch3+4 //静音：0   
      {
         set
         {
            All = (byte)((All & 0xfd) | (value << 1));
         }
         get
         {
            return (byte)((All & 0x02) >> 1);
         }
      }
   }
   /// <summary>
   /// Total mute sits at bit 0 and CH1–CH4 at bits 1–4, unlike Type_Level, where they are read from
   /// bits 3–7 of All.
   /// </summary>
   public struct Type_Output_Mute
   {
      public byte All;
      public byte OutputAllMute//总静音
      {
         set
         {
            // Each setter clears its bit with the inverse mask, then ORs in the new value. For
            // example, All 0x06 with OutputAllMute = 1 becomes 0x07.
            All = (byte)((All & 0xfe) | (value & 0x01));
         }
         get
         {
            return (byte)(All & 0x01);
         }
      }
      public byte Ch1_Mute//CH1
      {
         set
         {
            All = (byte)((All & 0xfd) | (value << 1));
         }
         get
         {
            return (byte)((All & 0x02) >> 1);
         }
      }
      public byte Ch2_Mute//CH2
      {
         set
         {
            All = (byte)((All & 0xfb) | (value << 2));
         }
         get
         {
            return (byte)((All & 0x04) >> 2);
         }
      }
      public byte Ch3_Mute//CH3
      {
         set
         {
            All = (byte)((All & 0xf7) | (value << 3));
         }
         get
         {
            return (byte)((All & 0x08) >> 3);
         }
      }
      public byte Ch4_Mute//CH4
      {
         set
         {
            All = (byte)((All & 0xef) | (value << 4));
         }
         get
         {
            return (byte)((All & 0x10) >> 4);
         }
      }
   }
   /// <summary>
   /// Bit 0 is the combined bypass, bit 1 the high-pass bypass and bit 2 the low-pass bypass.
   /// </summary>
   public struct Type_XO_Bypass
   {
      public byte All;

      public byte XOALL_Bypass//高通&&低通
      {
         set
         {
            All = (byte)((All & 0xfe) | (value & 0x01));
         }
         get
         {
            return (byte)(All & 0x01);
         }
      }
      public byte HPF_Bypass//高通switch
      {
         set
         {
            All = (byte)((All & 0xfd) | (value << 1));
         }
         get
         {
            return (byte)((All & 0x02) >> 1);
         }
      }
      public byte LPF_Bypass
      {
         set
         {
            All = (byte)((All & 0xfb) | (value << 2));
         }
         get
         {
            return (byte)((All & 0x04) >> 2);
         }
      }
   }
   /// <summary>
   /// Eleven flags in a ushort: bit 0 for all bands and bits 1–10 for EQ1–EQ10. Bits 11–15 have no
   /// property.
   /// </summary>
   public struct Type_EQ_Bypass
   {
      public ushort All;

      public ushort EQALL_Bypass//EQALL_Bypass
      {
         set
         {
            All = (ushort)((All & 0xfffe) | (value & 0x01));
         }
         get
         {
            return (ushort)(All & 0x01);
         }
      }
      public ushort EQ1_Bypass//EQ1_Bypass
      {
         set
         {
            All = (ushort)((All & 0xfffd) | (value << 1));
         }
         get
         {
            return (ushort)((All & 0x02) >> 1);
         }
      }
      public ushort EQ2_Bypass//EQ2_Bypass
      {
         set
         {
            All = (ushort)((All & 0xfffb) | (value << 2));
         }
         get
         {
            return (ushort)((All & 0x04) >> 2);
         }
      }
      public ushort EQ3_Bypass
      {
         set
         {
            All = (ushort)((All & 0xfff7) | (value << 3));
         }
         get
         {
            return (ushort)((All & 0x08) >> 3);
         }
      }
      public ushort EQ4_Bypass
      {
         set
         {
            All = (ushort)((All & 0xffef) | (value << 4));
         }
         get
         {
            return (ushort)((All & 0x10) >> 4);
         }
      }
      public ushort EQ5_Bypass
      {
         set
         {
            All = (ushort)((All & 0xffdf) | (value << 5));
         }
         get
         {
            return (ushort)((All & 0x20) >> 5);
         }
      }
      public ushort EQ6_Bypass
      {
         set
         {
            All = (ushort)((All & 0xffbf) | (value << 6));
         }
         get
         {
            return (ushort)((All & 0x40) >> 6);
         }
      }
      public ushort EQ7_Bypass
      {
         set
         {
            All = (ushort)((All & 0xff7f) | (value << 7));
         }
         get
         {
            return (ushort)((All & 0x80) >> 7);
         }
      }
      public ushort EQ8_Bypass
      {
         set
         {
            // For example, setting EQ8_Bypass = 1 on All 0 gives 0x0100, and the getter reads
            // (0x0100 & 0x100) >> 8 = 1.
            All = (ushort)((All & 0xfeff) | (value << 8));
         }
         get
         {
            return (ushort)((All & 0x100) >> 8);
         }
      }
      public ushort EQ9_Bypass
      {
         set
         {
            All = (ushort)((All & 0xfdff) | (value << 9));
         }
         get
         {
            return (ushort)((All & 0x200) >> 9);
         }
      }
      public ushort EQ10_Bypass
      {
         set
         {
            All = (ushort)((All & 0xfbff) | (value << 10));
         }
         get
         {
            return (ushort)((All & 0x400) >> 10);
         }
      }
   }
   /// <summary>
   /// Four 2-bit fields, ch1 in bits 0–1 through ch4 in bits 6–7, each 0–3. For example, ch3 = 2 on
   /// All 0 gives 0x20, read back as (0x20 &amp; 0x30) &gt;&gt; 4 = 2.
   /// </summary>
   public struct Type_inputLingMinDu
   {
      public byte All;
      public byte ch1
      {
         set
         {
            All = (byte)((All & 0xfc) | (value));
         }
         get
         {
            return (byte)(All & 0x03);
         }
      }
      public byte ch2
      {
         set
         {
            All = (byte)((All & 0xf3) | (value << 2));
         }
         get
         {
            return (byte)((All & 0x0c) >> 2);
         }
      }
      public byte ch3
      {
         set
         {
            All = (byte)((All & 0xcf) | (value << 4));
         }
         get
         {
            return (byte)((All & 0x30) >> 4);
         }
      }
      public byte ch4
      {
         set
         {
            // ch4 takes the top two bits, so the 0x3f mask keeps ch1–ch3 and the byte cast drops
            // anything shifted past bit 7.
            All = (byte)((All & 0x3f) | (value << 6));
         }
         get
         {
            return (byte)((All & 0xc0) >> 6);
         }
      }
   }
}

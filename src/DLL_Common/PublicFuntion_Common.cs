using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PRILEREN.DLL_Common
{
   /// <summary>
   /// Byte, struct and text helpers for every frame sent and received. Each call works on its own
   /// arrays, so the sender's worker and monitor threads and the UI thread can share them.
   /// </summary>
   internal static class PublicFuntion_Common
   {
      /// <summary>
      /// Default device image every slot starts from: zeros, except the EQ, crossover and limiter
      /// values whose zero breaks the curves and lists. They match the reset values.
      /// </summary>
      public static byte[] IniData = IniDataFun();
      /// <summary>
      /// Type_Monitor template for demo mode; the demo fills both level arrays.
      /// </summary>
      public static byte[] MonitorData = new byte[Marshal.SizeOf(typeof(Type_Monitor))];

      private static byte[] IniDataFun()
      {
         float[] eqFre = new float[] { 35, 75, 150, 350, 650, 1500, 3000, 6000, 10000, 18000 };
         DLL_DspFlow.Type_DSPParametersSendType dsp = new DLL_DspFlow.Type_DSPParametersSendType();
         dsp.output_eq = new DLL_DspFlow.Type_ADAU_EQ10[4];
         dsp.output_hpf = new DLL_DspFlow.Type_ADAU_XO[4];
         dsp.output_lpf = new DLL_DspFlow.Type_ADAU_XO[4];
         dsp.output_limiter = new DLL_DspFlow.Type_ADAU_Limiter[4];
         for (int ch = 0; ch < 4; ch++)
         {
            dsp.output_eq[ch].oneEQ = new DLL_DspFlow.Type_ADAU_EQ[10];
            for (int band = 0; band < 10; band++)
            {
               dsp.output_eq[ch].oneEQ[band].Fre = eqFre[band];
               dsp.output_eq[ch].oneEQ[band].Q = 7;
            }
            dsp.output_hpf[ch].Fre = 300;
            dsp.output_lpf[ch].Fre = 8000;
            dsp.output_hpf[ch].Q = 7;
            dsp.output_lpf[ch].Q = 7;
            // Both orders 8: low nibble Order_Pre_Order, high nibble Order_Max_Order.
            dsp.output_hpf[ch].Order_All = 0x88;
            dsp.output_lpf[ch].Order_All = 0x88;
            dsp.output_limiter[ch].Ratio = 10;
            dsp.output_limiter[ch].Threshold = -450;
         }
         Type_SysInfoSendType ini = new Type_SysInfoSendType();
         ini.DSPParameter = dsp;
         return StructToBytes(ini, Marshal.SizeOf(ini));
      }

      /// <summary>
      /// The marshalled bytes of a struct, size bytes. ByValArray fields left null come out as
      /// zeros.
      /// </summary>
      public static byte[] StructToBytes(object structure, int size)
      {
         byte[] bytes = new byte[size];
         GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
         try
         {
            Marshal.StructureToPtr(structure, handle.AddrOfPinnedObject(), false);
         }
         finally
         {
            handle.Free();
         }
         return bytes;
      }

      /// <summary>
      /// A new struct read from the first Marshal.SizeOf(type) bytes. Bytes missing from a
      /// shorter buffer read as zero.
      /// </summary>
      public static object ByteToStruct(byte[] bytes, Type type)
      {
         byte[] buff = new byte[Marshal.SizeOf(type)];
         Array.Copy(bytes, buff, Math.Min(bytes.Length, buff.Length));
         GCHandle handle = GCHandle.Alloc(buff, GCHandleType.Pinned);
         try
         {
            return Marshal.PtrToStructure(handle.AddrOfPinnedObject(), type);
         }
         finally
         {
            handle.Free();
         }
      }

      public static byte[] MergerByteArray(byte[] a, byte[] b)
      {
         byte[] merger = new byte[a.Length + b.Length];
         a.CopyTo(merger, 0);
         b.CopyTo(merger, a.Length);
         return merger;
      }

      /// <summary>
      /// count bytes from start; count is a length, not an end index.
      /// </summary>
      public static byte[] ClipByteArray(byte[] src, int start, int count)
      {
         byte[] clip = new byte[count];
         Array.Copy(src, start, clip, 0, count);
         return clip;
      }

      /// <summary>
      /// Checks the checksum RS485Heard_Struct.SendUnicasttData appends: the 16-bit sum of every
      /// byte but the last two, stored low byte first in those two.
      /// </summary>
      public static bool byteArrayCRC(byte[] frame)
      {
         if (frame.Length < 2)
         {
            return false;
         }
         ushort CRC = 0;
         for (int i = 0; i < frame.Length - 2; i++)
         {
            CRC = (ushort)(CRC + frame[i]);
         }
         return CRC == (ushort)(frame[frame.Length - 2] | (frame[frame.Length - 1] << 8));
      }

      /// <summary>
      /// A name as the device stores it: 64 bytes, the text truncated and zero-padded.
      /// </summary>
      public static byte[] StrToByte(string s)
      {
         return TextToBytes(s, 64);
      }

      /// <summary>
      /// The text up to the first zero byte.
      /// </summary>
      public static string BysteToString(byte[] b)
      {
         if (b == null)
         {
            return "";
         }
         int len = Array.IndexOf(b, (byte)0);
         return Encoding.UTF8.GetString(b, 0, len < 0 ? b.Length : len);
      }

      /// <summary>
      /// The 22-byte Admin_Password field for a password text.
      /// </summary>
      public static byte[] StrToHex2Bytes(string password)
      {
         return TextToBytes(password, 22);
      }

      private static byte[] TextToBytes(string s, int size)
      {
         byte[] bytes = new byte[size];
         byte[] text = Encoding.UTF8.GetBytes(s);
         Array.Copy(text, bytes, Math.Min(text.Length, size));
         return bytes;
      }

      /// <summary>
      /// One line of a preset file: two hex digits for each of the first length bytes.
      /// </summary>
      public static string byteToHexStr(byte[] bytes, int length)
      {
         StringBuilder hex = new StringBuilder(length * 2);
         for (int i = 0; i < length; i++)
         {
            hex.Append(bytes[i].ToString("X2"));
         }
         return hex.ToString();
      }

      /// <summary>
      /// The inverse of byteToHexStr; white space in the line is ignored.
      /// </summary>
      public static byte[] StrToHex3Bytes(string line)
      {
         StringBuilder hex = new StringBuilder();
         foreach (char c in line)
         {
            if (!char.IsWhiteSpace(c))
            {
               hex.Append(c);
            }
         }
         byte[] bytes = new byte[hex.Length / 2];
         for (int i = 0; i < bytes.Length; i++)
         {
            bytes[i] = Convert.ToByte(hex.ToString(i * 2, 2), 16);
         }
         return bytes;
      }
   }
}

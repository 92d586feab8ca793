/*
 * Builds outgoing frames and splits long byte arrays into fixed-size pieces. SendUnicasttData lays
 * out a Type_Header, appends the payload and then a 16-bit additive checksum.
 * SendMessageHelper.Work uses IntercepteData to cut payloads over 64 bytes into chunks.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PRILEREN.DLL_Common
{
   internal class RS485Heard_Struct
   {
      public static byte[] SendUnicasttData(byte cmd, byte addr, byte pktCnt, uint select, byte[] sendData)
      {
         Type_Header header = new Type_Header();
         header.addr = addr;
         header.fun = 0;
         header.Cmd = cmd;
         header.PktCnt = pktCnt;
         header.Select = select;
         int len = Marshal.SizeOf(header);
         // length counts the header, the payload and the two checksum bytes. For example, a
         // 10-byte marshalled header with a 5-byte payload gives 17.
         header.length = (ushort)(len + sendData.Length + 2);
         byte[] sendHeard = PublicFuntion_Common.StructToBytes(header, len);
         byte[] sendSum = PublicFuntion_Common.MergerByteArray(sendHeard, sendData);
         ushort CRC = 0;
         // The checksum is the plain byte sum of header and payload, wrapping at 65536.
         // BitConverter writes it in the platform's byte order.
         for (int i = 0; i < sendSum.Length; i++)
         {
            CRC = (ushort)(CRC + sendSum[i]);
         }
         byte[] crcByte = System.BitConverter.GetBytes(CRC);
         byte[] newSendByte = PublicFuntion_Common.MergerByteArray(sendSum, crcByte);
         return newSendByte;
      }

      public static List<byte[]> IntercepteData(byte[] sendData, int len)
      {
         List<byte[]> newList = new List<byte[]>();
         // a is the count of full pieces. For example, 150 bytes with len 64 give two 64-byte
         // pieces plus a 22-byte remainder, and an exact multiple adds no empty piece. Input
         // shorter than len is returned as the same array.
         int a = sendData.Length / len;
         if (a > 0)
         {
            for (int i = 0; i < a; i++)
            {
               byte[] d = new byte[len];
               for (int j = 0; j < len; j++)
               {
                  d[j] = sendData[(i * len) + j];
               }
               newList.Add(d);
            }
            if (sendData.Length % len > 0)
            {
               byte[] d2 = new byte[sendData.Length % len];
               for (int j = 0; j < (sendData.Length % len); j++)
               {
                  d2[j] = sendData[(a * len) + j];
               }
               newList.Add(d2);
            }
         }
         else
         {
            newList.Add(sendData);
         }
         return newList;
      }
   }
}

using System;

namespace PRILEREN.DLL_Common
{
   /// <summary>
   /// Carries one HID report; the buffer array is held by reference.
   /// </summary>
   public class report : EventArgs
   {
      public readonly byte reportID;
      public readonly byte[] reportBuff;
      public report(byte id, byte[] arrayBuff)
      {
         reportID = id;
         reportBuff = arrayBuff;
      }
   }

   internal class USBHIDEnum
   {
      /// <summary>
      /// SUCCESS is 0, and the rest count up from 1 in declaration order.
      /// </summary>
      public enum HID_STATUS : int
      {
         SUCCESS = 0,    // success status 0
         NO_DEVICE,      // no hid device found
         NO_FIND,        // PID and VID not matched
         OPEND,          // USB HID already opened by this or other process
         WRITE_FAID,     // write USB failed //
         READ_FAID,      // read USB failed //
      }
      /// <summary>
      /// Flags for SetupDiGetClassDevs, combined with |; for example, PRESENT | DEVICEINTERFACE
      /// gives 0x12.
      /// </summary>
      public enum DIGCF : int
      {
         DIGCF_DEFAULT = 0x00000001,  // only valid with DIGCF_DEVICEINTERFACE
         DIGCF_PRESENT = 0x00000002,
         DIGCF_ALLCLASSES = 0x00000004,
         DIGCF_PROFILE = 0x00000008,
         DIGCF_DEVICEINTERFACE = 0x00000010,
      }
   }
}

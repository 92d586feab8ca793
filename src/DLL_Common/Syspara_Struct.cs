/*
 * Holds command codes as static byte fields, together with one shared PktCnt counter. The codes
 * are mutable statics, not constants, so any code in the assembly can change them at run time, and
 * they cannot serve as switch case labels.
 */
namespace PRILEREN.DLL_Common
{
   //系统设置结构体
   internal class Syspara_Struct
   {
      /// <summary>
      /// A byte starting at 0; incrementing it past 255 wraps to 0 in the default unchecked
      /// context.
      /// </summary>
      public static byte PktCnt = 0;

      public static byte O_APPMSG_QUERY_SYSINFO = 1;
      public static byte O_APPMSG_UPGRADE = 2;
      public static byte O_APPMSG_UPGRADE_SYSINFO = 3;
      public static byte O_APPMSG_SOUNDPARACONFIG = 0x0A;
      public static byte O_APPMSG_SMARTPOWER = 0x0B;
      public static byte O_APPMSG_LCD = 0x0C;
      public static byte O_APPMSG_LIMITEDTIME = 0x0D;
      public static byte O_APPMSG_FECTORYPRESET = 0x0E;
      public static byte O_APPMSG_ADMINPASSWORD = 0x0F;
      public static byte O_APPMSG_DEVICELOCK = 0x10;
      public static byte O_APPMSG_PRESET = 0x11;
      public static byte O_APPMSG_PASTPARAMETER = 0x12;
      public static byte O_APPMSG_PASTDEVICE = 0x13;
      public static byte O_APPMSG_SETID = 0x3C;
      public static byte O_APPMSG_SETNAME = 0x3D;
      public static byte O_APPMSG_POWERSWITCH = 0x3E;
      public static byte O_APPMSG_QUERY_Type = 0x15;
      public static byte O_APPMSG_AUDIO_PARA = 0X1F;
      public static byte O_APPMSG_ChannelMixer = 0X20;

      public static byte O_APPMSG_GetLIMITEDTIME = 0x3F;
      public static byte O_APPMSG_ConfirmLIMITEDTIM = 0x40;
   }
}

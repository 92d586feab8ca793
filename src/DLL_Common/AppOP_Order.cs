namespace PRILEREN.DLL_Common
{
   /// <summary>
   /// Command codes of the device's replies, each the code of the Syspara_Struct request it
   /// answers. const, so CmdProcess can switch on them.
   /// </summary>
   internal class AppOP_Order
   {
      public const byte O_APPMSG_MSGREV = 0x01;//O_APPMSG_QUERY_SYSINFO: Type_SysInfoSendType
      public const byte O_UPGRADE_SENDSYSINFO = 0x03;//O_APPMSG_UPGRADE_SYSINFO: Type_UPGRADE_SYSINFO
      public const byte O_APPMSG_PRESET_LOAD = 0x11;//O_APPMSG_PRESET: Type_CMDPacket, Type_Preset_Net
      public const byte O_APPMSG_SENDMONITOR = 0x15;//O_APPMSG_QUERY_Type: Type_Monitor
      public const byte O_APPMSG_SENDLIMITEDTIME = 0x3F;//O_APPMSG_GetLIMITEDTIME: Type_LimitedTime
   }
}

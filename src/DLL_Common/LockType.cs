namespace PRILEREN.DLL_Common
{
   /// <summary>
   /// SystemSetting.Lock: 1 is locked.
   /// </summary>
   public enum LockType
   {
      Unlock = 0,
      Lock = 1,
   }
}

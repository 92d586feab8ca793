/*
 * Holds one outgoing request as a plain record: target address, packet count, up to three wait
 * times in milliseconds, a resend flag, the main payload, an optional second payload and an
 * optional callback object. The three constructors differ only in how much they fill in. The first
 * leaves backInterface null, and the first two leave sleepTime2 and sleepTime3 at zero.
 */
namespace PRILEREN.DLL_Common
{
   public class Data_Return
   {
      public byte addr;
      public byte PktCnt;
      /// <summary>
      /// In SendMessageHelper.Work, sleepTime is the reply wait after sending. sleepTime2 and
      /// sleepTime3 are the pauses after the first and after each later 64-byte chunk of a long
      /// payload.
      /// </summary>
      public int sleepTime;
      public int sleepTime2;
      public int sleepTime3;
      public bool isSendAgain;
      public byte[] data;
      public byte[] dataMonitor;
      public BackPress backInterface;

      public Data_Return(byte addr1, byte PktCnt1, int sleepTime1, bool isSendAgain1, byte[] data1, byte[] dataMonitor1)
      {
         this.addr = addr1;
         this.PktCnt = PktCnt1;
         this.sleepTime = sleepTime1;
         this.isSendAgain = isSendAgain1;
         this.data = data1;
         this.dataMonitor = dataMonitor1;
      }
      public Data_Return(BackPress backData, byte addr1, byte PktCnt1, int sleepTime1, bool isSendAgain1, byte[] data1, byte[] dataMonitor1)
      {
         this.backInterface = backData;
         this.addr = addr1;
         this.PktCnt = PktCnt1;
         this.sleepTime = sleepTime1;
         this.isSendAgain = isSendAgain1;
         this.data = data1;
         this.dataMonitor = dataMonitor1;
      }
      public Data_Return(BackPress backData, byte addr1, byte PktCnt1,int resleepTime1,int resleepTime2, int resleepTime3,bool isSendAgain1, byte[] data1, byte[] dataMonitor1)
      {
         this.backInterface = backData;
         this.addr = addr1;
         this.PktCnt = PktCnt1;
         this.sleepTime = resleepTime1;
         this.sleepTime2 = resleepTime2;
         this.sleepTime3 = resleepTime3;
         this.isSendAgain = isSendAgain1;
         this.data = data1;
         this.dataMonitor = dataMonitor1;
      }
   }
}

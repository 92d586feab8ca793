/*
 * Runs the outgoing request pipeline over the USB HID link with three background threads around
 * one static task queue. MonitorFun keeps feeding per-row monitor queries, and TimingPressFun
 * forwards the latest task set through EnqueueTask3. Work dequeues one task at a time, writes it
 * (in 64-byte chunks if long), optionally writes a second payload, then waits on _whRev up to
 * sleepTime before taking the next task. Start must run before queued tasks are sent, and Dispose
 * stops the loops through isKillThread.
 */
using PRILEREN.ParaUserControl;
using PRILEREN.ParaWindowsOrder;
using System;
using System.Collections.Generic;
using System.Threading;

namespace PRILEREN.DLL_Common
{
   public class SendMessageHelper
   {
      /// <summary>
      /// Gates only the passes after the first in MonitorFun; the first pass ignores it.
      /// </summary>
      public static bool isPolling = true;
      /// <summary>
      /// Work sets this true before each task, and every chunk write checks it, so clearing it from
      /// another thread skips the remaining chunks of a long payload.
      /// </summary>
      public static bool forStop = true;
      /// <summary>
      /// When true, all three Enqueue methods discard their task, but TimingPressFun still enqueues
      /// whatever one already holds.
      /// </summary>
      public static bool isDemo = false;
      //任务队列
      private static Queue<Data_Return> _tasks = new Queue<Data_Return>();
      //锁对象
      private static object _lockerSend = new object();
      //工作线程
      private Thread _worker = null;
      private Thread _monitor = null;
      private Thread _timingPress = null;
      /// <summary>
      /// AutoResetEvent: each Set releases one WaitOne in Work when the queue is empty, and a Set
      /// with no waiter stays signalled for the next wait.
      /// </summary>
      private static EventWaitHandle _wh = new AutoResetEvent(false);
      /// <summary>
      /// Work waits on this for up to task.sleepTime after sending; a Set from elsewhere ends that
      /// wait early.
      /// </summary>
      public static EventWaitHandle _whRev = new AutoResetEvent(false);
      //是否继续执行任务，false为杀死线程
      public bool isKillThread = true;
      /// <summary>
      /// Holds the PktCnt of the task in flight, or -1. If it is still not -1 after the reply wait,
      /// a task with isSendAgain is sent once more.
      /// </summary>
      public static int revPntBack = -1;
      public static BackPress revPressBack = null;
      /// <summary>
      /// Per-row counter of monitor queries, sized for 32 rows and indexed by row position.
      /// </summary>
      public static int[] buffPackNum = new int[32];
      private PRILEREN_Main_Window main;
      /// <summary>
      /// Latest task handed to EnqueueTask3, read by TimingPressFun.
      /// </summary>
      private Data_Return one = null;
      public SendMessageHelper(PRILEREN_Main_Window mainWon)
      {
         main = mainWon;
      }

      /// <summary>
      /// Each call creates three new threads; Dispose joins only _worker.
      /// </summary>
      public void Start()
      {
         _worker = new Thread(Work);
         _worker.Start();
         _monitor = new Thread(MonitorFun);
         _monitor.Start();
         _timingPress = new Thread(TimingPressFun);
         _timingPress.Start();
      }
      private void MonitorFun()
      {
         int firstPassEnd = 0;
         int offlineScanStart = 0;
         int offlineScanCnt = 0;
         // sleepCnt is the batch size for hidden or offline rows. If 32 minus the visible online
         // count is a multiple of 4 it is kept, otherwise it becomes that quarter rounded up. For
         // example, 10 visible gives 22, so 22/4+1 = 6, while 4 visible gives 28, kept as 28.
         int sleepCnt = 32 - PRILEREN_DeviceFlow_UserControl.onlineVisibleNum;
         if (sleepCnt % 4 != 0)
         {
            sleepCnt = (sleepCnt / 4) + 1;
         }
         while (isKillThread)
         {

            for (int i = 0; i < PRILEREN_Main_Window.dtDevicesList.Rows.Count; i++)
            {
               // The first pass queries every row 20 ms apart. Reaching row 31 sets firstPassEnd to
               // 31, which moves later passes to the branch below. With fewer than 32 rows, every
               // pass stays a first pass.
               if (firstPassEnd == 0)
               {
                  // The first pass uses the unbounded EnqueueTask, so a query is queued for each
                  // row even when the queue is busy.
                  EnqueueTask(PRILEREN_Main_Order.Query_MonitorInfo((byte)(i + 1)));
                  if (i == 31)
                  {
                     firstPassEnd = i;
                  }
                  Thread.Sleep(20);
               }
               else if (isPolling)
               {
                  // Equals compares the boxed cell value, so these cells must hold the string
                  // "Visible" and the bool true for a row to count as shown and online.
                  if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["Collapsed"].Equals("Visible") && PRILEREN_Main_Window.dtDevicesList.Rows[i]["IsOnline"].Equals(true))
                  {
                     if (PRILEREN_Main_Window.dtDevicesList.Rows[i]["IsDemo"].Equals(false))
                     {
                        // At 15 queries the row is passed to IsOnlineRereshFun(i, 1, false) and
                        // the count restarts. Nothing in this class lowers it otherwise.
                        buffPackNum[i] = buffPackNum[i] + 1;
                        if (buffPackNum[i] >= 15)
                        {
                           main.IsOnlineRereshFun(i, 1, false);
                           buffPackNum[i] = 0;
                        }
                        // Queries are spaced 250/(visible + sleepCnt) ms, integer division. For
                        // example, 10 visible and sleepCnt 6 give 15 ms. EnqueueTask2 drops the
                        // query if two tasks are already queued.
                        Thread.Sleep(250 / (PRILEREN_DeviceFlow_UserControl.onlineVisibleNum + sleepCnt));
                        EnqueueTask2(PRILEREN_Main_Order.Query_MonitorInfo((byte)(i + 1)));
                     }
                     else
                     {
                        Thread.Sleep(250 / (PRILEREN_DeviceFlow_UserControl.onlineVisibleNum + sleepCnt));
                        // Demo rows are refreshed through DemoRereshFun without writing anything
                        // to the device.
                        main.DemoRereshFun(i);
                     }
                  }
                  else
                  {
                     // Hidden or offline rows are polled at most sleepCnt per pass, starting from
                     // offlineScanStart, so those addresses are scanned in rotating batches.
                     if (i >= offlineScanStart && offlineScanCnt < sleepCnt)
                     {
                        Thread.Sleep(250 / (PRILEREN_DeviceFlow_UserControl.onlineVisibleNum + sleepCnt));
                        EnqueueTask2(PRILEREN_Main_Order.Query_MonitorInfo((byte)(i + 1)));
                        offlineScanCnt = offlineScanCnt + 1;
                        if (offlineScanCnt >= sleepCnt)
                        {
                           offlineScanStart = i + 1;
                        }
                     }
                  }
                  // On the last row, a full batch makes the next pass resume at offlineScanStart; a
                  // short batch wraps the scan back to row 0. sleepCnt is recomputed because the
                  // visible count may have changed.
                  if (i == (PRILEREN_Main_Window.dtDevicesList.Rows.Count - 1))
                  {
                     if (offlineScanCnt >= sleepCnt)
                     {
                        offlineScanCnt = 0;
                     }
                     else
                     {
                        offlineScanCnt = 0;
                        offlineScanStart = 0;
                     }
                     sleepCnt = 32 - PRILEREN_DeviceFlow_UserControl.onlineVisibleNum;
                     if (sleepCnt % 4 != 0)
                     {
                        sleepCnt = (sleepCnt / 4) + 1;
                     }
                  }
               }
            }
         }
      }

      //任务执行
      private void Work()
      {
         while (isKillThread)
         {
            Data_Return task = null;
            // _lockerSend is held across the whole send, reply wait and empty-queue wait.
            // Enqueuers lock only _tasks, so they are not blocked by it.
            lock (_lockerSend)
            {
               if (_tasks.Count > 0)
               {
                  revPntBack = -1;
                  if (revPntBack.Equals(-1))
                  {

                     lock (_tasks)
                     {
                        task = _tasks.Dequeue();
                     }
                     if (task != null)
                     {
                        forStop = true;
                        // Set before writing, so they describe the task in flight during its reply
                        // wait.
                        revPntBack = task.PktCnt;
                        revPressBack = task.backInterface;
                        // Long payloads go out as IntercepteData pieces, for example 150 bytes as
                        // 64, 64 and 22. The thread pauses sleepTime2 after the first piece and
                        // sleepTime3 after each later one.
                        if (task.data.Length > 64)
                        {
                           List<byte[]> newData = RS485Heard_Struct.IntercepteData(task.data, 64);
                           for (int i = 0; i < newData.Count; i++)
                           {
                              if (forStop.Equals(true))
                              {
                                 PRILEREN_Main_Window.usbHID.WriteUSBHID(newData[i]);
                                 if (i == 0)
                                 {
                                    Thread.Sleep(task.sleepTime2);
                                 }
                                 else
                                 {
                                    Thread.Sleep(task.sleepTime3);
                                 }
                              }
                           }
                        }
                        else
                        {
                           PRILEREN_Main_Window.usbHID.WriteUSBHID(task.data);
                        }
                        if (task.dataMonitor != null)
                        {
                           // dataMonitor follows the main payload after 10 ms, in both the first
                           // send and the resend.
                           Thread.Sleep(10);
                           PRILEREN_Main_Window.usbHID.WriteUSBHID(task.dataMonitor);
                        }
                        // WaitOne returns on a Set or after sleepTime ms; 0 only tests the event
                        // and returns at once.
                        _whRev.WaitOne(task.sleepTime);
                        if (task.isSendAgain)//是否重发
                        {
                           // The resend first clears any partial receive state in ReivedBuff,
                           // crrentLen and headerData, so the repeated request starts from an
                           // empty buffer.
                           if (!revPntBack.Equals(-1))
                           {
                              revPntBack = -1;
                              if ((PRILEREN_Main_Window.ReivedBuff.Count > 0 || PRILEREN_Main_Window.crrentLen != 0) || PRILEREN_Main_Window.headerData.addr != 0)
                              {
                                 PRILEREN_Main_Window.ReivedBuff.Clear();
                                 PRILEREN_Main_Window.crrentLen = 0;
                                 PRILEREN_Main_Window.headerData = new Type_Header();
                              }
                              if (task.data.Length > 64)
                              {
                                 List<byte[]> newData = RS485Heard_Struct.IntercepteData(task.data, 64);
                                 for (int i = 0; i < newData.Count; i++)
                                 {
                                    if (forStop.Equals(true))
                                    {
                                       PRILEREN_Main_Window.usbHID.WriteUSBHID(newData[i]);
                                       if (i == 0)
                                       {
                                          Thread.Sleep(task.sleepTime2);
                                       }
                                       else
                                       {
                                          Thread.Sleep(task.sleepTime3);
                                       }
                                    }
                                 }
                              }
                              else
                              {
                                 PRILEREN_Main_Window.usbHID.WriteUSBHID(task.data);
                              }
                              if (task.dataMonitor != null)
                              {
                                 Thread.Sleep(10);
                                 PRILEREN_Main_Window.usbHID.WriteUSBHID(task.dataMonitor);
                              }
                              _whRev.WaitOne(task.sleepTime);
                           }
                        }
                        else
                        {
                           // Without resend, partial receive state is cleared after the wait so
                           // leftovers do not carry into the next task.
                           if ((PRILEREN_Main_Window.ReivedBuff.Count > 0 || PRILEREN_Main_Window.crrentLen != 0) || PRILEREN_Main_Window.headerData.addr != 0)
                           {
                              PRILEREN_Main_Window.ReivedBuff.Clear();
                              PRILEREN_Main_Window.crrentLen = 0;
                              PRILEREN_Main_Window.headerData = new Type_Header();
                           }
                        }
                     }
                  }
               }
               else
               {
                  // This wait still holds _lockerSend; a Set from an enqueue method,
                  // TimingPressFun or Dispose releases it.
                  _wh.WaitOne();
               }
            }
         }
      }
      /// <summary>
      /// Checks every 150 ms. Data_Return does not override Equals, so this is reference equality:
      /// the same object is enqueued once, while a new object with equal contents is enqueued
      /// again.
      /// </summary>
      private void TimingPressFun()
      {
         Data_Return temp = null;
         while (isKillThread)
         {
            if (one != null && !one.Equals(temp))
            {
               lock (_tasks)
               {
                  _tasks.Enqueue(one);
               }
               _wh.Set();
               temp = one;
            }
            Thread.Sleep(150);
         }
      }

      /// 把任务添加到队列中  
      public void EnqueueTask(Data_Return task)
      {
         if (!isDemo)
         {
            lock (_tasks)
            {
               _tasks.Enqueue(task);
            }
            //激活任务执行指令，使线程继续工作  
            _wh.Set();
         }
      }
      public void EnqueueTask2(Data_Return task)
      {
         lock (_tasks)
         {
            // The count check and the enqueue share one lock, so this method adds a task only
            // while fewer than two are queued. Other tasks are dropped without notice.
            if (!isDemo && _tasks.Count < 2)
            {
               _tasks.Enqueue(task);
               //激活任务执行指令，使线程继续工作  
               _wh.Set();
            }
         }
      }
      /// <summary>
      /// Replaces any earlier pending task, so only the last one set before TimingPressFun's next
      /// check is sent.
      /// </summary>
      public void EnqueueTask3(Data_Return task)
      {
         if (!isDemo)
         {
            one = task;
         }
      }

      /// <summary>  
      /// 杀死线程  
      /// </summary>  
      public void Dispose()
      {
         // Clears the flag that all three loops test, wakes the worker if it waits on an empty
         // queue, then waits for the worker thread only.
         isKillThread = false;
         _wh.Set();
         _worker.Join();
         _wh.Close();
      }
   }
}

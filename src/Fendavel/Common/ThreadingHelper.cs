/*
 * Runs an action on a newly started thread and returns at once. The first method starts a
 * foreground thread; the second starts a named background thread, which does not keep the process
 * alive.
 */
using System;
using System.Threading;

namespace Common
{
    public class ThreadingHelper
    {
        public static void DoAsyncInOwnThread(Action thingToDo)
        {
            var thread = new Thread(() => { thingToDo(); });
            thread.Start();
        }

        public static void DoAsyncInOwnBGThread(Action thingToDo, string ThreadName)
        {
            var thread = new Thread(() => { thingToDo(); }) { IsBackground = true, Name = ThreadName };
            thread.Start();
        }
    }
}

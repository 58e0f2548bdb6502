/*
 * Runs background work on a self-sizing set of worker threads plus one long-lived dedicated
 * thread. AddAction queues actions and starts another worker whenever active plus queued jobs
 * outnumber the workers. Each worker polls every 5 ms and removes itself after sitting idle while
 * workers outnumber the work. Actions marked for the extra thread go to a second queue, served in
 * order by the dedicated thread. Exceptions thrown by actions are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ObveVan.DALROTO.Objects
{
    public class ThreadManager
    {
        private Thread DedicatedThread;

        private static int _Index = 0;
        /// <summary>
        /// Number of actions currently running on workers. It is changed only under _Lock and is
        /// read by both the grow check and the shrink check.
        /// </summary>
        private static int _ActiveActionsCount = 0;
        private ThreadStart _ThreadStart;
        private ThreadStart _DedicatedThreadStart;

        private List<Thread> ThreadList = new List<Thread>();

        private Queue<object> ActionQueue = new Queue<object>();
        private Queue<Action> DedicatedActionQueue = new Queue<Action>();

        public static Thread MainThread;

        private object _Lock = new object();

        public class ActionWithParameter
        {
            public Action<object> Action { get; set; }
            public object Parameter { get; set; }

            public ActionWithParameter(Action<object> _action, object _parameter)
            {
                Action = _action;
                Parameter = _parameter;
            }
        }

        private ThreadManager()
        {

            _ThreadStart = new ThreadStart(() =>
            {
                // Counts consecutive idle 5 ms sleeps and is reset to zero whenever a job is
                // taken.
                int _timeout = 0;
                while (true)
                {
                    object _action = null;

                    lock (ActionQueue)
                    {
                        if (ActionQueue.Count > 0)
                        {
                            _action = ActionQueue.Dequeue();
                        }
                    }

                    if (_action != null)
                    {
                        _timeout = 0;

                        // Raised before the job runs, so the grow and shrink checks count this job
                        // as work while it runs.
                        lock (_Lock)
                            _ActiveActionsCount++;
                        try
                        {
                            if (_action is Action)
                            {
                                (_action as Action).Invoke();
                            }

                            if (_action is ActionWithParameter)
                            {
                                (_action as ActionWithParameter).Action((_action as ActionWithParameter).Parameter);
                            }
                        }
                        catch (Exception)
                        {

                        }

                        lock (_Lock)
                            _ActiveActionsCount--;

                        _action = null;
                    }

                    // Decided under the ActionQueue lock, as AddAction decides on a new worker, so a
                    // job queued meanwhile is never left without one.
                    bool _exit = false;
                    lock (ActionQueue)
                    {
                        // Example: with 3 workers, 1 active job and 1 queued job, 2 < 3, so a
                        // worker that has gone more than five sleeps (about 30 ms) without a job
                        // removes itself.
                        if (_ActiveActionsCount + ActionQueue.Count < ThreadList.Count && _timeout > 5)
                        {
                            // ThreadList is taken inside the ActionQueue lock both here and in
                            // AddThread when called from AddAction, keeping a single lock order.
                            lock (ThreadList)
                                ThreadList.Remove(Thread.CurrentThread);
                            _exit = true;
                        }
                    }
                    if (_exit)
                        break;

                    Thread.Sleep(5);
                    _timeout++;
                }
            });

            _DedicatedThreadStart = new ThreadStart(() =>
            {
                while (true)
                {
                    Action _action = null;

                    lock (DedicatedActionQueue)
                    {
                        if (DedicatedActionQueue.Count > 0)
                        {
                            _action = DedicatedActionQueue.Dequeue();
                        }
                    }

                    if (_action != null)
                    {
                        try
                        {
                            _action();
                        }
                        catch
                        {

                        }

                        _action = null;
                    }

                    Thread.Sleep(5);
                }
            });


            // Never leaves its loop, so this one thread serves DedicatedActionQueue in enqueue
            // order until it is aborted.
            DedicatedThread = new Thread(_DedicatedThreadStart);
            DedicatedThread.Name = "DALROTO Log Thread";
            DedicatedThread.Start();
        }

        private static readonly ThreadManager _Instance = new ThreadManager();

        public static ThreadManager Instance
        {
            get
            {
                return _Instance;
            }
        }

        public void AddThread(ThreadPriority _priority = ThreadPriority.Normal, string ThreadName = "")
        {
            Thread _thread = new Thread(_ThreadStart);
            // Example: a thread with hash code 42 and name "Poll" becomes "DALROTO thread 42,
            // Poll"; an empty name adds nothing after the number.
            _thread.Name = "DALROTO thread " + _thread.GetHashCode() + (ThreadName != "" ? ", " + ThreadName : "");
            ThreadManager._Index++;

            _thread.Priority = _priority;

            // Listed before Start, so the new thread is already counted when it runs its first
            // idle check.
            lock (ThreadList)
            {
                ThreadList.Add(_thread);
            }

            _thread.Start();
        }


        public void AddAction(Action _action, bool _extra_thread = false, ThreadPriority _priority = ThreadPriority.Normal, string ThreadName = "")
        {
            if (_extra_thread)
            {
                lock (DedicatedActionQueue)
                {
                    DedicatedActionQueue.Enqueue(_action);
                }
            }
            else
            {
                lock (ActionQueue)
                {
                    ActionQueue.Enqueue(_action);
                    // Example: with 2 workers, 1 busy, one enqueue gives 1+1=2, which is not above
                    // 2, so no thread starts; a second enqueue gives 3 > 2 and starts one.
                    // Priority and name only matter when a thread is started.
                    if (_ActiveActionsCount + ActionQueue.Count > ThreadList.Count)
                    {
                        AddThread(_priority, ThreadName);
                    }
                }
            }

        }

        public void AddAction(Action<object> _action, object _parameter, bool _extra_thread = false, ThreadPriority _priority = ThreadPriority.Normal, string ThreadName = "")
        {

            lock (ActionQueue)
            {
                // Wrapped so the worker loop can tell it apart from a plain Action and pass it the
                // stored parameter.
                ActionQueue.Enqueue(new ActionWithParameter(_action, _parameter));

                if (_ActiveActionsCount + ActionQueue.Count > ThreadList.Count)
                {
                    AddThread(_priority, ThreadName);
                }
            }
        }


        public void AbortThreadsNameContainsString(string foo)
        {
            lock (ThreadList)
                for (int i = 0; i < ThreadList.Count; i++)
                {
                    // The match is case-sensitive: "thread" hits every pooled worker but not
                    // "DALROTO Log Thread", while "DALROTO" hits both.
                    if (ThreadList[i].Name.Contains(foo))
                    {
                        ThreadList[i].Abort();
                        ThreadList.RemoveAt(i);
                        // Steps back so the element that RemoveAt shifted into slot i is checked
                        // next.
                        i--;
                    }
                }

            // The dedicated thread is aborted only when its name matches the filter too.
            if (DedicatedThread.Name.Contains(foo))
                DedicatedThread.Abort();
        }

        public void AbortAllThreads()
        {
            lock (ThreadList)
                while (ThreadList.Count > 0)
                {
                    ThreadList[0].Abort();
                    ThreadList.RemoveAt(0);
                }

            // Nothing in this class restarts the dedicated thread, so extra-thread actions queued
            // afterwards stay in the queue.
            DedicatedThread.Abort();
        }
    }
}

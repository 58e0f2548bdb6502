using System;
using System.Diagnostics;
using System.Threading;
using ObveVan.DALROTO.Objects;
using Xunit;

namespace ObveVan.Tests.Objects
{
    public class ThreadManagerTests
    {
        [Fact]
        public void Aborting_the_threads_of_one_name_leaves_the_dedicated_thread_running()
        {
            // A manager of the test's own, as Instance makes it, so other tests' threads are left alone.
            var manager = (ThreadManager)Activator.CreateInstance(typeof(ThreadManager), true);
            try
            {
                manager.AddThread(ThreadPriority.Normal, "Poller");
                manager.AbortThreadsNameContainsString("Poller");

                bool ran = false;
                manager.AddAction(() => ran = true, true);
                var watch = Stopwatch.StartNew();
                while (!ran && watch.ElapsedMilliseconds < 5000) Thread.Sleep(20);
                Assert.True(ran);
            }
            finally
            {
                manager.AbortAllThreads();
            }
        }
    }
}

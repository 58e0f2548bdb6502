/*
 * Runs a private ThreadManager, aborts its named threads, then checks that a queued action still
 * runs.
 */
using System;
using System.Threading;
using ObveVan.DALROTO.Objects;
using Xunit;
using static ObveVan.Tests.AVDECC.EndStationTests;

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
                // Until, from the end station tests, waits with a limit of 5000 for ran to turn
                // true.
                Until(5000, () => ran);
            }
            finally
            {
                // This keeps the manager's threads from outliving the test.
                manager.AbortAllThreads();
            }
        }
    }
}

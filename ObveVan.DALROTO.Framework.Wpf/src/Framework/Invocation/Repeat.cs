using System;
using System.Threading;
using System.Threading.Tasks;

namespace ObveVan.DALROTO.Framework.Invocation
{
    public static class Repeat
    {
        /// <summary>
        /// Runs the action on a worker once every interval, first after one interval, until the
        /// token is cancelled; a cancel also ends the wait at once. The task ends with the loop.
        /// </summary>
        public static Task Interval(TimeSpan interval, Action action, CancellationToken token)
        {
            return Task.Factory.StartNew(() =>
            {
                while (!token.WaitHandle.WaitOne(interval))
                    action();
            }, token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }
    }
}

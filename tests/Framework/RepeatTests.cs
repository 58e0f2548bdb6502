/*
 * Checks that Repeat.Interval keeps calling an action every 20 ms until its token is cancelled,
 * and that its task then completes with no further call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ObveVan.DALROTO.Framework.Invocation;
using Xunit;

namespace ObveVan.Tests.Framework
{
    public class RepeatTests
    {
        [Fact]
        public async Task Interval_runs_the_action_again_and_again_until_cancelled()
        {
            int runs = 0;
            var threeRuns = new CountdownEvent(3);
            var cts = new CancellationTokenSource();

            var work = Repeat.Interval(TimeSpan.FromMilliseconds(20), () =>
            {
                // The action may run on another thread, which is why the count uses Interlocked
                // here and Volatile.Read below.
                Interlocked.Increment(ref runs);
                // Calling Signal on a CountdownEvent that is already set throws, so runs after the
                // third only increase the counter.
                if (!threeRuns.IsSet)
                    threeRuns.Signal();
            }, cts.Token);

            Assert.True(threeRuns.Wait(TimeSpan.FromSeconds(10)));
            cts.Cancel();
            // WhenAny returns the delay task if the repeat task is still running after ten
            // seconds, and the check then fails.
            Assert.Same(work, await Task.WhenAny(work, Task.Delay(TimeSpan.FromSeconds(10))));
            int afterCancel = Volatile.Read(ref runs);
            await Task.Delay(100);
            Assert.Equal(afterCancel, Volatile.Read(ref runs));
        }
    }
}

/*
 * Checks the buffered worker, the process helpers and the environment and reflection helpers.
 * Collector drains the worker's queue on its own thread into a locked list; each worker test polls
 * that list with a time limit, then disposes the worker before comparing. The process tests start
 * real programs, so they need "/bin/sleep", "chmod" and "true" on the path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TorveTia.ValraDex.Runtime;
using TorveTia.ValraDex.Threading;
using Xunit;

namespace TorveTia.ValraDex.Tests
{
    public class RuntimeThreadingTests
    {
        /// <summary>
        /// Takes the queued objects one by one, in order, until it is disposed.
        /// </summary>
        private sealed class Collector : BufferedWorker
        {
            /// <summary>
            /// Filled by the worker thread and read by the test, so additions are made under a lock
            /// on the list itself.
            /// </summary>
            public readonly List<Object> Done = new List<Object>();

            public Collector() : base(10, 3) { }

            protected override void bufferedWork()
            {
                while (_running)
                {
                    // Each popped item is unwrapped to the object given to Put.
                    Object o = Pop().ObjectToPersist;
                    lock (Done)
                        Done.Add(o);
                }
            }
        }

        [Fact]
        public void BufferedWorkerHandsOutQueuedObjectsInOrder()
        {
            Collector worker = new Collector();
            // Objects put before Start are buffered and counted, as the next assertion shows.
            worker.Put("a");
            worker.Put("b");
            Assert.Equal(2, worker.BufferedObjects());
            worker.Start();
            // Start is called twice, and the test still expects a, b and c in put order.
            worker.Start();
            worker.Put("c");
            // Polls at most 100 times 20 ms, about two seconds, for all three objects.
            for (int i = 0; i < 100 && worker.Done.Count < 3; i++)
                Thread.Sleep(20);
            worker.Dispose();

            Assert.Equal(new Object[] { "a", "b", "c" }, worker.Done);
            Assert.Equal(0, worker.BufferedObjects());
        }

        [Fact]
        public void BufferedWorkerKeepsEveryObjectPutFromSeveralThreads()
        {
            Collector worker = new Collector();
            worker.Start();
            // Four threads each put 5000 distinct numbers t * 5000 + i, for example t = 2, i = 7
            // gives 10007, so together they cover 0 to 19999 once each.
            Parallel.For(0, 4, t => { for (int i = 0; i < 5000; i++) worker.Put(t * 5000 + i); });
            // Waits at most 250 times 20 ms, about five seconds.
            for (int i = 0; i < 250 && worker.Done.Count < 20000; i++)
                Thread.Sleep(20);
            worker.Dispose();

            // The threads interleave, so the list is sorted before comparing; the check fails if
            // any number is lost or doubled.
            Assert.Equal(Enumerable.Range(0, 20000), worker.Done.Cast<int>().OrderBy(i => i));
        }

        [Fact]
        public void ProcessHelpersCountAndEndOnlyTheProcessesOfTheirPattern()
        {
            // A new GUID in the name keeps any other process from matching the pattern.
            String name = "valradex-sleep-" + Guid.NewGuid().ToString("N");
            String program = Path.Combine(Temp.NewFolder(), name);
            // A copy of sleep under that name is made runnable, so the process list shows it by
            // the chosen name.
            File.Copy("/bin/sleep", program);
            Process.Start("chmod", "+x \"" + program + "\"").WaitForExit();
            using (Process child = Process.Start(program, "60"))
            {
                // Gives the child time to show up in the process list before counting.
                Thread.Sleep(200);
                Assert.Equal(1, ProcessHelpers.GetNumberOfRunningProcesses(name, StringComparison.Ordinal));
                // KillProcess returns how many processes it ended, here the one child.
                Assert.Equal(1, ProcessHelpers.KillProcess(name, StringComparison.Ordinal));
                Assert.True(child.WaitForExit(5000));
            }
            Assert.Equal(0, ProcessHelpers.GetNumberOfRunningProcesses(name, StringComparison.Ordinal));
            Assert.NotEmpty(ProcessHelpers.GetAllProcesses());
        }

        [Fact]
        public void ProcessesThatEndWhileTheyAreListedAreSkipped()
        {
            ManualResetEventSlim stop = new ManualResetEventSlim();
            // Starts and ends short-lived processes without pause, so processes vanish while the
            // helper lists them, and it must keep counting rather than fail.
            Thread churn = new Thread(() =>
            {
                while (!stop.IsSet)
                    using (Process p = Process.Start("true"))
                        p.WaitForExit();
            });
            churn.Start();
            try
            {
                for (int i = 0; i < 10; i++)
                    Assert.Equal(0, ProcessHelpers.GetNumberOfRunningProcesses("no-such-program", StringComparison.Ordinal));
            }
            finally
            {
                // Stops and joins the churn thread even when an assertion fails, so it does not
                // outlive the test.
                stop.Set();
                churn.Join();
            }
        }

        [Fact]
        public void EnvironmentAndReflectionHelpers()
        {
            Assert.Equal(Environment.UserName, EnvironmentHelpers.GetCurrentUsernameOnly());
            Assert.Equal(Environment.MachineName, EnvironmentHelpers.GetCurrentComputerName());
            String seed = EnvironmentHelpers.GetMachineSeed();
            // The seed is 32 lowercase hex characters and the same on a second call.
            Assert.Matches("^[0-9a-f]{32}$", seed);
            Assert.Equal(seed, EnvironmentHelpers.GetMachineSeed());

            // The execution path is the folder of the library assembly, and a given name is joined
            // onto it.
            String libraryFolder = Path.GetDirectoryName(typeof(ReflectionHelpers).Assembly.Location);
            Assert.Equal(libraryFolder, ReflectionHelpers.GetApplicationExecutionPath());
            Assert.Equal(Path.Combine(libraryFolder, "log"), ReflectionHelpers.GetApplicationExecutionPath("log"));
        }
    }
}

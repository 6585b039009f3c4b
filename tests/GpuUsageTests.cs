/*
 * Tests WindowsPerformanceTool's GPU usage reading by filling its three static per-engine counter
 * lists with writable counters from a custom category, then checking the single percentage it
 * reports. The class fixture creates the category once. Each test takes its counters through
 * Counter, and Dispose empties the static lists and disposes the counters, so the next test starts
 * from empty lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GpuUsage;
using Xunit;

// The APIs under test keep process-wide static state, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class GpuUsageTests : IClassFixture<GpuUsageTests.CounterCategory>, IDisposable
    {
        const string Category = "GpuUsageTests";
        readonly List<PerformanceCounter> counters = new List<PerformanceCounter>();

        /// <summary>
        /// The custom category the tests' counters live in, made once for the class.
        /// </summary>
        public class CounterCategory : IDisposable
        {
            public CounterCategory()
            {
                // PerformanceCounterCategory.Create throws when the category already exists, which
                // can happen after a run whose Dispose could not delete it, so creation is skipped
                // then.
                if (PerformanceCounterCategory.Exists(Category))
                    return;
                var data = new CounterCreationDataCollection();
                // These are counters c0 to c3. Counter names each new counter after how many the
                // test has already taken, so a test may take at most four.
                for (int i = 0; i < 4; i++)
                    data.Add(new CounterCreationData("c" + i, "", PerformanceCounterType.NumberOfItems32));
                PerformanceCounterCategory.Create(Category, "", PerformanceCounterCategoryType.SingleInstance, data);
            }

            public void Dispose()
            {
                try
                {
                    PerformanceCounterCategory.Delete(Category);
                }
                catch (InvalidOperationException)
                {
                    // Mono refuses to delete a category whose counters were opened; it keeps the
                    // category in this process's memory only, so it ends with the test run.
                }
            }
        }

        public GpuUsageTests(CounterCategory category)
        {
        }

        public void Dispose()
        {
            // The lists are static, so without clearing them the next test would still hold this
            // test's disposed counters.
            ClearLists();
            counters.ForEach(c => c.Dispose());
        }

        PerformanceCounter Counter(long value)
        {
            // Passing readOnly false makes the counter writable, so RawValue can preset the value
            // the reading sees.
            var c = new PerformanceCounter(Category, "c" + counters.Count, false) { RawValue = value };
            counters.Add(c);
            return c;
        }

        static void ClearLists()
        {
            WindowsPerformanceTool.gpuCounters_engtype_3D.Clear();
            WindowsPerformanceTool.gpuCounters_engtype_Copy.Clear();
            WindowsPerformanceTool.gpuCounters_engtype_VideoDecode.Clear();
        }

        [Fact]
        public void ReadsTheBusiestEngineGroup()
        {
            WindowsPerformanceTool.gpuCounters_engtype_3D.Add(Counter(20));
            WindowsPerformanceTool.gpuCounters_engtype_3D.Add(Counter(25));
            WindowsPerformanceTool.gpuCounters_engtype_Copy.Add(Counter(30));

            // The test expects each engine group to be summed and the busiest group to win: 3D
            // gives 20 + 25 = 45 and Copy gives 30, so the result is 45.
            Assert.Equal(45, WindowsPerformanceTool.GetGpuUsage());
        }

        [Fact]
        public void CapsAtOneHundredAndReportsAnUnreadableEntry()
        {
            WindowsPerformanceTool.gpuCounters_engtype_VideoDecode.Add(Counter(70));
            WindowsPerformanceTool.gpuCounters_engtype_VideoDecode.Add(Counter(60));
            // The group sums to 70 + 60 = 130, which is expected to be reported as 100.
            Assert.Equal(100, WindowsPerformanceTool.GetGpuUsage());

            WindowsPerformanceTool.gpuCounters_engtype_VideoDecode.Add(null);
            // A null entry in any list makes the whole reading -1.
            Assert.Equal(-1, WindowsPerformanceTool.GetGpuUsage());
        }

        [Fact]
        public void InitClearsTheListsBeforeScanning()
        {
            WindowsPerformanceTool.gpuCounters_engtype_3D.Add(Counter(50));
            WindowsPerformanceTool.gpuCounters_engtype_Copy.Add(Counter(10));

            // InitGpuUsage is expected to empty the lists before it fills them, and a reading over
            // empty lists is expected to be 0.
            Assert.True(WindowsPerformanceTool.InitGpuUsage());
            Assert.Empty(WindowsPerformanceTool.gpuCounters_engtype_3D);
            Assert.Empty(WindowsPerformanceTool.gpuCounters_engtype_Copy);
            Assert.Equal(0, WindowsPerformanceTool.GetGpuUsage());
        }
    }
}

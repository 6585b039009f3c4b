/*
 * Reads Windows GPU load through the "GPU Engine" performance counter category. InitGpuUsage scans
 * the category's instances and sorts each instance's "Utilization Percentage" counter into one of
 * eleven static lists, choosing the list by the engine-type tag in the instance name. GetGpuUsage
 * then reads every stored counter, sums the readings per engine type, and reports the busiest type
 * as a whole percent from 0 to 100, or -1 when reading throws. Both methods share the static
 * lists, so InitGpuUsage must run first. Before that, GetGpuUsage reads empty lists and returns 0.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Principal;

namespace GpuUsage
{
    public class WindowsPerformanceTool
    {
        /// <summary>
        /// 获取Windows 系统GPU使用率
        /// </summary>
        public static PerformanceCounterCategory category;
        /// <summary>
        /// Holds the instance names from the last GetInstanceNames call, not counter names. Each
        /// name is tested against the engine-type tags in InitGpuUsage.
        /// </summary>
        public static string[] counterNames;
        /// <summary>
        /// One list per engine type. Each keeps the "Utilization Percentage" counters of every
        /// instance that matched that type in the latest InitGpuUsage, and GetGpuUsage sums each
        /// list on its own.
        /// </summary>
        public static List<PerformanceCounter> gpuCounters_engtype_3D = new List<PerformanceCounter>();
        public static List<PerformanceCounter> gpuCounters_engtype_Cuda = new List<PerformanceCounter>();
        public static List<PerformanceCounter> gpuCounters_engtype_Compute_0 = new List<PerformanceCounter>();
        public static List<PerformanceCounter> gpuCounters_engtype_Compute_1 = new List<PerformanceCounter>();
        public static List<PerformanceCounter> gpuCounters_engtype_VR = new List<PerformanceCounter>();
        public static List<PerformanceCounter> gpuCounters_engtype_Copy = new List<PerformanceCounter>();
        public static List<PerformanceCounter> gpuCounters_engtype_LegacyOverlay = new List<PerformanceCounter>();
        public static List<PerformanceCounter> gpuCounters_engtype_VideoDecode = new List<PerformanceCounter>();
        public static List<PerformanceCounter> gpuCounters_engtype_Security = new List<PerformanceCounter>();
        public static List<PerformanceCounter> gpuCounters_engtype_VideoEncode = new List<PerformanceCounter>();
        public static List<PerformanceCounter> gpuCounters_engtype_Graphics_1 = new List<PerformanceCounter>();

        /// <summary>
        /// Set to true by the first scan that finishes. A later failed scan returns false but does
        /// not set it back to false.
        /// </summary>
        public static bool bIsInit = false;
        /// <summary>
        /// Returns true only when the whole scan runs without an exception. Any exception is caught
        /// and swallowed, so after a failure the lists may hold only the counters found before it.
        /// </summary>
        public static bool InitGpuUsage()
        {
            bool bRet = false;
            try
            {
                // The category and its instance names are read anew on each call, so instances
                // that appeared since the last scan are picked up only by calling this again.
                category = new PerformanceCounterCategory("GPU Engine");
                counterNames = category.GetInstanceNames();

                // The counters of an earlier scan are disposed, then cleared, so InitGpuUsage can run
                // again without counting an instance twice or keeping the old counters open.
                foreach (List<PerformanceCounter> counters in new[] { gpuCounters_engtype_3D, gpuCounters_engtype_Cuda, gpuCounters_engtype_Compute_0,
                    gpuCounters_engtype_Compute_1, gpuCounters_engtype_VR, gpuCounters_engtype_Copy, gpuCounters_engtype_LegacyOverlay,
                    gpuCounters_engtype_VideoDecode, gpuCounters_engtype_Security, gpuCounters_engtype_VideoEncode, gpuCounters_engtype_Graphics_1 })
                {
                    counters.ForEach(counter => counter.Dispose());
                }
                gpuCounters_engtype_3D.Clear();
		gpuCounters_engtype_Cuda.Clear();
                gpuCounters_engtype_Compute_0.Clear();
                gpuCounters_engtype_Compute_1.Clear();
                gpuCounters_engtype_VR.Clear();
                gpuCounters_engtype_Copy.Clear();
                gpuCounters_engtype_LegacyOverlay.Clear();
                gpuCounters_engtype_VideoDecode.Clear();
                gpuCounters_engtype_Security.Clear();
                gpuCounters_engtype_VideoEncode.Clear();
                gpuCounters_engtype_Graphics_1.Clear();
                // The tests run in order, and an instance joins only the first list whose test it
                // passes. The first four types require the name to end with the tag; the rest
                // accept the tag anywhere in the name.
                foreach (string counterName in counterNames)
                {
                    if (counterName.EndsWith("engtype_3D"))
                    {
                        // GetCounters returns every counter of the instance. Only the one whose
                        // name equals "Utilization Percentage" exactly, case included, is kept.
                        foreach (PerformanceCounter counter in category.GetCounters(counterName))
                        {
                            if (counter.CounterName == "Utilization Percentage")
                            {
                                gpuCounters_engtype_3D.Add(counter);
                            }
                        }
                    }
                    else if (counterName.EndsWith("engtype_Cuda"))
                    {
                        foreach (PerformanceCounter counter in category.GetCounters(counterName))
                        {
                            if (counter.CounterName == "Utilization Percentage")
                            {
                                gpuCounters_engtype_Cuda.Add(counter);
                            }
                        }
                    }
                    else if (counterName.EndsWith("engtype_Compute_0"))
                    {
                        foreach (PerformanceCounter counter in category.GetCounters(counterName))
                        {
                            if (counter.CounterName == "Utilization Percentage")
                            {
                                gpuCounters_engtype_Compute_0.Add(counter);
                            }
                        }
                    }
                    else if (counterName.EndsWith("engtype_Compute_1"))
                    {
                        foreach (PerformanceCounter counter in category.GetCounters(counterName))
                        {
                            if (counter.CounterName == "Utilization Percentage")
                            {
                                gpuCounters_engtype_Compute_1.Add(counter);
                            }
                        }
                    }
                    else if (counterName.Contains("engtype_VR"))
                    {
                        foreach (PerformanceCounter counter in category.GetCounters(counterName))
                        {
                            if (counter.CounterName == "Utilization Percentage")
                            {
                                gpuCounters_engtype_VR.Add(counter);
                            }
                        }
                    }
                    else if (counterName.Contains("engtype_Copy"))
                    {
                        foreach (PerformanceCounter counter in category.GetCounters(counterName))
                        {
                            if (counter.CounterName == "Utilization Percentage")
                            {
                                gpuCounters_engtype_Copy.Add(counter);
                            }
                        }
                    }
                    else if (counterName.Contains("engtype_LegacyOverlay"))
                    {
                        foreach (PerformanceCounter counter in category.GetCounters(counterName))
                        {
                            if (counter.CounterName == "Utilization Percentage")
                            {
                                gpuCounters_engtype_LegacyOverlay.Add(counter);
                            }
                        }
                    }
                    else if (counterName.Contains("engtype_VideoDecode"))
                    {
                        foreach (PerformanceCounter counter in category.GetCounters(counterName))
                        {
                            if (counter.CounterName == "Utilization Percentage")
                            {
                                gpuCounters_engtype_VideoDecode.Add(counter);
                            }
                        }
                    }
                    else if (counterName.Contains("engtype_Security"))
                    {
                        foreach (PerformanceCounter counter in category.GetCounters(counterName))
                        {
                            if (counter.CounterName == "Utilization Percentage")
                            {
                                gpuCounters_engtype_Security.Add(counter);
                            }
                        }
                    }
                    else if (counterName.Contains("engtype_VideoEncode"))
                    {
                        foreach (PerformanceCounter counter in category.GetCounters(counterName))
                        {
                            if (counter.CounterName == "Utilization Percentage")
                            {
                                gpuCounters_engtype_VideoEncode.Add(counter);
                            }
                        }
                    }
                    else if (counterName.Contains("engtype_Graphics_1"))
                    {
                        foreach (PerformanceCounter counter in category.GetCounters(counterName))
                        {
                            if (counter.CounterName == "Utilization Percentage")
                            {
                                gpuCounters_engtype_Graphics_1.Add(counter);
                            }
                        }
                    }
                }
                // Reached only when no exception occurred during the scan.
                bRet = true;
                bIsInit = true;
            }
            catch(Exception e)
            {

            }
            return bRet;
        }

        /// <summary>
        /// Reads every stored counter, so each call costs more as more instances are matched. It
        /// does not check bIsInit.
        /// </summary>
        public static int GetGpuUsage()
        {
            int fUsage = 0;
            try
            {
                // Running totals, one per engine type, each summed over all matched instances of
                // that type.
                float result_engtype_3D = 0;
                float result_engtype_Cuda = 0;
                float result_engtype_Compute_0 = 0;
                float result_engtype_Compute_1 = 0;
                float result_engtype_VR = 0;
                float result_engtype_Copy = 0;
                float result_engtype_LegacyOverlay = 0;
                float result_engtype_VideoDecode = 0;
                float result_engtype_Security = 0;
                float result_engtype_VideoEncode = 0;
                float result_engtype_Graphics_1 = 0;

                // For a counter computed from two samples, NextValue compares against the previous
                // read. The first call after InitGpuUsage can therefore give 0, and later values
                // cover the time since the last call.
                gpuCounters_engtype_3D.ForEach(x => { result_engtype_3D += x.NextValue(); });
                gpuCounters_engtype_Cuda.ForEach(x => { result_engtype_Cuda += x.NextValue(); });
                gpuCounters_engtype_Compute_0.ForEach(x => { result_engtype_Compute_0 += x.NextValue(); });
                gpuCounters_engtype_Compute_1.ForEach(x => { result_engtype_Compute_1 += x.NextValue(); });
                gpuCounters_engtype_VR.ForEach(x => { result_engtype_VR += x.NextValue(); });
                gpuCounters_engtype_Copy.ForEach(x => { result_engtype_Copy += x.NextValue(); });
                gpuCounters_engtype_LegacyOverlay.ForEach(x => { result_engtype_LegacyOverlay += x.NextValue(); });
                gpuCounters_engtype_VideoDecode.ForEach(x => { result_engtype_VideoDecode += x.NextValue(); });
                gpuCounters_engtype_Security.ForEach(x => { result_engtype_Security += x.NextValue(); });
                gpuCounters_engtype_VideoEncode.ForEach(x => { result_engtype_VideoEncode += x.NextValue(); });
                gpuCounters_engtype_Graphics_1.ForEach(x => { result_engtype_Graphics_1 += x.NextValue(); });

                // Always eleven entries, so Max never sees an empty list. With no counters stored,
                // every entry is 0 and the result is 0.
                var listf = new List<float> { result_engtype_3D , result_engtype_Cuda, result_engtype_Compute_0, result_engtype_Compute_1, result_engtype_VR, result_engtype_Copy, result_engtype_LegacyOverlay, result_engtype_VideoDecode, result_engtype_Security, result_engtype_VideoEncode, result_engtype_Graphics_1 };

                // Adding 0.5 before the int cast rounds non-negative maxima to the nearest whole
                // number. For example, 37.6 becomes 38.1 and truncates to 38, while 37.4 becomes
                // 37.9 and gives 37.
                fUsage = (int)(listf.Max()+0.5);

                // A per-type total can pass 100 because it adds several instances. Two 3D
                // instances at 70 and 60 sum to 130, which is reported as 100.
                if(fUsage>100)
                {
                    fUsage = 100;
                }

                // The cast truncates toward zero, so a maximum above -1.5 already gives 0: -1.2 +
                // 0.5 = -0.7 becomes 0. Lower values such as -2 give -1 and are raised to 0 here.
                if (fUsage < 0)
                {
                    fUsage = 0;
                }

            }
            catch(Exception e)
            {
                // -1 marks a failed read, separate from a real 0. Callers must check for it before
                // using the value as a percent.
                fUsage = -1;
            }
            return fUsage;
        }

    }
}

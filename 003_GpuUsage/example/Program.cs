using System;
using System.Threading;
using GpuUsage;

namespace GpuUsage.Example
{
    /// <summary>
    /// Scans the GPU engine counters once, then prints a few usage readings a second apart.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Console.WriteLine("InitGpuUsage: " + WindowsPerformanceTool.InitGpuUsage());
            for (int i = 0; i < 3; i++)
            {
                Thread.Sleep(1000);
                Console.WriteLine("GPU usage: " + WindowsPerformanceTool.GetGpuUsage() + " %");
            }
        }
    }
}

/*
 * Runs almTechUtils.exe with a stop-server operation and waits for it, copies staged files whose
 * paths contain "TSA" over those in the bin folder, then starts eldefen.tsa.exe and returns
 * without waiting.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace CopyTsaToBin
{
    class Program
    {
        static void Main(string[] args)
        {
            // If the machine-level wt6 variable is unset, the null concatenates to just "\bin".
            string servicePath = Environment.GetEnvironmentVariable("wt6", EnvironmentVariableTarget.Machine) + @"\bin";
            // The staging folder is listed before the stop step runs, so files that arrive later
            // are not copied.
            string[] files = Directory.GetFiles(Environment.GetEnvironmentVariable("TEMP") + @"\alaUpdatesExe\\bin", "*");

            Process process = new Process
            {
                StartInfo = new ProcessStartInfo()
                {
                    FileName = Path.Combine(servicePath, "almTechUtils.exe"),
                    Arguments = "/operation=stopserver",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };
            process.Start();
            process.WaitForExit();
           
         
            foreach (var file in files)
            {
                // The match is case-sensitive and checks the whole path, not only the file name.
                if (file.Contains("TSA"))
                {
                    File.Copy(file, Path.Combine(servicePath, Path.GetFileName(file)),true);
                }
            }

            Process updatesProcess = new Process
            {
                StartInfo = new ProcessStartInfo()
                {
                    FileName = Path.Combine(servicePath, "eldefen.tsa.exe"),
                    Arguments = "Updates.exe",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };
            updatesProcess.Start();
           
        }
    }
}

/*
 * Gives each test its own running copy of the service. The host copies the build output into a
 * fresh temp folder, skipping .xml and .ini files and logs folders. It then launches the copy
 * under dotnet on a free loopback port, with environment variables that point it at a state file
 * and an idle time, and waits until CurrentDisplay answers. Tests act through HTTP helpers,
 * through SignalR clients that queue every push, and through an append-only state file they can
 * read or write. Dispose kills the process tree and then deletes the folder.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace I_Menu.Tests
{
    /// <summary>
    /// Starts the built I_Menu service from a copy of its output folder, as the README starts it, on 127.0.0.1,
    /// with the DDCHelperLib stand-in's state in a file of that folder.
    /// </summary>
    public sealed class CServiceHost : IDisposable
    {
        /// <summary>
        /// A GUID in "N" format gives each host its own folder, so hosts never share copies or
        /// state files.
        /// </summary>
        public readonly string sDir = Path.Combine(Path.GetTempPath(), "imenu-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The service is pointed at this file through DDCHELPER_STATE_FILE, and the test helpers
        /// read and append the same file.
        /// </summary>
        public string sStateFile => Path.Combine(sDir, "monitors.state");
        public string sUrl { get; private set; }
        public readonly HttpClient client = new HttpClient();
        /// <summary>
        /// Process events append to this buffer on another thread while tests read it, so both
        /// sides lock it.
        /// </summary>
        private readonly StringBuilder sbStdErr = new StringBuilder();
        private readonly string sIdleMs;
        private Process process;

        /// <summary>
        /// The default "0" is passed as USER32_IDLE_MS. The constructor returns only once the
        /// service answers, otherwise Start throws TimeoutException.
        /// </summary>
        public CServiceHost(string sIdleMs = "0")
        {
            this.sIdleMs = sIdleMs;
            fnCopy(fnServiceDir(), sDir);
            Start();
        }

        public string sStdErr { get { lock (sbStdErr) { return sbStdErr.ToString(); } } }

        public void Start()
        {
            // Binding port 0 makes the OS choose a free port. The listener is stopped again so the
            // service can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            sUrl = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Standard output and standard error are both redirected, and the service runs with
            // its copied folder as the working directory.
            ProcessStartInfo info = new ProcessStartInfo("dotnet") { WorkingDirectory = sDir, RedirectStandardError = true, RedirectStandardOutput = true };
            info.ArgumentList.Add(Path.Combine(sDir, "I_Menu.dll"));
            info.ArgumentList.Add("--urls");
            info.ArgumentList.Add(sUrl);
            // The environment values are fixed before the process starts. A later Start reuses
            // them but picks a new port and a new sUrl.
            info.Environment["DDCHELPER_STATE_FILE"] = sStateFile;
            info.Environment["USER32_IDLE_MS"] = sIdleMs;
            process = Process.Start(info);
            // The handler is attached before BeginErrorReadLine, so no early lines are lost. At
            // the end of the stream e.Data is null, which appends an empty line.
            process.ErrorDataReceived += (sender, e) => { lock (sbStdErr) { sbStdErr.AppendLine(e.Data); } };
            // Standard output is read and discarded, so a full pipe cannot block the service.
            process.OutputDataReceived += (sender, e) => { };
            process.BeginErrorReadLine();
            process.BeginOutputReadLine();
            // CurrentDisplay is polled every 200 ms for up to 30 seconds. Refused connections and
            // error statuses both count as not ready.
            Until(() => { try { return client.GetAsync(sUrl + "/api/Devices/Displays/CurrentDisplay").Result.IsSuccessStatusCode; } catch { return false; } }, 30);
        }

        public void Stop()
        {
            // Killing the whole tree and then waiting for exit releases the copied files before
            // Dispose deletes the folder.
            process.Kill(true);
            process.WaitForExit();
        }

        public JsonElement Get(string sPath)
        {
            // GetStringAsync throws on a non-success status, so callers receive only parsed
            // successful bodies.
            string sBody = client.GetStringAsync(sUrl + "/api/Devices/Displays/" + sPath).Result;
            return JsonDocument.Parse(sBody).RootElement;
        }

        public string Put(string sPathAndQuery)
        {
            // The PUT has no body. EnsureSuccessStatusCode throws on a non-2xx status, and
            // otherwise the body is returned as text.
            HttpResponseMessage response = client.PutAsync(sUrl + "/api/Devices/Displays/" + sPathAndQuery, null).Result;
            response.EnsureSuccessStatusCode();
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>The simulated monitor's current value of a VCP code, from the state file.</summary>
        public int iMonitorValue(int iMonitor, int iCode)
        {
            // Before the service has written anything, every value reads as -1.
            if (!File.Exists(sStateFile))
            {
                return -1;
            }
            // The file is a log of lines of the form "V monitor code value", so the last matching
            // line holds the current value. For example, after SetMonitorValue(0, 0xAA, 3) appends
            // "V 0 AA 3", this returns 3 for (0, 0xAA). The spaces keep monitor 1 from matching
            // monitor 10. Last throws InvalidOperationException when no line matches.
            string sLine = File.ReadAllLines(sStateFile).Last(x => x.StartsWith("V " + iMonitor + " " + iCode.ToString("X2") + " "));
            return int.Parse(sLine.Split(' ')[3]);
        }

        /// <summary>Changes a value on the simulated monitor from outside, as a user at the monitor would.</summary>
        public void SetMonitorValue(int iMonitor, int iCode, int iValue)
        {
            // The code is written as two uppercase hex digits, like "0E", matching the format
            // iMonitorValue searches for, and the line ends with "\n" so ReadAllLines splits it.
            File.AppendAllText(sStateFile, "V " + iMonitor + " " + iCode.ToString("X2") + " " + iValue + "\n");
        }

        /// <summary>
        /// The condition is checked before the first sleep, so one that is already true returns at
        /// once. Otherwise it is polled every 200 ms until the deadline, then TimeoutException is
        /// thrown.
        /// </summary>
        public static void Until(Func<bool> fnDone, int iSeconds = 15)
        {
            DateTime deadline = DateTime.Now.AddSeconds(iSeconds);
            while (!fnDone())
            {
                if (DateTime.Now > deadline)
                {
                    throw new TimeoutException("condition not met in " + iSeconds + " s");
                }
                Thread.Sleep(200);
            }
        }

        public CHubClient Connect(string sHub = "DevicesHub")
        {
            return new CHubClient(sUrl + "/" + sHub);
        }

        public void Dispose()
        {
            Stop();
            // Only IOException is swallowed when the folder cannot be deleted; any other exception
            // propagates.
            try { Directory.Delete(sDir, true); } catch (IOException) { }
        }

        private static string fnServiceDir()
        {
            DirectoryInfo dirBase = new DirectoryInfo(AppContext.BaseDirectory);
            // Test output sits in bin, then the configuration folder, then a target folder. The
            // configuration name comes from the parent folder, and dirBase.Name supplies the
            // target folder.
            string sConfiguration = dirBase.Parent.Name;
            DirectoryInfo dirRoot = dirBase;
            // The loop walks up to the folder containing MonitorControl.sln. If it passes the
            // drive root without finding it, Parent becomes null and the next FullName throws.
            while (!File.Exists(Path.Combine(dirRoot.FullName, "MonitorControl.sln")))
            {
                dirRoot = dirRoot.Parent;
            }
            // The service output folder is expected to have the same configuration and target
            // folder names as the test output, such as bin\Debug\X mapping to
            // 007_IMenu\bin\Debug\X.
            return Path.Combine(dirRoot.FullName, "007_IMenu", "bin", sConfiguration, dirBase.Name);
        }

        private static void fnCopy(string sFrom, string sTo)
        {
            Directory.CreateDirectory(sTo);
            // The EndsWith checks are case-sensitive, so ".XML" files are still copied. File.Copy
            // does not overwrite, which works only because the target is new.
            foreach (string sFile in Directory.GetFiles(sFrom).Where(x => !x.EndsWith(".xml") && !x.EndsWith(".ini")))
            {
                File.Copy(sFile, Path.Combine(sTo, Path.GetFileName(sFile)));
            }
            // A subfolder named logs is skipped at every depth, so the service starts with no log
            // folders from the build.
            foreach (string sSub in Directory.GetDirectories(sFrom).Where(x => Path.GetFileName(x) != "logs"))
            {
                fnCopy(sSub, Path.Combine(sTo, Path.GetFileName(sSub)));
            }
        }
    }

    /// <summary>A SignalR client of one of the service's hubs, keeping what it is pushed.</summary>
    public sealed class CHubClient : IDisposable
    {
        public readonly HubConnection connection;
        /// <summary>
        /// The queues are filled from SignalR handler threads and drained by test threads, which is
        /// why they are BlockingCollections.
        /// </summary>
        public readonly BlockingCollection<JsonElement> configData = new BlockingCollection<JsonElement>();
        public readonly BlockingCollection<JsonElement> supportData = new BlockingCollection<JsonElement>();

        public CHubClient(string sUrl)
        {
            // Handlers are registered before StartAsync, so pushes the hub sends right after
            // connecting are also queued.
            connection = new HubConnectionBuilder().WithUrl(sUrl).Build();
            connection.On<JsonElement>("receiveConfigData", x => configData.Add(x));
            connection.On<JsonElement>("receiveSupportData", x => supportData.Add(x));
            connection.StartAsync().Wait();
        }

        public void SetDevices(string sMethod, string sParams = "{}")
        {
            // sParams is inserted as raw JSON and must be valid. For example,
            // SetDevices("SetVolume", "{\"iVolume\":80}") sends
            // {"ServiceID":"Displays","MethodID":"SetVolume","Params":{"iVolume":80}}. InvokeAsync
            // completes only when the hub method returns, which lets callers assert right after.
            connection.InvokeAsync("SetDevices", "{\"ServiceID\":\"Displays\",\"MethodID\":\"" + sMethod + "\",\"Params\":" + sParams + "}").Wait();
        }

        /// <summary>The next pushed value that fnMatch accepts.</summary>
        public static JsonElement Next(BlockingCollection<JsonElement> collection, Func<JsonElement, bool> fnMatch, int iSeconds = 15)
        {
            DateTime deadline = DateTime.Now.AddSeconds(iSeconds);
            // Items are taken in arrival order, and any that do not match are discarded. Each wait
            // uses the time left, clamped to zero, so the whole search stops near iSeconds.
            while (collection.TryTake(out JsonElement element, deadline - DateTime.Now > TimeSpan.Zero ? deadline - DateTime.Now : TimeSpan.Zero))
            {
                if (fnMatch(element))
                {
                    return element;
                }
            }
            throw new TimeoutException("no matching push in " + iSeconds + " s");
        }

        /// <summary>
        /// Draining both queues means a later Next sees only pushes that arrive after this call.
        /// </summary>
        public void Clear()
        {
            while (configData.TryTake(out _)) { }
            while (supportData.TryTake(out _)) { }
        }

        public void Dispose()
        {
            // Waiting on DisposeAsync closes the connection before the host is stopped.
            connection.DisposeAsync().AsTask().Wait();
        }
    }
}

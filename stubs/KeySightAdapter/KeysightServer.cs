// Stand-in for the KeySightAdapter library (the VISA adapter between the program and the meter).
// No VISA bus or meter is here: it simulates instruments set by two environment variables, read
// when FindDevice runs.
//   KEYSIGHT_SIM_DEVICES  instruments separated by ';', each "resource|reply to *IDN?"
//   KEYSIGHT_SIM_READINGS path of a text file with one reading per line, returned by READ? in turn
// "HEADER value" stores value under HEADER and "HEADER?" answers it ("0" when unset); *RST forgets
// the instrument's settings. Settings are kept per resource for the whole process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace KeySightAdapter
{
    /// <summary>
    /// Simulates the bus for the tests. FindDevice rebuilds the static resource table from the
    /// environment. OpenDevice connects only to a resource in that table. SendCmd and SendAndRead
    /// both go through Execute, ignore their bool argument and apply no timeout. The reading
    /// position is static, so every instance and every test share one pass through the readings
    /// file, which is read again on each READ?. Close only clears the connected flag, and
    /// DeviceName is never set here.
    /// </summary>
    public class KeysightServer
    {
        private static readonly object busLock = new object();
        private static Dictionary<string, string> bus = new Dictionary<string, string>();
        private static string readingsPath;
        private static int readingIndex;
        private static readonly Dictionary<string, Dictionary<string, string>> settings = new Dictionary<string, Dictionary<string, string>>();

        private string resource;
        private int timeoutTime;

        public string DeviceName { get; set; }

        public bool DeviceConnectState { get; private set; }

        public BaseReturnData FindDevice()
        {
            var result = new BaseReturnData();
            lock (busLock)
            {
                bus = new Dictionary<string, string>();
                var devices = Environment.GetEnvironmentVariable("KEYSIGHT_SIM_DEVICES") ?? "";
                foreach (var device in devices.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var parts = device.Split(new[] { '|' }, 2);
                    bus[parts[0].Trim()] = parts.Length > 1 ? parts[1].Trim() : "";
                }
                readingsPath = Environment.GetEnvironmentVariable("KEYSIGHT_SIM_READINGS");
                result.StringList = bus.Keys.ToList();
            }
            if (result.StringList.Count == 0)
            {
                result.HasError = true;
                result.Log = "no instrument found";
            }
            return result;
        }

        public BaseReturnData OpenDevice(string resourceName)
        {
            var result = new BaseReturnData();
            lock (busLock)
            {
                if (resourceName != null && bus.ContainsKey(resourceName))
                {
                    resource = resourceName;
                    DeviceConnectState = true;
                    return result;
                }
            }
            result.HasError = true;
            result.Log = "resource not found: " + resourceName;
            return result;
        }

        public void SetTimeoutTime(int milliseconds)
        {
            timeoutTime = milliseconds;
        }

        public void Close()
        {
            DeviceConnectState = false;
        }

        public BaseReturnData SendCmd(string cmd, bool option)
        {
            return Execute(cmd);
        }

        public BaseReturnData SendAndRead(string cmd, bool option = false)
        {
            return Execute(cmd);
        }

        private BaseReturnData Execute(string cmd)
        {
            var result = new BaseReturnData();
            if (!DeviceConnectState)
            {
                result.HasError = true;
                result.Log = "not connected";
                return result;
            }
            cmd = cmd.Trim();
            lock (busLock)
            {
                if (!settings.ContainsKey(resource))
                {
                    settings[resource] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                }
                var stored = settings[resource];
                if (cmd == "*IDN?")
                {
                    result.StringValue = bus[resource];
                }
                else if (cmd == "READ?")
                {
                    return Read();
                }
                else if (cmd == "*RST")
                {
                    stored.Clear();
                }
                else if (cmd.EndsWith("?"))
                {
                    var header = cmd.TrimEnd('?');
                    result.StringValue = stored.ContainsKey(header) ? stored[header] : "0";
                }
                else
                {
                    var parts = cmd.Split(new[] { ' ' }, 2);
                    stored[parts[0]] = parts.Length > 1 ? parts[1].Trim() : "";
                }
            }
            return result;
        }

        private static BaseReturnData Read()
        {
            var result = new BaseReturnData();
            string[] readings;
            try
            {
                readings = File.ReadAllLines(readingsPath).Where(o => o.Trim() != "").ToArray();
            }
            catch (Exception e)
            {
                result.HasError = true;
                result.Log = "no readings: " + e.Message;
                return result;
            }
            if (readings.Length == 0)
            {
                result.HasError = true;
                result.Log = "no readings in " + readingsPath;
                return result;
            }
            readingIndex %= readings.Length;
            result.StringValue = readings[readingIndex++].Trim();
            return result;
        }
    }
}

/*
 * Keeps one shared KeysightServer connection to the meter and sends text commands through it.
 * ConnectDevice runs discovery on a worker thread. Discovery lists resources, opens each one,
 * sends an identification query, and keeps the first one whose reply or resource string matches.
 * ControlDevice and ReadDevice send commands under the same lock as discovery and refuse to send
 * while disconnected. ROUTTERM and Read are fixed queries built on ReadDevice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using KeySightAdapter;

namespace DM65DeskTop
{
    /// <summary>
    /// DM65驱动 驱动之间相互通信用此类
    /// </summary>
    public static class DMDriver
    {
        /// <summary>
        /// Replaced only when discovery keeps a matching device; every command goes through
        /// whichever instance is current.
        /// </summary>
        public static KeysightServer adapter { get; private set; } = new KeysightServer();
        /// <summary>
        /// Shared by discovery, ControlDevice and ReadDevice, so a reconnect never swaps adapter
        /// while a command is in progress.
        /// </summary>
        private static object mLock = new object();

        /// <summary>
        /// 连接设备 也可以用于重连
        /// 先检测是否已经连接
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> ConnectDevice()
        {
            // Because the state is checked under the lock, a second caller arriving during
            // discovery sees the new connection and does not search again.
            await Task.Run(() =>
            {
                lock (mLock)
                {
                    if (adapter.DeviceConnectState) return;
                    FindAndOpenDevice();
                }
            });
            // The state is read after the background work finishes, so the result reflects the
            // outcome of any search that just ran.
            return adapter.DeviceConnectState;
        }

        public static bool IsDeviceConnect()
        {
            return adapter.DeviceConnectState;
        }


        /// <summary>
        /// 串口连接设备
        /// </summary>
        private static void ConnectDm65WithSerialport()
        {
            // 目前没串口 无此代码
        }


        /// <summary>
        /// 查找设备
        /// </summary>
        private static void FindAndOpenDevice()
        {
            // The current connection is closed before searching. If no device matches, adapter
            // still holds this closed instance.
            if(adapter != null)
            {
                adapter.Close();
            }
            // A separate server object performs only the resource search and is closed before any
            // candidate is opened.
            var findServer = new KeysightServer();
            var findReturnData = findServer.FindDevice();
            findServer.Close();
            if (findReturnData.HasError) return;
            var find = findReturnData.StringList;
            if (find.Any() == false) return;

            foreach (var item in find)
            {
                var temp_server = new KeysightServer();
                // A short timeout of 2000 is used while probing candidates, and it is raised to
                // 5000 only for the device that is kept.
                temp_server.SetTimeoutTime(2000);
                var openForDeviceReturnData = temp_server.OpenDevice(item);
                if (openForDeviceReturnData.HasError)
                {
                    temp_server.Close();
                    continue;
                }
                // *IDN? is the standard SCPI identification query. Its reply is the model string
                // checked below.
                var askForDataReturnData = temp_server.SendAndRead("*IDN?", true);
                if (askForDataReturnData.HasError)
                {
                    temp_server.Close();
                    continue;
                }
                // The first match ends the search, so later resources are never opened. Every
                // rejected candidate is closed.
                if (IsDM65Device(item, askForDataReturnData.StringValue))
                {
                    temp_server.DeviceName = askForDataReturnData.StringValue;
                    temp_server.SetTimeoutTime(5000);
                    adapter = temp_server;
                    return;
                }
                temp_server.Close();
            }
        }

        /// <summary>
        /// 是DM65吗？
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="modelname"></param>
        /// <returns></returns>
        private static bool IsDM65Device(string deviceId, string modelname)
        {
            // The reply is uppercased first, so the model check is a case-insensitive substring
            // match against the list.
            modelname = modelname.ToUpper();
            List<string> modelNameList = new List<string>();
            modelNameList.Add("DM65");
            modelNameList.Add("DM55");
            modelNameList.Add("DM45");
            modelNameList.Add("HDM3055");
            modelNameList.Add("HDM3065");
            modelNameList.Add("MDM-8255");
            modelNameList.Add("MDM-8265");
            foreach (var item in modelNameList)
            {
                if (modelname.Contains(item))
                {
                    return true;
                }
            }

            // Turning "::" into "|" splits a resource string into fields. For example,
            // "USB0::A::B::C::INSTR" gives five fields, and field 1 is "A". Only strings with more
            // than four fields are checked.
            var resourceFields = deviceId.Replace("::", "|").Split('|');

            if (resourceFields.Length > 4)
            {
                if (resourceFields[1] == "0x049F")
                {
                    return true;
                }
                if (resourceFields[1] == "1183")
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// DM65 指令交互 --这个值没有意义 因为可能会重新连接对象
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public static bool ControlDevice(string cmd)
        {
            // The connection is checked before taking the lock, so a disconnected device returns
            // false without waiting for a running discovery.
            if (cmd.IsNullorEmpty()) return false;
            if (adapter.DeviceConnectState == false) return false;
            lock (mLock)
            {
                var result = adapter.SendCmd(cmd, false).HasError == false;
                return result;
            }

        }

        /// <summary>
        /// DM65 指令交互
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public static BaseReturnData ReadDevice(string cmd)
        {
            // When disconnected, it returns a new result marked as an error with a log text
            // instead of calling the adapter.
            var result = new BaseReturnData();
            if (adapter.DeviceConnectState == false)
            {
                result.HasError = true;
                result.Log = "设备已断开";
                return result;
            }
            lock (mLock)
            {
                result = adapter.SendAndRead(cmd);
                return result;
            }
        }

        /// <summary>
        /// 实值 计量模式
        /// </summary>
        /// <returns></returns>
        public static BaseReturnData ROUTTERM()
        {
            // Sends the fixed query "ROUT:TERM?" and returns the device's raw reply data.
            return ReadDevice("ROUT:TERM?");
        }

        /// <summary>
        /// /读取 DM65
        /// </summary>
        /// <returns></returns>
        public static BaseReturnData Read()
        {
            // READ? is the SCPI query that takes a measurement and returns it.
            return ReadDevice("READ?");
        }
    }
}

/*
 * Finds serial ports that belong to matching Plug and Play devices through WMI, and runs a
 * retrying command-and-reply exchange over one such port. findSerialDevices is static: it queries
 * Win32_PnPEntity and keeps entries whose name contains one of the system's port names. An
 * instance wraps a SerialPort set to 115200 baud and 8 data bits, plus a WMI watcher for deletion
 * of the entity with that port name. Open starts the watcher and Close stops it. CMD builds a
 * SendPacket, writes it, reads bytes into a ReturnPacket, retries on some errors, and invokes
 * commDelegateObj when it gives up.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Management;

namespace Norremex.Communication
{
    /// <summary>
    /// Owns one serial port plus a WMI watcher for that port's removal; the watcher runs only
    /// between a successful Open and the next Close, and Dispose releases it for good.
    /// </summary>
    class Communicator : IDisposable
    {
        private SerialPort Comport = new SerialPort();
        public delegate void CommunicatorDelegateDefine();
        /// <summary>
        /// CMD invokes this with no arguments whenever it gives up on a command: right away on I/O
        /// or invalid-operation errors, or after three failed attempts.
        /// </summary>
        public CommunicatorDelegateDefine commDelegateObj;
        /// <summary>
        /// Created in the constructor with the caller's removal handler attached. Open starts it,
        /// Close stops it and Dispose releases it.
        /// </summary>
        private ManagementEventWatcher removal;
        #region methods
        /// <summary>
        /// 搜尋PID與VID相符(無論是否大小寫)的COM Port。
        /// </summary>
        /// <returns>符合PID與VID(或其他條件)的Device COM ID陣列</returns>
        public static SerialDevice[] findSerialDevices()
        {
            string[] deviceIDs = { "" };
            return findSerialDevices(deviceIDs);
        }

        /// <summary>
        /// 搜尋PID與VID相符(無論是否大小寫)的COM Port。可以多一個指定Device ID是否相符的條件
        /// </summary>
        /// <param name="deviceIDs">(必須以管理者權限執行才能起效)搜尋DeviceID有特定字串的裝置(Optional)</param>
        /// <returns>符合PID與VID(或其他條件)的Device COM ID陣列</returns>
        public static SerialDevice[] findSerialDevices(string[] deviceIDs)
        {
            List<SerialDevice> comms = new List<SerialDevice>();

            // Get existing ports.
            String[] ports = SerialPort.GetPortNames();

            // WMI query for existing devices and then from these select those that match the PID and VID.
            ManagementScope msc = new ManagementScope(@"\\.\ROOT\cimv2");
            // deviceIDs needs at least one element, because element 0 is read unconditionally.
            // Each further element adds an OR'd LIKE clause; for example, {"A","B"} gives
            // "DeviceID LIKE '%A%' OR DeviceID LIKE '%B%'".
            string strDeviceIDs = "DeviceID LIKE '%" + deviceIDs[0] + "%'";
            for (int i = 1; i < deviceIDs.Length; i++)
            {
                strDeviceIDs += " OR DeviceID LIKE '%" + deviceIDs[i] + "%'";
            }
            // Name LIKE '%(COM%)' keeps only entities whose name ends in a parenthesised COM
            // designation. The DeviceID clauses are wrapped in parentheses so the OR cannot escape
            // that restriction.
            ObjectQuery oq = new ObjectQuery(@"SELECT * FROM Win32_PnPEntity WHERE Name LIKE '%(COM%)' AND ( " + strDeviceIDs + " )");

            ManagementObjectSearcher mos = new ManagementObjectSearcher(msc, oq);
            ManagementObjectCollection moc = mos.Get();


            // Match WMI output to existing port.
            if (ports != null)
            {
                if (moc != null)
                {
                    foreach (ManagementObject mo in moc)
                    {
                        if (mo["Name"] != null)
                        {
                            foreach (string port in ports)
                            {
                                // Matching on "(" + port + ")" keeps COM1 from matching a device
                                // named "... (COM10)". The break stops after the first matching
                                // port, so one WMI entry adds at most one SerialDevice.
                                if (mo["Name"].ToString().Contains("(" + port + ")"))
                                {
                                    Log.ToConsole(LogMsgType.Normal, " portName " + mo["Name"] + " " + port + " >>  " + mo["DeviceID"]);

                                    comms.Add(new SerialDevice(port, mo["Name"].ToString()));
                                    break;
                                }
                            }
                        }
                        // Each ManagementObject is disposed whether or not it matched. The
                        // collection and the searcher are disposed after the loop.
                        mo.Dispose();
                    }
                }
            }
            moc.Dispose();
            mos.Dispose();

            return comms.ToArray();
        }

        #endregion

        #region instance methods
        /// <summary>
        /// 建立此Communicator物件
        /// </summary>
        /// <param name="PortName">以此物件控制的COM Port Name</param>
        public Communicator(string PortName, CommunicatorDelegateDefine commDelegateObj, EventArrivedEventHandler DeviceRemoveEvent)
            : this(new SerialPort(PortName), commDelegateObj, DeviceRemoveEvent)
        {

        }

        /// <summary>
        /// 建立此Communicator物件
        /// </summary>
        /// <param name="Comport">以此物件控制的COM Port Name</param>
        public Communicator(SerialPort Comport, CommunicatorDelegateDefine commDelegateObj, EventArrivedEventHandler DeviceRemoveEvent)
        {
            // The passed SerialPort replaces the one created by the field initializer. Only baud
            // rate and data bits are set here; other settings stay as the passed port has them.
            this.Comport = Comport;
            this.Comport.BaudRate = 115200;
            this.Comport.DataBits = 8;

            this.commDelegateObj = commDelegateObj;

            //init DeadDevice Event watcher
            WqlEventQuery query =
                new WqlEventQuery("__InstanceDeletionEvent",
                    new TimeSpan(0, 0, 2),
                    "TargetInstance ISA 'Win32_PnPEntity' AND TargetInstance.Name LIKE '%(" + Comport.PortName + ")'");

            // The query polls every 2 seconds (the TimeSpan) for deletion of a Win32_PnPEntity
            // whose name ends in "(<PortName>)". The watcher is only built here and raises nothing
            // until Open starts it.
            removal = new ManagementEventWatcher(query);
            // The handler is raised on a WMI thread rather than the caller's thread.
            removal.EventArrived += new EventArrivedEventHandler(DeviceRemoveEvent);
        }

        /// <summary>
        /// 是否已開啟Comport
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return Comport.IsOpen;
            }
        }

        /// <summary>
        /// Comport的名稱
        /// </summary>
        public string PortName
        {
            get
            {
                return Comport.PortName;
            }
            set
            {
                Comport.PortName = value;
                // The removal watcher follows the new port name.
                ((WqlEventQuery)removal.Query).Condition = "TargetInstance ISA 'Win32_PnPEntity' AND TargetInstance.Name LIKE '%(" + value + ")'";
            }
        }

        /// <summary>
        /// 開啟Comport
        /// </summary>
        public bool Open()
        {
            Log.ToConsole(LogMsgType.Normal, "***** 開啟comport *****");

            // Opening a port that is already open returns false and leaves the watcher alone.
            if (this.Comport.IsOpen)
            {
                Log.ToConsole(LogMsgType.Warning, "開啟comport: 早已開啟!!!!");
                return false;
            }

            try
            {
                this.Comport.Open();

                Log.ToConsole(LogMsgType.Normal, "開始啟用偵測裝置移除事件");
                // The watcher starts only after the port opened, so a failed port Open never
                // starts it. If Start itself throws, the catch below closes the port and stops the
                // watcher again.
                removal.Start();
                Log.ToConsole(LogMsgType.Normal, "啟用偵測裝置移除事件");

                // Discarding both buffers drops bytes queued before this session, so CMD's first
                // reply read is not mixed with stale data.
                this.Comport.DiscardOutBuffer();
                this.Comport.DiscardInBuffer();

                Log.ToConsole(LogMsgType.Normal, "***** 開啟comport完成 *****");
                return true;
            }
            catch (Exception e)
            {
                Log.ToConsole(LogMsgType.Error, "開啟comport失敗: " + e.Message + "\n" + e.StackTrace);
                // Close tolerates a port that never opened: it logs a warning and still stops the
                // watcher.
                Close();
            }
            return false;
        }

        /// <summary>
        /// 關閉Comport
        /// </summary>
        public void Close()
        {
            Log.ToConsole(LogMsgType.Normal, "***** 關閉comport *****");

            try
            {
                // A null or unopened port only logs a warning.
                if(this.Comport != null &&this.Comport.IsOpen)
                {
                    // Comport is kept, so a closed Communicator can be opened again.
                    this.Comport.Close();
                    Log.ToConsole(LogMsgType.Normal, "***** 關閉comport完成 *****");
                }
                else
                {
                    Log.ToConsole(LogMsgType.Warning, "關閉comport: 不存在 or 沒開啟");
                }
            }
            catch (System.IO.IOException e)
            {
                Log.ToConsole(LogMsgType.Error, "關閉comport失敗: " + e.Message);
            }
            catch (Exception e)
            {
                Log.ToConsole(LogMsgType.Error, "關閉comport失敗: " + e.InnerException + e.Message);
            }
            finally
            {
                // The watcher is stopped in finally, so removal events cease even when closing the
                // port threw. Errors from Stop are logged, not rethrown.
                try
                {
                    Log.ToConsole(LogMsgType.Normal, "停用偵測裝置移除事件");
                    removal.Stop();
                }
                catch (System.IO.IOException e)
                {
                    Log.ToConsole(LogMsgType.Error, "停用偵測裝置移除事件失敗: " + e.Message);
                }
                catch (Exception e)
                {
                    Log.ToConsole(LogMsgType.Error, "停用偵測裝置移除事件失敗: " + e.InnerException + e.Message);
                }
            }
        }

        /// <summary>
        /// Closes the port and releases the removal watcher and its handler; the object cannot be
        /// opened again after this.
        /// </summary>
        public void Dispose()
        {
            Close();
            removal.Dispose();
        }

        /// <summary>
        /// 發送一個CMD指令
        /// </summary>
        /// <param name="command">指令</param>
        /// <returns>回應資料，若沒有或是已經超過重試次數，則為null</returns>
        public byte[] CMD(Command command)
        {
            // Passes an empty array, so count is 0 in the full overload.
            return CMD(command, new byte[] { });
        }

        /// <summary>
        /// 發送一個CMD指令搭配指定的傳輸資料
        /// </summary>
        /// <param name="command">指令</param>
        /// <param name="tData">傳輸資料</param>
        /// <returns>回應資料，若沒有或是已經超過重試次數，則為null</returns>
        public byte[] CMD(Command command, byte[] tData)
        {
            // tData must not be null, since its Length is read here.
            return CMD(command, tData, 0, tData.Length);
        }

        /// <summary>
        /// 發送一個CMD指令搭配指定的傳輸資料
        /// </summary>
        /// <param name="command">指令</param>
        /// <param name="tData">傳輸資料</param>
        /// <param name="offset">由傳輸資料的第幾個byte開始計算，為0表示從開頭</param>
        /// <param name="count">要取傳輸資料中從offset開始的幾個byte，為0表示無</param>
        /// <returns>回應資料，若沒有或是已經超過重試次數，則為null</returns>
        public byte[] CMD(Command command, byte[] tData, int offset, int count)
        {
            // 最多傳三次
            for (int i = 0; i < 3; i++)
            {
                // A fresh SendPacket is built on each attempt. I/O and invalid-operation errors
                // (such as a closed port) return null at once. Format errors, timeouts and any
                // other exception retry. For example, two timeouts followed by a good reply return
                // that reply, while three timeouts fall through to the final notification below.
                try
                {
                    // Create and display send packet
                    SendPacket sendPackage = new SendPacket(command, tData, offset, count);
                    Log.ToConsole(LogMsgType.Normal, "傳送 " + command + " >> " + sendPackage);

                    // Transmit the command
                    SendThroughSerialPort(sendPackage);
                    Log.ToConsole(LogMsgType.Outgoing, "完成", false);

                    // Receive Packet
                    ReturnPacket returnedPackage = ReceiveThroughSerialPort(command);

                    Log.ToConsole(LogMsgType.Normal, "回應 " + command + " >> " + returnedPackage);
                    Log.ToConsole(LogMsgType.Outgoing, "-------------------------------------------------------------------");

                    // Callers check the length of Data themselves.
                    return returnedPackage.Data;
                }
                catch (System.IO.IOException e)
                {
                    Log.ToConsole(LogMsgType.Error, "傳送詢問: " + command + " 時，返回IOException: " + e.Message);

                    // The failure delegate runs before returning, and this error type gets no
                    // retry.
                    commDelegateObj();

                    return null;
                }
                catch (System.InvalidOperationException e)
                {
                    Log.ToConsole(LogMsgType.Error, "傳送詢問: " + command + " 時，返回InvalidOperationException: " + e.Message);

                    commDelegateObj();

                    return null;
                }
                catch (PacketFormatException e)
                {
                    Log.ToConsole(LogMsgType.Error, "傳送詢問: " + command + " 時，返回PacketFormatException: " + e.Message);
                    continue;
                }
                catch (TimeoutException e)
                {
                    Log.ToConsole(LogMsgType.Error, "傳送詢問: " + command + " 時，返回TimeoutException: " + e.Message);
                    continue;
                }
                catch (Exception e)
                {
                    Log.ToConsole(LogMsgType.Error, "傳送詢問: " + command + " 時，返回 Exception: " + e.Message);
                    continue;
                }
            }

            // Reached only after all three attempts ended in a retried error; the delegate fires
            // once here.
            commDelegateObj();

            return null;
        }

        /// <summary>
        /// 傳送封包到Comport
        /// </summary>
        /// <param name="sendPacket">要傳送的封包</param>
        private void SendThroughSerialPort(SendPacket sendPacket)
        {
            // A write that takes longer than one second throws TimeoutException, which CMD
            // retries.
            this.Comport.WriteTimeout = 1000;

            Byte[] buffer = sendPacket.Packet;

            Comport.Write(buffer, 0, buffer.Length);
        }
        private ReturnPacket ReceiveThroughSerialPort(Command command)
        {
            // SetBirarySize gets an 8000 ms read timeout; every other command gets 1000 * 1500 /
            // 1000 = 1500 ms. The timeout applies to each ReadByte, not to the whole reply.
            if(command.Equals(Command.SetBirarySize))
            {
                //收這個COMMAND的時候，可能可能等久一點...
                this.Comport.ReadTimeout = 1000 * 8;
            }
            else
            {
                this.Comport.ReadTimeout = 1000 * 1500 / 1000;
            }

            ReturnPacket returnedPackage = new ReturnPacket(command);

            // Bytes are read one at a time and fed to ReturnPacket.Add until it returns false. A
            // byte that does not arrive within ReadTimeout throws TimeoutException out to CMD.
            while (returnedPackage.Add((byte)this.Comport.ReadByte()))
            {
                ;
            }

            return returnedPackage;
        }
        #endregion
    }
}

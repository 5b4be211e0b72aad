/*
 * Turns each device operation into one request-and-reply exchange through the shared Communicator,
 * checks the reply's length, and maps it to a typed result. Every method calls comm.CMD once,
 * which handles packet framing and retries and yields null when no usable reply arrived. Most
 * methods then require an exact reply length and treat a single byte of 1 as acknowledgment.
 * Results take three shapes: an enum or number with a sentinel on failure, a plain bool, or a
 * bool? where null means no usable reply and false means the device answered with something other
 * than 1. SendReset closes the port on success, so the Communicator must be opened again before
 * further calls.
 */
using System;
using System.Text;

namespace Norremex.Communication
{
    /// <summary>
    /// 定義所有指令的封包格式
    /// </summary>
    class CommunicationProcess
    {
        /// <summary>
        /// SendReset closes this on success; after that, CMD's catch of InvalidOperationException
        /// makes every method here return its failure value until the port is reopened.
        /// </summary>
        private Communicator comm;

        /// <summary>
        /// 建立此物件
        /// </summary>
        /// <param name="comm">要進行溝通的Communicator物件</param>
        public CommunicationProcess(Communicator comm)
        {
            this.comm = comm;
        }

        public BootState AskBootState()
        {
            Byte[] response = comm.CMD(Command.AskBootState);
            // A missing reply, or one that is not exactly one byte long, yields BootState.NULL.
            if (response == null || response.Length != 1)
            {
                return BootState.NULL;
            }
            // The byte is cast directly, so a value outside the enum's defined members still
            // produces a BootState.
            return (BootState)response[0];
        }

        /// <summary>
        /// 詢問Version
        /// </summary>
        /// <returns>如果還存活則回傳1，否則回傳0</returns>
        public bool AskVersion()
        {
            Byte[] response = comm.CMD(Command.AskVersion);
            // Exactly four bytes are required. Bytes 3 and 2 become the first two entries of
            // Global.Informations.FwVersion, and bytes 0–1 are read as one Int16 in host byte
            // order. For example, on a little-endian machine {0x34, 0x12, 0x02, 0x01} gives {1, 2,
            // 4660}. The bool only reports whether that store happened.
            if (response == null || response.Length != 4)
            {
                return false;
            }
            else
            {
                //version->16進位；firmver中的major->十位數，minor->個位數
                Global.Informations.FwVersion = new int[] { response[3], response[2], BitConverter.ToInt16(response, 0) };
                return true;
            }
        }


        public bool? SendReset(BootState bootState)
        {
            // Only the low byte of the enum's value is sent.
            Byte[] tData = { (byte)bootState };
            Byte[] response = comm.CMD(Command.ChangeBootState, tData);

            if (response == null || response.Length != 1)
            {
                return null;
            }

            // An acknowledgment of 1 closes the port at once, so the caller must Open again before
            // sending more commands.
            if (response[0] == (byte)1)
            {
                comm.Close();
                return true;
            }
            else
            {
                Log.ToConsole(LogMsgType.Error, "Failed for Reset To " + bootState + "; at Norremex.CommunicationProcess.SendReset");
                return false;
            }
        }

        public bool? SetPassword(int password)
        {
            // BitConverter gives the int as four bytes in host byte order.
            Byte[] tData = BitConverter.GetBytes(password);
            Byte[] response = comm.CMD(Command.SetPassword, tData);

            if (response == null || response.Length != 1)
            {
                return null;
            }

            if (response[0] == (byte)1)
            {
                return true;
            }
            else
            {
                Log.ToConsole(LogMsgType.Error, "Failed To SetPassword : " + password + "; at Norremex.CommunicationProcess.SetPassword");
                return false;
            }
        }

        public bool? CheckPassword(int password)
        {
            // Uses the same four-byte encoding as SetPassword and returns true only when the
            // device answers with 1.
            Byte[] tData = BitConverter.GetBytes(password);
            Byte[] response = comm.CMD(Command.CheckPassword, tData);

            if (response == null || response.Length != 1)
            {
                return null;
            }

            if (response[0] == (byte)1)
            {
                return true;
            }
            else
            {
                Log.ToConsole(LogMsgType.Error, "Failed To CheckPassword : " + password + "; at Norremex.CommunicationProcess.CheckPassword");
                return false;
            }
        }

        public bool SetBinarySize(int size)
        {
            // The size goes out as four host-order bytes. The reply wait for this command is 8
            // seconds rather than 1.5 (see ReceiveThroughSerialPort).
            Byte[] response = comm.CMD(Command.SetBirarySize, BitConverter.GetBytes(size));
            // Unlike the password methods, a missing reply and a refusal both return false here.
            if (response == null)
            {
                return false;
            }
            if (response.Length != 1)
            {
                Log.ToConsole(LogMsgType.Error, "Return Data Length Failed : " + response.Length + " ; at Norremex.Gpro.CommunicationProcess.AskPacketSize");
                return false;
            }

            if (response[0] == (byte)1)     //若設定值和device收到的一樣
            {
                return true;
            }
            else
            {
                Log.ToConsole(LogMsgType.Error, "Failed to set Binary Size; at Norremex.Gpro.CommunicationProcess.SetBinarySize");
                return false;
            }
        }

        public Int16 AskPacketSize()
        {
            Byte[] response = comm.CMD(Command.AskPacketSize);
            if (response == null)
            {
                return -1;
            }
            // -1 is returned for no reply and for a reply of the wrong length.
            if (response.Length != 2)
            {
                Log.ToConsole(LogMsgType.Error, "Return Data Length Failed : " + response.Length + " ; at Norremex.Gpro.CommunicationProcess.AskPacketSize");
                return -1;
            }

            // The two reply bytes are read as a signed host-order Int16; on a little-endian
            // machine {0x00, 0x01} gives 256.
            return BitConverter.ToInt16(response, 0);
        }

        public bool SendBinary(Byte[] tdata, int offset, int count)
        {
            // Only the count bytes starting at offset are packed, so the caller can send one
            // buffer in successive slices.
            Byte[] response = comm.CMD(Command.SendBinary, tdata, offset, count);

            if (response == null)
            {
                return false;
            }
            if (response.Length != 1)
            {
                Log.ToConsole(LogMsgType.Error, "Return Data Length Failed : " + response.Length + " ; at Norremex.Gpro.CommunicationProcess.SendBinary");
                return false;
            }

            if (response[0] == (byte)1)
            {
                return true;
            }
            else
            {
                Log.ToConsole(LogMsgType.Error, "Failed to send firmware birary data; at Norremex.Gpro.CommunicationProcess.SendBinary");
                return false;
            }
        }
    }
}

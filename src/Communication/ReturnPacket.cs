/*
 * Assembles one reply packet byte by byte. Add is called once per received byte, tracks its place
 * with idx and checks the fixed header fields against the expected command, throwing
 * PacketFormatException on any mismatch. Bytes 4 and 5 give the data length, the following bytes
 * fill Data, and a running XOR checksum is tested when the last byte arrives.
 */
namespace Norremex.Communication
{
    /// <summary>
    /// 啟程封包
    /// </summary>
    internal class ReturnPacket
    {
        private readonly Command command;

        /// <summary>
        /// 資料長度
        /// </summary>
        private int dataLength;

        /// <summary>
        /// 封包長度
        /// </summary>
        private int packageLength { get { return dataLength + 6; } }

        /// <summary> Header標頭值 </summary>
        static readonly byte Header = 0x3F;
        static readonly byte Checksum = 0x21;
        static readonly byte DeviceID = 0xAA;
        /// <summary>
        /// Running XOR seeded with 0x3F; each received byte is folded in, and after the last byte
        /// the result must equal the Checksum constant.
        /// </summary>
        private byte checksum = 0x3F;

        /// <summary> 訊息指令 </summary>
        public Command Command { get { return command; } }
        private byte[] data;

        /// <summary> 資料内容 </summary>
        public byte[] Data { get { return data; } }

        private int idx;

        /// <summary>
        /// 啟程封包類別建構子
        /// </summary>
        public ReturnPacket(Command command)
        {
            this.command = command;
        }

        /// <summary>
        /// 將收到的封包位元依據標頭格式加值到封包中
        /// </summary>
        /// <param name="buff">收到的封包位元</param>
        /// <returns>封包是否仍需更多位元</returns>
        public bool Add(byte buff)
        {
            checksum ^= buff;
            switch (idx)
            {
                case 0:
                    if (buff != Header) throw new PacketFormatException("Header 錯誤");
                    break;
                case 1:
                    break;
                case 2:
                    if (buff != DeviceID) throw new PacketFormatException("DeviceID 錯誤");
                    break;
                case 3:
                    if (buff != (byte)command) throw new PacketFormatException("Command 錯誤");
                    break;
                case 4:
                    dataLength += buff;
                    break;
                case 5:
                    // The length is little-endian: bytes 0x03, 0x00 give 3 data bytes and a packet
                    // of 3 + 6 = 9 bytes; a zero length still allocates an empty array and ends
                    // the packet at 6 bytes.
                    dataLength += buff * 256;
                    this.data = new byte[dataLength];
                    break;
                default:
                    this.data[idx - 6] = buff; break;
            }

            idx++;
            // A true result tells the caller to keep feeding bytes; false means the packet is
            // complete and passed the checksum.
            if (idx == packageLength)
            {
                if (checksum != Checksum) throw new PacketFormatException("Checksum 錯誤");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 將封包中的資料内容轉換成字串
        /// </summary>
        /// <returns>資料内容字串</returns>
        public override string ToString()
        {
            string msg = "";
            foreach (byte b in data)
                msg += string.Format("0x{0:X}", b) + " ";
            return msg;
        }
    }
}

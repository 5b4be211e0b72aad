/*
 * Builds a framed command packet. Six head bytes (a header byte, a checksum slot, a device ID, the
 * command and the data length, low byte first) come before the data, and the checksum slot is then
 * XORed over every byte from index 2. The raw-bytes constructor stores the given array as it is,
 * with no framing or checksum.
 */
using System;
namespace Norremex.Communication {
    class SendPacket {
        private readonly static byte Header = 0x3F;
        private readonly static byte Checksum = 0x21;
        private readonly static byte DeviceID = 0xAA;

        //Header Checksum    ID      CMD    COUNTL   COUNTH
        // 0x3F   0x21    0xAA    00  00  00  00  00  00  00
        private byte[] packet;
        public byte[] Packet {
            get { return packet; }
        }

        public SendPacket(byte[] packet) {
            this.packet = packet;
        }

        public SendPacket(Command command, byte[] data)
            : this(command, data, 0, data.Length) {
            
        }

        public SendPacket(Command command, byte[] data, int offset, int count) {
            packet = new byte[count + 6];

            packet[0] = Header;     //packet[0]不計入Checksum
            packet[1] = Checksum;     //Checksum位置
            packet[2] = DeviceID;
            packet[3] = (byte)command;
            // The length is split low byte first: a count of 300 gives 44 here and 1 in packet[5].
            packet[4] = (byte)(count % 256);    //資料長度的低位元組
            packet[5] = (byte)(count / 256);    //資料長度的高位元組
            Array.Copy(data, offset, packet, 6, count);//將參數放入從6開始的位置      

            calChkSum(packet);
        }

        private static void calChkSum(byte[] packet) {
            // The running XOR starts from the value already placed in packet[1], so the result is
            // that value XORed with bytes 2 through the end.
            for (int i = 2; i < packet.Length; i++) {
                packet[1] ^= packet[i];  //由第3位元組做XOR加總。
            }
        }
        
        public override string ToString() {
            string packetString = "";
            foreach(byte v in packet) {
                // X with no width gives no padding, so byte 5 prints as 0x5, and every byte is
                // followed by a space, including the last.
                packetString += string.Format("0x{0:X}", v) + " ";
            }
            return packetString;
        }
    }
}

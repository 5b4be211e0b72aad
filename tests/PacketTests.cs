/*
 * Builds packets with SendPacket and feeds them byte by byte into ReturnPacket. The tests check
 * the little-endian length field and the payload round trip, and that a corrupted header, device
 * id, command or checksum byte raises PacketFormatException.
 */
using System;
using Norremex.Communication;

namespace Norremex.Tests
{
    public class PacketTests
    {
        private static byte[] Payload(int count)
        {
            byte[] data = new byte[count];
            // Each byte is i * 7 + 3, truncated to one byte, so a reordered or dropped byte
            // changes the comparison.
            for (int i = 0; i < count; i++) data[i] = (byte)(i * 7 + 3);
            return data;
        }

        [Fact]
        public void SentPacketIsReadBackByteByByte()
        {
            byte[] payload = Payload(300);
            byte[] packet = new SendPacket(Command.SendBinary, payload).Packet;

            // 300 = 0x012C, low byte first.
            Assert.Equal(0x2C, packet[4]);
            Assert.Equal(0x01, packet[5]);

            ReturnPacket reply = new ReturnPacket(Command.SendBinary);
            // Add returns true while more bytes are expected and false once the final byte
            // completes the packet.
            for (int i = 0; i < packet.Length - 1; i++)
                Assert.True(reply.Add(packet[i]));
            Assert.False(reply.Add(packet[packet.Length - 1]));
            Assert.Equal(payload, reply.Data);
        }

        [Theory]
        [InlineData(0, 0x01)]   // header
        [InlineData(2, 0x01)]   // device id
        [InlineData(3, 0x0B)]   // SendBinary (8) becomes AskVersion (3)
        [InlineData(1, 0x01)]   // checksum
        public void MalformedPacketIsRejected(int index, byte flip)
        {
            byte[] packet = new SendPacket(Command.SendBinary, Payload(10)).Packet;
            // XOR flips the chosen bits. The loop stops at the first false return, so the
            // exception must be raised while the bytes are being added.
            packet[index] ^= flip;

            ReturnPacket reply = new ReturnPacket(Command.SendBinary);
            Assert.Throws<PacketFormatException>(() =>
            {
                foreach (byte b in packet)
                    if (!reply.Add(b)) break;
            });
        }
    }
}

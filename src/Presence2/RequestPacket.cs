// Payload half of the outgoing frame: the encrypted message behind a big-endian length.
namespace Presence2
{
    using System;
    using System.IO;

    internal partial class RequestPacket<T>
    {
        private RequestPacket<T> WritePayload(Stream output)
        {
            byte[] payload = EncryptPayload(Message.ToByteArray());
            byte[] length = BitConverter.GetBytes(payload.Length);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(length);
            }
            output.Write(length, 0, LengthFieldSize);
            output.Write(payload, 0, payload.Length);
            output.Flush();
            return this;
        }
    }
}

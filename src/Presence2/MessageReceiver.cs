/*
 * Reads framed messages from the server's TLS stream in a loop until a stop is requested or the
 * stream fails. Each frame is a status byte, which must be zero, then a one-byte message kind, a
 * four-byte big-endian body length and the body. Each body is passed to
 * MessagePump.HandleIncoming, and then the idle timer is restarted for that kind. All reads go
 * through the shared ServerConnection.SecureStream.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

namespace Presence2
{
    class MessageReceiver
    {
        /// <summary>
        /// Checked only while no status byte has arrived, so the loop notices a stop within about
        /// 1ms of idle waiting.
        /// </summary>
        internal static bool stopRequested;

        /// <summary>
        /// receive loop
        /// </summary>
        internal static void ReceiveLoop()
        {
            // The first byte is read from the TLS stream, which may hold messages already taken
            // off the socket, so the wait for it is on the read and not on the socket.
            byte[] first = new byte[1];
            // Kept across loop passes so a read that timed out is waited on again, not issued a
            // second time.
            IAsyncResult pending = null;
            try
            {
                while (true)
                {                    
                    pending = pending ?? ServerConnection.SecureStream.BeginRead(first, 0, 1, null, null);
                    if (!pending.AsyncWaitHandle.WaitOne(1))
                    {                        
                        if (true == stopRequested)
                            break;
                        continue; //wait 1ms & retry
                    }
                    
                    int res = RecvByte(pending, first);
                    // Cleared once the byte is consumed so the next frame begins a fresh read.
                    pending = null;
                    // A closed stream marks the network as down before the loop ends.
                    if (-1 == res)
                    {
                        ServerConnection.NetworkDown = true;
                        evlaVo.Messenger.Utility.Log.AppLog.Info("읽어들일 데이터가 없음.(-1)");
                        break;
                    }
                    else if (0 != res)
                    {
                        evlaVo.Messenger.Utility.Log.AppLog.Info("처리되지 못한 에러코드! excute결과를 보고 추가 바랍니다. code:{0}", res);
                        break;
                    }

                    MessageKind msgCode = RecvMsgCode();
                    int bodySize = RecvLength();
                    // An empty frame skips the body read, the handler and the idle timer.
                    if (bodySize == 0)
                    {
                        evlaVo.Messenger.Utility.Log.AppLog.Info("msgCode에 대한 데이터가 없습니다.");
                        continue;
                    }
                    byte[] bytBody = RecvBody(bodySize);
                    MessagePump.HandleIncoming(msgCode, bytBody);
                    ServerConnection.StartIdleTimer(msgCode);
                }
            }
            catch (Exception ex)
            {
                evlaVo.Messenger.Utility.Log.AppLog.Error("Message relay receiving loop Error Exception occurred, I will receiving loop error! : {0}", ex.ToString());
            }

            evlaVo.Messenger.Utility.Log.AppLog.Info("RUN RELAY Messenger RELAY RECEIVING LOOP END");
        }

        /// <summary>
        /// EndRead returning 0 means end of stream and maps to -1; otherwise the byte value 0 to
        /// 255 is returned.
        /// </summary>
        private static int RecvByte(IAsyncResult pending, byte[] first)
        {
            return ServerConnection.SecureStream.EndRead(pending) == 0 ? -1 : first[0];
        }

        private static MessageKind RecvMsgCode()
        {
            return (MessageKind)ServerConnection.SecureStream.ReadByte();
        }

        private static int RecvLength()
        {
            byte[] length = new byte[4];
            int sum = RecvByteArray(length, 4);
            // The length is sent most significant byte first, so bytes 00 00 01 00 become 256.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(length);

            return BitConverter.ToInt32(length, 0);
        }

        private static byte[] RecvBody(int bodySize)
        {
            byte[] readBodyData = new byte[bodySize];
            int sum = RecvByteArray(readBodyData, bodySize);
            
            return readBodyData;
        }

        /// <summary>
        /// Loops because Read may return fewer bytes than asked for; an early end of stream throws,
        /// which ReceiveLoop catches, logs and ends on.
        /// </summary>
        private static int RecvByteArray(byte[] buffer, int sizeByte)
        {
            int sum = 0;
            do
            {
                int read = ServerConnection.SecureStream.Read(buffer, sum, sizeByte - sum);
                if (read == 0 && sum < sizeByte)
                    throw new EndOfStreamException();
                sum += read;
            } while (sum < sizeByte);

            return sum;
        }
    }
}

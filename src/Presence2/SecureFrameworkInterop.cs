/*
 * Bridges the app to a native security library through P/Invoke and adds managed AES helpers on
 * top of it. The key-based helpers read hex key strings from EncryptionKeyStore on every call,
 * decode them, and hand CryptoHelper's two derived segments to its AES routines. The other helpers
 * use a caller-supplied session key, a password string or a char-array key.
 * GetEncryptedMessageBytes passes text to the native GetEncryptedMsg and copies the RawBuffer it
 * returns into a managed byte array. A static key string holds state shared across callers.
 */
using System;
using System.Linq;
using System.Web;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Security.Permissions;

namespace Presence2
{
    internal class SecureFrameworkInterop
    {
        #region 초기화 & 해제

        /// <summary>
        /// CharSet.Unicode marshals the StringBuilder as a UTF-16 buffer, so the native side
        /// receives the configuration JSON as a wide string.
        /// </summary>
        [DllImport("SecureFramework.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        extern static private void InitSecureFramework(StringBuilder sbConfigJson);

        [DllImport("SecureFramework.dll", CallingConvention = CallingConvention.Cdecl)]
        extern static private void DeinitSecureFramework();

        #endregion

        private static readonly object syncLock = new object();
        /// <summary>
        /// Process-wide state with no validation; whatever a caller last assigned is what every
        /// later reader of MyPCPrivateKey sees.
        /// </summary>
        private static string myPcPrivateKey;

        internal static string MyPCPrivateKey
        {
            get { return myPcPrivateKey; }
            set { myPcPrivateKey = value; }
        }
        /// <summary>
        /// Both key properties read the store on each access rather than caching, so a key replaced
        /// in EncryptionKeyStore takes effect on the next encrypt or decrypt call.
        /// </summary>
        internal static string AppEncryptionKey { get { return evlaVo.Messenger.SquareApi.InfoStore.EncryptionKeyStore.EncryptionKey; } }
        internal static string ChannelAuthKey { get { return evlaVo.Messenger.SquareApi.InfoStore.EncryptionKeyStore.ChannelAuthKey; } }
        /// <summary>
        /// Decodes the hex key anew per call and feeds CryptoHelper's first-two-thirds and third
        /// segments to EncryptAes; DecryptWithEncryptionKey must derive the same two pieces for a
        /// round trip to work.
        /// </summary>
        internal static byte[] EncryptWithEncryptionKey(byte[] data)
        {
            var sbNativeKey = CryptoHelper.HexToBytes(AppEncryptionKey);
            return CryptoHelper.EncryptAes(data, CryptoHelper.FirstTwoThirds(sbNativeKey), CryptoHelper.CopyThirdSegment(sbNativeKey));
        }

        internal static byte[] DecryptWithEncryptionKey(byte[] data)
        {
            var sbNativeKey = CryptoHelper.HexToBytes(AppEncryptionKey);
            return CryptoHelper.DecryptAes(data, CryptoHelper.FirstTwoThirds(sbNativeKey), CryptoHelper.CopyThirdSegment(sbNativeKey));
        }

        /// <summary>
        /// Same scheme as the EncryptionKey pair, but keyed from ChannelAuthKey, so data protected
        /// by one key pair cannot be read with the other pair's methods.
        /// </summary>
        internal static byte[] EncryptWithChannelAuthKey(byte[] data)
        {
            var sbNativeKey = CryptoHelper.HexToBytes(ChannelAuthKey);
            return CryptoHelper.EncryptAes(data, CryptoHelper.FirstTwoThirds(sbNativeKey), CryptoHelper.CopyThirdSegment(sbNativeKey));
        }

        internal static byte[] DecryptWithChannelAuthKey(byte[] data)
        {
            var sbNativeKey = CryptoHelper.HexToBytes(ChannelAuthKey);
            return CryptoHelper.DecryptAes(data, CryptoHelper.FirstTwoThirds(sbNativeKey), CryptoHelper.CopyThirdSegment(sbNativeKey));
        }

        /// <summary>
        /// Falls back to returning the input unchanged: invalid Base64, a wrong session key or bad
        /// padding all land in the empty catch, so callers cannot tell plain text from a failed
        /// decrypt.
        /// </summary>
        internal static string DecryptBase64Text(string base64File, byte[] sessionKey)
        {
            var base64AuthKey = base64File;
            try
            {
                // A freshly allocated 16-byte array, passed as DecryptAes's third argument.
                byte[] anyR = new byte[16];
                var encodeData = Convert.FromBase64String(base64File);
                var orgStr = CryptoHelper.DecryptAes(encodeData, sessionKey, anyR);
                base64AuthKey = Encoding.UTF8.GetString(orgStr);
            }
            catch
            {

            }

            return base64AuthKey;
        }

        /// <summary>
        /// Thin wrappers; the password-based format is whatever CryptoHelper.EncryptWithPassword
        /// produces, and UnprotectText must be given the same key string.
        /// </summary>
        internal static string ProtectText(string orgString, string key)
        {
            return CryptoHelper.EncryptWithPassword(orgString, key);
        }

        internal static string UnprotectText(string encodeString, string key)
        {
            return CryptoHelper.DecryptWithPassword(encodeString, key);
        }

        /// <summary>
        /// Returns Base64 of AES-128-CBC ciphertext; with PKCS7 a 5-byte input pads to 16 bytes (24
        /// Base64 chars) and a 16-byte input grows to 32 bytes (44 chars), since a full pad block
        /// is added.
        /// </summary>
        public static string EncryptToBase64(char[] word, char[] key)
        {
            string encodeStr = null;

            RijndaelManaged rijndael = new RijndaelManaged();
            rijndael.Mode = CipherMode.CBC;
            rijndael.Padding = PaddingMode.PKCS7;
            rijndael.KeySize = 128;                 // 이 부분을 128로 한다
            rijndael.BlockSize = 128;               // 이 부분을 128로 한다

            // 키를 맥여준다 //
            var tmpKey = new System.Text.UTF8Encoding().GetBytes(key);
            // The key is the key text's UTF-8 bytes fitted to 16: "abc" gives 3 bytes followed by
            // 13 zero bytes, while a 20-character ASCII key keeps only its first 16 bytes. Korean
            // characters take 3 UTF-8 bytes each, so six of them (18 bytes) are cut mid-character.
            byte[] keyBytes = new byte[16];
            int len = tmpKey.Length;

            if (len > keyBytes.Length)
            {
                len = keyBytes.Length;
            }

            Array.Copy(tmpKey, keyBytes, len);
            rijndael.Key = keyBytes;
            // The same array is assigned as IV, so decrypting needs nothing beyond the key text.
            rijndael.IV = keyBytes;  // 초기화를 위한 iv (16바이트) 임. 

            ICryptoTransform transform = rijndael.CreateEncryptor();

            byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(word);

            byte[] encText = null;
            using (var ms = new MemoryStream())
            {
                // FlushFinalBlock must run before ms.ToArray, or the last padded block would be
                // missing from the output.
                CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write);
                cs.Write(inputBytes, 0, inputBytes.Length);
                cs.FlushFinalBlock();    // Padding 처리한다

                encText = ms.ToArray();     // 메모리스트림을 Byte 배열로 변환한다
                encodeStr = Convert.ToBase64String(encText);
            }

            return encodeStr;
        }

        /// <summary>
        /// LinkDemand requires the immediate caller to hold unrestricted EnvironmentPermission
        /// under code access security.
        /// </summary>
        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        static internal byte[] GetEncryptedMessageBytes(long roomId, string orgMessage)
        {

            // The message is copied into a StringBuilder because the native import takes a mutable
            // UTF-16 buffer.
            StringBuilder strMessage = new StringBuilder(orgMessage);
            IntPtr pHdrData = GetEncryptedMsg(roomId, strMessage);
            // A null pointer from the native call means no result, and is turned into an exception
            // instead of a crash in PtrToStructure.
            if (IntPtr.Zero == pHdrData) throw new Exception("array is null");
            // The returned pointer addresses a RawBuffer header; its Pointer and Size fields then
            // locate the ciphertext, which Marshal.Copy duplicates into managed memory.
            RawBuffer header = (RawBuffer)Marshal.PtrToStructure(pHdrData, typeof(RawBuffer));
            byte[] bytes = new byte[header.Size];
            Marshal.Copy(header.Pointer, bytes, 0, header.Size);

            return bytes;
        }


        /// <summary>
        /// Plain managed structs passed by value or as arrays to the native imports, so field order
        /// defines the layout the native side reads.
        /// </summary>
        internal struct DeviceEntry
        {
            internal RoomMemberKey MemberKey;
            internal string DeviceName;
        }

        /// <summary>
        /// Groups a native handle, a length and a text value.
        /// </summary>
        internal struct ReceiveResult
        {
            internal IntPtr Handle;
            internal int Length;
            internal string Text;
        }

        internal struct RoomMemberKey
        {
            internal long RoomId;
            internal long MemberId;
        }

        internal struct AppKeyInfo
        {
            internal string EncryptionKey;
            internal string AuthKey;
        }

        /// <summary>
        /// Pairs a room member with that member's encryption and auth keys for SetRoomMember.
        /// </summary>
        internal struct RoomMemberEntry
        {
            internal RoomMemberKey MemberKey;
            internal AppKeyInfo KeyInfo;
        }

        /// <summary>
        /// Array-taking imports pass the array together with cbNo.
        /// </summary>
        [DllImport("SecureFramework.dll", CallingConvention = CallingConvention.Cdecl)]
        extern static private int SetRoomMember(long roomID, RoomMemberEntry[] jsonObj, int cbNo);
        [DllImport("SecureFramework.dll", CallingConvention = CallingConvention.Cdecl)]
        extern static private int ResetRoomMember(long roomID, long[] list, int cbNo);
        [DllImport("SecureFramework.dll", CallingConvention = CallingConvention.Cdecl)]
        extern static private int SetRoomLeader(long roomID, long leaderNo);
        [DllImport("SecureFramework.dll", CallingConvention = CallingConvention.Cdecl)]
        extern static private int ResetRoomLeader(long roomID, long leaderNo);
        [DllImport("SecureFramework.dll", CallingConvention = CallingConvention.Cdecl)]
        extern static private int SetEnteredDeivce(long roomID, RoomMemberKey[] list, int cbNo);


        /// <summary>
        /// Passcodes and key-exchange messages cross as UTF-16 buffers because of CharSet.Unicode.
        /// </summary>
        [DllImport("SecureFramework.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern int SetRoomPasscode(long roomID, StringBuilder pass);

        /// <summary>
        /// IntPtr-returning imports hand back native memory that must be read through Marshal, as
        /// GetEncryptedMessageBytes does with RawBuffer.
        /// </summary>
        [DllImport("SecureFramework.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern private IntPtr CreateKeys(long roomID, long roomKeyVersion);
        [DllImport("SecureFramework.dll", CallingConvention = CallingConvention.Cdecl)]
        extern static private IntPtr GenKeyExchangeMsg(long roomID);

        [DllImport("SecureFramework.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern private int SetKeyExchangeMsg(long roomID, DeviceEntry info, StringBuilder msgBytes);

        [DllImport("SecureFramework.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        extern static private IntPtr EncryptMsgForDB(StringBuilder msg);
        [DllImport("SecureFramework.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        extern static private IntPtr DecryptMsgForDB(StringBuilder msg);

        [DllImport("SecureFramework.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        extern static private IntPtr EncryptFileForDB(StringBuilder msg);
        [DllImport("SecureFramework.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        extern static private IntPtr DecryptFileForDB(StringBuilder msg);
        [DllImport("SecureFramework.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern private IntPtr GetEncryptedMsg(long roomId, StringBuilder orgMessage);
        /// <summary>
        /// Takes received bytes as a raw pointer plus size, so a caller must pin or allocate
        /// unmanaged memory for the duration of the call.
        /// </summary>
        [DllImport("SecureFramework.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern private IntPtr GetMsgFromRecv(long roomID, long sender, IntPtr pData, int size);
        [DllImport("SecureFramework.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern private IntPtr GetEncryptedFile(long roomID, StringBuilder imagePath);
        [DllImport("SecureFramework.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        static extern private IntPtr GetFileFromRecv(long roomID, long sender, StringBuilder orgMessage);
        [DllImport("SecureFramework.dll", CallingConvention = CallingConvention.Cdecl)]
        extern static private int ExitRoom(long roomID);
        [DllImport("SecureFramework.dll", CallingConvention = CallingConvention.Cdecl)]
        extern static private int GetVersionInfo();
        [DllImport("SecureFramework.dll", CallingConvention = CallingConvention.Cdecl)]
        extern static private void SetLog(int isOn);



        /// <summary>
        /// Sequential layout keeps Pointer before Size, which is the order PtrToStructure reads the
        /// native header in.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct RawBuffer
        {
            internal IntPtr Pointer;
            internal int Size;
        }
        /// <summary>
        /// The app security key calls take a key path as a UTF-16 buffer and report through int
        /// return codes.
        /// </summary>
        [DllImport("SecureFramework.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        extern static private int SetAppSecurityKey(StringBuilder keyPath);
        [DllImport("SecureFramework.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        extern static private int UpdateAppSecurityKey(StringBuilder keyPath);
        [DllImport("SecureFramework.dll", CallingConvention = CallingConvention.Cdecl)]
        extern static private int IsSetAppSecurityKey();


    }
}

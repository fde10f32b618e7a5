/*
 * Lays out a socket thread's state in fixed native order: result code, size, socket number, server
 * address, an address pointer and an inline byte buffer.
 */
#pragma warning disable 1591, 9193
namespace VO
{
    [XSharp.Internal.VoStruct(1056u, 4)]
    internal struct _THREAD_DATA
    {
        public int ResultCode;

        public int nSize;

        public uint nSocket;

        public _WINsockaddr_in ServerAddress;

        public unsafe _WINsockaddr_in* pSin;

        public _THREAD_DATA.BufferBlock abBuffer;
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1024)]
        public struct BufferBlock
        {
            /// <summary>
            /// Names only the first of the block's 1024 bytes; the other bytes are reached by
            /// offset from it.
            /// </summary>
            public byte FixedElementField;
        }
    }
}

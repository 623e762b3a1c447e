/*
 * Declares shell32 calls to query and empty the recycle bin, and wininet calls to enumerate and
 * delete URL cache entries. The enumeration calls take a raw buffer pointer and a byte-size ref,
 * so the caller allocates unmanaged memory, reads it as InternetCacheEntryInfo and closes the
 * search handle with FindCloseUrlCache.
 */
using System.Runtime.InteropServices;

namespace SystemCleanup
{
    /// <summary>
    /// Win32 interop: recycle bin and Internet cache (wininet).
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// These bit flags are combined with OR for dwFlags of SHEmptyRecycleBin. For example, 0x1
        /// | 0x2 | 0x4 gives 0x7, which skips the confirmation, the progress window and the sound.
        /// </summary>
        public const uint SHERB_NOCONFIRMATION = 0x00000001;
        public const uint SHERB_NOPROGRESSUI = 0x00000002;
        public const uint SHERB_NOSOUND = 0x00000004;

        /// <summary>
        /// The sequential Unicode layout mirrors the native wide-character cache entry, whose
        /// string fields point into the same buffer the API filled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
            public struct InternetCacheEntryInfo
            {
                public int StructSize;
                [MarshalAs(UnmanagedType.LPWStr)]
                public string? SourceUrlName;
                [MarshalAs(UnmanagedType.LPWStr)]
                public string? LocalFileName;
                public int CacheEntryType;
                public int UseCount;
                public int HitRate;
                /// <summary>
                /// The full size is (long)SizeHigh &lt;&lt; 32 | (uint)SizeLow. For example,
                /// SizeHigh 1 and SizeLow 0 give 4294967296 bytes.
                /// </summary>
                public int SizeLow;
                public int SizeHigh;
                /// <summary>
                /// FILETIME values: two 32-bit halves, aligned to 4 bytes as in native memory.
                /// </summary>
                public System.Runtime.InteropServices.ComTypes.FILETIME LastModifiedTime;
                public System.Runtime.InteropServices.ComTypes.FILETIME ExpireTime;
                public System.Runtime.InteropServices.ComTypes.FILETIME LastAccessTime;
                public System.Runtime.InteropServices.ComTypes.FILETIME LastSyncTime;
                public nint HeaderInfo;
                public int HeaderInfoSize;
                [MarshalAs(UnmanagedType.LPWStr)]
                public string? FileExtension;
                public int ExemptDelta;
            }

        /// <summary>
        /// StructSize must hold Marshal.SizeOf of this struct before the call. Size is in bytes,
        /// and NumItems covers all bins when the root path is null.
        /// </summary>
        public struct ShQueryRbInfo
        {
            public int StructSize;
            public long Size;
            public long NumItems;
        }

        /// <summary>
        /// Returns an HRESULT, where 0 means success.
        /// </summary>
        [DllImport("shell32.dll", CharSet=CharSet.Unicode )]
        public static extern int SHQueryRecycleBin( string? pszRootPath , ref ShQueryRbInfo pSHQueryRBInfo );

        [DllImport("shell32.dll", CharSet=CharSet.Unicode)]
        public static extern int SHEmptyRecycleBin( nint hwnd , string? pszRootPath , uint dwFlags );

        /// <summary>
        /// Returns zero on failure. If the buffer is too small, the last error is
        /// ERROR_INSUFFICIENT_BUFFER and the ref receives the needed byte count for a retry.
        /// </summary>
        [DllImport("wininet.dll", SetLastError=true, CharSet=CharSet.Unicode)]
        public static extern nint FindFirstUrlCacheEntry( string? lpszUrlSearchPattern ,
                                                          nint lpFirstCacheEntryInfo ,
                                                          ref int lpdwFirstCacheEntryInfoBufferSize );

        /// <summary>
        /// Uses the same buffer rule, and returns false with ERROR_NO_MORE_ITEMS after the last
        /// entry.
        /// </summary>
        [DllImport("wininet.dll", SetLastError=true, CharSet=CharSet.Unicode)]
        public static extern bool FindNextUrlCacheEntry( nint hEnumHandle ,
                                                         nint lpNextCacheEntryInfo ,
                                                         ref int lpdwNextCacheEntryInfoBufferSize );

        [DllImport("wininet.dll", SetLastError=true )]
        public static extern bool FindCloseUrlCache( nint hEnumHandle );

        /// <summary>
        /// Takes the SourceUrlName of an enumerated entry.
        /// </summary>
        [DllImport("wininet.dll", SetLastError=true, CharSet=CharSet.Unicode)]
        public static extern bool DeleteUrlCacheEntry( string lpszUrlName );
    }
}

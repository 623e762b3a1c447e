using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace SystemCleanup
{
    public static class FileSystemUtilities
    {
        // Compile each mask regex once and reuse it.
        private static readonly ConcurrentDictionary<string, Regex> MaskRegexCache =
            new ConcurrentDictionary<string, Regex>();

        public static string GetWindowsDirectory()
        {
            // A separator is appended so callers can concatenate file names directly.
            return Environment.GetFolderPath(Environment.SpecialFolder.Windows) + Path.DirectorySeparatorChar;
        }

        public static string GetTempDirectory()
        {
            return Path.GetTempPath();
        }

        public static string GetProgramFilesDirectory()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + Path.DirectorySeparatorChar;
        }

        public static List<string> FindDrives(bool includeNetworkDrives)
        {
            var result = new List<string>();
            foreach (var drive in DriveInfo.GetDrives())
            {
                // Drives that are not ready, such as empty removable media, are skipped so their
                // root is never touched.
                if ((drive.DriveType == DriveType.Fixed ||
                     (includeNetworkDrives && drive.DriveType == DriveType.Network)) &&
                    drive.IsReady)
                {
                    result.Add(drive.RootDirectory.FullName);
                }
            }
            return result;
        }

        public static DateTime GetFileLastAccessTime(string fileName)
        {
            // Directories are accepted too, because File.GetLastAccessTime also works on a
            // directory path.
            if (!File.Exists(fileName) && !Directory.Exists(fileName))
            {
                throw new FileNotFoundException("File not found.", fileName);
            }
            return File.GetLastAccessTime(fileName);
        }

        public static void RemoveDirectoryIfEmpty(string path)
        {
            try
            {
                // Only a directory with no files and no subdirectories is removed; there is no
                // recursion.
                if (Directory.Exists(path) && Directory.GetFileSystemEntries(path).Length == 0)
                {
                    Directory.Delete(path);
                }
            }
            catch (Exception)
            {
                // Ignore directory delete errors.
            }
        }

        public static bool IsWindowsDiskCleanupAvailable()
        {
            var cleanMgr = Path.Combine(GetWindowsDirectory(), "system32", "cleanmgr.exe");
            return File.Exists(cleanMgr);
        }

        public static void ExecuteWindowsDiskCleanup()
        {
            if (!IsWindowsDiskCleanupAvailable())
            {
                return;
            }
            // sagerun:1 runs the cleanup set saved under slot 1 by SetupWindowsDiskCleanup.
            RunCleanMgr("/dc /sagerun:1");
        }

        public static void SetupWindowsDiskCleanup()
        {
            if (!IsWindowsDiskCleanupAvailable())
            {
                return;
            }
            RunCleanMgr("/dc /sageset:1");
        }

        private static void RunCleanMgr(string arguments)
        {
            var cleanMgr = Path.Combine(GetWindowsDirectory(), "system32", "cleanmgr.exe");
            using (var process = Process.Start(new ProcessStartInfo(cleanMgr, arguments) { UseShellExecute = false }))
            {
                // Blocks the calling thread until cleanmgr exits.
                process?.WaitForExit();
            }
        }

        public static void EmptyRecycleBin()
        {
            NativeMethods.SHEmptyRecycleBin(IntPtr.Zero, null,
                NativeMethods.SHERB_NOCONFIRMATION | NativeMethods.SHERB_NOPROGRESSUI | NativeMethods.SHERB_NOSOUND);
        }

        /// <summary>
        /// Returns -1 when the query fails, so callers can tell a failure apart from an empty bin.
        /// </summary>
        public static int GetRecycleBinItemCount()
        {
            if (!TryQueryRecycleBin(out var info))
            {
                return -1;
            }
            // The native count is 64-bit; this cast truncates counts above int.MaxValue.
            return (int)info.NumItems;
        }

        public static long GetRecycleBinSize()
        {
            if (!TryQueryRecycleBin(out var info))
            {
                return -1;
            }
            return info.Size;
        }

        public static bool RecycleBinFunctionsSupported()
        {
            return true;
        }

        private static bool TryQueryRecycleBin(out NativeMethods.ShQueryRbInfo info)
        {
            // The native call requires the size field to be set before the struct is passed in.
            info = new NativeMethods.ShQueryRbInfo
            {
                StructSize = Marshal.SizeOf<NativeMethods.ShQueryRbInfo>()
            };
            // Zero is S_OK; a null root path queries the bins on all drives.
            return NativeMethods.SHQueryRecycleBin(null, ref info) == 0;
        }

        public static void DeleteInternetExplorerCache(bool deleteCache, bool deleteCookies)
        {
            // Delete cache entries one-by-one while walking the enumeration handle.
            foreach (var entryName in EnumerateInternetExplorerCacheEntries())
            {
                // Classification is an ordinal, case-sensitive search for "Cookie" anywhere in the
                // source URL.
                var isCookie = IsCookieEntry(entryName);
                if (deleteCache && !isCookie)
                {
                    NativeMethods.DeleteUrlCacheEntry(entryName);
                }
                if (deleteCookies && isCookie)
                {
                    NativeMethods.DeleteUrlCacheEntry(entryName);
                }
            }
        }

        /// <summary>
        /// Only non-cookie entries count, so a cache that holds nothing but cookies reports false.
        /// </summary>
        public static bool InternetExplorerCacheHasEntries()
        {
            foreach (var entryName in EnumerateInternetExplorerCacheEntries())
            {
                if (!IsCookieEntry(entryName))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsCookieEntry(string url) =>
            url.Contains("Cookie", StringComparison.Ordinal);

        private static IEnumerable<string> EnumerateInternetExplorerCacheEntries()
        {
            var bufferSize = 0;
            // Probe call with no buffer only reports the size the first entry needs; a size of
            // zero or less means the cache is empty.
            NativeMethods.FindFirstUrlCacheEntry(null, IntPtr.Zero, ref bufferSize);
            if (bufferSize <= 0)
            {
                yield break;
            }

            var buffer = Marshal.AllocHGlobal(bufferSize);
            try
            {
                // The first four bytes of the entry buffer hold its own size, so the native side
                // can read how much room it has.
                Marshal.WriteInt32(buffer, bufferSize);
                var enumHandle = NativeMethods.FindFirstUrlCacheEntry(null, buffer, ref bufferSize);
                if (enumHandle == IntPtr.Zero)
                {
                    yield break;
                }
                try
                {
                    var keepGoing = true;
                    while (keepGoing)
                    {
                        var entry = Marshal.PtrToStructure<NativeMethods.InternetCacheEntryInfo>(buffer);
                        yield return entry.SourceUrlName ?? string.Empty;
                        // The entry has already been copied out and handed to the caller, so its
                        // buffer is released before asking for the next size.
                        Marshal.FreeHGlobal(buffer);
                        buffer = IntPtr.Zero;
                        bufferSize = 0;

                        // Same size-probe pattern for the next entry; a size of zero or less ends
                        // the walk.
                        NativeMethods.FindNextUrlCacheEntry(enumHandle, IntPtr.Zero, ref bufferSize);
                        if (bufferSize <= 0)
                        {
                            break;
                        }

                        buffer = Marshal.AllocHGlobal(bufferSize);
                        Marshal.WriteInt32(buffer, bufferSize);
                        // When this returns false the loop ends, and the outer finally frees the
                        // buffer allocated just above.
                        keepGoing = NativeMethods.FindNextUrlCacheEntry(enumHandle, buffer, ref bufferSize);
                    }
                }
                finally
                {
                    // Runs even if the caller stops enumerating early, because disposing the
                    // iterator runs pending finally blocks.
                    NativeMethods.FindCloseUrlCache(enumHandle);
                }
            }
            finally
            {
                // Buffer is zero whenever it was already freed inside the loop, which prevents a
                // double free.
                if (buffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }
        }

        public static void ClearRecentFileList(string subKeyPath)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(subKeyPath, writable: true))
            {
                if (key is null)
                {
                    return;
                }

                foreach (var valueName in key.GetValueNames())
                {
                    key.DeleteValue(valueName, throwOnMissingValue: false);
                }
            }
        }

        public static bool RegistryKeyExists(RegistryKey rootKey, string subKeyPath)
        {
            using (var key = rootKey.OpenSubKey(subKeyPath))
            {
                return key != null;
            }
        }

        /// <summary>
        /// Each step divides by 1024 and stops at GB; for example, 1536 gives "1.5 KB" and
        /// 5368709120 gives "5 GB". Negative input is shown as 0 bytes.
        /// </summary>
        public static string FormatDiscSpace(double bytes)
        {
            var value = Math.Max(0, bytes);
            var suffix = "bytes";
            if (value >= 1024) { value /= 1024; suffix = "KB"; }
            if (value >= 1024) { value /= 1024; suffix = "MB"; }
            if (value >= 1024) { value /= 1024; suffix = "GB"; }
            value = Math.Round(value, 1);
            return $"{value.ToString(System.Globalization.CultureInfo.CurrentCulture)} {suffix}";
        }

        /// <summary>
        /// Returns true if the supplied <paramref name="fileName"/> matches any wildcard
        /// mask in <paramref name="masks"/>.
        /// </summary>
        public static bool MatchesAnyMask(string fileName, IEnumerable<string> masks)
        {
            // An empty mask list never matches.
            foreach (var mask in masks)
            {
                if (MatchesMask(fileName, mask))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// "*" matches any run of characters and "?" matches exactly one; the match is anchored to
        /// the whole name and ignores case. "*.tmp" matches "A.TMP" but not "a.tmp.bak".
        /// </summary>
        private static bool MatchesMask(string fileName, string mask)
        {
            // Cache compiled Regex per mask string.
            var regex = MaskRegexCache.GetOrAdd(mask, static m => new Regex(
                "^" + Regex.Escape(m).Replace(@"\*", ".*").Replace(@"\?", ".") + "$",
                RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Compiled));
            return regex.IsMatch(fileName);
        }
    }
}

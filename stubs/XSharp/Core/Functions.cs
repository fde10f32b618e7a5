// Stand-in for the X# runtime's XSharp.Core functions (typed string, file and setting functions)
// that the legacy parts call. VO positions are 1-based; 0 means "not found".
using System;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Text;

namespace XSharp.Core
{
    public static partial class Functions
    {
        public const int F_ERROR = -1;
        public const uint FO_READ = 0;
        public const uint FO_WRITE = 1;
        public const uint FO_READWRITE = 2;
        public const uint FO_SHARED = 0x40;
        public const uint FO_EXCLUSIVE = 0x10;
        public const uint FC_NORMAL = 0;

        // ---------- strings ----------
        public static string AllTrim(string s) => s?.Trim(' ', '\t', '\r', '\n', '\0') ?? "";
        public static string Trim(string s) => s?.TrimEnd(' ') ?? "";
        public static string RTrim(string s) => s?.TrimEnd(' ') ?? "";
        public static string LTrim(string s) => s?.TrimStart(' ') ?? "";
        public static string Upper(string s) => s?.ToUpper() ?? "";
        public static string Lower(string s) => s?.ToLower() ?? "";
        public static uint SLen(string s) => (uint)(s?.Length ?? 0);
        public static string Left(string s, uint count) => s == null ? "" : s.Length <= count ? s : s.Substring(0, (int)count);
        public static string Right(string s, uint count) => s == null ? "" : s.Length <= count ? s : s.Substring(s.Length - (int)count);
        public static string Space(uint count) => new string(' ', (int)count);
        public static string Replicate(string s, uint count)
        {
            var sb = new StringBuilder();
            for (uint i = 0; i < count; i++)
                sb.Append(s);
            return sb.ToString();
        }

        /// <summary>True when the search string occurs in the target.</summary>
        public static bool Instr(string search, string target) => search != null && target != null && target.IndexOf(search, StringComparison.Ordinal) >= 0;

        public static uint At(string search, string target) => search == null || target == null || search.Length == 0 ? 0 : (uint)(target.IndexOf(search, StringComparison.Ordinal) + 1);
        public static uint At2(string search, string target) => At(search, target);
        public static uint At3(string search, string target, uint offset)
        {
            if (search == null || target == null || search.Length == 0 || offset >= target.Length) return 0;
            int i = target.IndexOf(search, (int)offset, StringComparison.Ordinal);
            return (uint)(i + 1);
        }
        public static uint AtC(string search, string target) => search == null || target == null || search.Length == 0 ? 0 : (uint)(target.IndexOf(search, StringComparison.OrdinalIgnoreCase) + 1);
        public static uint RAt(string search, string target) => search == null || target == null || search.Length == 0 ? 0 : (uint)(target.LastIndexOf(search, StringComparison.Ordinal) + 1);

        public static uint Occurs(string search, string target)
        {
            if (string.IsNullOrEmpty(search) || target == null) return 0;
            uint n = 0;
            for (int i = target.IndexOf(search, StringComparison.Ordinal); i >= 0; i = target.IndexOf(search, i + search.Length, StringComparison.Ordinal))
                n++;
            return n;
        }

        public static uint Asc(string s) => string.IsNullOrEmpty(s) ? 0u : s[0];
        public static string Chr(uint code) => ((char)code).ToString();
        public static string Proper(string s) => string.IsNullOrEmpty(s) ? s ?? "" : CultureInfo.CurrentCulture.TextInfo.ToTitleCase(s.ToLower());
        public static string CharMix(string a, string b)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < a.Length; i++)
            {
                sb.Append(a[i]);
                if (b.Length > 0) sb.Append(b[i % b.Length]);
            }
            return sb.ToString();
        }

        public static ushort LoWord(uint value) => (ushort)(value & 0xFFFF);
        public static ushort HiWord(uint value) => (ushort)(value >> 16);
        public static byte LoByte(ushort value) => (byte)(value & 0xFF);
        public static byte HiByte(ushort value) => (byte)(value >> 8);
        public static uint MakeLong(ushort low, ushort high) => (uint)(low | (high << 16));
        public static ushort MakeWord(byte low, byte high) => (ushort)(low | (high << 8));

        // ---------- time ----------
        public static string Time() => DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
        public static double Seconds() => DateTime.Now.TimeOfDay.TotalSeconds;

        // ---------- settings ----------
        public static bool SetExact(bool value)
        {
            bool old = RuntimeState.Exact;
            RuntimeState.Exact = value;
            return old;
        }

        public static uint SetDecimalSep(uint value)
        {
            uint old = RuntimeState.DecimalSep;
            RuntimeState.DecimalSep = (char)value;
            return old;
        }

        public static uint SetThousandSep(uint value)
        {
            uint old = RuntimeState.ThousandSep;
            RuntimeState.ThousandSep = (char)value;
            return old;
        }

        public static int SetDigit(int value)
        {
            int old = RuntimeState.Digits;
            RuntimeState.Digits = value;
            return old;
        }

        public static int SetDecimal(int value)
        {
            int old = RuntimeState.Decimals;
            RuntimeState.Decimals = value;
            return old;
        }

        public static bool SetInternational(string mode)
        {
            bool old = RuntimeState.International;
            RuntimeState.International = string.Equals(mode, "WINDOWS", StringComparison.OrdinalIgnoreCase);
            // Windows mode takes the date format and the separators from the regional settings
            // (the current culture); Clipper mode the American ones.
            var culture = RuntimeState.International ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture;
            RuntimeState.DateFormat = System.Text.RegularExpressions.Regex.Replace(culture.DateTimeFormat.ShortDatePattern, "d+|M+|y+",
                m => m.Value[0] == 'd' ? "DD" : m.Value[0] == 'M' ? "MM" : m.Length > 2 ? "YYYY" : "YY");
            RuntimeState.DecimalSep = culture.NumberFormat.NumberDecimalSeparator[0];
            RuntimeState.ThousandSep = culture.NumberFormat.NumberGroupSeparator.FirstOrDefault(' ');
            return old;
        }

        public static string SetDateFormat(string format)
        {
            string old = RuntimeState.DateFormat;
            RuntimeState.DateFormat = format;
            return old;
        }

        // ---------- files (low-level handles are kept in a table) ----------
        private static readonly System.Collections.Generic.Dictionary<IntPtr, FileStream> OpenFiles = new System.Collections.Generic.Dictionary<IntPtr, FileStream>();
        private static int _nextHandle = 1;
        private static uint _fError;

        public static uint FError() => _fError;

        /// <summary>Creates the directory (and its parents); 0 on success, else the error code, which FError also gives.</summary>
        public static int DirMake(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
                _fError = 0;
                return 0;
            }
            catch (Exception ex)
            {
                _fError = (uint)(ex.HResult & 0xFFFF);
                return (int)(_fError == 0 ? 5 : _fError);
            }
        }

        public static string DosErrString(uint code) => code == 0 ? "" : new System.ComponentModel.Win32Exception((int)code).Message;

        private static IntPtr Register(FileStream fs)
        {
            lock (OpenFiles)
            {
                IntPtr h = (IntPtr)_nextHandle++;
                OpenFiles[h] = fs;
                return h;
            }
        }

        private static uint ErrorCode(Exception e)
        {
            switch (e)
            {
                case FileNotFoundException _: return 2;
                case DirectoryNotFoundException _: return 3;
                case UnauthorizedAccessException _: return 5;
                case IOException io: return (uint)(io.HResult & 0xFFFF);
                default: return 1;
            }
        }

        public static IntPtr FOpen2(string fileName, uint mode)
        {
            try
            {
                FileAccess access = (mode & 3) == FO_WRITE ? FileAccess.Write : (mode & 3) == FO_READWRITE ? FileAccess.ReadWrite : FileAccess.Read;
                FileShare share = (mode & FO_EXCLUSIVE) != 0 ? FileShare.None : FileShare.ReadWrite;
                _fError = 0;
                return Register(new FileStream(fileName, FileMode.Open, access, share));
            }
            catch (Exception e)
            {
                _fError = ErrorCode(e);
                return (IntPtr)F_ERROR;
            }
        }

        public static IntPtr FOpen(string fileName) => FOpen2(fileName, FO_READ);

        public static IntPtr FCreate(string fileName)
        {
            try
            {
                _fError = 0;
                return Register(new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite));
            }
            catch (Exception e)
            {
                _fError = ErrorCode(e);
                return (IntPtr)F_ERROR;
            }
        }

        public static bool FClose(IntPtr handle)
        {
            lock (OpenFiles)
            {
                if (!OpenFiles.TryGetValue(handle, out FileStream fs))
                    return false;
                OpenFiles.Remove(handle);
                fs.Dispose();
                return true;
            }
        }

        public static uint FWrite(IntPtr handle, string text)
        {
            if (!OpenFiles.TryGetValue(handle, out FileStream fs)) return 0;
            byte[] bytes = Encoding.Default.GetBytes(text ?? "");
            fs.Write(bytes, 0, bytes.Length);
            return (uint)bytes.Length;
        }

        public static bool FErase(string fileName)
        {
            try
            {
                if (!System.IO.File.Exists(fileName))
                {
                    _fError = 2;
                    return false;
                }
                System.IO.File.Delete(fileName);
                _fError = 0;
                return true;
            }
            catch (Exception e)
            {
                _fError = ErrorCode(e);
                return false;
            }
        }

        public static bool FCopy(string source, string target)
        {
            try
            {
                System.IO.File.Copy(source, target, true);
                _fError = 0;
                return true;
            }
            catch (Exception e)
            {
                _fError = ErrorCode(e);
                return false;
            }
        }

        public static bool FRename(string source, string target)
        {
            try
            {
                System.IO.File.Move(source, target);
                _fError = 0;
                return true;
            }
            catch (Exception e)
            {
                _fError = ErrorCode(e);
                return false;
            }
        }

        /// <summary>Whether a file matching the name (wildcards allowed in the file part) exists.</summary>
        public static bool File(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return false;
            if (fileName.IndexOfAny(new[] { '*', '?' }) < 0)
                return System.IO.File.Exists(fileName);
            string dir = Path.GetDirectoryName(fileName);
            if (string.IsNullOrEmpty(dir)) dir = Directory.GetCurrentDirectory();
            return Directory.Exists(dir) && Directory.EnumerateFiles(dir, Path.GetFileName(fileName)).Any();
        }

        public static string CurDir() => Directory.GetCurrentDirectory();
        public static string GetEnv(string name) => Environment.GetEnvironmentVariable(name) ?? "";
        public static string WorkDir() => AppContext.BaseDirectory;
    }
}

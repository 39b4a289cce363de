using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

namespace RealPresenceDesktop.Utilities
{
    /// <summary>
    /// Writes the program's log. Until Start is called messages go to Trace only; after Start they
    /// are appended to a log file under the user's local application data folder.
    /// </summary>
    class LogManager
    {
        public enum LEVEL
        {
            DEBUG,
            INFO,
            WARN,
            ERROR
        }

        private static readonly object _logLock = new object();
        private static StreamWriter _writer;
        private static LEVEL _threshold = LEVEL.INFO;

        public static void Start()
        {
            lock (_logLock)
            {
                if (_writer != null)
                {
                    return;
                }
                string baseFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (string.IsNullOrEmpty(baseFolder))
                {
                    baseFolder = Path.GetTempPath();
                }
                string appName = typeof(LogManager).Assembly.GetName().Name;
                string folder = Path.Combine(baseFolder, appName, "Logs");
                try
                {
                    Directory.CreateDirectory(folder);
                    FileStream stream = new FileStream(Path.Combine(folder, appName + ".log"), FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    _writer = new StreamWriter(stream);
                    _writer.AutoFlush = true;
                }
                catch (Exception e)
                {
                    Trace.WriteLine("LogManager: cannot open the log file in " + folder + ": " + e.Message);
                }
            }
        }

        public static void Stop()
        {
            lock (_logLock)
            {
                if (_writer != null)
                {
                    _writer.Close();
                    _writer = null;
                }
            }
        }

        public static void SetThreshold(LEVEL level)
        {
            _threshold = level;
        }

        public static void Debug(string fmt, params object[] args)
        {
            Write(LEVEL.DEBUG, fmt, args);
        }

        public static void DebugEx(string fmt, params object[] args)
        {
            Write(LEVEL.DEBUG, fmt, args);
        }

        public static void Info(string fmt, params object[] args)
        {
            Write(LEVEL.INFO, fmt, args);
        }

        public static void Warn(string fmt, params object[] args)
        {
            Write(LEVEL.WARN, fmt, args);
        }

        public static void Error(string fmt, params object[] args)
        {
            Write(LEVEL.ERROR, fmt, args);
        }

        public static void Exception(Exception e)
        {
            Write(LEVEL.ERROR, e.ToString(), null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DebugMethodEnter()
        {
            if (_threshold <= LEVEL.DEBUG)
            {
                Write(LEVEL.DEBUG, "Enter " + CallerName(), null);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DebugMethodExit()
        {
            if (_threshold <= LEVEL.DEBUG)
            {
                Write(LEVEL.DEBUG, "Exit " + CallerName(), null);
            }
        }

        /// <summary>
        /// The method that called DebugMethodEnter or DebugMethodExit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string CallerName()
        {
            System.Reflection.MethodBase method = new StackFrame(2).GetMethod();
            if (method == null)
            {
                return "";
            }
            return method.DeclaringType == null ? method.Name : method.DeclaringType.Name + "." + method.Name;
        }

        private static void Write(LEVEL level, string fmt, object[] args)
        {
            if (level < _threshold)
            {
                return;
            }
            string message = (args == null || args.Length == 0) ? fmt : string.Format(fmt, args);
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} {3}", DateTime.Now, Thread.CurrentThread.ManagedThreadId, level, message);
            lock (_logLock)
            {
                if (_writer != null)
                {
                    _writer.WriteLine(line);
                }
                else
                {
                    Trace.WriteLine(line);
                }
            }
        }
    }
}

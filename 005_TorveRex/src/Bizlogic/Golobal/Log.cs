/*
 * Appends timestamped lines to one file per local day under Log in the application base folder,
 * creating the folder when needed. Error adds the exception's full text on the following lines. A
 * lock keeps writes from different threads of this process from interleaving.
 */
using System;
using System.IO;

namespace TorveRex.Bizlogic.Golobal
{
    /// <summary>
    /// 运行日志：写到程序目录下 Log\yyyyMMdd.log。
    /// </summary>
    public static class Log
    {
        private static readonly object m_Lock = new object();

        public static void Info(string msg)
        {
            Write("INFO", msg);
        }

        public static void Error(string msg, Exception ex)
        {
            Write("ERROR", msg + Environment.NewLine + ex);
        }

        private static void Write(string level, string msg)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            lock (m_Lock)
            {
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                    DateTime.Now.ToString("HH:mm:ss ") + level + " " + msg + Environment.NewLine);
            }
        }
    }
}

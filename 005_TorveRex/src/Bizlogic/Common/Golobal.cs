/*
 * Forwards Info and Error to TorveRex.Bizlogic.Golobal.Log unchanged; the global:: prefix starts
 * name lookup at the root namespace, so the calls cannot bind back to this class of the same name.
 */
using System;

namespace TorveRex.Bizlogic.Common
{
    /// <summary>
    /// LorroLin 的窗体经 Common 命名空间写日志（Golobal.Log），与 TorveRex.Bizlogic.Golobal.Log 是同一份日志。
    /// </summary>
    public static class Golobal
    {
        public static class Log
        {
            public static void Info(string msg)
            {
                global::TorveRex.Bizlogic.Golobal.Log.Info(msg);
            }

            public static void Error(string msg, Exception ex)
            {
                global::TorveRex.Bizlogic.Golobal.Log.Error(msg, ex);
            }
        }
    }
}

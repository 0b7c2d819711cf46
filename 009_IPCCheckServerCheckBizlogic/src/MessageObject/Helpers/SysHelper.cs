/*
 * Queries the local Windows environment for the detection checks: registry lookups for registered
 * components and installed software, file version strings, service state, and running an installer
 * from the program directory. InstallProcess starts a process and blocks until it exits; the other
 * members only read existing state. Absence is reported as false, 0, null or an empty string.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using Microsoft.Win32;

namespace MessageObject.Helpers
{
    /// <summary>
    /// 系统环境查询：注册表、文件版本、服务、安装程序
    /// </summary>
    public static class SysHelper
    {
        /// <summary>
        /// Per-product uninstall entries; IsWordSaveAsPdf scans its subkeys for a DisplayName.
        /// </summary>
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// Access 数据库引擎（accdb 的 ACE OLEDB 驱动）是否已注册
        /// </summary>
        public static bool IsRegedAccdb()
        {
            // Either the 12.0 or the 16.0 provider key under HKCR is enough to count as
            // registered.
            return KeyExists(Registry.ClassesRoot, "Microsoft.ACE.OLEDB.12.0")
                || KeyExists(Registry.ClassesRoot, "Microsoft.ACE.OLEDB.16.0");
        }

        /// <summary>
        /// 文件版本（主.次.生成.修订）；文件不存在或没有版本信息时为空串
        /// </summary>
        public static string GetFileVersion(string path)
        {
            if (!File.Exists(path))
            {
                return "";
            }
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(path);
            // A file with no version resource returns an empty string, the same as a missing file.
            if (string.IsNullOrEmpty(info.FileVersion))
            {
                return "";
            }
            return info.FileMajorPart + "." + info.FileMinorPart + "." + info.FileBuildPart + "." + info.FilePrivatePart;
        }

        /// <summary>
        /// COM 组件是否已注册：HKCR\CLSID 下有 InprocServer32 指向该文件
        /// </summary>
        public static bool IsRegistered(string dllName)
        {
            using (RegistryKey clsid = Registry.ClassesRoot.OpenSubKey("CLSID"))
            {
                if (clsid == null)
                {
                    return false;
                }
                // Walks every CLSID and returns at the first InprocServer32 default value whose
                // file name matches. Only the file name is compared, case-insensitively, so
                // "C:\x\Foo.dll" matches "foo.dll" from any directory.
                foreach (string name in clsid.GetSubKeyNames())
                {
                    using (RegistryKey server = clsid.OpenSubKey(name + @"\InprocServer32"))
                    {
                        string file = server == null ? null : server.GetValue("") as string;
                        if (!string.IsNullOrEmpty(file) && string.Equals(Path.GetFileName(file.Replace('\\', '/')), dllName, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 已安装的 Office 版本，如 "office 2007"；没有安装时为 null
        /// </summary>
        public static string GetOfficeVersion()
        {
            // A major version without a named case falls to the default, so 16 gives "office
            // 16.0".
            int major = GetOfficeMajor();
            switch (major)
            {
                case 0: return null;
                case 9: return "office 2000";
                case 10: return "office xp 2002";
                case 11: return "office 2003";
                case 12: return "office 2007";
                case 14: return "office 2010";
                case 15: return "office 2013";
                default: return "office " + major + ".0";
            }
        }

        /// <summary>
        /// Word 的主版本号（HKCR\Word.Application\CurVer，如 Word.Application.12），没有时为 0
        /// </summary>
        private static int GetOfficeMajor()
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"Word.Application\CurVer"))
            {
                string curVer = key == null ? null : key.GetValue("") as string;
                int major;
                // Takes the text after the last dot, so "Word.Application.12" parses as 12. A
                // value that does not end in digits gives 0.
                if (curVer != null && int.TryParse(curVer.Substring(curVer.LastIndexOf('.') + 1), out major))
                {
                    return major;
                }
                return 0;
            }
        }

        /// <summary>
        /// 服务是否在运行；查询不到服务时为 false
        /// </summary>
        public static bool IsServiceStart(string serviceName)
        {
            try
            {
                using (ServiceController sc = new ServiceController(serviceName))
                {
                    // A missing service makes the constructor or the Status read throw, and the
                    // catch turns that into false.
                    return sc.Status == ServiceControllerStatus.Running;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// SOAP Toolkit 3.0 是否已安装
        /// </summary>
        public static bool IsSoapSDK()
        {
            return KeyExists(Registry.ClassesRoot, "MSSOAP.SoapClient30");
        }

        /// <summary>
        /// Word 能否另存为 PDF：Office 2010 起自带，Office 2007 需装“另存为 PDF 或 XPS”加载项
        /// </summary>
        public static bool IsWordSaveAsPdf()
        {
            // Major 14 or higher needs no add-in. A result of 0, meaning no Word registration,
            // falls through to the uninstall scan.
            if (GetOfficeMajor() >= 14)
            {
                return true;
            }
            using (RegistryKey uninstall = Registry.LocalMachine.OpenSubKey(UninstallKey))
            {
                if (uninstall == null)
                {
                    return false;
                }
                foreach (string name in uninstall.GetSubKeyNames())
                {
                    using (RegistryKey product = uninstall.OpenSubKey(name))
                    {
                        string displayName = product == null ? null : product.GetValue("DisplayName") as string;
                        // Any uninstall entry whose DisplayName contains "Save as PDF", in any
                        // letter case, counts as the add-in.
                        if (displayName != null && displayName.IndexOf("Save as PDF", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 运行程序目录下的安装程序并等待结束；退出码为 0 时成功
        /// </summary>
        public static bool InstallProcess(string exeName, string args)
        {
            // The installer is resolved against the program directory, so a bare "setup.exe" must
            // sit there or false is returned.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exeName);
            if (!File.Exists(exe))
            {
                return false;
            }
            ProcessStartInfo psi = new ProcessStartInfo(exe, args) { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            using (Process p = Process.Start(psi))
            {
                // Blocks with no timeout until the installer exits; any nonzero exit code means
                // failure.
                p.WaitForExit();
                return p.ExitCode == 0;
            }
        }

        private static bool KeyExists(RegistryKey root, string name)
        {
            // Opens the key only to test that it exists and disposes it at once.
            using (RegistryKey key = root.OpenSubKey(name))
            {
                return key != null;
            }
        }
    }
}

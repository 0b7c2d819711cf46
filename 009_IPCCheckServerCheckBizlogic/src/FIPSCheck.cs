/*
 * Reads the FipsAlgorithmPolicy key under HKEY_LOCAL_MACHINE and fails when its Enabled value
 * reads as "1"; Repair writes 0 to that value. Check creates the key if it is absent. Repair opens
 * the key for writing without a null test, so it relies on the key existing.
 */
using MessageObject;
using Microsoft.Win32;
using System;

namespace IPCCheckServer.CheckBizlogic {
    /// <summary>
    /// FIP验证的加解密算法检测
    /// </summary>
    [CheckMethod(GName = CheckGroup.h系统检测, Des_CN = "FIP验证的加解密算法检测", Xh = 19)]
    public class FIPSCheck : CheckBase {
        public override ChkMsg Check(object state) {
            // Opening an HKEY_LOCAL_MACHINE key for writing needs administrator rights, and the
            // call throws without them.
            var rk = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\Lsa\\FipsAlgorithmPolicy", true);
            if (rk == null) {
                rk = Registry.LocalMachine.CreateSubKey("SYSTEM\\CurrentControlSet\\Control\\Lsa\\FipsAlgorithmPolicy");
            }

            // Convert.ToString gives an empty string for a missing value, so an absent Enabled
            // passes; a DWORD of 1 reads as "1" and fails.
            if (Convert.ToString(rk.GetValue("Enabled")) == "1") {
                return new ChkMsg() { rtnResut = false };
            }
            else {
                return new ChkMsg() { rtnResut = true };
            }
        }

        public override ChkMsg Repair(object state) {
            var rk = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\Lsa\\FipsAlgorithmPolicy", true);
            rk.SetValue("Enabled", 0);
            return new ChkMsg() { rtnResut = true };
        }
    }
}

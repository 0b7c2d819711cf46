/*
 * Verifies the root certificates listed in DetectionContext.RootCA through the Controls
 * CheckControl singleton, unless the CheckControls map sets "CheckRootCA" to "false". The RootCA
 * string is split on commas. The first root must pass, and when a second exists both must pass;
 * any further entries are ignored. When the check is switched off, res stays false and the result
 * fails.
 */
using IPCCheckServer.Controls;
using MessageObject;
using System;
using System.Collections.Generic;

namespace IPCCheckServer.CheckBizlogic {
    public class CheckControl : CheckBase {
        public override ChkMsg Check(object param)  {
            bool res = false;
            Dictionary<string, string> extendsInfo = DetectionContext.Instance.CheckControls;
            // A missing key, or any value other than exactly "false", keeps the root check on.
            if ((!extendsInfo.ContainsKey("CheckRootCA") || extendsInfo["CheckRootCA"] != "false"))
            {
                string rootCAs = DetectionContext.Instance.RootCA;
                string[] arr = rootCAs.Split(',');
                if (IPCCheckServer.Controls.CheckControl.Instance.CheckRoot(arr[0])) {
                    res = true;
                }
                else {
                    res = false;
                }
                // When there is a second root, both roots must pass.
                if (arr.Length > 1)
                {
                    // For "A,B", A passing and B failing gives false. A failing gives false
                    // without checking B, since && short-circuits.
                    if (res && IPCCheckServer.Controls.CheckControl.Instance.CheckRoot(arr[1]))
                    {
                        res = true;
                    }
                    else
                    {
                        res = false;
                    }
                }
            }
            return new ChkMsg() { rtnResut = res };
        }
    }

}

/*
 * Registers a fixed set of twenty identifiers with Internet Explorer ActiveX settings through
 * IESafeSet. Check builds a map from each identifier to the same label and gets one registry key
 * from IESafeSet.InitActiveX. It then passes that key with each identifier to SetActiveX. The
 * label values are never read; only the keys reach the helper.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using MessageObject;
using MessageObject.Bizlogic;

namespace IPCCheckServer.CheckBizlogic
{
    /// <summary>
    /// 设置网站安全级别
    /// </summary>
    [CheckMethod(GName = CheckGroup.h系统检测, Des_CN = "设置安全级别", Xh = 5)]
    public class WebSafeSet : CheckBase
    {
        public override ChkMsg Check(object param)
        {
            // Dictionary.Add throws on a duplicate key, so listing an identifier twice would make
            // every run throw before any setting is made.
            Dictionary<string, string> dic = new Dictionary<string, string>();

            dic.Add("44cbd7f1-4cab-2f4f-506a-f44a1dc74342", "Alvorio.WebSite");
            dic.Add("92b7a7f7-6e73-4ada-676b-c052f40bc95d", "Alvorio.WebSite");
            dic.Add("62d2e5bc-87ab-4b69-c206-b533bbd053eb", "Alvorio.WebSite");
            dic.Add("a7bc24ba-4d03-4b46-e211-ab5470255b32", "Alvorio.WebSite");
            dic.Add("869a42ac-3eb5-4ffd-9d7d-d72a42677e9e", "Alvorio.WebSite");
            dic.Add("dfb73def-1243-21b7-77ea-ec0f48a583c2", "Alvorio.WebSite");
            dic.Add("190d11be-c1f7-6b80-8c4f-93f62e602f16", "Alvorio.WebSite");
            dic.Add("95967f12-f7d7-4a33-8183-28b80bdf3f2f", "Alvorio.WebSite");
            dic.Add("03fddfdb-1cec-398d-05c0-b902c89fe50c", "Alvorio.WebSite");
            dic.Add("c7165ab3-84fd-2cfa-2b30-b89b9d08a6de", "Alvorio.WebSite");
            dic.Add("3b41bc23-3bf6-8955-04b1-9651870b0831", "Alvorio.WebSite");
            dic.Add("6f218501-7220-42a2-e143-4bab0d3d1bdd", "Alvorio.WebSite");
            dic.Add("dd140e65-85b8-3268-666d-81098a1c81ed", "Alvorio.WebSite");
            dic.Add("ebeb01ec-ff7d-1098-2169-9dfba7f06d51", "Alvorio.WebSite");
            dic.Add("efd90430-0432-3849-9afb-f22fb5b87326", "Alvorio.WebSite");
            dic.Add("e5bf8e4d-3dd0-3177-03c9-2c936dc80d16", "Alvorio.WebSite");
            dic.Add("e8a2e843-cbbf-43af-9003-52692ebf6fa3", "Alvorio.WebSite");
            dic.Add("399c84de-168c-3fb8-2596-f45a6e338bc8", "Alvorio.WebSite");
            dic.Add("30c0c208-5140-6c37-b15a-62d9dde2f87f", "Alvorio.WebSite");
            dic.Add("e6f57d49-8ee8-97c5-12fc-5e902ed1d981", "Alvorio.WebSite");

            // InitActiveX is called once, before the loop, and its key is shared by every
            // SetActiveX call.
            RegistryKey independentReg2 = IESafeSet.InitActiveX();
            foreach (var item in dic)
            {
                IESafeSet.SetActiveX(independentReg2, item.Key);
            }
            // The result does not depend on SetActiveX; a pass here only means no call threw.
            return new ChkMsg() { rtnResut = true };
        }
    }
}

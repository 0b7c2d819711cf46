/*
 * Rewrites the trusted-site entries for every address in the shared DetectionContext address list.
 * Each address is first deleted, then added again, and the check passes unless a helper call
 * throws.
 */
using MessageObject;
using MessageObject.Helpers;
using System;

namespace IPCCheckServer.CheckBizlogic
{
    /// <summary>
    /// 可信站点设置
    /// </summary>
    [CheckMethod(GName = CheckGroup.h系统检测,Des_CN="可信站点检测",Xh=4)]
    public class CheckAddWebSite:CheckBase
    {
        public override ChkMsg Check(object param)
        {
            try
            {
                //先删除
                foreach (var item in DetectionContext.Instance.AddressList)
                {
                    // All deletions finish before any addition starts, so a throw partway through
                    // leaves the later addresses untouched and none re-added.
                    TrustSiteHelper.deleteTrustSite(item);
                }
                //再添加
                foreach (var item in DetectionContext.Instance.AddressList)
                {
                    TrustSiteHelper.addTrustSite(item);
                }
                return new ChkMsg() { rtnResut = true };
            }
            catch (Exception)
            {                
                // A thrown exception reports a failure.
                return new ChkMsg() { rtnResut = false };
            }            
        }
    }


}

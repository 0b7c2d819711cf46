// 替身：加密锁（Sense5）外部代理 ZtbAllOneExternalProxy。加密锁是授权设备，这里不模拟：每个请求都答没有插入加密锁。
using System.Collections.Generic;

namespace TorveRex.Bizlogic.Common
{
    /// <summary>
    /// 加密锁代理的回答：ErrorInfo 不为空表示失败。
    /// </summary>
    public class AllOneInfo
    {
        public string ErrorInfo { get; set; }
        public string DogNum { get; set; }
        public string ProductYXQ { get; set; }
        public string CompanyName { get; set; }
    }

    public class ZtbAllOneExternalProxy
    {
        public AllOneInfo GetDogsInfo(Dictionary<string, string> module, string request)
        {
            return new AllOneInfo { ErrorInfo = "未检测到加密锁（" + request + "）。" };
        }
    }
}

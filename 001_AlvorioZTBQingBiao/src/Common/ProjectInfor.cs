using System.Collections.Generic;

namespace Alvorio.ZTB.QingBiao.Common
{
    /// <summary>
    /// 项目信息
    /// </summary>
    public class ProjectInfor
    {
        /// <summary>
        /// 服务地区代码
        /// </summary>
        public string AreaName { get; set; }

        /// <summary>
        /// 项目类型
        /// </summary>
        public string XMType { get; set; }

        /// <summary>
        /// 标段类型
        /// </summary>
        public string BiaoDuanType { get; set; }

        /// <summary>
        /// 使用的招标文件模板代码
        /// </summary>
        public string UseZBTempCode { get; set; }

        /// <summary>
        /// 招标文件
        /// </summary>
        public string UseZBFileGuid { get; set; }

        /// <summary>
        /// 工程编号
        /// </summary>
        public string GCBH { get; set; }

        /// <summary>
        /// 清单中是否含有配置的节点(键为CustomKey，值为"1"/"0")
        /// </summary>
        public Dictionary<string, string> IsHaveNode { get; set; }
    }
}

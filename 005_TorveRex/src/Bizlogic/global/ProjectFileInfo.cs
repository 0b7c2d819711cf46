namespace TorveRex.Bizlogic.@global
{
    /// <summary>
    /// 项目文件。CurrentProject 为 null 表示没有打开项目。
    /// </summary>
    public class ProjectFileInfo
    {
        public ProjectInfor CurrentProject { get; set; }
    }

    /// <summary>
    /// 当前项目的基本信息。
    /// </summary>
    public class ProjectInfor
    {
        /// <summary>
        /// 所用招标模板的代码。
        /// </summary>
        public string UseZBTempCode { get; set; }

        /// <summary>
        /// 工程编号。
        /// </summary>
        public string GCBH { get; set; }
    }
}

namespace TorveRex.Bizlogic.Common
{
    /// <summary>
    /// 目录操作：清标引擎（QingBiao.dll，项目文件的数据库也在其中）的 DirectoryOpi，放在本程序的命名空间下。
    /// </summary>
    public class DirectoryOpi : Alvorio.ZTB.QingBiao.Common.DirectoryOpi
    {
    }
}

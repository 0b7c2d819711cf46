/*
 * Overrides the shared project-file opener so that CAContext.CAInit runs before the base class
 * opens or creates the project.
 */
using TorveRex.Bizlogic.context;


namespace TorveRex.Bizlogic.中盐
{
    public class ProjectFileInfo : TorveRex.Bizlogic.global.ProjectFileInfo
    {

        #region 保存、加载、新建
        /// <summary>
        /// 新建项目文件
        /// </summary>
        /// <returns></returns>
		public override bool OpenProject(string FileName, bool IfNewPrj = false)
		{

            // This runs on every call, whether or not IfNewPrj is set, and always before the base
            // open.
            context.CAContext.CAInit();
            return base.OpenProject(FileName, IfNewPrj);
        }
        #endregion

    }
}

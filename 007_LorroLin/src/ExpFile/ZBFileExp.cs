/*
 * A menu runner for key M_ExpZBFile that reads the file kind from its first parameter and passes
 * it to ExpZBORDYFile, which subclasses override.
 */
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;

namespace LorroLin.ExpFile
{
    /// <summary>
    /// 解开招标文件或答疑文件：RunModule 的参数为 "ZB"（招标、资格审查文件）或 "DY"（答疑、资审澄清文件），
    /// 解开由地区版本的 ExpZBORDYFile 完成。
    /// </summary>
    [TBUI("M_ExpZBFile")]
    public class ZBFileExp : IRunner
    {
        private TBContext m_TBContext;
        public TBContext TBContext
        {
            get { return m_TBContext; }
            set { m_TBContext = value; }
        }

        public void RunModule(params object[] parameters)
        {
            // With no parameters, "ZB" is the default.
            ExpZBORDYFile(parameters.Length > 0 ? parameters[0].ToString() : "ZB");
        }

        /// <summary>
        /// The base version does nothing; an override does the unpacking.
        /// </summary>
        public virtual void ExpZBORDYFile(string FileType)
        {
        }
    }
}

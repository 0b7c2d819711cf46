/*
 * The two members a module exposes: a settable TBContext and a RunModule that takes untyped
 * arguments.
 */
using TorveRex.Bizlogic.@global;

namespace TorveRex.Bizlogic
{
    /// <summary>
    /// 功能模块：主窗口先设置 TBContext，再调用 RunModule。
    /// </summary>
    public interface IRunner
    {
        TBContext TBContext { get; set; }

        void RunModule(params object[] parameters);
    }
}

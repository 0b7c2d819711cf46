// 替身：Enterprise Library 的 Microsoft.Practices.EnterpriseLibrary.Data.Database（外部库，无法获得）。
// 清标部分只把它当作类型使用（参数和反射查找插件方法），不调用任何成员。
namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database
    {
    }
}

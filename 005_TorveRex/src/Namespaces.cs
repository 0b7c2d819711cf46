// 这些命名空间只在 using 行里出现，其中的类型没有被用到；各放一个空类型，使 using 能编译。
namespace TorveRex.UI.France
{
    /// <summary>
    /// Internal, static and empty, so it can't be instantiated and adds no usable member; the other
    /// three markers are the same.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace TorveRex.Bizlogic.dorriria
{
    internal static class NamespaceMarker
    {
    }
}

namespace TorveRex.Bizlogic.WordService.wordModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace TorveRex.Bizlogic.Golobal.定位重新投标
{
    internal static class NamespaceMarker
    {
    }
}

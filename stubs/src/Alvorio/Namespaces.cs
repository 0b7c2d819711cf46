// 替身：Alvorio 库中只在 using 行里出现的命名空间；各放一个空类型，使 using 能编译。
namespace Alvorio.Data.Adapter
{
    public static class NamespaceMarker
    {
    }
}

namespace Alvorio.Common.File
{
    public static class NamespaceMarker
    {
    }
}

namespace AlvorioWinLib.ExControls
{
    public static class NamespaceMarker
    {
    }
}

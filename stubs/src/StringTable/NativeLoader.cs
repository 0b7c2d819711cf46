// 替身：LorroLin 的隐藏字符串加载器（StringTable.NativeLoader）。不解码任何内容，只返回由编号构成的标记 "#" + n。
// 它的调用者都在 LorroLin 命名空间里；放在全局命名空间会遮住 006 经 using 引用的 StringStore.StringTable。
namespace LorroLin
{
    public static class StringTable
    {
        public static class NativeLoader
        {
            public static string DecryptString(int n)
            {
                return "#" + n;
            }
        }
    }
}

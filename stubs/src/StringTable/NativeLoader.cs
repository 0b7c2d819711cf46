// 替身：隐藏字符串的加载器。不解码任何内容，只返回由编号构成的标记 "#" + n。
public static partial class StringTable
{
    public static class NativeLoader
    {
        public static string DecryptString(int n)
        {
            return "#" + n;
        }
    }
}

// 替身：清标部分隐藏字符串的两个加载器 ValueSaver 与 l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto。
// 不解码任何字符串：返回由编号组成的标记 "#" + n。
namespace Alvorio.ZTB.QingBiao.Common
{
    public static class ValueSaver
    {
        public static string qZdWvqGMnV(int n)
        {
            return "#" + n;
        }
    }
}

namespace l2vD8Fitdl8qSVEp19
{
    public static class mEqmoE9UxRmX9ogcto
    {
        public static string qZdWvqGMnV(int n)
        {
            return "#" + n;
        }
    }
}

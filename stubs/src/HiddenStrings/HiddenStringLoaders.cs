// 替身：002_TalreNex 与 006_GarteRel 调用的隐藏字符串加载器（混淆器生成的类）。
// 不解码任何内容：每个编号只返回标记 "#" + 编号；初始化调用什么也不做。
namespace oeqbcWGAV8QMEgjT8t
{
    public static class JWlixjXIB0rwZ0fiVT
    {
        public static string n9WxHbYmdp(int id)
        {
            return "#" + id;
        }
    }
}

namespace bJOwYkNCC03uOUu1PF
{
    public static class KU8Xd0YMQlQgZXZe64
    {
        public static void eaQDQjozMR4ei()
        {
        }
    }
}

namespace StringStore
{
    public static class StringTable
    {
        public static string qZdWvqGMnV(int id)
        {
            return "#" + id;
        }
    }
}

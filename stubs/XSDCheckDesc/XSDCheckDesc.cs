// 替身：XSD 错误说明插件（外部插件，无法获得）的 AlvorioXSDCheck.XSDCheckDesc.funcXSDCheckDesc。
// 把 FileXSDCheck 的错误（行|列|节点|说明）写成给用户看的一句话。
namespace AlvorioXSDCheck
{
    public class XSDCheckDesc
    {
        public static string funcXSDCheckDesc(string param, string error)
        {
            string[] parts = error.Split(new[] { '|' }, 4);
            if (parts.Length < 4)
            {
                return error;
            }
            string node = parts[2] == "" ? "" : "节点 <" + parts[2] + "> ";
            return "第" + parts[0] + "行第" + parts[1] + "列 " + node + parts[3];
        }
    }
}

// 替身：电子投标系统（会员系统）的会员登录服务。会员名录是程序目录下的 HuiYuan.txt，每行“账号,密码,单位名称”。
using System;
using System.IO;
using System.Text;

namespace Stubs.HuiYuan
{
    public static class HuiYuanLogin
    {
        /// <summary>
        /// 用账号和密码登录 url 上的会员系统，返回会员的单位名称；登录不上时返回 null，error 为原因。
        /// </summary>
        public static string Login(string url, string loginId, string password, out string error)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HuiYuan.txt");
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                {
                    string[] parts = line.Split(new[] { ',' }, 3);
                    if (parts.Length == 3 && parts[0].Trim() == loginId && parts[1].Trim() == password)
                    {
                        error = "";
                        return parts[2].Trim();
                    }
                }
            }
            error = "会员账号或密码错误。";
            return null;
        }
    }
}

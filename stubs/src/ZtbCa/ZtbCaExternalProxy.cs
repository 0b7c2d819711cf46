// 替身：CA 外部代理（调用 CA 驱动读取证书信息的外部程序）。这里读取一张软证书文件
// （DER/PEM 证书，或 PFX 加口令），从证书主题取单位名称（O=，没有时取 CN=），并给出序列号。
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace TorveRex.Bizlogic.Common
{
    public class CaCerInfo
    {
        public string CertUnitName { get; set; }

        public string CertSN { get; set; }
    }

    public class ZtbCaExternalProxy
    {
        /// <summary>
        /// 软证书文件的路径，没有文件就等于没有插入 CA 锁。
        /// </summary>
        public string CertFile { get; set; }

        public string CertPassword { get; set; }

        /// <summary>
        /// method 是驱动方法名，软证书只有一种读法，因此不看它。没有证书时各项为空串。
        /// </summary>
        public CaCerInfo GetCertInfo(string method, object parameter)
        {
            CaCerInfo info = new CaCerInfo { CertUnitName = "", CertSN = "" };
            if (string.IsNullOrEmpty(CertFile) || !File.Exists(CertFile))
            {
                return info;
            }
            X509Certificate2 cert = new X509Certificate2(File.ReadAllBytes(CertFile), CertPassword);
            info.CertUnitName = GetSubjectPart(cert.Subject, "O") ?? GetSubjectPart(cert.Subject, "CN") ?? "";
            info.CertSN = cert.SerialNumber;
            return info;
        }

        private static string GetSubjectPart(string subject, string key)
        {
            foreach (string part in subject.Split(','))
            {
                string[] kv = part.Trim().Split(new[] { '=' }, 2);
                if (kv.Length == 2 && kv[0].Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    return kv[1].Trim().Trim('"');
                }
            }
            return null;
        }
    }
}

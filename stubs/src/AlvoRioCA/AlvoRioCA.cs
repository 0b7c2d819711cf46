// 替身：CA 证书 Key 的 .NET 接口（AlvorioCaDotNet.dll 之上的 AlvoRioCA）。以一个 PFX 文件充当插入的 Key：
// 路径取环境变量 ALVORIOCA_PFX，密码取 ALVORIOCA_PWD；其中第一张带私钥的证书为签名证书，第二张（没有时同第一张）为加密证书。
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

/// <summary>
/// CA 证书 Key：证书、有效期、数字信封加解密、文件摘要
/// </summary>
public static class AlvoRioCA
{
    private static X509Certificate2[] keyCerts;

    /// <summary>
    /// 打开 Key；1 为成功
    /// </summary>
    public static int CAInit(int caType)
    {
        return Open() ? 1 : 0;
    }

    /// <summary>
    /// 读取 Key 中的证书；1 为成功
    /// </summary>
    public static int EpCertInit(int certType, string pin, string reserved)
    {
        return Open() ? 1 : 0;
    }

    /// <summary>
    /// 签名证书的截止日期（yyyy-MM-dd HH:mm:ss）；没有 Key 时为空串
    /// </summary>
    public static string GetCertValidDate()
    {
        return Open() ? keyCerts[0].NotAfter.ToString("yyyy-MM-dd HH:mm:ss") : "";
    }

    /// <summary>
    /// 签名证书（PEM）；没有 Key 时为空串
    /// </summary>
    public static string GetCertConext()
    {
        return Open() ? ToPem(keyCerts[0]) : "";
    }

    /// <summary>
    /// 加密证书（PEM）；没有 Key 时为空串
    /// </summary>
    public static string GetCertEncrypt()
    {
        return Open() ? ToPem(keyCerts[keyCerts.Length - 1]) : "";
    }

    /// <summary>
    /// 关闭 Key
    /// </summary>
    public static void EpCAClose()
    {
        keyCerts = null;
    }

    /// <summary>
    /// 数字信封加密：随机 AES 密钥用证书公钥（RSA）加密，数据用 AES 加密；cert 为空时用 Key 的加密证书。
    /// 结果为 Base64（RSA 密文 + IV + AES 密文），失败时为空串
    /// </summary>
    public static string GetEncryptSK(string data, string cert)
    {
        try
        {
            X509Certificate2 encCert = string.IsNullOrEmpty(cert) ? (Open() ? keyCerts[keyCerts.Length - 1] : null) : new X509Certificate2(Encoding.ASCII.GetBytes(cert));
            if (encCert == null)
            {
                return "";
            }
            using (Aes aes = Aes.Create())
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] plain = Encoding.UTF8.GetBytes(data);
                byte[] key = encCert.GetRSAPublicKey().Encrypt(aes.Key, RSAEncryptionPadding.Pkcs1);
                ms.Write(key, 0, key.Length);
                ms.Write(aes.IV, 0, aes.IV.Length);
                byte[] body = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                ms.Write(body, 0, body.Length);
                return Convert.ToBase64String(ms.ToArray());
            }
        }
        catch (CryptographicException)
        {
            return "";
        }
    }

    /// <summary>
    /// 用 Key 中加密证书的私钥解开数字信封；失败时为空串
    /// </summary>
    public static string GetDecryptSK(string data)
    {
        try
        {
            if (string.IsNullOrEmpty(data) || !Open())
            {
                return "";
            }
            RSA rsa = keyCerts[keyCerts.Length - 1].GetRSAPrivateKey();
            byte[] all = Convert.FromBase64String(data);
            int keyLength = rsa.KeySize / 8;
            using (Aes aes = Aes.Create())
            {
                aes.Key = rsa.Decrypt(all.Take(keyLength).ToArray(), RSAEncryptionPadding.Pkcs1);
                aes.IV = all.Skip(keyLength).Take(16).ToArray();
                byte[] plain = aes.CreateDecryptor().TransformFinalBlock(all, keyLength + 16, all.Length - keyLength - 16);
                return Encoding.UTF8.GetString(plain);
            }
        }
        catch (Exception ex) when (ex is CryptographicException || ex is FormatException)
        {
            return "";
        }
    }

    /// <summary>
    /// 文件的 MD5 摘要（十六进制大写）；文件不存在或读不了时为空串
    /// </summary>
    public static string HashFile(string path)
    {
        try
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream fs = File.OpenRead(path))
            {
                return BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "");
            }
        }
        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
        {
            return "";
        }
    }

    /// <summary>
    /// Key 未打开时打开它（调用加解密等时也会打开，如同插着的 Key）
    /// </summary>
    private static bool Open()
    {
        if (keyCerts != null)
        {
            return true;
        }
        string pfx = Environment.GetEnvironmentVariable("ALVORIOCA_PFX");
        if (string.IsNullOrEmpty(pfx) || !File.Exists(pfx))
        {
            return false;
        }
        try
        {
            X509Certificate2Collection certs = new X509Certificate2Collection();
            certs.Import(pfx, Environment.GetEnvironmentVariable("ALVORIOCA_PWD") ?? "", X509KeyStorageFlags.Exportable);
            X509Certificate2[] withKey = certs.Cast<X509Certificate2>().Where(c => c.HasPrivateKey).ToArray();
            keyCerts = withKey.Length == 0 ? null : withKey.Take(2).ToArray();
        }
        catch (CryptographicException)
        {
            keyCerts = null;
        }
        return keyCerts != null;
    }

    private static string ToPem(X509Certificate2 cert)
    {
        return "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(cert.RawData, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n";
    }
}

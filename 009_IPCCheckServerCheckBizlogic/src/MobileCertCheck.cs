/*
 * Two mobile-certificate checks that both parse an X.509 certificate held as text, turning it into
 * bytes with Encoding.Default. The first takes the certificate from DetectionContext's
 * MobileCertSign and passes when it parses with a non-empty issuer. The second reads it from the
 * file named by MobileCertEnc and passes when the current local time falls inside its validity
 * period. Both are registered in the same group and area through CheckMethod attributes, with Xh
 * values 73 and 74.
 */
using System;
using MessageObject;
using System.Security.Cryptography.X509Certificates;
using System.Text;

/// <summary>
/// 手机证书检测
/// </summary>
namespace IPCCheckServer.CheckBizlogic
{
    #region 证书加解密检测
    /// <summary>
    /// 证书加解密检测
    /// </summary>
    [CheckMethod(GName = CheckGroup.f手机证书检测, Des_CN = "证书加解密检测",
            Xh = 73, AreaFlag = "MobileCert")]
    public class MobileCertCheck : CheckBase
    {
        /// <summary>
        /// 检测
        /// </summary>
        /// <param name="obj">参数</param>
        /// <returns>检测结果</returns>
        public override ChkMsg Check(object obj)
        {
            try
            {
                string encFilePath = DetectionContext.Instance.MobileCertEnc;
                string certData = "";

                string issuer = "";
                // An empty MobileCertSign skips parsing and leaves issuer empty, which yields a
                // failed result.
                if (DetectionContext.Instance.MobileCertSign != "")
                {
                    certData = DetectionContext.Instance.MobileCertSign;
                    byte[] certDataTemp = Encoding.Default.GetBytes(certData);
                    // The text's bytes go straight to the X509Certificate2 constructor; if they
                    // are not a certificate it accepts, it throws and the catch below reports
                    // failure.
                    X509Certificate2 x509Cert = new X509Certificate2(certDataTemp);
                    issuer = x509Cert.Issuer;
                }

                //证书解密正确
                if (issuer != "")
                {
                    return new ChkMsg { rtnResut = true };
                }
                else
                    return new ChkMsg { rtnResut = false };
            }
            catch
            {
                // A certificate that throws while parsing is reported as a failure.
                return new ChkMsg { rtnResut = false };
            }
        }
    }

    /// <summary>
    /// 证书有效期检测
    /// </summary>
    [CheckMethod(GName = CheckGroup.f手机证书检测, Des_CN = "证书有效期检测",
            Xh = 74, AreaFlag = "MobileCert")]
    public class MobileCertValidDate : CheckBase
    {
        /// <summary>
        /// 检测
        /// </summary>
        /// <param name="obj">参数</param>
        /// <returns>检测结果</returns>
        public override ChkMsg Check(object obj)
        {
            // This method has no catch, so a read error or an unparsable certificate throws to the
            // caller of Check instead of returning a result.
            string encFilePath = DetectionContext.Instance.MobileCertEnc;
            string certData = "";
            // A missing certificate file counts as a pass, not a failure.
            if (System.IO.File.Exists(encFilePath))
            {
                // The file is decoded as UTF-8 and then re-encoded with Encoding.Default before
                // parsing.
                System.IO.StreamReader sr = new System.IO.StreamReader(encFilePath, System.Text.Encoding.UTF8);
                certData = sr.ReadToEnd();
                sr.Close();
                byte[] certDataTemp = Encoding.Default.GetBytes(certData);
                X509Certificate2 x509Cert = new X509Certificate2(certDataTemp);
                DateTime dt = System.DateTime.Now;
                // The first comparison detects expiry and the second a certificate that is not yet
                // valid; for example, with NotAfter yesterday, Compare(now, NotAfter) returns 1
                // and the check fails.
                if (System.DateTime.Compare(dt, x509Cert.NotAfter) > 0 || System.DateTime.Compare(x509Cert.NotBefore, dt) > 0)
                {
                    // The tip embeds both validity dates, formatted with the default local
                    // ToString, between the '#' and '@' markers.
                    return new ChkMsg { rtnResut = false, rtnExtends = new System.Collections.Generic.Dictionary<string, string>() { { "CheckMsgTip", "#证书有效期@" + x509Cert.NotBefore.ToString() + "@#至@" + x509Cert.NotAfter.ToString() + "@#请联系管理员续期" } } };
                }
                else
                {
                    return new ChkMsg { rtnResut = true };
                }
            }
            else
                return new ChkMsg { rtnResut = true };
        }
    }
    #endregion
}

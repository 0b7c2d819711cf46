/*
 * Checks that the certificate reached through the AlvoRioCA library lies inside its validity
 * window. Check initializes the CA with the type from DetectionContext, then initializes the
 * certificate and reads its end date as text. It takes the start as the later NotBefore of the
 * signing and encryption certificates, using GetStartTime. The check fails with a "code" entry
 * naming both dates when now is past the end or before the start.
 */
using MessageObject;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace IPCCheckServer.CheckBizlogic {
    [CheckMethod(GName = CheckGroup.b证书检测, Des_CN = "证书有效期检测", Xh = 6)]
    public class CheckCertValidDate : CheckBase {
        public override ChkMsg Check(object param) {
            // Both init calls must return 1. Otherwise, or when the end date is empty, control
            // falls through to close the CA and fail; a CAType that is not a number makes
            // int.Parse throw.
            if (AlvoRioCA.CAInit(int.Parse(DetectionContext.Instance.CAType)) == 1 && AlvoRioCA.EpCertInit(0, "", "") == 1) {
                string dt = AlvoRioCA.GetCertValidDate();
                if (string.IsNullOrEmpty(dt) == false) {
                    DateTime now = DateTime.Now;
                    DateTime endTime = Convert.ToDateTime(dt);
                    // If the signing certificate starts on 1 March and the encryption one on 5
                    // March, startTime is 5 March. A missing certificate gives DateTime.MinValue,
                    // so the other one wins.
                    var startTime = DateTime.Compare(GetStartTime(AlvoRioCA.GetCertConext()), GetStartTime(AlvoRioCA.GetCertEncrypt())) > 0 ? GetStartTime(AlvoRioCA.GetCertConext()) : GetStartTime(AlvoRioCA.GetCertEncrypt());//取证书签名证书与加密证书中较晚的生效日期（当前时间大于较晚生效时间）
                    if (DateTime.Compare(now, endTime) > 0 || DateTime.Compare(startTime, now) > 0)
                        return new ChkMsg() {
                            rtnResut = false,
                            rtnExtends = new Dictionary<string, string>() { { "code", "CertExpired(证书已过期:" + startTime + "--" + endTime + ")" } }
                        };

                    return new ChkMsg() { rtnResut = true };
                }
            }
            // EpCAClose runs only on this failing path; both returns inside the block leave before
            // it.
            AlvoRioCA.EpCAClose();
            return new ChkMsg() { rtnResut = false };
        }

        /// <summary>
        /// Converts the certificate string to bytes with the system default encoding and returns
        /// its NotBefore. Null or empty input yields DateTime.MinValue.
        /// </summary>
        private DateTime GetStartTime(string cert) {
            if (string.IsNullOrEmpty(cert) || cert.Equals("")) {
                return DateTime.MinValue;
            }
            var certBytes = Encoding.Default.GetBytes(cert);
            X509Certificate2 x509Cert = new X509Certificate2(certBytes);
            return x509Cert.NotBefore;
        }

        /// <summary>
        /// Returns false only when the certificate's NotBefore lies after the current time; null or
        /// empty input counts as true.
        /// </summary>
        private bool StartTimeIsTrue(string cert) {
            if (string.IsNullOrEmpty(cert) || cert.Equals("")) {
                return true;
            }
            var certBytes = Encoding.Default.GetBytes(cert);
            X509Certificate2 x509Cert = new X509Certificate2(certBytes);
            var startTime = x509Cert.NotBefore;
            if ((DateTime.Now - startTime).TotalDays < 0) {
                return false;
            }
            return true;
        }
    }
}

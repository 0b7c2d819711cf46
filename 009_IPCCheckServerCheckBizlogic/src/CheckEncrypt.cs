/*
 * Round-trips a fixed sample string through the AlvoRioCA encrypt and decrypt calls. It passes
 * when the decrypted text equals the original; otherwise it fails with "code" set to "02".
 */
using System;
using System.Collections.Generic;

namespace IPCCheckServer.CheckBizlogic {
    /// <summary>
    /// 加密解密检测
    /// </summary>
    [CheckMethod(GName = CheckGroup.b证书检测, Des_CN = "加密解密检测", Xh = 5)]
    public class CheckEncrypt : CheckBase {
        private string EncryptData;
        public override ChkMsg Check(object param) {
            string encData = AlvoRioCA.GetEncryptSK(EncryptData, "");

            string decData = AlvoRioCA.GetDecryptSK(encData);
            // The CA is closed after decryption and before the comparison, so it closes on both
            // outcomes.
            AlvoRioCA.EpCAClose();
            if (this.EncryptData.Equals(decData)) {
                return new ChkMsg() { rtnResut = true };
            }
            return new ChkMsg() { rtnResut = false, rtnExtends = new Dictionary<string, string>() { { "code", "02" } } };
        }

        /// <summary>
        /// The sample text mixes ASCII and Chinese characters.
        /// </summary>
        public CheckEncrypt() {
            this.EncryptData = "hellow方法";
        }
    }
}

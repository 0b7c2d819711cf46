/*
 * Wraps a native certificate-verification context held as an IntPtr. The constructor creates the
 * context. The Add and Set methods load root and intermediate CA certificates, CRLs, OCSP
 * responses, options, a verification time and ignored extensions into it. VerifyCert runs the
 * check, and GetCertPath, GetPublicKey, the policy-set getters and GetRevokeInfoSource read state
 * back from the same context. Dispose or the finalizer frees the context once. Calls that check a
 * native return value count only 1 as success; the throwing ones raise PkiException carrying that
 * value.
 */
namespace Netca.Pki {
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class CertVerify : System.Runtime.ConstrainedExecution.CriticalFinalizerObject, IDisposable {
        /// <summary>
        /// 证书校验选项
        /// </summary>
        public const int OptionUseV1Cert = 1; //使用V1证书
        public const int OptionUseAllCACert = 2; //使用所有证书作为CA
        public const int OptionIgnoreAllExt = 4; //忽略所有扩展项
        public const int OptionVerifyEERevoke = 8; //验证用户证书撤销
        public const int OptionVerifyCARevoke = 16; //验证CA证书撤销
        public const int OptionOnlineGetCACert = 32; //启用在线获取CA证书
        public const int OptionOnlineGetRevokeInfo = 64; //启用在线获取证书撤销信息
        public const int OptionNotVerifyTime = 128; //默认使用系统时间进行校验
        /// <summary>
        /// 启用canssl-4.2.9.160504新增加的校验选项
        /// </summary>
        public const int OptionCheckAkid = 256;          // 检查授权密钥标志
        public const int OptionUseGsmaNameConstraints = 512; // 启用GSMA的NameConstraints检查模式，此模式下,“firefox能信任的webpki证书可以签发电信设备安全证书”
        public const int OptionUseSystemCertStore = 2048; // 启用系统证书库的信任证书校验

        /// <summary>
        /// Set once the native context has been released, so a second Dispose or a later finalizer
        /// run does nothing.
        /// </summary>
        private bool disposed = false;

        private IntPtr handle;
        /// <summary>
        /// Takes ownership of a handle created elsewhere; Dispose and the finalizer will free it
        /// with NetcaPKICertFreeVerify like any other.
        /// </summary>
        internal CertVerify(IntPtr handle){
            this.handle = handle;
        }

        public CertVerify() {
            this.handle = Interop.NetcaPKICertNewVerify();
            // A zero handle means the allocation failed; the code comes from Util.GetLastError
            // because this call returns no status of its own.
            if(this.handle == IntPtr.Zero)
                throw new PkiException(Util.GetLastError(), "NetcaPKICertNewVerify fail");

        }

        /// <summary>
        /// 添加根证书
        /// </summary>
        /// <param name="cert"></param>
        public void AddRootCert(Certificate cert) {
            // The return value 1 means success; any other value becomes the PkiException code.
            int ret = Interop.NetcaPKICertVerifyAddRootCert(handle, cert.Handle);
            if (ret != 1) {
                throw new PkiException(ret, "NetcaPKICertVerifyAddRootCert fail");
            }
        }

        /// <summary>
        /// 添加中间CA证书
        /// </summary>
        /// <param name="cert"></param>
        public void AddCACert(Certificate cert) {
            int ret = Interop.NetcaPKICertVerifyAddCACert(handle, cert.Handle);
            if (ret != 1) {
                throw new PkiException(ret, "NetcaPKICertVerifyAddCACert fail");
            }
        }

        /// <summary>
        /// The options are single-bit flags (1, 2, 4 … 2048), so several are combined with bitwise
        /// OR into one value; for example OptionVerifyEERevoke | OptionVerifyCARevoke gives 24.
        /// </summary>
        public void SetOption(int option) {
            int ret = Interop.NetcaPKICertVerifySetOption(handle, option);
            if (ret != 1) {
                throw new PkiException(ret, "NetcaPKICertVerifySetOption fail");
            }
        }

        /// <summary>
        /// No return value is checked here, so whatever the helper does on failure is what the
        /// caller sees.
        /// </summary>
        public void SetParam(string param) {
            InteropHelper.NetcaPKICertVerifySetParam(handle, param);
        }

        /// <summary>
        /// 设置校验时间
        /// </summary>
        /// <param name="time"></param>
        public void SetVerifyTime(System.DateTime time) {
            // GetDateTimeString yields null when the conversion fails; that case throws with code
            // 0 before anything reaches the native context.
            string str = InteropHelper.GetDateTimeString(time);
            if (str == null) {
                throw new PkiException(0, "时间转换为UTC时间出错");
            }            
            InteropHelper.NetcaPKICertVerifySetVerifyTime(handle, str);
        }

        public void AddIgnoreExtension(string extOid) {
            InteropHelper.NetcaPKICertVerifyAddIgnoreExtension(handle, extOid);
        }

        /// <summary>
        /// Because the class derives from CriticalFinalizerObject, this finalizer still frees the
        /// native context when Dispose was never called.
        /// </summary>
        ~CertVerify() {
            this.Dispose(false);
        }
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both paths release the same single native context, so the disposing flag changes nothing
        /// here. Zeroing the handle together with the disposed flag keeps NetcaPKICertFreeVerify
        /// from running twice.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (!this.disposed) {
                if (this.handle != IntPtr.Zero) {
                    Interop.NetcaPKICertFreeVerify(this.handle);
                    this.handle = IntPtr.Zero;
                }
                this.disposed = true;
            }
        }

        public void AddCRL(byte[] crl, int offset, int len) {
            InteropHelper.NetcaPKICertVerifyAddCRL(handle, crl, offset, len);
        }

        public void AddCRL(byte[] crl) {
            // Whole-array overload; a null crl throws NullReferenceException on crl.Length before
            // the helper is called.
            InteropHelper.NetcaPKICertVerifyAddCRL(handle, crl, 0, crl.Length);
        }

        public void AddOCSP(byte[] ocsp, int offset, int len) {
            // Passes null as the certificate, unlike the overloads below that name the certificate
            // the response belongs to.
            InteropHelper.NetcaPKICertVerifyAddOCSP(handle, null, ocsp, offset, len);
        }

        public void AddOCSP(byte[] ocsp) {
            InteropHelper.NetcaPKICertVerifyAddOCSP(handle, null, ocsp, 0, ocsp.Length);
        }

        public void AddOCSP(Certificate cert, byte[] ocsp, int offset, int len) {
            InteropHelper.NetcaPKICertVerifyAddOCSP(handle, cert, ocsp, offset, len);
        }

        public void AddOCSP(Certificate cert, byte[] ocsp) {
            InteropHelper.NetcaPKICertVerifyAddOCSP(handle, cert, ocsp, 0, ocsp.Length);
        }

        /// <summary>
        /// Returns the native result code instead of throwing; any value other than 1 sets status
        /// to -1. On success the native status is remapped: 0 stays 0 and -2 becomes 3 (both also
        /// fill info), 1 stays 1, and every other value becomes 2. For example, native -2 yields
        /// status 3 with info set, and native 5 yields 2 with info null.
        /// </summary>
        public int VerifyCert(Certificate cert, out int status, out RevokedInfo info) {
            info = null;
            IntPtr revoked;
            int ret = Interop.NetcaPKICertVerify(handle, cert.Handle, out status, out revoked);
            if (ret != 1) {
                status = -1;
                return ret;
            }
            if (status == 0 || status == -2) { //status:0--已撤销，-2--证书已废弃
                try{
                    // The finally frees the native revoked record whether or not the RevokedInfo
                    // constructor succeeds.
                    info = new RevokedInfo(revoked);
                }finally{
                    Interop.NetcaPKICertFreeRevokedCert(revoked);
                }
                if (status == 0) {
                    status = 0;
                }
                else {
                    status = 3;
                }
            }
            else if (status == 1) {
                status = 1;
            }
            else {
                status = 2;
            }
            return ret;
        }

        public Certificate[] GetCertPath() {
            // A null array counts as failure and is reported with the last native error code.
            IntPtr[] certsresult = InteropHelper.NetcaPKICertVerifyGetCertPath(handle);
            if (certsresult == null) {
                throw new PkiException(Util.GetLastError(), "获取证书路径出错");
            }

            try {
                Certificate[] certs = new Certificate[certsresult.Length];
                for (int i = 0; i < certsresult.Length; i++) {
                    certs[i] = new Certificate(certsresult[i]);
                }
                return certs;
            }
            catch (Exception) {
                // If wrapping any element throws, every handle in the returned array is passed to
                // NetcaPKICertFreeCert before the exception is rethrown.
                for(int i=0;i<certsresult.Length;i++){
                    Interop.NetcaPKICertFreeCert(certsresult[i]);
                }
                throw;
            }
        }

        public PublicKey GetPublicKey(int purpose) {
            // The local named handle shadows the field, hence this.handle for the context. A zero
            // key handle returns null instead of throwing, and if wrapping fails the native key is
            // freed before rethrowing.
            IntPtr handle = Interop.NetcaPKICertVerifyGetPublicKey(this.handle, purpose);
            if (handle == IntPtr.Zero) return null;
            try {
                return new PublicKey(handle);
            }
            catch (Exception) {
                Interop.NetcaPKICryptoFreePublicKey(handle);
                throw;
            }
        }

        public string[] GetUserPolicySet() {
            return InteropHelper.NetcaPKICertVerifyGetUserPolicySet(handle);
        }

        public string[] GetAuthPolicySet() {
            return InteropHelper.NetcaPKICertVerifyGetAuthPolicySet(handle);
        }

        /// <summary>
        /// 添加ocsp va证书
        /// </summary>
        /// <param name="issuerCert"></param>
        /// <param name="vaCert"></param>
        public void AddOCSPVACert(Certificate issuerCert, Certificate vaCert) {
            // Both certificates' handles go to the native call; only a return of 1 counts as
            // success.
            int ret = Interop.NetcaPKICertVerifyAddOCSPVACert(handle, issuerCert.Handle, vaCert.Handle);
            if (ret != 1) {
                throw new PkiException(ret, "NetcaPKICertVerifyAddOCSPVACert fail");
            }
        }

        public RevokedInfoSource[] GetRevokeInfoSource(int index) {
            // The index is passed through unchanged, with no range check at this level.
            return InteropHelper.NetcaPKICertVerifyGetRevokeInfoSource(handle, index);
        }
    }
}

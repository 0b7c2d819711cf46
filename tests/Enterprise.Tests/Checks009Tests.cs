using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using IPCCheckServer.Bizlogic;
using IPCCheckServer.CheckBizlogic;
using MessageObject;
using Microsoft.Win32;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// 009 的环境检测：经执行器 Check 在临时的注册表、设置文件和证书上运行。
    /// </summary>
    public class Checks009Tests : IDisposable
    {
        public Checks009Tests()
        {
            CheckMachine.Reset();
        }

        public void Dispose()
        {
            AlvoRioCA.EpCAClose();
            Environment.SetEnvironmentVariable("ALVORIOCA_PFX", null);
            DetectionContext.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DetectionContext.SettingsFileName));
        }

        [Fact]
        public void Runner_KeepsItemsOfTheAreaAndOrdersThemByGroupThenXh()
        {
            CheckMachine.Settings("<CheckControls><Control Name='CheckSoapSDK'>true</Control><Control Name='CheckRootCA'>false</Control>"
                + "<Control Name='CheckFramework'>false</Control><Control Name='CheckAccess'>true</Control></CheckControls>");

            string[] general = new Check(string.Empty).Items.Select(i => i.Name).ToArray();
            Assert.Equal(new[] { "CheckEncrypt", "CheckCertValidDate", "CheckSoapSDK", "CheckAccess", "RegCheck", "SSLCheck", "TimeCheck",
                "CheckAddWebSite", "WebSafeSet", "FIPSCheck", "WordSaveAsPdfCheck", "CheckSysLanguage" }, general);

            var mobile = new Check("MobileCert").Items;
            Assert.Equal(new[] { "MobileCertCheck", "MobileCertValidDate", "CheckIEVersion_mpca", "CheckSysVersion_mpca" },
                mobile.Where(i => i.GName == CheckGroup.f手机证书检测).Select(i => i.Name).ToArray());
            Assert.Equal(general.Length + 4, mobile.Count);
            Assert.Equal("证书加解密检测", mobile.First(i => i.Name == "MobileCertCheck").Des_CN);
        }

        [Fact]
        public void Runner_RunsEveryCheckOnAPreparedMachine()
        {
            DateTime now = DateTime.Now;
            string device = CheckMachine.Pfx("device.pfx", CheckMachine.Cert("CN=投标人签名", now.AddDays(-10), now.AddYears(1)));
            Environment.SetEnvironmentVariable("ALVORIOCA_PFX", device);
            CheckMachine.Certificate root = CheckMachine.Cert("CN=Alvorio Test Root", now.AddDays(-1), now.AddYears(5));
            string expiredFile = Path.Combine(CheckMachine.Root, "enc.cer");
            File.WriteAllText(expiredFile, CheckMachine.Cert("CN=手机证书", now.AddYears(-2), now.AddDays(-1)).Pem);
            CheckMachine.Settings("<CAType>1</CAType><RootCA>Missing Root,Alvorio Test Root</RootCA><SignatureCheckType>9</SignatureCheckType>"
                + "<MobileCertEnc>" + expiredFile + "</MobileCertEnc><MobileCertSign>" + CheckMachine.Cert("CN=手机签名", now, now.AddDays(9)).Pem + "</MobileCertSign>"
                + "<AddressList><Address>http://www.example.com</Address><Address>https://127.0.0.1:8443</Address></AddressList>"
                + "<Versions><Version Name='CheckAlvorioCA'>1.0.0.0</Version></Versions><CheckControls>"
                + string.Concat(new[] { "CheckAccess", "CheckAlvorioCAVersion", "CheckAlvorioCaDotNetVersion", "CheckControl", "CheckFramework",
                    "CheckNSRgeistered", "CheckOfficeVersion", "CheckPaintService", "CheckSoapSDK", "CheckWord2Pdf" }.Select(n => "<Control Name='" + n + "'>true</Control>"))
                + "</CheckControls>");
            CheckMachine.Set(Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\Policies\System", "DisableRegistryTools", 1);
            CheckMachine.Set(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Control\Lsa\FipsAlgorithmPolicy", "Enabled", 1);
            CheckMachine.Set(Registry.CurrentUser, @"Control Panel\International", "LocaleName", "zh-CN");
            CheckMachine.Set(Registry.CurrentUser, @"Control Panel\International", "Locale", "00000409");
            CheckMachine.Set(Registry.ClassesRoot, @"Microsoft.ACE.OLEDB.12.0", "", "Microsoft Office 12.0 Access Database Engine OLE DB Provider");
            CheckMachine.Set(Registry.ClassesRoot, @"CLSID\{6B2C1A0E-0000-4000-8000-000000000001}\InprocServer32", "", @"C:\Windows\system32\ncsl.dll");
            CheckMachine.Set(Registry.ClassesRoot, @"Word.Application\CurVer", "", "Word.Application.10");
            CheckMachine.Set(Registry.ClassesRoot, @"MSSOAP.SoapClient30", "", "SoapClient30");
            X509Store store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(root.X509);
            try
            {
                var items = new Check("MobileCert").Run(false).ToDictionary(i => i.Name);

                Func<string, bool> passed = name => items[name].Result.rtnResut;
                Assert.True(passed("CheckEncrypt"));
                Assert.True(passed("CheckCertValidDate"));
                Assert.True(passed("CheckAccess"));
                // 测试主程序旁没有 c.a.win32.dll
                Assert.False(passed("CheckAlvorioCAVersion"));
                // Versions 中没有 CheckAlvorioCaDotNet：检测项抛出异常，执行器记为未通过
                Assert.False(passed("CheckAlvorioCaDotNetVersion"));
                Assert.Contains("CheckAlvorioCaDotNet", items["CheckAlvorioCaDotNetVersion"].Result.rtnExtends["CheckMsgTip"]);
                // 第一个根证书不存在：第二个在也不通过
                Assert.False(passed("CheckControl"));
                Assert.False(passed("CheckFramework"));
                Assert.True(passed("CheckNSRgeistered"));
                Assert.False(passed("CheckOfficeVersion"));
                Assert.False(passed("CheckPaintService"));
                Assert.True(passed("CheckSoapSDK"));
                Assert.False(passed("CheckWord2Pdf"));
                Assert.True(passed("MobileCertCheck"));
                Assert.False(passed("MobileCertValidDate"));
                Assert.StartsWith("#证书有效期@", items["MobileCertValidDate"].Result.rtnExtends["CheckMsgTip"]);
                Assert.True(passed("CheckIEVersion_mpca"));
                Assert.True(passed("CheckSysVersion_mpca"));
                // 主版本 5（XP/2003）才提示升级
                Assert.Equal(Environment.OSVersion.Version.Major == 5, items["CheckSysVersion_mpca"].Result.rtnExtends.ContainsKey("CheckMsgTip"));
                Assert.False(passed("RegCheck"));
                Assert.True(passed("SSLCheck"));
                Assert.True(passed("TimeCheck"));
                Assert.Equal("yyyy-MM-dd", CheckMachine.Get(Registry.CurrentUser, @"Control Panel\International", "sShortDate"));
                Assert.True(passed("CheckAddWebSite"));
                const string zoneMap = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap";
                Assert.Equal(2, CheckMachine.Get(Registry.CurrentUser, zoneMap + @"\Domains\www.example.com", "http"));
                Assert.Equal("127.0.0.1", CheckMachine.Get(Registry.CurrentUser, zoneMap + @"\Ranges\Range1", ":Range"));
                Assert.Equal(2, CheckMachine.Get(Registry.CurrentUser, zoneMap + @"\Ranges\Range1", "https"));
                Assert.True(passed("WebSafeSet"));
                using (RegistryKey approved = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Ext\PreApproved"))
                {
                    Assert.Equal(20, approved.SubKeyCount);
                }
                Assert.False(passed("FIPSCheck"));
                Assert.False(passed("WordSaveAsPdfCheck"));
                Assert.True(passed("CheckSysLanguage"));
                Assert.Equal("00000804", CheckMachine.Get(Registry.CurrentUser, @"Control Panel\International", "Locale"));
                Assert.All(items.Values, i => Assert.Null(i.RepairResult));

                // 再次检测：可信站点先删后加，不会重复
                new Check(string.Empty).Run(false);
                using (RegistryKey ranges = Registry.CurrentUser.OpenSubKey(zoneMap + @"\Ranges"))
                {
                    Assert.Equal(1, ranges.SubKeyCount);
                }
            }
            finally
            {
                store.Remove(root.X509);
                store.Close();
            }
        }

        [Fact]
        public void Runner_RepairsFailedItemsWhenAsked()
        {
            CheckMachine.Settings("");
            CheckMachine.Set(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Control\Lsa\FipsAlgorithmPolicy", "Enabled", 1);
            CheckMachine.Set(Registry.ClassesRoot, @"Word.Application\CurVer", "", "Word.Application.12");

            Check check = new Check(string.Empty);
            var items = check.Run(true).ToDictionary(i => i.Name);

            Assert.False(items["FIPSCheck"].Result.rtnResut);
            Assert.True(items["FIPSCheck"].RepairResult.rtnResut);
            Assert.Equal(0, CheckMachine.Get(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Control\Lsa\FipsAlgorithmPolicy", "Enabled"));
            // 修复运行程序目录下的加载项安装程序（替身），它在卸载列表中登记加载项
            Assert.False(items["WordSaveAsPdfCheck"].Result.rtnResut);
            Assert.True(items["WordSaveAsPdfCheck"].RepairResult.rtnResut);
            // 没有 Key 时加解密不通过，也没有修复办法
            Assert.Equal("02", items["CheckEncrypt"].Result.rtnExtends["code"]);
            Assert.False(items["CheckEncrypt"].RepairResult.rtnResut);
            Assert.Null(items["SSLCheck"].RepairResult);

            var again = check.Run(false).ToDictionary(i => i.Name);
            Assert.True(again["FIPSCheck"].Result.rtnResut);
            Assert.True(again["WordSaveAsPdfCheck"].Result.rtnResut);
        }

        [Fact]
        public void CheckCertValidDate_PassesInTheWindow_FailsExpiredOrBeforeTheEncryptionCertificatesStart()
        {
            DateTime now = DateTime.Now;
            CheckMachine.Settings("<CAType>1</CAType>");
            Environment.SetEnvironmentVariable("ALVORIOCA_PFX", CheckMachine.Pfx("good.pfx", CheckMachine.Cert("CN=签名", now.AddDays(-1), now.AddDays(30))));
            Assert.True(new CheckCertValidDate().Check(null).rtnResut);
            AlvoRioCA.EpCAClose();

            Environment.SetEnvironmentVariable("ALVORIOCA_PFX", CheckMachine.Pfx("expired.pfx", CheckMachine.Cert("CN=签名", now.AddYears(-2), now.AddDays(-1))));
            ChkMsg expired = new CheckCertValidDate().Check(null);
            Assert.False(expired.rtnResut);
            Assert.StartsWith("CertExpired(证书已过期:", expired.rtnExtends["code"]);
            AlvoRioCA.EpCAClose();

            // 加密证书尚未生效：取签名证书与加密证书中较晚的生效日期
            Environment.SetEnvironmentVariable("ALVORIOCA_PFX", CheckMachine.Pfx("later.pfx",
                CheckMachine.Cert("CN=签名", now.AddDays(-1), now.AddDays(30)), CheckMachine.Cert("CN=加密", now.AddDays(2), now.AddDays(30))));
            Assert.False(new CheckCertValidDate().Check(null).rtnResut);
        }

        [Fact]
        public void Checks_TreatAbsentRegistryValuesAsTheirDefaults()
        {
            CheckMachine.Settings("<SignatureCheckType>28</SignatureCheckType>");
            CheckMachine.Set(Registry.CurrentUser, @"Control Panel\International", "LocaleName", "zh-CN");

            // 没有 Locale：不改写，照样通过
            ChkMsg language = new CheckSysLanguage().Check(null);
            Assert.True(language.rtnResut);
            Assert.False(language.rtnExtends.ContainsKey("CheckMsgTip"));
            Assert.Null(CheckMachine.Get(Registry.CurrentUser, @"Control Panel\International", "Locale"));
            // 没有 FIPS 键：检测时建立它并通过，之后可以修复
            Assert.True(new FIPSCheck().Check(null).rtnResut);
            Assert.True(new FIPSCheck().Repair(null).rtnResut);
            // 没有注册表锁定策略
            Assert.True(new RegCheck().Check(null).rtnResut);
            // 没有 Office
            Assert.False(new CheckOfficeVersion().Check(null).rtnResut);
        }

        /// <summary>
        /// 测试用的机器：Mono 的注册表放在临时文件夹里，设置文件和证书也在那里生成。
        /// </summary>
        internal static class CheckMachine
        {
            public static readonly string Root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "checks009");

            static CheckMachine()
            {
                string home = Path.Combine(Root, "home");
                string machine = Path.Combine(Root, "registry");
                if (Directory.Exists(Root))
                {
                    Directory.Delete(Root, true);
                }
                Directory.CreateDirectory(home);
                // 子进程（安装程序）按 MONO_REGISTRY_PATH 找 HKLM；本进程的 Mono 注册表目录可能已定下（HOME 在启动时就读过），
                // 所以把两个存放目录直接指过去
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", machine);
                Type keyHandler = Type.GetType("Microsoft.Win32.KeyHandler, mscorlib");
                if (keyHandler != null)
                {
                    BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
                    keyHandler.GetField("user_store", flags).SetValue(null, Path.Combine(home, ".mono", "registry"));
                    keyHandler.GetField("machine_store", flags).SetValue(null, machine);
                    ((Hashtable)keyHandler.GetField("key_to_handler", flags).GetValue(null)).Clear();
                    ((Hashtable)keyHandler.GetField("dir_to_handler", flags).GetValue(null)).Clear();
                }
            }

            public static void Reset()
            {
                Registry.CurrentUser.DeleteSubKeyTree("Software", false);
                Registry.CurrentUser.DeleteSubKeyTree("Control Panel", false);
                Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE", false);
                Registry.LocalMachine.DeleteSubKeyTree("SYSTEM", false);
                foreach (string name in new[] { "CLSID", "Word.Application", "Microsoft.ACE.OLEDB.12.0", "MSSOAP.SoapClient30" })
                {
                    Registry.ClassesRoot.DeleteSubKeyTree(name, false);
                }
            }

            public static void Settings(string elements)
            {
                string path = Path.Combine(Root, "DetectionContext.xml");
                File.WriteAllText(path, "<DetectionContext>" + elements + "</DetectionContext>");
                DetectionContext.Load(path);
            }

            public static void Set(RegistryKey root, string key, string name, object value)
            {
                using (RegistryKey k = root.CreateSubKey(key))
                {
                    k.SetValue(name, value);
                }
            }

            public static object Get(RegistryKey root, string key, string name)
            {
                using (RegistryKey k = root.OpenSubKey(key))
                {
                    return k == null ? null : k.GetValue(name);
                }
            }

            internal class Certificate
            {
                public X509Certificate2 X509;
                public RSA Key;
                public string Pem => "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(X509.RawData) + "\n-----END CERTIFICATE-----\n";
            }

            /// <summary>
            /// 自签名 RSA 证书
            /// </summary>
            public static Certificate Cert(string subject, DateTime notBefore, DateTime notAfter)
            {
                Certificate cert;
                do
                {
                    RSA rsa = new RSACryptoServiceProvider(1024);
                    Mono.Security.X509.X509CertificateBuilder builder = new Mono.Security.X509.X509CertificateBuilder(3)
                    {
                        SerialNumber = Guid.NewGuid().ToByteArray(),
                        IssuerName = subject,
                        SubjectName = subject,
                        NotBefore = notBefore,
                        NotAfter = notAfter,
                        SubjectPublicKey = rsa,
                        Hash = "SHA256",
                    };
                    cert = new Certificate() { X509 = new X509Certificate2(builder.Sign(rsa)), Key = rsa };
                }
                // Mono 读回 PFX 时偶尔配不上私钥（约百分之一的密钥）：换一把密钥
                while (!new X509Certificate2(Pkcs12(cert), "").HasPrivateKey);
                return cert;
            }

            /// <summary>
            /// 把证书和私钥写成没有密码的 PFX 文件
            /// </summary>
            public static string Pfx(string fileName, params Certificate[] certs)
            {
                string path = Path.Combine(Root, fileName);
                File.WriteAllBytes(path, Pkcs12(certs));
                return path;
            }

            private static byte[] Pkcs12(params Certificate[] certs)
            {
                Mono.Security.X509.PKCS12 p12 = new Mono.Security.X509.PKCS12() { Password = "" };
                for (int i = 0; i < certs.Length; i++)
                {
                    Hashtable attrs = new Hashtable() { { Mono.Security.X509.PKCS9.localKeyId, new ArrayList() { new byte[] { (byte)(i + 1) } } } };
                    p12.AddCertificate(new Mono.Security.X509.X509Certificate(certs[i].X509.RawData), attrs);
                    p12.AddPkcs8ShroudedKeyBag(certs[i].Key, attrs);
                }
                return p12.GetBytes();
            }
        }
    }
}

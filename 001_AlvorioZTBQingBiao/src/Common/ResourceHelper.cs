/*
 * Reads string resources from the Properties.Resources table of the QingBiao assembly, which is
 * loaded from disk at run time. Each getter joins a fixed key prefix with the caller's DQInfo,
 * loads the assembly through LoadAssembly, asks a ResourceManager for that key and returns its
 * ToString(). It returns an empty string when the key is missing or when any step throws.
 * LoadAssembly takes the folder from the executable path, or from TBContext.BinPathQD while
 * TBContext.IsMockQD is set.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Alvorio.ZTB.QingBiao.Common
{
    public class ResourceHelper
    {
        /// <summary>
        /// 获取清单树形组态代码
        /// </summary>
        /// <param name="DQInfo"></param>
        /// <returns></returns>
        public static string GetQDInfo(string DQInfo)
        {
            try
            {
                string DQ = "GZ_QDTree_" + DQInfo;//GZ_QDTree_version+areaPath
                Assembly assembly = LoadAssembly("QingBiao");
                // If LoadAssembly returned null, this constructor throws ArgumentNullException and
                // the catch turns that into an empty string; the same holds in the two getters
                // below.
                ResourceManager rm = new ResourceManager("Alvorio.ZTB.QingBiao.Properties.Resources", assembly);

                object reValue = rm.GetObject(DQ);
                return (reValue == null) ? "" : reValue.ToString();
            }
            catch
            {
                return "";
            }
        }

        public static string GetQDHashTable(string DQInfo)
        {
            try
            {
                string DQ = "GZ_HashTable_" + DQInfo;
                Assembly assembly = LoadAssembly("QingBiao");
                ResourceManager rm = new ResourceManager("Alvorio.ZTB.QingBiao.Properties.Resources", assembly);

                object reValue = rm.GetObject(DQ);
                return (reValue == null) ? "" : reValue.ToString();
            }
            catch
            {
                return "";
            }
        }

        public static string GetQBInfo(string DQInfo)
        {
            try
            {
                string DQ = "";
                // QDHandAreaPath is empty when its folder is missing, so the same DQInfo reads a
                // GZ_TBTree_ key or a QD_TBTree_ key depending on what exists on disk.
                if (!string.IsNullOrEmpty(AlvoRioQD.context.QDHandAreaPath))
                {
                    DQ = "GZ_TBTree_" + DQInfo;
                }
                else
                {
                    DQ = "QD_TBTree_" + DQInfo;//QD_TBTree_version+areaPath
                }

                Assembly assembly = LoadAssembly("QingBiao");
                ResourceManager rm = new ResourceManager("Alvorio.ZTB.QingBiao.Properties.Resources", assembly);

                object reValue = rm.GetObject(DQ);
                return (reValue == null) ? "" : reValue.ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Returns null instead of throwing when loading fails, so callers must check for null or
        /// catch the error that a null causes later.
        /// </summary>
        public static Assembly LoadAssembly(string AssemblyName)
        {
            Assembly assembly;
            try
            {
                string ExePath = Application.ExecutablePath;
                string binPath = System.IO.Path.GetDirectoryName(ExePath);
                if (TBContext.IsMockQD)
                {
                    binPath = TBContext.BinPathQD;
                }
                // A name containing a backslash is treated as a subpath under binPath and always
                // gets .dll; a plain name prefers .dll, then .exe, and with neither present the
                // bare path reaches LoadFile, which fails and yields null.
                if (AssemblyName.Contains("\\"))
                {
                    assembly = Assembly.LoadFile(binPath + "\\" + AssemblyName + ".dll");
                }
                else
                {
                    string path = binPath + "\\" + AssemblyName;
                    if (System.IO.File.Exists(path + ".dll"))
                    {
                        path += ".dll";
                    }
                    else if (System.IO.File.Exists(path + ".exe"))
                    {
                        path += ".exe";
                    }
                    assembly = Assembly.LoadFile(path);
                }
            }
            catch (Exception)
            {
                assembly = null;
            }
            return assembly;
        }
    }
}

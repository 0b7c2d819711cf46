/*
 * Checks an XML file before import and returns an empty string when every check passes, or a
 * message string from the first check that fails. The file's version attribute is read once and
 * compared with the version in the shared context. It also decides which of two node paths is
 * used: key 4348 or key 7406. It chooses between two path prefixes for per-unit lookups: key 7922
 * or key 8340. The checks run in a fixed order: version, item attributes, code uniqueness,
 * authorization code, unit structure, fee-type counts, rate selection and formula evaluation. The
 * loaded documents are only read, never changed or saved.
 */
using Alvorio.ZTB.QingBiao.Common;
using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace Alvorio.ZTB.QingBiao.DQImplementation._243
{
    [AreaIdent("145", "", "", "1", "", "")]
    internal class LiaoNing145Imp : QDCommon
    {
        /// <summary>
        /// The returned pointer is read with Marshal.PtrToStringAnsi, so the native side must
        /// return a pointer to a null-terminated ANSI string.
        /// </summary>
        [DllImport("StringCal.Dll", EntryPoint="StringSet")]
        public static extern IntPtr StringSet(string content);

        /// <summary>
        /// Each check returns at once on failure, so later checks run only when all earlier ones
        /// pass. Failures from Load, such as a missing file or malformed XML, are not caught here
        /// and reach the caller. A missing node or attribute outside the project-name read throws
        /// instead of returning a message.
        /// </summary>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            // result stays empty and is returned only when all checks pass.
            string result = "";
            // Compared with the file's version using string Equals, which is ordinal and
            // case-sensitive.
            string qDVersion = base.context.QDVersion;
            string fileVersion = "";
            XmlDocument document = new XmlDocument();
            document.Load(XMLPath);
            XmlNode projectNode = null;
            // No try guards this read, so a file without the version node or attribute throws
            // NullReferenceException.
            fileVersion = document.SelectSingleNode(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3940)).Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3000)].Value;
            // The same three version values recur at every later version test, and they select the
            // key 4348 path. Any other version uses the key 7406 path.
            if ((fileVersion.Equals(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(6478)) || fileVersion.Equals(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7386))) || fileVersion.Equals(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7396)))
            {
                projectNode = document.SelectSingleNode(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4348));
            }
            else
            {
                projectNode = document.SelectSingleNode(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7406));
            }
            string projectName = "";
            try
            {
                // The catch covers both a null projectNode and a missing name attribute. Either
                // case returns the fixed message, before the version comparison runs.
                projectName = projectNode.Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5086)].Value;
            }
            catch
            {
                return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7442);
            }
            // On a mismatch, the message depends on whether the expected version is one of the
            // three set values. If it is, the message embeds the project name, the expected
            // version, the file version and the expected version again. Otherwise it names only
            // the project.
            if (!qDVersion.Equals(fileVersion))
            {
                if ((qDVersion.Equals(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(6478)) || qDVersion.Equals(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7386))) || qDVersion.Equals(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7396)))
                {
                    return ((((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7468) + projectName) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7484)) + qDVersion) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7526)) + fileVersion + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7554) + qDVersion + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7598);
                }
                return (l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7468) + projectName) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7610);
            }
            // From here on fileVersion equals qDVersion, so the re-read attribute below gives the
            // same answer as the earlier path choice.
            XmlNodeList itemNodes = document.SelectNodes(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7406));
            if (((document.SelectSingleNode(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3940)).Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3000)].Value.Equals(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(6478)) || document.SelectSingleNode(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3940)).Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3000)].Value.Equals(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7386))) || document.SelectSingleNode(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3940)).Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3000)].Value.Equals(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7396))))
            {
                itemNodes = document.SelectNodes(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4348));
            }
            // Each item needs both tested attributes. A missing one makes the indexer return null,
            // and reading Value then throws. The first item that matches either forbidden value
            // ends the method with that value's message.
            for (int i = 0; i < itemNodes.Count; i++)
            {
                if (itemNodes[i].Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7690)].Value == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7706))
                {
                    return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7728);
                }
                if (itemNodes[i].Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7758)].Value == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7782))
                {
                    return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7804);
                }
            }
            // codeList holds each seen code lower-cased and wrapped in the key 5106 delimiter on
            // both sides. Testing for delimiter+code+delimiter means one code cannot match as a
            // fragment of a longer one. For example, after the code A1 is added, a later a1 builds
            // the same wrapped lower-case string and is reported as a duplicate, using its
            // original casing.
            string codeList = "";
            XmlNodeList codeNodes = document.SelectNodes(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7406));
            if (((document.SelectSingleNode(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3940)).Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3000)].Value.Equals(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(6478)) || document.SelectSingleNode(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3940)).Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3000)].Value.Equals(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7386))) || document.SelectSingleNode(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3940)).Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3000)].Value.Equals(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7396))))
            {
                codeNodes = document.SelectNodes(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4348));
            }
            foreach (XmlElement element in codeNodes)
            {
                // GetAttribute returns an empty string for a missing attribute, so absent and
                // blank are treated alike. An element is rejected only when both attributes are
                // blank. An element with only the key 7858 attribute still passes, and it adds an
                // empty code to codeList.
                if ((string.IsNullOrEmpty(element.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7842)).Trim()) && string.IsNullOrEmpty(element.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7858)).Trim())))
                {
                    return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7874);
                }
                if (codeList.Contains((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5106) + element.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7842)).ToLower()) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5106)))
                {
                    return (l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7896) + element.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7842))) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7912);
                }
                codeList = (codeList + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5106) + element.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7842)).ToLower()) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5106);
            }
            // Not guarded, so a project node without this attribute throws here.
            string authCode = projectNode.Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2412)].Value;
            // The raw attribute goes through the native StringSet call before it is matched
            // against the allowed codes.
            authCode = Marshal.PtrToStringAnsi(StringSet(authCode));
            XmlDocument authDocument = new XmlDocument();
            // The allowed-code list comes from an XML resource embedded in the assembly. The area
            // name from AlvoRioQD.GetProjectInfor() picks the node. If no node matches the area,
            // areaNode is null and the loop below throws.
            authDocument.LoadXml(Alvorio.ZTB.QingBiao.Properties.Resources.开放接口授权码);
            XmlNode areaNode = authDocument.SelectSingleNode((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5808) + AlvoRioQD.GetProjectInfor().AreaName) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5870));
            string allowedCodes = "";
            bool authorized = false;
            // Each child's attribute value is joined with the key 5890 separator. A trailing ','
            // is then stripped, and the list is split on ','.
            foreach (XmlNode codeNode in areaNode.ChildNodes)
            {
                allowedCodes = (allowedCodes + codeNode.Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5878)].Value) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5890);
            }
            if (allowedCodes.EndsWith(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5890)))
            {
                allowedCodes = allowedCodes.TrimEnd(new char[] { ',' });
            }
            // Authorization is a substring test: authCode passes if it contains any one allowed
            // code. The loop does not stop early, but the result is the same.
            foreach (string code in allowedCodes.Split(new char[] { ',' }))
            {
                if (authCode.Contains(code))
                {
                    authorized = true;
                }
            }
            // The failure is logged before the message is returned, so the log records a rejected
            // authorization code even though the caller only sees the message.
            if (!authorized)
            {
                Golobal.Log.Error(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2794));
                return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2736);
            }
            // Unlike the earlier path choices, this one depends on node count. The key 4348 path
            // is used only when the key 7406 path matches nothing.
            XmlNodeList unitNodes = document.SelectNodes(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7406));
            if (unitNodes.Count == 0)
            {
                unitNodes = document.SelectNodes(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4348));
            }
            for (int j = 0; j < unitNodes.Count; j++)
            {
                // Files whose version is the key 7386 or key 7396 value skip the structure check
                // entirely. The key 6478 version uses prefix key 7922, and any version outside the
                // set uses prefix key 8340.
                if (!(document.SelectSingleNode(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3940)).Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3000)].Value.Equals(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7386)) || document.SelectSingleNode(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3940)).Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3000)].Value.Equals(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7396))))
                {
                    if (document.SelectSingleNode(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3940)).Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3000)].Value.Equals(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(6478)))
                    {
                        string unitCode = unitNodes.Item(j).Attributes.GetNamedItem(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7842)).Value;
                        // Lookup paths are built as prefix + unit code + suffix. If a unit has
                        // nodes at both the key 7996 and key 8058 suffixes, that returns the key
                        // 8118 message.
                        XmlNode firstNode = document.SelectSingleNode(((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7922) + unitCode) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7996)));
                        XmlNode secondNode = document.SelectSingleNode(((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7922) + unitCode) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8058)));
                        if ((firstNode != null) && (secondNode != null))
                        {
                            return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8118);
                        }
                        // When only the key 8058 node exists, a node at the key 8184 or key 8270
                        // suffix returns the same key 8118 message.
                        if (secondNode != null)
                        {
                            if (document.SelectSingleNode(((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7922) + unitCode) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8184))) != null)
                            {
                                return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8118);
                            }
                            if (document.SelectSingleNode(((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7922) + unitCode) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8270))) != null)
                            {
                                return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8118);
                            }
                        }
                    }
                    else
                    {
                        string unitCode = unitNodes.Item(j).Attributes.GetNamedItem(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7842)).Value;
                        // Same rule as the branch above, but every path is built with prefix key
                        // 8340.
                        XmlNode firstNode = document.SelectSingleNode(((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8340) + unitCode) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7996)));
                        XmlNode secondNode = document.SelectSingleNode(((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8340) + unitCode) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8058)));
                        if ((firstNode != null) && (secondNode != null))
                        {
                            return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8118);
                        }
                        if (secondNode != null)
                        {
                            if (document.SelectSingleNode(((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8340) + unitCode) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8184))) != null)
                            {
                                return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8118);
                            }
                            if (document.SelectSingleNode(((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8340) + unitCode) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8270))) != null)
                            {
                                return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8118);
                            }
                        }
                    }
                }
            }
            // Every unit must have a fee node at the key 8396 suffix, or the key 8414 message is
            // returned. If the key 7406 list is empty, the key 4348 list and prefix key 7922 are
            // used. Otherwise the key 7406 list and prefix key 8340 are used.
            XmlNodeList feeUnitNodes = document.SelectNodes(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7406));
            if (feeUnitNodes.Count == 0)
            {
                feeUnitNodes = document.SelectNodes(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4348));
                for (int k = 0; k < feeUnitNodes.Count; k++)
                {
                    string unitCode = feeUnitNodes.Item(k).Attributes.GetNamedItem(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7842)).Value;
                    XmlNode feeNode = document.SelectSingleNode(((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7922) + unitCode) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8396)));
                    if (feeNode == null)
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8414);
                    }
                    // Each fee type 1, 2, 3, 5, 7 and 8 must appear exactly once among the fee
                    // node's children. Other type values are counted nowhere and pass silently.
                    // For example, children typed 1,2,3,5,7,8,8 leave count8 at 2, which returns
                    // the key 8830 message. Children typed 1,2,3,5,7 leave count8 at 0, which
                    // returns the same message.
                    int count1 = 0;
                    int count2 = 0;
                    int count3 = 0;
                    int count5 = 0;
                    int count7 = 0;
                    int count8 = 0;
                    for (int m = 0; m < feeNode.ChildNodes.Count; m++)
                    {
                        // Convert.ToDecimal throws on non-numeric text. A child without this
                        // attribute makes GetNamedItem return null, which also throws.
                        decimal feeType = Convert.ToDecimal(feeNode.ChildNodes.Item(m).Attributes.GetNamedItem(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8464)).Value);
                        if (feeType == decimal.One)
                        {
                            count1++;
                        }
                        if (feeType == 2M)
                        {
                            count2++;
                        }
                        if (feeType == 3M)
                        {
                            count3++;
                        }
                        if (feeType == 5M)
                        {
                            count5++;
                        }
                        if (feeType == 7M)
                        {
                            count7++;
                        }
                        if (feeType == 8M)
                        {
                            count8++;
                        }
                    }
                    // The counts are tested in type order, so when several are wrong, only the
                    // message for the lowest failing type is returned.
                    if (count1 != 1)
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8478);
                    }
                    if (count2 != 1)
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8558);
                    }
                    if (count3 != 1)
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8628);
                    }
                    if (count5 != 1)
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8698);
                    }
                    if (count7 != 1)
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8764);
                    }
                    if (count8 != 1)
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8830);
                    }
                }
            }
            else
            {
                // Identical counting rules to the branch above, with paths built from prefix key
                // 8340.
                for (int n = 0; n < feeUnitNodes.Count; n++)
                {
                    string unitCode = feeUnitNodes.Item(n).Attributes.GetNamedItem(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7842)).Value;
                    XmlNode feeNode = document.SelectSingleNode(((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8340) + unitCode) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8396)));
                    if (feeNode == null)
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8414);
                    }
                    int count1 = 0;
                    int count2 = 0;
                    int count3 = 0;
                    int count5 = 0;
                    int count7 = 0;
                    int count8 = 0;
                    for (int m = 0; m < feeNode.ChildNodes.Count; m++)
                    {
                        // Same parsing as the other branch; a non-numeric or missing type
                        // attribute throws.
                        decimal feeType = Convert.ToDecimal(feeNode.ChildNodes.Item(m).Attributes.GetNamedItem(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8464)).Value);
                        if (feeType == decimal.One)
                        {
                            count1++;
                        }
                        if (feeType == 2M)
                        {
                            count2++;
                        }
                        if (feeType == 3M)
                        {
                            count3++;
                        }
                        if (feeType == 5M)
                        {
                            count5++;
                        }
                        if (feeType == 7M)
                        {
                            count7++;
                        }
                        if (feeType == 8M)
                        {
                            count8++;
                        }
                    }
                    if (count1 != 1)
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8478);
                    }
                    if (count2 != 1)
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8558);
                    }
                    if (count3 != 1)
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8628);
                    }
                    if (count5 != 1)
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8698);
                    }
                    if (count7 != 1)
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8764);
                    }
                    if (count8 != 1)
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8830);
                    }
                }
            }
            // The rate check repeats the branch test used for the fee check, so both checks cover
            // the same unit list with the same prefix.
            if (document.SelectNodes(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7406)).Count == 0)
            {
                document.SelectNodes(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4348));
                // feeUnitNodes still holds the list picked for the fee check, which in this branch
                // is the key 4348 list.
                for (int k = 0; k < feeUnitNodes.Count; k++)
                {
                    string unitCode = feeUnitNodes.Item(k).Attributes.GetNamedItem(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7842)).Value;
                    // The rate node is looked up at suffix key 8896 first, with suffix key 8942 as
                    // a fallback. If neither exists, the key 8972 message is returned.
                    XmlNode rateNode = document.SelectSingleNode(((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7922) + unitCode) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8896)));
                    if (rateNode == null)
                    {
                        rateNode = document.SelectSingleNode(((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7922) + unitCode) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8942)));
                    }
                    if (rateNode == null)
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8972);
                    }
                    // Counts children whose key 9024 attribute is numerically 1. Zero or one such
                    // child passes; two or more fail. For example, values 1,0,1 give selectedCount
                    // 2 and return the key 9036 message. Values 0,0 give 0 and pass.
                    int selectedCount = 0;
                    for (int m = 0; m < rateNode.ChildNodes.Count; m++)
                    {
                        if (Convert.ToDecimal(rateNode.ChildNodes.Item(m).Attributes.GetNamedItem(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9024)).Value) == decimal.One)
                        {
                            selectedCount++;
                        }
                    }
                    if ((selectedCount != 1) && (selectedCount != 0))
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9036);
                    }
                }
            }
            else
            {
                for (int n = 0; n < feeUnitNodes.Count; n++)
                {
                    string unitCode = feeUnitNodes.Item(n).Attributes.GetNamedItem(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7842)).Value;
                    // Same primary and fallback lookup as the branch above, built with prefix key
                    // 8340.
                    XmlNode rateNode = document.SelectSingleNode(((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8340) + unitCode) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8896)));
                    if (rateNode == null)
                    {
                        rateNode = document.SelectSingleNode(((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8340) + unitCode) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8942)));
                    }
                    if (rateNode == null)
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8972);
                    }
                    // Same zero-or-one rule on the selected children as the other branch.
                    int selectedCount = 0;
                    for (int m = 0; m < rateNode.ChildNodes.Count; m++)
                    {
                        if (Convert.ToDecimal(rateNode.ChildNodes.Item(m).Attributes.GetNamedItem(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9024)).Value) == decimal.One)
                        {
                            selectedCount++;
                        }
                    }
                    if ((selectedCount != 1) && (selectedCount != 0))
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9036);
                    }
                }
            }
            // Groups are read by their key 7858 code, and sub-nodes are found through prefix key
            // 9314 and suffix key 9374. Formula nodes for each sub-node are always looked up with
            // prefix key 7922, whatever version path was chosen earlier.
            XmlNodeList groupNodes = document.SelectNodes(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9096));
            // The fifteen variable names are replaced in each formula by a single fixed string.
            // This lets the calculator evaluate the formula without real values, so only its
            // syntax is tested.
            string[] variableNames = new string[] { l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9136), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9152), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9162), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9172), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9182), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9192), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9202), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9214), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9226), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9238), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9250), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9262), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9272), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9280), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9296) };
            for (int groupIndex = 0; groupIndex < groupNodes.Count; groupIndex++)
            {
                string groupCode = groupNodes.Item(groupIndex).Attributes.GetNamedItem(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7858)).Value;
                XmlNodeList subNodes = document.SelectNodes((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9314) + groupCode) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9374));
                for (int subIndex = 0; subIndex < subNodes.Count; subIndex++)
                {
                    // groupCode is overwritten with the sub-node's code. subNodes was already
                    // fetched, so the outer loop is not affected.
                    groupCode = subNodes.Item(subIndex).Attributes.GetNamedItem(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7842)).Value;
                    XmlNodeList formulaNodes = document.SelectNodes(((l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7922) + groupCode) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9396)));
                    for (int formulaIndex = 0; formulaIndex < formulaNodes.Count; formulaIndex++)
                    {
                        foreach (XmlNode formulaItem in formulaNodes[formulaIndex].ChildNodes)
                        {
                            string[] parts;
                            // The formula is upper-cased before normalizing, so variable matching
                            // is case-insensitive. The six Replace calls run in sequence, and each
                            // one sees the output of the one before, so their order matters.
                            string formula = formulaItem.Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9428)].Value.ToUpper();
                            formula = formula.Replace(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5112), "");
                            formula = formula.Replace(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9440), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9446));
                            formula = formula.Replace(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9452), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9458));
                            formula = formula.Replace(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9464), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9470));
                            formula = formula.Replace(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9476), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5666));
                            formula = formula.Replace(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9482), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9488));
                            formula = formula.Replace(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9494), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(6406));
                            // An empty formula is not evaluated and counts as valid.
                            if (formula != "")
                            {
                                // Splitting on the four operators and parentheses yields candidate
                                // tokens. Replace then acts on the whole formula string, so every
                                // occurrence of a matched name is substituted, not only the token
                                // at index p.
                                parts = formula.Split(new char[] { '+', '-', '*', '/', '(', ')' });
                                for (int p = 0; p < parts.Length; p++)
                                {
                                    if (Array.IndexOf<string>(variableNames, parts[p]) != -1)
                                    {
                                        formula = formula.Replace(parts[p], l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2934));
                                    }
                                }
                                // A new calculator is created for each formula. The rounded value
                                // is not kept: only whether GetValue and the decimal conversion
                                // complete without throwing matters. Any exception is logged and
                                // returns the key 9518 message.
                                BiaoJiaCalc calc = new BiaoJiaCalc();
                                try
                                {
                                    Math.Round(Convert.ToDecimal(calc.GetValue(formula)), 2, MidpointRounding.AwayFromZero);
                                }
                                catch
                                {
                                    Golobal.Log.Error(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9500));
                                    return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9518);
                                }
                            }
                        }
                    }
                }
            }
            // Reached only when every check passed, so the empty string signals a valid file.
            return result;
        }
    }
}

/*
 * Implements an area-specific variant of QDCommon whose behaviour depends on whether
 * context.QDVersion equals the string looked up with key 6478. On that version the overrides
 * stream the XML with forward-only readers, pass selected attribute values through the native
 * StringSet export, validate XML against XSD files under the application's startup folder and
 * write JSON snapshots of the decoded values; on other versions CheckQDXML defers to the base
 * class. CheckQDXML unzips the submitted archive into TemplatePath plus the 10150 string, and
 * QDImportCheck later scans that same folder through IsEncryptIDCorrect, so the import check sees
 * whatever the last unzip left there. XsdCheck and Doc_Validate share the ValidateInfos list.
 * CallQDCheck drives types loaded by reflection from two external assemblies, in a fixed order,
 * over one shared database connection.
 */
namespace Alvorio.ZTB.QingBiao.DQImplementation._131
{
    /// <summary>
    /// The first argument, "131", matches the _131 segment of the namespace; the other five
    /// arguments are empty strings.
    /// </summary>
    [Alvorio.ZTB.QingBiao.Common.AreaIdent("131", "", "", "", "", "")]
    internal class HeNan20Imp : Alvorio.ZTB.QingBiao.Common.QDCommon
    {
        /// <summary>
        /// Collects one message per validation event raised while XsdCheck runs; XsdCheck clears it
        /// at the start and returns this same instance, so a list a caller got from one XsdCheck
        /// call is emptied and refilled by the next call on this object.
        /// </summary>
        private System.Collections.Generic.List<string> ValidateInfos;
        /// <summary>
        /// Native export that takes a string and returns a pointer; each caller in this class turns
        /// the pointer back into text with Marshal.PtrToStringAnsi and then splits the result on
        /// '-' or ';'. PtrToStringAnsi returns null for a zero pointer, which later string calls on
        /// the result would then fail on.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("StringCal.Dll", EntryPoint = "StringSet")]
        public static extern System.IntPtr StringSet(string content);
        /// <summary>
        /// Creating the list here lets XsdCheck clear it and Doc_Validate append to it without a
        /// null check.
        /// </summary>
        public HeNan20Imp()
        {
            ValidateInfos = new System.Collections.Generic.List<string>();
        }
        /// <summary>
        /// Builds one result string from three pieces joined by the 2332 string: a fixed head part,
        /// a fixed type part, and the JSON of a three-column table. The table is filled by scanning
        /// the XML for elements named by the GC info. If GetEconGCInfo returns null or empty, the
        /// whole job goes to the base implementation with the path as adjusted below.
        /// </summary>
        public override string GenDQTable(string dllPath, string path, string XMType = "")
        {
            // On the 6478 version the input path is first mapped through GetEconTBFile;
            // GetOrgEconTBFile applies the reverse condition to the same mapping.
            if (context.QDVersion == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(6478))
            {
                path = Alvorio.ZTB.QingBiao.Common.ComFunction.GetEconTBFile(path);
            }
            // gcInfo is read from the shared helper rather than from any parameter, so the result
            // depends on state held outside this class.
            string gcInfo = Alvorio.ZTB.QingBiao.Common.ComFunction.GetEconGCInfo();
            if (string.IsNullOrEmpty(gcInfo))
            {
                return base.GenDQTable(dllPath, path, XMType);
            }
            // Both parts start empty and are overwritten with fixed lookups below, so neither
            // depends on the XML content.
            string headPart = "";
            string typePart = "";
            // The table name and its three column names come from fixed keys; the same column keys
            // are reused when rows are filled, so they must stay in step.
            System.Data.DataTable table = new System.Data.DataTable(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2268));
            table.Columns.Add(new System.Data.DataColumn(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2280)));
            table.Columns.Add(new System.Data.DataColumn(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2288)));
            table.Columns.Add(new System.Data.DataColumn(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2296)));
            // gcInfo is expected to hold at least three '|'-separated parts: [0] an element name,
            // [1] and [2] attribute names. With fewer parts, indexing gcParts[1] throws
            // IndexOutOfRangeException as soon as a matching element is read.
            string[] gcParts = gcInfo.Split('|');
            // The reader is forward-only, so each matching element is handled at the moment it is
            // reached; elements are counted in document order.
            System.Xml.XmlReader reader = System.Xml.XmlReader.Create(path);
            headPart = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2308);
            typePart = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2320);
            int index = 0;
            while (reader.Read())
            {
                // The match is an exact, case-sensitive comparison against the qualified name,
                // including any prefix, and it is made on start tags only, so end tags are not
                // counted twice.
                if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.Name == gcParts[0])
                {
                    // Incrementing before the row is built makes numbering start at 1. For
                    // example, gcInfo "A|b|c" and two <A> elements give the rows ("1", b of the
                    // first, c of the first) and ("2", b of the second, c of the second).
                    index++;
                    System.Data.DataRow row = table.NewRow();
                    row[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2280)] = index.ToString();
                    // GetAttribute returns null when the element lacks the named attribute, so
                    // such a cell carries no value rather than an empty string.
                    row[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2288)] = reader.GetAttribute(gcParts[1]);
                    row[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2296)] = reader.GetAttribute(gcParts[2]);
                    table.Rows.Add(row);
                }
            }
            reader.Close();
            // The same 2332 separator sits between the head and type parts and between the type
            // part and the JSON, so a consumer can split the result into exactly those three
            // sections, as long as the head and type parts do not themselves contain it.
            return headPart + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2332) + typePart + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2332) + Alvorio.ZTB.QingBiao.Common.JSONHelper.JsonSerializer(table);
        }
        /// <summary>
        /// Converts the XML to PDF by calling, through reflection, a method on the supplied object
        /// obj of type tp. It first tries a ten-string overload, then falls back to whatever single
        /// method GetMethod finds by name alone, called with five arguments.
        /// </summary>
        public override void ConvertXML2PDF(object obj, System.Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            // Only on the 6478 version and only when XMLPath has no file extension is the file
            // copied to a fixed temporary name, so the converter receives a path that ends in that
            // name.
            if (context.QDVersion == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(6478) && string.IsNullOrEmpty(System.IO.Path.GetExtension(XMLPath)))
            {
                // The copy target is built by plain string concatenation, so TemplateTmpPath must
                // already end with whatever separator the fixed name expects.
                string tmpFile = context.TemplateTmpPath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9840);
                if (System.IO.File.Exists(tmpFile))
                {
                    System.IO.File.Delete(tmpFile);
                }
                // overwrite: true would also replace an existing file; after the delete above the
                // target is normally absent, and the rest of the conversion then works on the copy
                // rather than the original.
                System.IO.File.Copy(XMLPath, tmpFile, overwrite: true);
                XMLPath = tmpFile;
            }
            // Type.GetMethod with a type array finds only a public method whose parameters are
            // exactly ten strings; any other overload is ignored here.
            System.Reflection.MethodInfo method = tp.GetMethod(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2940), new System.Type[10]
            {
                typeof(string),
                typeof(string),
                typeof(string),
                typeof(string),
                typeof(string),
                typeof(string),
                typeof(string),
                typeof(string),
                typeof(string),
                typeof(string)
            });
            // The ten-argument call passes a fixed first value, the five paths, XMType,
            // BiaoDuanType, AreaName, the first element of ExtFile (or "" when ExtFile is null)
            // and a trailing empty string. An ExtFile array of length zero throws
            // IndexOutOfRangeException here.
            if (method != null)
            {
                method.Invoke(obj, new object[10]
                {
                    l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2968),
                    XMLPath,
                    SMPDFFile,
                    CoverPDFFile,
                    OutPDF,
                    XMType,
                    BiaoDuanType,
                    AreaName,
                    ExtFile != null ? ExtFile[0] : "",
                    ""
                });
            }
            else
            {
                // The name-only lookup returns null when tp has no public method of that name, so
                // the Invoke below then throws NullReferenceException; if several public overloads
                // share the name, GetMethod throws AmbiguousMatchException instead.
                method = tp.GetMethod(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2940));
                // This fallback passes only the fixed first value and the four file paths, so
                // XMType, BiaoDuanType, AreaName and ExtFile do not reach the converter on this
                // route.
                method.Invoke(obj, new object[5]
                {
                    l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2968),
                    XMLPath,
                    SMPDFFile,
                    CoverPDFFile,
                    OutPDF
                });
            }
        }
        /// <summary>
        /// Returns "" when the imported file passes, otherwise one of several fixed message
        /// strings. On the 6478 version it decodes attributes through StringSet, writes up to three
        /// JSON snapshot files for one area and maps the TBType attribute to a message; on other
        /// versions it only compares a version attribute with context.QDVersion. Unlike GenDQTable,
        /// the path is mapped through GetEconTBFile whatever the version.
        /// </summary>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            XMLPath = Alvorio.ZTB.QingBiao.Common.ComFunction.GetEconTBFile(XMLPath);
            // value is shared by both branches: on the 6478 version it holds the decoded 9890
            // attribute, otherwise the version attribute read from the file.
            string value = "";
            try
            {
                // Any exception not caught by an inner handler ends at the outer catch and yields
                // the 2822 string, while the explicit returns inside yield 5146 or the composed
                // TBType message.
                if (context.QDVersion == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(6478))
                {
                    // Stays empty if no 10192 element is read, and becomes null if such an element
                    // lacks the 5580 attribute; both cases are handled after the loop.
                    string TBType = "";
                    System.Xml.XmlReader reader = System.Xml.XmlReader.Create(XMLPath);
                    while (reader.Read())
                    {
                        // Every 9866 element re-runs this block, so with several such elements the
                        // last decoded value wins and the snapshot files are rebuilt each time.
                        if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.Name == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9866))
                        {
                            try
                            {
                                // A failure in StringSet or in the conversion is swallowed and
                                // value keeps its earlier content. If the pointer is zero, value
                                // becomes null, and the value.Contains call after the loop then
                                // throws, ending at the outer 2822 return.
                                value = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(StringSet(reader.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9890))));
                            }
                            catch
                            {
                            }
                            // The snapshot work below happens only when the current project's
                            // AreaName equals the 9900 string; for other areas, only value and
                            // TBType are collected.
                            if (AlvoRioQD.GetProjectInfor().AreaName == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9900))
                            {
                                // The three snapshot files live under TemplateSavaPath: path
                                // receives the pair decoded from this element, and path2 and path3
                                // receive the rows gathered from the extracted files.
                                string path = context.TemplateSavaPath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9922);
                                string path2 = context.TemplateSavaPath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9948);
                                string path3 = context.TemplateSavaPath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(9986);
                                // Deleting all three first means a failed check leaves no stale
                                // snapshot from an earlier run.
                                Alvorio.ZTB.QingBiao.Common.FileOpi.Delete(path);
                                Alvorio.ZTB.QingBiao.Common.FileOpi.Delete(path2);
                                Alvorio.ZTB.QingBiao.Common.FileOpi.Delete(path3);
                                // Both the 10024 and 10034 attributes must be present; a missing
                                // one ends the check with 5146. The order matters, because the
                                // Trim calls on the next check would throw on a null.
                                if (reader.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10024)) == null || reader.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10034)) == null)
                                {
                                    Alvorio.ZTB.QingBiao.Common.FileOpi.Delete(path);
                                    return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5146);
                                }
                                // Whitespace-only values count as empty and are rejected the same
                                // way.
                                if (reader.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10024)).Trim() == "" || reader.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10034)).Trim() == "")
                                {
                                    Alvorio.ZTB.QingBiao.Common.FileOpi.Delete(path);
                                    return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5146);
                                }
                                try
                                {
                                    // Both values are decoded and then split on '-'. The 10024
                                    // value alone decides between the five-part and six-part
                                    // layout, and the 10034 value is indexed with the same layout.
                                    string value4 = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(StringSet(reader.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10024))));
                                    string value5 = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(StringSet(reader.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10034))));
                                    // Seven columns: the first holds a label (here the attribute
                                    // key itself), the next five hold decoded parts 0–4, and the
                                    // seventh holds part 5 or "". IsEncryptIDCorrect fills rows
                                    // with the same column keys.
                                    System.Data.DataTable dataTable = new System.Data.DataTable();
                                    dataTable.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10044));
                                    dataTable.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10066));
                                    dataTable.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10078));
                                    dataTable.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10088));
                                    dataTable.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10104));
                                    dataTable.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10116));
                                    dataTable.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10142));
                                    // Example: "a-b-c-d-e" gives five parts, so parts 0–4 fill the
                                    // middle columns and the seventh column is "". If the 10034
                                    // value has fewer parts than the 10024 value, its indexing
                                    // throws and the catch below returns 5146. A part count other
                                    // than 5 or 6 adds no rows, but the empty table is still
                                    // written.
                                    if (value4.Split('-').Length == 5)
                                    {
                                        System.Data.DataRow dataRow = dataTable.NewRow();
                                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10044)] = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10024);
                                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10066)] = value4.Split('-')[0];
                                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10078)] = value4.Split('-')[1];
                                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10088)] = value4.Split('-')[2];
                                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10104)] = value4.Split('-')[3];
                                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10116)] = value4.Split('-')[4];
                                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10142)] = "";
                                        dataTable.Rows.Add(dataRow);
                                        dataRow = dataTable.NewRow();
                                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10044)] = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10034);
                                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10066)] = value5.Split('-')[0];
                                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10078)] = value5.Split('-')[1];
                                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10088)] = value5.Split('-')[2];
                                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10104)] = value5.Split('-')[3];
                                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10116)] = value5.Split('-')[4];
                                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10142)] = "";
                                        dataTable.Rows.Add(dataRow);
                                    }
                                    else if (value4.Split('-').Length == 6)
                                    {
                                        // The six-part layout, for example "a-b-c-d-e-f", stores
                                        // the sixth part f in the seventh column for both rows.
                                        System.Data.DataRow dataRow2 = dataTable.NewRow();
                                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10044)] = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10024);
                                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10066)] = value4.Split('-')[0];
                                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10078)] = value4.Split('-')[1];
                                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10088)] = value4.Split('-')[2];
                                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10104)] = value4.Split('-')[3];
                                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10116)] = value4.Split('-')[4];
                                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10142)] = value4.Split('-')[5];
                                        dataTable.Rows.Add(dataRow2);
                                        dataRow2 = dataTable.NewRow();
                                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10044)] = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10034);
                                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10066)] = value5.Split('-')[0];
                                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10078)] = value5.Split('-')[1];
                                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10088)] = value5.Split('-')[2];
                                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10104)] = value5.Split('-')[3];
                                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10116)] = value5.Split('-')[4];
                                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10142)] = value5.Split('-')[5];
                                        dataTable.Rows.Add(dataRow2);
                                    }
                                    // The snapshot is written with Newtonsoft.Json, whereas
                                    // GenDQTable serializes through JSONHelper.
                                    System.IO.File.WriteAllText(path, Newtonsoft.Json.JsonConvert.SerializeObject(dataTable));
                                }
                                catch
                                {
                                    // Any failure while decoding, splitting or writing removes the
                                    // partly written path file and ends the check with 5146.
                                    Alvorio.ZTB.QingBiao.Common.FileOpi.Delete(path);
                                    return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5146);
                                }
                                // dataTable2 and dataTable3 collect, per extracted file, the
                                // decoded 10432 and 10456 values; they are filled by
                                // IsEncryptIDCorrect and written only if every checked file
                                // passes.
                                System.Data.DataTable dataTable2 = new System.Data.DataTable();
                                dataTable2.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10044));
                                dataTable2.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10066));
                                dataTable2.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10078));
                                dataTable2.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10088));
                                dataTable2.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10104));
                                dataTable2.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10116));
                                dataTable2.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10142));
                                System.Data.DataTable dataTable3 = new System.Data.DataTable();
                                dataTable3.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10044));
                                dataTable3.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10066));
                                dataTable3.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10078));
                                dataTable3.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10088));
                                dataTable3.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10104));
                                dataTable3.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10116));
                                dataTable3.Columns.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10142));
                                // Lists the folder that CheckQDXML unzips into; if the folder does
                                // not exist, DirectoryInfo.GetFiles throws and the outer catch
                                // returns 2822.
                                System.IO.FileInfo[] files = new System.IO.DirectoryInfo(context.TemplatePath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10150)).GetFiles();
                                for (int i = 0; i < files.Length; i++)
                                {
                                    System.IO.FileInfo fileInfo = files[i];
                                    // A file is checked only when its full path contains the 10184
                                    // string and does not contain the 10164 string; other files
                                    // are skipped and add no rows.
                                    if (!fileInfo.FullName.Contains(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10164)) && fileInfo.FullName.Contains(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10184)))
                                    {
                                        try
                                        {
                                            // The first file that fails, or that throws, stops the
                                            // scan. path2 and path3 are removed but path, written
                                            // above, is kept.
                                            if (!IsEncryptIDCorrect(fileInfo.FullName, dataTable2, dataTable3))
                                            {
                                                Alvorio.ZTB.QingBiao.Common.FileOpi.Delete(path2);
                                                Alvorio.ZTB.QingBiao.Common.FileOpi.Delete(path3);
                                                return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5146);
                                            }
                                        }
                                        catch
                                        {
                                            Alvorio.ZTB.QingBiao.Common.FileOpi.Delete(path2);
                                            Alvorio.ZTB.QingBiao.Common.FileOpi.Delete(path3);
                                            return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5146);
                                        }
                                    }
                                }
                                // Reached only when no checked file failed; if no file matched the
                                // filter, both tables are written with no rows.
                                System.IO.File.WriteAllText(path2, Newtonsoft.Json.JsonConvert.SerializeObject(dataTable2));
                                System.IO.File.WriteAllText(path3, Newtonsoft.Json.JsonConvert.SerializeObject(dataTable3));
                            }
                        }
                        // Checked on every node, independently of the 9866 block, so the last
                        // 10192 element in the document decides TBType.
                        if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.Name == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10192))
                        {
                            TBType = reader.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5580));
                        }
                    }
                    // From here on, value holds the last decoded 9890 attribute, or "" if no 9866
                    // element was found or decoding failed before the first assignment.
                    reader.Close();
                    // When value contains the 5106 string, the 5112 string is stripped and only
                    // the first ';' segment is tested for the 2430 string. In that case the
                    // original value must have non-empty segments 2 and 3.
                    if (value.Contains(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5106)))
                    {
                        if (value.Replace(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5112), "").Split(';')[0].Contains(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2430)))
                        {
                            try
                            {
                                // The split is on the unstripped value; fewer than four segments
                                // throws IndexOutOfRangeException, which the catch turns into the
                                // same 5146 result as an empty segment.
                                if (string.IsNullOrEmpty(value.Split(';')[2]) || string.IsNullOrEmpty(value.Split(';')[3]))
                                {
                                    return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5146);
                                }
                            }
                            catch
                            {
                                return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5146);
                            }
                        }
                    }
                    else if (value.Replace(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5112), "").Contains(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2430)))
                    {
                        // Without the 5106 marker, finding the 2430 string anywhere in the
                        // stripped value is enough to reject the file.
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5146);
                    }
                    // text is picked by an exact match of TBType against nine fixed strings; a
                    // null or unmatched TBType leaves it empty.
                    string text = "";
                    if (TBType != null)
                    {
                        if (TBType == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10234))
                        {
                            text = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10270);
                        }
                        else if (TBType == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2934))
                        {
                            text = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10280);
                        }
                        else if (TBType == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3594))
                        {
                            text = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10290);
                        }
                        else if (TBType == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5600))
                        {
                            text = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10300);
                        }
                        else if (TBType == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10240))
                        {
                            text = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10314);
                        }
                        else if (TBType == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10246))
                        {
                            text = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10332);
                        }
                        else if (TBType == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10252))
                        {
                            text = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10344);
                        }
                        else if (TBType == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10258))
                        {
                            text = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10354);
                        }
                        else if (TBType == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10264))
                        {
                            text = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10366);
                        }
                        else
                        {
                            text = "";
                        }
                    }
                    else
                    {
                        text = "";
                    }
                    // Only a TBType equal to the 10246 string reaches the final return of ""; any
                    // other value, including null or an unmatched type, returns the 10376 and
                    // 10390 strings wrapped around text.
                    if (TBType != l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10246))
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10376) + text + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10390);
                    }
                }
                else
                {
                    // On other versions the file is scanned only up to the first 2976 element, and
                    // its 3000 attribute is compared with context.QDVersion.
                    System.Xml.XmlReader reader2 = System.Xml.XmlReader.Create(XMLPath);
                    while (reader2.Read())
                    {
                        if (reader2.NodeType == System.Xml.XmlNodeType.Element && reader2.Name == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2976))
                        {
                            value = reader2.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3000));
                            // Stopping at the first match means later elements with the same name
                            // are not consulted.
                            break;
                        }
                    }
                    reader2.Close();
                    // A missing element leaves value as "", and a missing attribute makes it null;
                    // either way a mismatch with context.QDVersion yields 2822.
                    if (value != context.QDVersion)
                    {
                        return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2822);
                    }
                }
            }
            catch
            {
                // Any uncaught error, including an unreadable XML file, maps to the same message
                // as a version mismatch.
                return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2822);
            }
            // Reached when no check above returned early.
            return "";
        }
        /// <summary>
        /// Scans xmlPath for elements named by the 10420 string and, for each one, decodes its
        /// 10432 and 10456 attributes into a row of dtEncryptID1 and dtEncryptID2, labelled with
        /// the file name. It returns true only if at least one such element was processed and none
        /// failed. Rows from elements handled before a failure stay in the tables. It is static, so
        /// it works only through its parameters and StringSet.
        /// </summary>
        public static bool IsEncryptIDCorrect(string xmlPath, System.Data.DataTable dtEncryptID1, System.Data.DataTable dtEncryptID2)
        {
            // Stays false when the file has no 10420 element, so QDImportCheck treats such a file
            // as failing.
            bool result = false;
            System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(xmlPath);
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType != System.Xml.XmlNodeType.Element)
                {
                    continue;
                }
                string name = xmlReader.Name;
                // The name comparison is exact and case-sensitive; non-matching elements are
                // skipped without touching the tables.
                if (name == null || !(name == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10420)))
                {
                    continue;
                }
                try
                {
                    // Both attributes must exist on every matching element; a missing one fails
                    // the whole file at once.
                    if (xmlReader.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10432)) == null || xmlReader.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10456)) == null)
                    {
                        return false;
                    }
                    // Only the 10432 attribute must be non-blank; a blank 10456 is allowed and
                    // gives a row of empty values in dtEncryptID2 below.
                    if (xmlReader.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10432)).Trim() == "")
                    {
                        return false;
                    }
                    // The decoded text is split on '-': five parts fill columns two to six and
                    // leave the seventh "", six parts also fill the seventh, and any other count
                    // adds no row while the element still counts as passing.
                    string text = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(StringSet(xmlReader.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10432))));
                    if (text.Split('-').Length == 5)
                    {
                        System.Data.DataRow dataRow = dtEncryptID1.NewRow();
                        // The first column holds the file name without its directory, so rows from
                        // different files can be told apart.
                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10044)] = System.IO.Path.GetFileName(xmlPath);
                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10066)] = text.Split('-')[0];
                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10078)] = text.Split('-')[1];
                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10088)] = text.Split('-')[2];
                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10104)] = text.Split('-')[3];
                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10116)] = text.Split('-')[4];
                        dataRow[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10142)] = "";
                        dtEncryptID1.Rows.Add(dataRow);
                    }
                    else if (text.Split('-').Length == 6)
                    {
                        // Same layout as the five-part case, with part 5 in the seventh column;
                        // for example "a-b-c-d-e-f" ends with f.
                        System.Data.DataRow dataRow2 = dtEncryptID1.NewRow();
                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10044)] = System.IO.Path.GetFileName(xmlPath);
                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10066)] = text.Split('-')[0];
                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10078)] = text.Split('-')[1];
                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10088)] = text.Split('-')[2];
                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10104)] = text.Split('-')[3];
                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10116)] = text.Split('-')[4];
                        dataRow2[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10142)] = text.Split('-')[5];
                        dtEncryptID1.Rows.Add(dataRow2);
                    }
                    // Trim is safe here because a null 10456 attribute was already rejected above.
                    if (xmlReader.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10456)).Trim() != "")
                    {
                        // The second decoded value is split and stored the same way as the first,
                        // but into dtEncryptID2.
                        string text2 = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(StringSet(xmlReader.GetAttribute(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10456))));
                        if (text2.Split('-').Length == 5)
                        {
                            System.Data.DataRow dataRow3 = dtEncryptID2.NewRow();
                            dataRow3[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10044)] = System.IO.Path.GetFileName(xmlPath);
                            dataRow3[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10066)] = text2.Split('-')[0];
                            dataRow3[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10078)] = text2.Split('-')[1];
                            dataRow3[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10088)] = text2.Split('-')[2];
                            dataRow3[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10104)] = text2.Split('-')[3];
                            dataRow3[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10116)] = text2.Split('-')[4];
                            dataRow3[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10142)] = "";
                            dtEncryptID2.Rows.Add(dataRow3);
                        }
                        else if (text2.Split('-').Length == 6)
                        {
                            System.Data.DataRow dataRow4 = dtEncryptID2.NewRow();
                            dataRow4[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10044)] = System.IO.Path.GetFileName(xmlPath);
                            dataRow4[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10066)] = text2.Split('-')[0];
                            dataRow4[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10078)] = text2.Split('-')[1];
                            dataRow4[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10088)] = text2.Split('-')[2];
                            dataRow4[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10104)] = text2.Split('-')[3];
                            dataRow4[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10116)] = text2.Split('-')[4];
                            dataRow4[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10142)] = text2.Split('-')[5];
                            dtEncryptID2.Rows.Add(dataRow4);
                        }
                    }
                    else
                    {
                        // A blank 10456 attribute still produces a dtEncryptID2 row: the file name
                        // plus six empty strings, so each passing element adds exactly one row to
                        // dtEncryptID2.
                        System.Data.DataRow dataRow5 = dtEncryptID2.NewRow();
                        dataRow5[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10044)] = System.IO.Path.GetFileName(xmlPath);
                        dataRow5[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10066)] = "";
                        dataRow5[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10078)] = "";
                        dataRow5[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10088)] = "";
                        dataRow5[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10104)] = "";
                        dataRow5[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10116)] = "";
                        dataRow5[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10142)] = "";
                        dtEncryptID2.Rows.Add(dataRow5);
                    }
                }
                catch
                {
                    // A failure in decoding, splitting or filling the table, such as a null text
                    // from a zero pointer, rejects the file.
                    return false;
                }
                // Set after each element passes, so a later failing element still returns false
                // through the early returns.
                result = true;
            }
            xmlReader.Close();
            return result;
        }
        /// <summary>
        /// Returns a constant false, so in CheckQDXML the area-name checks alone decide whether the
        /// XSD validation runs.
        /// </summary>
        public bool IsNeedVersion4XsdCheck()
        {
            return false;
        }
        /// <summary>
        /// On the 6478 version it validates the submitted archive only for the two areas named by
        /// the 10480 and 10500 strings, and returns "" for every other area. It unzips XmlFilePath,
        /// validates the main file and each file listed in it against XSD files chosen by AreaName
        /// and an optional version value, and joins every message, each followed by the 5890
        /// string. On other versions the base class does the work.
        /// </summary>
        public override string CheckQDXML(string AreaName, string XmlFilePath, string clsDiQu, string clsProjectType, string clsBiaoDuanType, string strUseZBTempCode)
        {
            string strResult = "";
            if (context.QDVersion == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(6478))
            {
                // Because IsNeedVersion4XsdCheck returns false, this reduces to: return "" unless
                // the project's AreaName equals the 10480 or 10500 string.
                if (!IsNeedVersion4XsdCheck() && AlvoRioQD.GetProjectInfor().AreaName != l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10480) && AlvoRioQD.GetProjectInfor().AreaName != l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10500))
                {
                    return strResult;
                }
                _ = System.IO.Path.GetDirectoryName(XmlFilePath);
                try
                {
                    // The extraction folder is shared with QDImportCheck, which reads the files
                    // this unzip leaves behind.
                    string text = context.TemplatePath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10150);
                    if (System.IO.Directory.Exists(text))
                    {
                        // Removing the previous extraction first keeps files from an earlier
                        // archive out of both this validation and the later import check.
                        System.IO.Directory.Delete(text, recursive: true);
                    }
                    // XmlFilePath is therefore an archive, not a plain XML file; the main XML is
                    // expected inside it under the 10522 name.
                    new Alvorio.ZTB.QingBiao.Common.ZipFile().UnZipFile(XmlFilePath, text, "");
                    System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                    // With a null resolver, loading does not fetch external entities or DTDs
                    // referenced by the file.
                    xmlDocument.XmlResolver = null;
                    xmlDocument.Load(text + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10522));
                    // If the node is missing, xmlNode is null and the attribute read below throws
                    // into its empty catch, leaving value empty.
                    System.Xml.XmlNode xmlNode = xmlDocument.SelectSingleNode(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5536));
                    string value = "";
                    try
                    {
                        // value selects a versioned XSD: when it is empty, the default 10552 file
                        // under the area folder is used; otherwise the path includes value and the
                        // 10580 name.
                        value = xmlNode.Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3000)].Value;
                    }
                    catch
                    {
                    }
                    string path = System.Windows.Forms.Application.StartupPath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4796) + AreaName + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10552);
                    if (!string.IsNullOrEmpty(value))
                    {
                        path = System.Windows.Forms.Application.StartupPath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4796) + AreaName + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4802) + value + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10580);
                    }
                    // list receives the ValidateInfos instance returned by XsdCheck, so its
                    // messages must be copied out before the next XsdCheck call clears them.
                    System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
                    System.IO.Stream stream = null;
                    try
                    {
                        // The schema file is read fully into memory; a missing schema file throws
                        // here and is swallowed, so the main file then contributes no messages.
                        stream = new System.IO.MemoryStream(System.IO.File.ReadAllBytes(path));
                        // Messages for the main file come first in the result; an exception raised
                        // inside XsdCheck is swallowed the same way.
                        list = XsdCheck(text + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10522), stream);
                        if (list.Count > 0)
                        {
                            foreach (string item in list)
                            {
                                strResult = strResult + item + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5890);
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                    finally
                    {
                        // Closing in finally releases the schema stream even when XsdCheck throws.
                        if (stream != null)
                        {
                            stream.Close();
                        }
                    }
                    string text2 = "";
                    System.Collections.Generic.List<string> list2 = new System.Collections.Generic.List<string>();
                    // The second schema is picked the same way as the first, with the 10602
                    // default and the versioned 10630 name, and it applies to each listed
                    // sub-file.
                    string path2 = System.Windows.Forms.Application.StartupPath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4796) + AreaName + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10602);
                    if (!string.IsNullOrEmpty(value))
                    {
                        path2 = System.Windows.Forms.Application.StartupPath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4796) + AreaName + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4802) + value + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10630);
                    }
                    System.IO.Stream stream2 = null;
                    // Each node selected by the 10652 XPath names one extracted file through its
                    // 10768 attribute; the files are validated in document order.
                    foreach (System.Xml.XmlNode item2 in xmlDocument.SelectNodes(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10652)))
                    {
                        // Although the value is discarded, a missing 2296 attribute still throws
                        // NullReferenceException here. This line is outside the inner try, so the
                        // outer catch replaces all collected messages with the 10794 string.
                        _ = item2.Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2296)].Value;
                        // A missing 10768 attribute throws the same way, with the same effect.
                        text2 = item2.Attributes[l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10768)].Value;
                        try
                        {
                            // A fresh MemoryStream is built for each file because XsdCheck reads
                            // the schema stream to its end.
                            stream2 = new System.IO.MemoryStream(System.IO.File.ReadAllBytes(path2));
                            // The sub-file path is the extraction folder plus the 4796 separator
                            // plus the listed name; a file that cannot be read or validated is
                            // skipped silently by the catch below.
                            list2 = XsdCheck(text + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4796) + text2, stream2);
                            if (list2.Count <= 0)
                            {
                                continue;
                            }
                            foreach (string item3 in list2)
                            {
                                strResult = strResult + item3 + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5890);
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                        finally
                        {
                            if (stream2 != null)
                            {
                                stream2.Close();
                            }
                        }
                    }
                }
                catch (System.Exception)
                {
                    // Failures outside the inner handlers, such as a failed unzip or an unloadable
                    // main file, discard any messages collected so far and return only this fixed
                    // string.
                    strResult = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10794);
                }
            }
            else
            {
                // Other versions use the inherited check unchanged.
                strResult = base.CheckQDXML(AreaName, XmlFilePath, clsDiQu, clsProjectType, clsBiaoDuanType, strUseZBTempCode);
            }
            return strResult;
        }
        /// <summary>
        /// Validates the file at XmlFilePath against the one schema read from ss, collecting every
        /// validation event in ValidateInfos through Doc_Validate, and returns that shared list. It
        /// then reads the file once more with a plain XmlReader; an XmlException from that pass
        /// propagates to the caller.
        /// </summary>
        public System.Collections.Generic.List<string> XsdCheck(string XmlFilePath, System.IO.Stream ss)
        {
            // Clearing at the start keeps messages from an earlier call out of this result, even
            // if loading fails before validation.
            ValidateInfos.Clear();
            System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
            // As in CheckQDXML, a null resolver keeps loading from pulling in external resources.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(XmlFilePath);
            System.Xml.XmlReaderSettings xmlReaderSettings = new System.Xml.XmlReaderSettings();
            // ProhibitDtd = false lets the schema stream contain a DTD, which the reader would
            // otherwise reject.
            xmlReaderSettings.ProhibitDtd = false;
            using (System.Xml.XmlReader xmlSchema = System.Xml.XmlReader.Create(ss, xmlReaderSettings))
            {
                System.Xml.Schema.XmlSchemaSet xmlSchemaSet = new System.Xml.Schema.XmlSchemaSet();
                // A null target namespace tells XmlSchemaSet to take the namespace declared in the
                // schema itself.
                xmlSchemaSet.Add(null, xmlSchema);
                xmlDocument.Schemas = xmlSchemaSet;
                // Cleared again right before validation, so only events raised by this Validate
                // call are returned.
                ValidateInfos.Clear();
                // Because a handler is supplied, schema errors and warnings are reported through
                // Doc_Validate instead of being thrown, so validation goes on after the first
                // problem.
                xmlDocument.Validate(Doc_Validate);
            }
            System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(XmlFilePath);
            while (xmlReader.Read())
            {
                if (xmlReader.IsStartElement())
                {
                    xmlReader.Read();
                }
            }
            xmlReader.Close();
            // The returned list is the live field, not a copy.
            return ValidateInfos;
        }
        /// <summary>
        /// Turns one validation event into a message. When the event names an XML node, the message
        /// is prefixed with the node's path, built from ancestor names joined by the 4796
        /// separator, then the 10868 string. Both warnings and errors are recorded, because the
        /// severity is not checked.
        /// </summary>
        private void Doc_Validate(object sender, System.Xml.Schema.ValidationEventArgs e)
        {
            string text = "";
            // Other exception types, or an event without an exception, keep text empty, so the
            // message is recorded without a path.
            if (e.Exception is System.Xml.Schema.XmlSchemaValidationException)
            {
                object sourceObject = (e.Exception as System.Xml.Schema.XmlSchemaValidationException).SourceObject;
                System.Xml.XmlNode xmlNode = null;
                // For an attribute the path starts at its owner element; the attribute's own name
                // is not included.
                if (sourceObject is System.Xml.XmlAttribute)
                {
                    xmlNode = (sourceObject as System.Xml.XmlAttribute).OwnerElement;
                }
                else if (sourceObject is System.Xml.XmlNode)
                {
                    xmlNode = (sourceObject as System.Xml.XmlNode);
                }
                // The walk prepends each name until ParentNode is null, so for element C inside B
                // inside A the text reads from the document node's name down to C, with a
                // separator after each name.
                while (xmlNode != null)
                {
                    text = xmlNode.Name + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4796) + text;
                    xmlNode = xmlNode.ParentNode;
                }
                // The 10846 prefix, when present, is removed, so paths are reported relative to
                // that point.
                if (text.StartsWith(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10846)))
                {
                    text = text.Substring(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10846).Length);
                }
                // Trailing backslashes are trimmed, which removes a separator left at the end only
                // if the 4796 separator is a backslash.
                text = text.TrimEnd('\\');
            }
            string item;
            // Example: for text "A\B" the entry is "A\B", then the 10868 string, then the
            // validator's message.
            if (!string.IsNullOrEmpty(text))
            {
                string text2 = text;
                item = text2 + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(10868) + e.Message;
            }
            else
            {
                item = e.Message;
            }
            // Order of entries follows the order in which the validator raises events.
            ValidateInfos.Add(item);
        }
        /// <summary>
        /// Applies the reverse condition to GenDQTable: on the 6478 version the path is returned
        /// unchanged, and otherwise it is mapped through GetEconTBFile.
        /// </summary>
        public override string GetOrgEconTBFile(string econPath)
        {
            if (context.QDVersion == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(6478))
            {
                return econPath;
            }
            return Alvorio.ZTB.QingBiao.Common.ComFunction.GetEconTBFile(econPath);
        }
        /// <summary>
        /// Runs the check pipeline in a fixed order through reflection: the TB data through one
        /// writer type, the BD data through the same instance when BDQDXML is given, the ZB data
        /// through a second writer type, and finally two calls on a type from the QB assembly.
        /// Every step uses the same db and conn. A type, property, event or method missing by name
        /// or signature leads to a null reference or argument exception, and exceptions thrown
        /// inside invoked methods arrive wrapped in TargetInvocationException.
        /// </summary>
        public override void CallQDCheck(string PDFWriterDllPath, string QBDllPath, System.Data.Common.DbConnection conn, Microsoft.Practices.EnterpriseLibrary.Data.Database db, string ZBQDXML, string TBQDXML, string BDQDXML, string DQInfo)
        {
            // On versions other than 6478 the TB path is mapped through GetEconTBFile before its
            // bytes are read below.
            TBQDXML = GetOrgEconTBFile(TBQDXML);
            // Assembly.LoadFile loads the writer assembly from the given path; types are then
            // looked up by full name.
            System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFile(PDFWriterDllPath);
            System.Type type = assembly.GetType(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(6920));
            object obj = System.Activator.CreateInstance(type);
            // The 6968 event on the writer instance is wired to a handler on this object, so
            // progress or messages raised during the calls below reach this class.
            System.Reflection.EventInfo @event = type.GetEvent(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(6968));
            // GetType() returns the runtime type; with Instance | NonPublic the lookup finds
            // non-public instance methods declared on it or protected/internal ones inherited from
            // base classes, but not private methods of base classes.
            System.Reflection.MethodInfo method = GetType().GetMethod(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(6998), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // CreateDelegate throws if method is null or its signature does not fit the event's
            // handler type.
            System.Delegate handler = System.Delegate.CreateDelegate(@event.EventHandlerType, this, method);
            @event.AddEventHandler(obj, handler);
            // DQInfo is set before the first call on this instance and set again before the BD
            // calls below.
            type.GetProperty(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7036)).SetValue(obj, DQInfo, null);
            // The four-argument 7052 call runs before the eight-argument 7098 call on the same
            // instance, with the same two leading keys, 7070 and 7082.
            type.GetMethod(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7052), new System.Type[4]
            {
                typeof(string),
                typeof(string),
                typeof(Microsoft.Practices.EnterpriseLibrary.Data.Database),
                typeof(System.Data.Common.DbConnection)
            }).Invoke(obj, new object[4]
            {
                l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7070),
                l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7082),
                db,
                conn
            });
            // The TB file is passed as raw bytes read at call time, followed by the project's
            // XMType and BiaoDuanType.
            type.GetMethod(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7098), new System.Type[8]
            {
                typeof(string),
                typeof(string),
                typeof(string),
                typeof(byte[]),
                typeof(Microsoft.Practices.EnterpriseLibrary.Data.Database),
                typeof(System.Data.Common.DbConnection),
                typeof(string),
                typeof(string)
            }).Invoke(obj, new object[8]
            {
                l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7070),
                l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7082),
                l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7082),
                System.IO.File.ReadAllBytes(TBQDXML),
                db,
                conn,
                AlvoRioQD.GetProjectInfor().XMType,
                AlvoRioQD.GetProjectInfor().BiaoDuanType
            });
            // The BD pass repeats the same two calls on the same instance with the 7120 key in
            // place of 7082 and the BDQDXML bytes; a null or empty BDQDXML skips it.
            if (!string.IsNullOrEmpty(BDQDXML))
            {
                type.GetProperty(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7036)).SetValue(obj, DQInfo, null);
                type.GetMethod(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7052), new System.Type[4]
                {
                    typeof(string),
                    typeof(string),
                    typeof(Microsoft.Practices.EnterpriseLibrary.Data.Database),
                    typeof(System.Data.Common.DbConnection)
                }).Invoke(obj, new object[4]
                {
                    l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7070),
                    l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7120),
                    db,
                    conn
                });
                type.GetMethod(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7098), new System.Type[8]
                {
                    typeof(string),
                    typeof(string),
                    typeof(string),
                    typeof(byte[]),
                    typeof(Microsoft.Practices.EnterpriseLibrary.Data.Database),
                    typeof(System.Data.Common.DbConnection),
                    typeof(string),
                    typeof(string)
                }).Invoke(obj, new object[8]
                {
                    l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7070),
                    l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7120),
                    l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7120),
                    System.IO.File.ReadAllBytes(BDQDXML),
                    db,
                    conn,
                    AlvoRioQD.GetProjectInfor().XMType,
                    AlvoRioQD.GetProjectInfor().BiaoDuanType
                });
            }
            // A second writer type from the same assembly handles the ZB data, using smaller
            // overloads without the second and third string arguments.
            type = assembly.GetType(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7134));
            obj = System.Activator.CreateInstance(type);
            System.Reflection.EventInfo event2 = type.GetEvent(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(6968));
            // The same handler is looked up again and attached to the new instance, so its events
            // are received as well.
            method = GetType().GetMethod(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(6998), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            System.Delegate handler2 = System.Delegate.CreateDelegate(event2.EventHandlerType, this, method);
            event2.AddEventHandler(obj, handler2);
            type.GetProperty(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7036)).SetValue(obj, DQInfo, null);
            // The three-argument 7052 overload must exist on this type; the four-argument one used
            // above does not match this array.
            type.GetMethod(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7052), new System.Type[3]
            {
                typeof(string),
                typeof(Microsoft.Practices.EnterpriseLibrary.Data.Database),
                typeof(System.Data.Common.DbConnection)
            }).Invoke(obj, new object[3]
            {
                l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7070),
                db,
                conn
            });
            // The ZB file bytes are read only at this point, so a missing ZBQDXML throws after the
            // TB and BD calls have already run.
            type.GetMethod(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7098), new System.Type[6]
            {
                typeof(string),
                typeof(byte[]),
                typeof(Microsoft.Practices.EnterpriseLibrary.Data.Database),
                typeof(System.Data.Common.DbConnection),
                typeof(string),
                typeof(string)
            }).Invoke(obj, new object[6]
            {
                l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7070),
                System.IO.File.ReadAllBytes(ZBQDXML),
                db,
                conn,
                AlvoRioQD.GetProjectInfor().XMType,
                AlvoRioQD.GetProjectInfor().BiaoDuanType
            });
            // The final steps use a type from a separate assembly, and no event handler is
            // attached to it.
            assembly = System.Reflection.Assembly.LoadFile(QBDllPath);
            type = assembly.GetType(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7182));
            obj = System.Activator.CreateInstance(type);
            // The 7334 call receives DQInfo and XMType but no file data; it runs before the 7364
            // call.
            type.GetMethod(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7334), new System.Type[5]
            {
                typeof(string),
                typeof(Microsoft.Practices.EnterpriseLibrary.Data.Database),
                typeof(System.Data.Common.DbConnection),
                typeof(string),
                typeof(string)
            }).Invoke(obj, new object[5]
            {
                l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7070),
                db,
                conn,
                DQInfo,
                AlvoRioQD.GetProjectInfor().XMType
            });
            // The 7364 call reuses the 7070 and 7082 keys from the TB pass, adding DQInfo and
            // XMType after the database arguments.
            type.GetMethod(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7364), new System.Type[7]
            {
                typeof(string),
                typeof(string),
                typeof(string),
                typeof(Microsoft.Practices.EnterpriseLibrary.Data.Database),
                typeof(System.Data.Common.DbConnection),
                typeof(string),
                typeof(string)
            }).Invoke(obj, new object[7]
            {
                l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7070),
                l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7082),
                l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7082),
                db,
                conn,
                DQInfo,
                AlvoRioQD.GetProjectInfor().XMType
            });
        }
    }
}

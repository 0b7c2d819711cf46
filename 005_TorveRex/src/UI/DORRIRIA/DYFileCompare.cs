/*
 * Compares the imported package held in base.dyFileInfo against the project's own file set, which
 * is rebuilt from tmp\PBZB.xml under the template path. The result is a table with one row per
 * entry, marked 不变 (unchanged), 新增 (added), 修改 (modified) or 删除 (deleted), plus a NeedChange flag.
 * Tender rows are matched first by key and binary content. Project rows left unmatched become
 * deletions, and the same is done for the "other" file lists. Rows are then raised to modified
 * when XML fragments from each side hash differently; the static Get* helpers cut those fragments
 * out of a PBZB.xml. The DataView filters are reused from step to step, and matched project rows
 * are deleted from their views, so the order of the steps decides what is counted as deleted.
 */
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.Common;
using TorveRex.Bizlogic.@global;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace TorveRex.UI.DORRIRIA
{
    /// <summary>
    /// Overrides only the Load handler; dataGridView1, fileShowCtl1, tbfilelst, dyFileInfo,
    /// TBContext and AddValueToDT come from the base form.
    /// </summary>
    public class DYFileCompare : LorroLin.ViewZBFile.DYFileCompare
    {
        /// <summary>
        /// Builds the comparison table and leaves it in base.tbfilelst and the grid. The form
        /// closes before any table is built if the templates differ, or if the user declines when
        /// no FileType 107 row is present.
        /// </summary>
        protected override void DYFileCompare_Load(object sender, EventArgs e)
        {
            // MultIndex is chosen only when the project has a non-empty GCBH; otherwise it keeps
            // whatever value it already had.
            if (string.IsNullOrEmpty(base.TBContext.ProjectFileInfo.CurrentProject.GCBH) == false)
            {
                // BiaoDuanBM holds several codes joined by '★'. The index of the first code equal
                // to GCBH becomes MultIndex: "A★B★C" with GCBH "B" gives 1. If no code matches,
                // MultIndex is left unchanged.
                string[] gcbhlist = (base.dyFileInfo.BiaoDuanBM).Split('★');
                for (int i = 0; i < gcbhlist.Length; i++)
                {
                    if (gcbhlist[i] == base.TBContext.ProjectFileInfo.CurrentProject.GCBH)
                    {
                        base.dyFileInfo.MultIndex = i;
                        break;
                    }
                }
            }
            // Runs after MultIndex is set. dyFileInfo.UseZBTempCode is read only after this split.
            base.dyFileInfo.SeparateZBFile();
            // The package and the project must use the same template code; on a mismatch a warning
            // is shown and the form closes with an empty grid.
            if (base.dyFileInfo.UseZBTempCode != base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode)
            {
                MsgBoxA.ShowWarning("导入的答疑文件范本跟目前制作的文件范本不一致，请使用答疑文件新建！");
                base.Close();
                return;
            }
            /////////////////// 签章文件对比------------------------------
            DataView dv_DY_QZ = base.dyFileInfo.GetZBFileTender();
            // dv_DY_QZ keeps this filter to the end of the method, where its first row is opened
            // in the viewer.
            dv_DY_QZ.RowFilter = "FileType=107";
            if (dv_DY_QZ.Count == 0)
            {
                // Asks only when no FileType 107 row exists. Answering yes continues the
                // comparison, and no file is shown at the end.
                if (MsgBoxA.ShowQuestionYesNo("答疑文件中未找到说明文件，是否继续导入") == false)
                {
                    base.Close();
                    return;
                }
            }
            // Project-side data comes from tmp\PBZB.xml. The later comparisons read SMJ.xml,
            // HWQD.xml and similar files under tmp\ZB, so that folder is created before
            // SpearetePBZB runs.
            ZBFileInfo zbinfo = ZBFileInfo.CreateFormPBZB(TBContext, base.TBContext.GetTemplatePath() + "\\tmp\\PBZB.xml");
            zbinfo.TmpPath = base.TBContext.GetTemplatePath() + "\\tmp";
            if (Directory.Exists($"{zbinfo.TmpPath}\\ZB") == false)
                Directory.CreateDirectory($"{zbinfo.TmpPath}\\ZB");
            zbinfo.SpearetePBZB(base.TBContext.GetTemplatePath() + "\\tmp\\PBZB.xml");
            // Columns are added without a type, so they hold strings. A bool true passed as
            // NeedChange is stored as "True", which the later checks rely on.
            DataTable dt_dif = new DataTable();
            dt_dif.Columns.Add("FileCatalog");
            dt_dif.Columns.Add("RealName");
            dt_dif.Columns.Add("DisplayType");
            dt_dif.Columns.Add("ChangeDesc");
            dt_dif.Columns.Add("NeedChange");
            // dv_YST is the project side and dv_YM the package side. Each package row is looked up
            // among project rows with the same RealName, DisplayType and FileCatalog.
            DataView dv_YST = zbinfo.GetTBFileTender();
            DataView dv_YM = base.dyFileInfo.GetTBFileTender();
            foreach (DataRowView dryst in dv_YM)
            {
                // Single quotes are doubled so a name such as O'Neil becomes 'O''Neil' and the
                // filter expression stays valid.
                dv_YST.RowFilter = "RealName='" + dryst["RealName"].ToString().Replace("'", "''") + "' and DisplayType='" + dryst["DisplayType"].ToString().Replace("'", "''") + "' and FileCatalog='" + dryst["FileCatalog"].ToString().Replace("'", "''") + "'";
                var binfile_left = dryst["BinFile"] as byte[];
                // A package row with no binary content is not compared by content, except when its
                // DisplayType is 11. It is unchanged if a project row with the same key exists,
                // otherwise added. The project match is not deleted here; the deletion pass below
                // checks such rows against the package again, so they are not reported as deleted.
                if (dryst["DisplayType"].ToString() != "11" && (binfile_left == null || binfile_left.Length == 0))
                {
                    if (dv_YST.Count > 0)
                    {
                        base.AddValueToDT(dt_dif, dryst["FileCatalog"], dryst["RealName"], dryst["DisplayType"], "不变", false);
                        continue;
                    }
                    else
                    {
                        base.AddValueToDT(dt_dif, dryst["FileCatalog"], dryst["RealName"], dryst["DisplayType"], "新增", true);
                        continue;
                    }
                }
                if (dv_YST.Count > 0)
                {
                    // Both values are read before Delete, because the row leaves the view once it
                    // is deleted. Deleting consumes the match: a second package row with the same
                    // key meets the next project row, and only unmatched project rows reach the
                    // deletion pass.
                    var binfile_right = dv_YST[0]["BinFile"] as byte[];
                    var datatype_right = dv_YST[0]["IsNeedQianZhang"].ToString();
                    var datatype_left = dryst["IsNeedQianZhang"].ToString();
                    dv_YST[0].Delete();
                    // Unchanged only when ComparyBinFile reports the binaries equal and the
                    // IsNeedQianZhang text is identical on both sides; any other case is modified.
                    if (ComFunction.ComparyBinFile(binfile_right, binfile_left) && datatype_left.Equals(datatype_right))
                    {
                        base.AddValueToDT(dt_dif, dryst["FileCatalog"], dryst["RealName"], dryst["DisplayType"], "不变", false);
                    }
                    else
                    {
                        base.AddValueToDT(dt_dif, dryst["FileCatalog"], dryst["RealName"], dryst["DisplayType"], "修改", true);
                    }
                }
                else
                {
                    // No project row with this key, so the package entry is new.
                    base.AddValueToDT(dt_dif, dryst["FileCatalog"], dryst["RealName"], dryst["DisplayType"], "新增", true);

                }
            }

            //待制作和施工文件中,存在,而答疑文件中不存在(删除操作)
            dv_YST.RowFilter = "DisplayType not in (-1,23,12,1,18)";
            // Walks the project rows not consumed above, leaving out DisplayType -1, 23, 12, 1 and
            // 18. A row with empty content counts as deleted only if the package has no row with
            // the same key. A row of DisplayType 10 that has content is skipped. Every other row
            // counts as deleted.
            foreach (DataRowView dryst in dv_YST)
            {
                var binfile_left = dryst["BinFile"] as byte[];
                if (binfile_left == null || binfile_left.Length == 0)
                {
                    // This reassigns dv_YM's filter. dv_YM is replaced at the next stage, so the
                    // narrowed view is not reused.
                    dv_YM.RowFilter = "RealName='" + dryst["RealName"].ToString().Replace("'", "''") + "' and DisplayType='" + dryst["DisplayType"].ToString().Replace("'", "''") + "' and FileCatalog='" + dryst["FileCatalog"].ToString().Replace("'", "''") + "'";
                    if (dv_YM.Count == 0)
                    {
                        base.AddValueToDT(dt_dif, dryst["FileCatalog"], dryst["RealName"], dryst["DisplayType"], "删除", true);
                    }
                }
                else if (dryst["DisplayType"].ToString() == "10")//初始化不因该有删除操作
                    continue;
                else
                {
                    base.AddValueToDT(dt_dif, dryst["FileCatalog"], dryst["RealName"], dryst["DisplayType"], "删除", true);

                }
            }

            //对比目录
            var drs_type23 = dt_dif.Select("DisplayType in (23,5,6,7,14)");
            // Rows of DisplayType 23, 5, 6, 7 or 14 that are tested against 不变 get a chapter-level
            // check. Each side's chapter file is located from its SMJ.xml and PBZB.xml by the
            // row's FileCatalog, and a true result from CompareXML2 turns the row into modified.
            foreach (var item23 in drs_type23)
            {
                if (item23["ChangeDesc"] == "不变")
                {
                    // Project-side paths sit under the template tmp folder; package-side paths sit
                    // under dyFileInfo.TmpPath\ZB.
                    var PF_Chapter = ComFunction.GetSMJFilePath($"{base.TBContext.GetTemplatePath()}\\tmp\\ZB\\SMJ.xml", $"{base.TBContext.GetTemplatePath()}\\tmp\\PBZB.xml", item23["FileCatalog"].ToString());
                    var YST_Chapter = ComFunction.GetSMJFilePath($"{base.dyFileInfo.TmpPath}\\ZB\\SMJ.xml", $"{base.dyFileInfo.TmpPath}\\ZB\\PBZB.xml", item23["FileCatalog"].ToString());
                    var dyxxMD5In = ComFunction.CompareXML2(PF_Chapter, YST_Chapter);
                    if (dyxxMD5In)
                    {
                        item23["ChangeDesc"] = "修改";
                        item23["NeedChange"] = true;
                    }
                }
            }

            // A DisplayType 23 row still tested as 不变 becomes modified if any DisplayType 24 row
            // under it is flagged. The LIKE prefix makes catalog "03" cover "0301" and "0302".
            // This runs after the chapter check above, so it sees that check's results.
            var drs_other_type23 = dt_dif.Select("DisplayType in (23)");
            foreach (var item23 in drs_other_type23)
            {
                if (item23["ChangeDesc"] == "不变")
                {
                    // Same quote doubling as the filters above, applied to the prefix before the
                    // '%' wildcard.
                    var others = dt_dif.Select("FileCatalog like '" + item23["FileCatalog"].ToString().Replace("'", "''") + "%' and DisplayType in (24)");
                    foreach (var o in others)
                    {
                        // NeedChange is a string column, so the flag is compared with the text
                        // "True". The first flagged child is enough, hence the break.
                        if (o["NeedChange"].ToString() == "True")
                        {
                            item23["ChangeDesc"] = "修改";
                            item23["NeedChange"] = true;
                            break;
                        }
                    }
                }
            }


            //查找受施工文件是否产生了变化()
            dv_YST = zbinfo.GetTBFileTenderOther();
            // The "other" file lists are matched by RealName only, and every row they produce is
            // recorded with DisplayType "10".
            dv_YM = base.dyFileInfo.GetTBFileTenderOther();
            foreach (DataRowView dryst in dv_YM)
            {
                dv_YST.RowFilter = $"RealName='{dryst["RealName"].ToString().Replace("'", "''")}'";
                var binfile_left = dryst["BinFile"] as byte[];
                if (dv_YST.Count > 0)
                {
                    var binfile_right = dv_YST[0]["BinFile"] as byte[];
                    // Consumed as in the first loop, so only unmatched project rows remain for the
                    // deletion loop below.
                    dv_YST[0].Delete();
                    if (ComFunction.ComparyBinFile(binfile_right, binfile_left))
                    {
                        base.AddValueToDT(dt_dif, dryst["FileCatalog"], dryst["RealName"], "10", "不变", false);
                    }
                    else
                    {
                        base.AddValueToDT(dt_dif, dryst["FileCatalog"], dryst["RealName"], "10", "修改", true);
                    }
                }
                else
                {
                    base.AddValueToDT(dt_dif, dryst["FileCatalog"], dryst["RealName"], "10", "新增", true);
                }
            }
            // Clearing the filter exposes every project row not deleted above. Each one is a file
            // present in the project but absent from the package.
            dv_YST.RowFilter = "";
            foreach (DataRowView dryst in dv_YST)
            {
                base.AddValueToDT(dt_dif, dryst["FileCatalog"], dryst["RealName"], "10", "删除", true);
            }

            //查找EcoMain变化(封装的xml文件)
            var EconMainYST = $"{base.dyFileInfo.TmpPath}\\ZB\\EcoMain.xml";
            // Repeats the setup done before the first comparison, so tmp\ZB is prepared again
            // before the EcoMain.xml paths below are hashed.
            zbinfo.TmpPath = base.TBContext.GetTemplatePath() + "\\tmp";
            if (Directory.Exists($"{zbinfo.TmpPath}\\ZB") == false)
                Directory.CreateDirectory($"{zbinfo.TmpPath}\\ZB");
            zbinfo.SpearetePBZB(base.TBContext.GetTemplatePath() + "\\tmp\\PBZB.xml");

            // Default paths for both sides. They are replaced only when both sides have a FileType
            // 911 row.
            var EconMainPF = $"{base.TBContext.GetTemplatePath()}\\tmp\\ZB\\EcoMain.xml";
            DataView dyview = base.dyFileInfo.GetZBFileTender();
            dyview.RowFilter = " FileType='911'";
            DataView pfview = zbinfo.GetZBFileTender();
            pfview.RowFilter = " FileType='911'";
            // If only one side has a 911 row, both sides keep the EcoMain.xml defaults.
            if (dyview.Count > 0 && pfview.Count>0)
            {
                EconMainYST = $"{base.dyFileInfo.TmpPath}\\ZB\\{dyview[0]["FileName"]}";
                // BD is the highest ZBDYTimes in TBFiles and is passed to GetFilePathByFileType
                // along with type "911".
                int BD = base.TBContext.ProjectFileInfo.ExecuteToInt("select max(ZBDYTimes) from TBFiles");
                string afilepath = "";
                EconMainPF = base.TBContext.ProjectFileInfo.GetFilePathByFileType("911", out afilepath, BD);
            }
            var YSTMd5 = AlvoRioCA.HashFile(EconMainPF);
            var PFMd5 = AlvoRioCA.HashFile(EconMainYST);

            // On any hash difference, every DisplayType 12 or 3 row becomes modified, including
            // rows already marked added or deleted.
            if (YSTMd5 != PFMd5)
            {
                var drs_type23_22 = dt_dif.Select("DisplayType in (12,3)");
                foreach (var item23_22 in drs_type23_22)
                {
                    item23_22["ChangeDesc"] = "修改";
                    item23_22["NeedChange"] = (bool)true;
                }
            }

            {
                // Each block below follows one pattern: extract a fragment file for each side,
                // hash both, and mark a fixed set of rows as modified when the hashes differ.
                var PF_HWQD = $"{base.dyFileInfo.TmpPath}\\ZB\\HWQD.xml";
                var YST_HWQD = $"{base.TBContext.GetTemplatePath()}\\tmp\\ZB\\HWQD.xml";
                // The HWQD fragment is built from the package PBZB.xml; a difference marks
                // DisplayType 4 rows.
                var PFPath = ComFunction.GetHWQDFilePath(PF_HWQD, $"{base.dyFileInfo.TmpPath}\\ZB\\PBZB.xml");

                var YSTPath = ComFunction.GetHWQDFilePath(YST_HWQD, $"{base.TBContext.GetTemplatePath()}\\tmp\\PBZB.xml");
                var YSTMd51 = AlvoRioCA.HashFile(YSTPath);
                var PFMd51 = AlvoRioCA.HashFile(PFPath);
                if (YSTMd51 != PFMd51)
                {
                    var drs_type4 = dt_dif.Select("DisplayType in (4)");
                    foreach (var item4 in drs_type4)
                    {
                        item4["ChangeDesc"] = "修改";
                        item4["NeedChange"] = (bool)true;
                    }
                }

                // The kbylb fragment; a difference marks DisplayType 9 and 19 rows regardless of
                // their earlier state.
                var PF_KBInfo = $"{base.dyFileInfo.TmpPath}\\ZB\\kbylb.xml";
                var YST_KBInfo = $"{base.TBContext.GetTemplatePath()}\\tmp\\ZB\\kbylb.xml";
                var PFPath1 = ComFunction.GetKBInfoFilePath(PF_KBInfo, $"{base.dyFileInfo.TmpPath}\\ZB\\PBZB.xml");

                var YSTPath1 = ComFunction.GetKBInfoFilePath(YST_KBInfo, $"{base.TBContext.GetTemplatePath()}\\tmp\\PBZB.xml");
                var YSTMd52 = AlvoRioCA.HashFile(YSTPath1);
                var PFMd52 = AlvoRioCA.HashFile(PFPath1);
                if (YSTMd52 != PFMd52)
                {
                    var drs_type9 = dt_dif.Select("DisplayType in (9,19)");
                    foreach (var item9 in drs_type9)
                    {
                        item9["ChangeDesc"] = "修改";
                        item9["NeedChange"] = (bool)true;
                    }
                }
                // The bzinfo comparison runs only for the template codes listed here. Any other
                // template skips straight to the evaluation index tables.
                if (base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZTJBDCGWJFB" ||
                       base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZTJWFBSYB"||
                        base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZTJWFBWQD"||
                         base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZTJBDBXWFB"||
                         base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZTJBDJTWFB"||
                         base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZTJBDDXLYWFB"||
                         base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZGTJBDBXWJFB"||
                         base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZGTJBDCGWJFB"||
                         base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZGTJBDZGYSWJFB"||
                         base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZGTJBDZBWJFB"||
                         base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZGTTZBWJFB"||
                         base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZGTTBXWJFB"||
                         base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZGTTZGYSWJFB"||
                         base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZGTTCGWJFB")
                {
                    //对比标段信息表
                    var PF_BZInfo = $"{base.dyFileInfo.TmpPath}\\ZB\\bzinfo.xml";
                    var YST_BZInfo = $"{base.TBContext.GetTemplatePath()}\\tmp\\ZB\\bzinfo.xml";
                    // GetBZInfo writes the ZBInfo node of each PBZB.xml to its own bzinfo.xml.
                    var PFPath2 = GetBZInfo(PF_BZInfo, $"{base.dyFileInfo.TmpPath}\\ZB\\PBZB.xml");
                    var YSTPath2 = GetBZInfo(YST_BZInfo, $"{base.TBContext.GetTemplatePath()}\\tmp\\PBZB.xml");
                    var MDZB1 = AlvoRioCA.HashFile(PFPath2);
                    var MDZB2 = AlvoRioCA.HashFile(YSTPath2);


                    if (MDZB1 != MDZB2)
                    {
                        var drs_type9 = dt_dif.Select("DisplayType in (9,19)");
                        foreach (var item9 in drs_type9)
                        {
                            // String.Contains does a substring test, so rows whose ChangeDesc is
                            // 删除, 新增 or empty keep their state. Only the remaining DisplayType 9
                            // and 19 rows become modified.
                            if ("删除;新增".Contains(item9["ChangeDesc"].ToString()) == false)
                            {
                                item9["ChangeDesc"] = "修改";
                                item9["NeedChange"] = (bool)true;
                            }
                        }
                    }
                }

                // The CBPS node under JingJiBiao/QdCS; a difference marks the row whose RealName
                // is exactly 初步评审评标索引表.
                var PF_CBPS = $"{base.dyFileInfo.TmpPath}\\ZB\\cbps.xml";//初步评审索引表
                var YST_CBPS = $"{base.TBContext.GetTemplatePath()}\\tmp\\ZB\\cbps.xml";
                var PFPath3 = GetCBPS(PF_CBPS, $"{base.dyFileInfo.TmpPath}\\ZB\\PBZB.xml");

                var YSTPath3 = GetCBPS(YST_CBPS, $"{base.TBContext.GetTemplatePath()}\\tmp\\PBZB.xml");
                var YSTMd53 = AlvoRioCA.HashFile(YSTPath3);
                var PFMd53 = AlvoRioCA.HashFile(PFPath3);
                if (YSTMd53 != PFMd53)
                {
                    var drs_type344 = dt_dif.Select("RealName='初步评审评标索引表'");
                    foreach (var item344 in drs_type344)
                    {
                        item344["ChangeDesc"] = "修改";
                        item344["NeedChange"] = (bool)true;
                    }
                }

                // The XXPS node under JingJiBiao/QdCS; a difference marks the row named 详细评审评标索引表.
                var PF_XXPS = $"{base.dyFileInfo.TmpPath}\\ZB\\xxps.xml";//详细评审索引表
                var YST_XXPS = $"{base.TBContext.GetTemplatePath()}\\tmp\\ZB\\xxps.xml";
                var PFPath4 = GetXXPS(PF_XXPS, $"{base.dyFileInfo.TmpPath}\\ZB\\PBZB.xml");

                var YSTPath4 = GetXXPS(YST_XXPS, $"{base.TBContext.GetTemplatePath()}\\tmp\\PBZB.xml");
                var YSTMd54 = AlvoRioCA.HashFile(YSTPath4);
                var PFMd54 = AlvoRioCA.HashFile(PFPath4);
                if (YSTMd54 != PFMd54)
                {
                    var drs_type344 = dt_dif.Select("RealName='详细评审评标索引表'");
                    foreach (var item344 in drs_type344)
                    {
                        item344["ChangeDesc"] = "修改";
                        item344["NeedChange"] = (bool)true;
                    }
                }

                // The ZSIndex node under PBIndex; a difference marks the row named 资格预审索引表.
                var PF_ZGPS = $"{base.dyFileInfo.TmpPath}\\ZB\\zgps.xml";//资格预审索引表
                var YST_ZGPS = $"{base.TBContext.GetTemplatePath()}\\tmp\\ZB\\zgps.xml";
                var PFPath5 = GetZGPS(PF_ZGPS, $"{base.dyFileInfo.TmpPath}\\ZB\\PBZB.xml");

                var YSTPath5 = GetZGPS(YST_ZGPS, $"{base.TBContext.GetTemplatePath()}\\tmp\\PBZB.xml");
                var YSTMd55 = AlvoRioCA.HashFile(YSTPath5);
                var PFMd55 = AlvoRioCA.HashFile(PFPath5);
                if (YSTMd55 != PFMd55)
                {
                    var drs_type344 = dt_dif.Select("RealName='资格预审索引表'");
                    foreach (var item344 in drs_type344)
                    {
                        item344["ChangeDesc"] = "修改";
                        item344["NeedChange"] = (bool)true;
                    }
                }

                // The SWIndex node under PBIndex; a difference marks the row named 商务评审索引表.
                var PF_SWPS = $"{base.dyFileInfo.TmpPath}\\ZB\\swps.xml";//商务评审索引表
                var YST_SWPS = $"{base.TBContext.GetTemplatePath()}\\tmp\\ZB\\swps.xml";
                var PFPath6 = GetSWPS(PF_SWPS, $"{base.dyFileInfo.TmpPath}\\ZB\\PBZB.xml");

                var YSTPath6 = GetSWPS(YST_SWPS, $"{base.TBContext.GetTemplatePath()}\\tmp\\PBZB.xml");
                var YSTMd56 = AlvoRioCA.HashFile(YSTPath6);
                var PFMd56 = AlvoRioCA.HashFile(PFPath6);
                if (YSTMd56 != PFMd56)
                {
                    var drs_type344 = dt_dif.Select("RealName='商务评审索引表'");
                    foreach (var item344 in drs_type344)
                    {
                        item344["ChangeDesc"] = "修改";
                        item344["NeedChange"] = (bool)true;
                    }
                }

                // The JSIndex node under PBIndex; a difference marks the row named 技术评审索引表.
                var PF_JSPS = $"{base.dyFileInfo.TmpPath}\\ZB\\jsps.xml";//技术评审索引表
                var YST_JSPS = $"{base.TBContext.GetTemplatePath()}\\tmp\\ZB\\jsps.xml";
                var PFPath7 = GetJSPS(PF_JSPS, $"{base.dyFileInfo.TmpPath}\\ZB\\PBZB.xml");

                var YSTPath7 = GetJSPS(YST_JSPS, $"{base.TBContext.GetTemplatePath()}\\tmp\\PBZB.xml");
                var YSTMd57 = AlvoRioCA.HashFile(YSTPath7);
                var PFMd57 = AlvoRioCA.HashFile(PFPath7);
                if (YSTMd57 != PFMd57)
                {
                    var drs_type344 = dt_dif.Select("RealName='技术评审索引表'");
                    foreach (var item344 in drs_type344)
                    {
                        item344["ChangeDesc"] = "修改";
                        item344["NeedChange"] = (bool)true;
                    }
                }

                // The FWIndex node under PBIndex; a difference marks the row named 服务评审索引表.
                var PF_FWPS = $"{base.dyFileInfo.TmpPath}\\ZB\\fwps.xml";//服务评审索引表
                var YST_FWPS = $"{base.TBContext.GetTemplatePath()}\\tmp\\ZB\\fwps.xml";
                var PFPath8 = GetFWPS(PF_FWPS, $"{base.dyFileInfo.TmpPath}\\ZB\\PBZB.xml");

                var YSTPath8 = GetFWPS(YST_FWPS, $"{base.TBContext.GetTemplatePath()}\\tmp\\PBZB.xml");
                var YSTMd58 = AlvoRioCA.HashFile(YSTPath8);
                var PFMd58 = AlvoRioCA.HashFile(PFPath8);
                if (YSTMd58 != PFMd58)
                {
                    var drs_type344 = dt_dif.Select("RealName='服务评审索引表'");
                    foreach (var item344 in drs_type344)
                    {
                        item344["ChangeDesc"] = "修改";
                        item344["NeedChange"] = (bool)true;
                    }
                }




                // The CBIndex node under PBIndex; a difference marks the row named 初步评审索引表.
                var PF_CBIIPS = $"{base.dyFileInfo.TmpPath}\\ZB\\cbips.xml";//初步评审索引表
                var YST_CBIIPS = $"{base.TBContext.GetTemplatePath()}\\tmp\\ZB\\cbips.xml";
                var PFPath9 = GetCBIIPS(PF_CBIIPS, $"{base.dyFileInfo.TmpPath}\\ZB\\PBZB.xml");

                var YSTPath9 = GetCBIIPS(YST_CBIIPS, $"{base.TBContext.GetTemplatePath()}\\tmp\\PBZB.xml");
                var YSTMd59 = AlvoRioCA.HashFile(YSTPath9);
                var PFMd59 = AlvoRioCA.HashFile(PFPath9);
                if (YSTMd59 != PFMd59)
                {
                    var drs_type344 = dt_dif.Select("RealName='初步评审索引表'");
                    foreach (var item344 in drs_type344)
                    {
                        item344["ChangeDesc"] = "修改";
                        item344["NeedChange"] = (bool)true;
                    }
                }

                // Written to zgpsips.xml through GetZGSCPS; a difference marks the row named
                // 资格审查索引表.
                var PF_ZGPSIPS = $"{base.dyFileInfo.TmpPath}\\ZB\\zgpsips.xml";//资格审查索引表
                var YST_ZGPSIPS = $"{base.TBContext.GetTemplatePath()}\\tmp\\ZB\\zgpsips.xml";
                var PFPath10 = GetZGSCPS(PF_ZGPSIPS, $"{base.dyFileInfo.TmpPath}\\ZB\\PBZB.xml");

                var YSTPath10 = GetZGSCPS(YST_ZGPSIPS, $"{base.TBContext.GetTemplatePath()}\\tmp\\PBZB.xml");
                var YSTMd510 = AlvoRioCA.HashFile(YSTPath10);
                var PFMd510 = AlvoRioCA.HashFile(PFPath10);
                if (YSTMd510 != PFMd510)
                {
                    var drs_type344 = dt_dif.Select("RealName='资格审查索引表'");
                    foreach (var item344 in drs_type344)
                    {
                        item344["ChangeDesc"] = "修改";
                        item344["NeedChange"] = (bool)true;
                    }
                }

                //对比技术PDF
                var PF_TECH = $"{base.dyFileInfo.TmpPath}\\ZB\\techPFD.xml";
                // Each side's technical file path comes from ComFunction.GetTechFilePath; a
                // difference marks DisplayType 1 and 17 rows.
                var YST_TECH = $"{base.TBContext.GetTemplatePath()}\\tmp\\ZB\\techPDF.xml";
                var PFPath0 = ComFunction.GetTechFilePath(PF_TECH, $"{base.dyFileInfo.TmpPath}\\ZB\\PBZB.xml");

                var YSTPath0 = ComFunction.GetTechFilePath(YST_TECH, $"{base.TBContext.GetTemplatePath()}\\tmp\\PBZB.xml");
                var YSTMd50 = AlvoRioCA.HashFile(YSTPath0);
                var PFMd50 = AlvoRioCA.HashFile(PFPath0);
                if (YSTMd50 != PFMd50)
                {
                    var drs_type1 = dt_dif.Select("DisplayType in (1,17)");
                    foreach (var item1 in drs_type1)
                    {
                        item1["ChangeDesc"] = "修改";
                        item1["NeedChange"] = (bool)true;
                    }
                }
            }

            // dt_dif is replaced by the table behind the view that TransformationDV returns for
            // FileCatalog, and that table is what the grid and base.tbfilelst receive.
            dt_dif = ComFunction.TransformationDV(dt_dif.DefaultView, "FileCatalog").Table;
            // Automatic column generation is turned off, so the grid shows only the columns it
            // already defines.
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.DataSource = dt_dif.DefaultView;
            base.tbfilelst = dt_dif;
            // Every row whose ChangeDesc is not 不变 is painted red, and its check box cell at index
            // 3 is made read-only.
            for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
            {
                string data = ((System.Data.DataRowView)dataGridView1.Rows[i].DataBoundItem).Row["ChangeDesc"].ToString();
                if (data != "不变")
                {
                    this.dataGridView1.Rows[i].DefaultCellStyle.ForeColor = Color.Red;
                    ((DataGridViewCheckBoxCell)this.dataGridView1.Rows[i].Cells[3]).ReadOnly = true;
                }
            }

            // dv_DY_QZ still carries the FileType 107 filter. Its first row's file under
            // dyFileInfo.TmpPath\ZB is shown in fileShowCtl1.
            if (dv_DY_QZ.Count > 0)
            {
                var fullfilepath = $"{base.dyFileInfo.TmpPath}\\ZB\\{dv_DY_QZ[0]["FileName"]}";
                var mode = dv_DY_QZ[0]["SignatureType"].ToString();
                // The PDF open mode comes from the row's SignatureType when it is set. Otherwise
                // BZT_PdfOpenType is used when IsScanCode and IsShowH5 are both true, and
                // OrgPdfOpenType in every other case. The mode is set before ShowFile is called.
                if (string.IsNullOrEmpty(mode))
                {
                    base.TBContext.BasicDB.PdfOpenType = base.TBContext.IsScanCode && base.TBContext.IsShowH5 ? base.TBContext.BasicDB.BZT_PdfOpenType : base.TBContext.BasicDB.OrgPdfOpenType;
                }
                else
                {
                    base.TBContext.BasicDB.PdfOpenType = dv_DY_QZ[0]["SignatureType"].ToString();
                }
                this.fileShowCtl1.ShowFile(fullfilepath, false);
            }
        }
        /// <summary>
        /// Writes the /XiangMuInfo/BiaoShu/ZBInfo subtree of PBZBXMl to FilePath and returns
        /// FilePath. If the node is absent it returns the text "NoNode" and writes nothing.
        /// </summary>
        public static string GetBZInfo(string FilePath, string PBZBXMl)
        {
            // Any earlier output is removed first, so FilePath never holds a stale fragment when
            // "NoNode" is returned.
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
            XmlDocument xmlPBMain = new XmlDocument();
            xmlPBMain.Load(PBZBXMl);
            XmlNode node = xmlPBMain.SelectSingleNode("/XiangMuInfo/BiaoShu/ZBInfo");
            if (node == null)
            {
                return "NoNode";//节点不存在
            }
            // RemoveAll clears the loaded document. The selected node, still in hand, is appended
            // as the sole root, so the saved file holds only that subtree.
            xmlPBMain.RemoveAll();
            xmlPBMain.AppendChild(node);
            xmlPBMain.Save(FilePath);
            return FilePath;
        }
        /// <summary>
        /// Same steps as GetBZInfo for /XiangMuInfo/JingJiBiao/QdCS/CBPS; returns FilePath, or
        /// "NoNode" when the node is absent.
        /// </summary>
        public static string GetCBPS(string FilePath, string PBZBXMl)
        {
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
            XmlDocument xmlPBMain = new XmlDocument();
            xmlPBMain.Load(PBZBXMl);
            XmlNode node = xmlPBMain.SelectSingleNode("/XiangMuInfo/JingJiBiao/QdCS/CBPS");
            if (node == null)
            {
                return "NoNode";//节点不存在
            }
            xmlPBMain.RemoveAll();
            xmlPBMain.AppendChild(node);
            xmlPBMain.Save(FilePath);
            return FilePath;
        }
        /// <summary>
        /// Same steps for /XiangMuInfo/JingJiBiao/QdCS/XXPS.
        /// </summary>
        public static string GetXXPS(string FilePath, string PBZBXMl)
        {
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
            XmlDocument xmlPBMain = new XmlDocument();
            xmlPBMain.Load(PBZBXMl);
            XmlNode node = xmlPBMain.SelectSingleNode("/XiangMuInfo/JingJiBiao/QdCS/XXPS");
            if (node == null)
            {
                return "NoNode";//节点不存在
            }
            xmlPBMain.RemoveAll();
            xmlPBMain.AppendChild(node);
            xmlPBMain.Save(FilePath);
            return FilePath;
        }
        /// <summary>
        /// Same steps for /XiangMuInfo/PBIndex/ZSIndex.
        /// </summary>
        public static string GetZGPS(string FilePath, string PBZBXMl)
        {
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
            XmlDocument xmlPBMain = new XmlDocument();
            xmlPBMain.Load(PBZBXMl);
            XmlNode node = xmlPBMain.SelectSingleNode("/XiangMuInfo/PBIndex/ZSIndex");
            if (node == null)
            {
                return "NoNode";//节点不存在
            }
            xmlPBMain.RemoveAll();
            xmlPBMain.AppendChild(node);
            xmlPBMain.Save(FilePath);
            return FilePath;
        }
        /// <summary>
        /// Same steps for /XiangMuInfo/PBIndex/SWIndex.
        /// </summary>
        public static string GetSWPS(string FilePath, string PBZBXMl)
        {
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
            XmlDocument xmlPBMain = new XmlDocument();
            xmlPBMain.Load(PBZBXMl);
            XmlNode node = xmlPBMain.SelectSingleNode("/XiangMuInfo/PBIndex/SWIndex");
            if (node == null)
            {
                return "NoNode";//节点不存在
            }
            xmlPBMain.RemoveAll();
            xmlPBMain.AppendChild(node);
            xmlPBMain.Save(FilePath);
            return FilePath;
        }
        /// <summary>
        /// Same steps for /XiangMuInfo/PBIndex/JSIndex.
        /// </summary>
        public static string GetJSPS(string FilePath, string PBZBXMl)
        {
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
            XmlDocument xmlPBMain = new XmlDocument();
            xmlPBMain.Load(PBZBXMl);
            XmlNode node = xmlPBMain.SelectSingleNode("/XiangMuInfo/PBIndex/JSIndex");
            if (node == null)
            {
                return "NoNode";//节点不存在
            }
            xmlPBMain.RemoveAll();
            xmlPBMain.AppendChild(node);
            xmlPBMain.Save(FilePath);
            return FilePath;
        }
        /// <summary>
        /// Same steps for /XiangMuInfo/PBIndex/FWIndex.
        /// </summary>
        public static string GetFWPS(string FilePath, string PBZBXMl)
        {
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
            XmlDocument xmlPBMain = new XmlDocument();
            xmlPBMain.Load(PBZBXMl);
            XmlNode node = xmlPBMain.SelectSingleNode("/XiangMuInfo/PBIndex/FWIndex");
            if (node == null)
            {
                return "NoNode";//节点不存在
            }
            xmlPBMain.RemoveAll();
            xmlPBMain.AppendChild(node);
            xmlPBMain.Save(FilePath);
            return FilePath;
        }



        /// <summary>
        /// Same steps for /XiangMuInfo/PBIndex/CBIndex.
        /// </summary>
        public static string GetCBIIPS(string FilePath, string PBZBXMl)
        {
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
            XmlDocument xmlPBMain = new XmlDocument();
            xmlPBMain.Load(PBZBXMl);
            XmlNode node = xmlPBMain.SelectSingleNode("/XiangMuInfo/PBIndex/CBIndex");
            if (node == null)
            {
                return "NoNode";//节点不存在
            }
            xmlPBMain.RemoveAll();
            xmlPBMain.AppendChild(node);
            xmlPBMain.Save(FilePath);
            return FilePath;
        }
        /// <summary>
        /// Same steps for /XiangMuInfo/PBIndex/ZSIndex, writing to whatever FilePath the caller
        /// passes.
        /// </summary>
        public static string GetZGSCPS(string FilePath, string PBZBXMl)
        {
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
            XmlDocument xmlPBMain = new XmlDocument();
            xmlPBMain.Load(PBZBXMl);
            XmlNode node = xmlPBMain.SelectSingleNode("/XiangMuInfo/PBIndex/ZSIndex");
            if (node == null)
            {
                return "NoNode";//节点不存在
            }
            xmlPBMain.RemoveAll();
            xmlPBMain.AppendChild(node);
            xmlPBMain.Save(FilePath);
            return FilePath;
        }
    }
}

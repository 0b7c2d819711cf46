/*
 * Fills the project information grid with six label/value rows read from the first ProjectInfor
 * row, choosing the labels for number, name, agent and owner by XMType and binding the resulting
 * table to dgvList.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LorroLin;

namespace TorveRex.UI.DORRIRIA
{
    public class ZBInfor : global::LorroLin.ViewZBFile.ZBInfor
    {
        // 窗口初始化
        public override void ZBInfor_Load(object sender, EventArgs e)
        {
            // Without a context nothing is loaded and the grid keeps whatever it showed.
            if (this.TBContext == null)
            {
                return;
            }

            // 基本信息设置
            dgvList.AutoGenerateColumns = false;
            // Columns aren't generated from the table, so only the grid's predefined columns show
            // it.
            dgvList.Rows.Clear();

            DataTable dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Content");

            // Only the first row is read; an empty result makes dv[0] throw.
            DataView dv = TBContext.ProjectFileInfo.ExecuteDataView("select * from ProjectInfor");

            DataRow row = dt.NewRow();
            string Name = "";
            string Name1 = "";
            string Name2 = "";
            string Name3 = "";
            string Name4 = "范本名称";
            string Name5 = "范本编号";

            // XMType "2" and "3" get contract labels; "1", "4" in both IsZGYS branches and any
            // other value get the same package and purchaser labels. Example: "3" gives 合同编号,
            // 合同名称, 招标代理 and 建设单位.
            switch (dv[0]["XMType"].ToString())
            {
                case "4":
                    if (TBContext.ProjectFileInfo.CurrentProject.IsZGYS != 1)
                    {
                        Name = "标段（包）编号";
                        Name1 = "标段（包）名称";
                        Name3 = "采购代理";
                        Name2 = "采购人";
                    }
                    else
                    {
                        Name = "标段（包）编号";
                        Name1 = "标段（包）名称";
                        Name3 = "采购代理";
                        Name2 = "采购人";
                    }
                    break;
                case "2":
                    Name = "合同段";
                    Name1 = "合同名称";
                    Name2 = "招标人";
                    Name3 = "招标代理";
                    break;
                case "3":
                    Name = "合同编号";
                    Name1 = "合同名称";
                    Name3 = "招标代理";
                    Name2 = "建设单位";
                    break;
                case "1":
                    Name = "标段（包）编号";
                    Name1 = "标段（包）名称";
                    Name3 = "采购代理";
                    Name2 = "采购人";
                    break;
                default:
                    Name = "标段（包）编号";
                    Name1 = "标段（包）名称";
                    Name3 = "采购代理";
                    Name2 = "采购人";
                    break;
            }
            // Rows are added in the order number, name, agent (ZBDL under Name3), owner (JSDW
            // under Name2), template name and template code.
            row[0] = Name;
            row[1] = dv[0]["GCBH"];
            dt.Rows.Add(row);

            row = dt.NewRow();
            row[0] = Name1;
            row[1] = dv[0]["GCMC"];
            dt.Rows.Add(row);

            row = dt.NewRow();
            row[0] = Name3;
            row[1] = dv[0]["ZBDL"];
            dt.Rows.Add(row);

            row = dt.NewRow();
            row[0] = Name2;
            row[1] = dv[0]["JSDW"];
            dt.Rows.Add(row);

            row = dt.NewRow();
            row[0] = Name4;
            row[1] = dv[0]["UseZBTempName"];
            dt.Rows.Add(row);

            row = dt.NewRow();
            row[0] = Name5;
            row[1] = dv[0]["UseZBTempCode"];
            dt.Rows.Add(row);

            this.dgvList.DataSource = dt;
        }
    }
}

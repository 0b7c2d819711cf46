/*
 * Lists the guarantee orders tied to the CA certificate read through TBContext, one page at a
 * time, in a grid with view and download button columns. On load the form closes if no certificate
 * serial is available. Otherwise GvDataBind fetches the current page from Service_BaoHan into a
 * DataTable and gives the pager the server's total, and the pager's paging event calls it again.
 * Clicking a button reads the row's application number, then either opens a login URL or saves the
 * returned base64 file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Alvorio.CtlSkin;
using Alvorio.Controls;
using TorveRex;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.Common;
using TorveRex.Bizlogic.Entities;
using TorveRex.Bizlogic.Service;

namespace LorroLin
{
	public class frmBaoHanOrder : BaseForm
	{
		/// <summary>
		/// Created in the constructor before InitializeComponent, so it exists before any event
		/// handler can use it.
		/// </summary>
		private Service_BaoHan serviceBH;

		private IContainer components;

		private Panel pnlPager;

		private Pager pager1;

		protected EpDataGridView dgvOrder;

		private EpDataGridViewXHColumn cXH;

		private DataGridViewTextBoxColumn columnJRJG;

		private DataGridViewTextBoxColumn columnDate;

		private DataGridViewTextBoxColumn columnBH;

		private DataGridViewTextBoxColumn columStatus;

		private EpDataGridViewButtonColumn colView;

		private EpDataGridViewButtonColumn colDownload;

		public frmBaoHanOrder()
		{
			serviceBH = new Service_BaoHan();
			InitializeComponent();
		}

		/// <summary>
		/// Raised by the pager on a page change; no rebind happens while the pager reports zero
		/// pages.
		/// </summary>
		private void pager1_EventPaging(EventArgs e)
		{
			if (pager1.PageCount > 0)
			{
				GvDataBind();
			}
		}

		private void FrmBaoHanOrder_Load(object sender, EventArgs e)
		{
			// An empty serial means no certificate is available, so the user is told to insert the
			// CA key and the form closes.
			if (string.IsNullOrEmpty(GetCertSN()))
			{
				MsgBoxA.ShowError("请插入您绑定的CA锁再试。");
				Close();
			}
			else
			{
				GvDataBind();
				// Runs after GvDataBind has set pager1.TotalCount.
				pager1.Bind();
			}
		}

		/// <summary>
		/// Each call builds a new table whose column names match the grid columns'
		/// DataPropertyName; BHID has no grid column.
		/// </summary>
		protected virtual void GvDataBind()
		{
			int TotalCount = 0;
			string Error = "";
			DataTable dataTable = new DataTable();
			dataTable.Columns.Add("XH");
			dataTable.Columns.Add("JRJG");
			dataTable.Columns.Add("Date");
			dataTable.Columns.Add("BH");
			dataTable.Columns.Add("BHID");
			dataTable.Columns.Add("BHStatus");
			string sN = GetCertSN();
			List<BaoHanDetail> baoHanList = serviceBH.GetBaoHanList(sN, "", "", pager1.CurrentPage, pager1.PageSize, base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode, out TotalCount, out Error);
			// A null list with an error message closes the form.
			if (baoHanList == null && !string.IsNullOrEmpty(Error))
			{
				MsgBoxA.ShowError(Error);
				Close();
				return;
			}
			// Row numbers continue across pages: page 3 with page size 20 starts at 1 + 20 * 2 =
			// 41.
			int num = 1 + pager1.PageSize * (pager1.CurrentPage - 1);
			foreach (BaoHanDetail item in baoHanList)
			{
				DataRow dataRow = dataTable.NewRow();
				dataRow["XH"] = num++;
				dataRow["JRJG"] = item.BaoHanJiGou;
				dataRow["Date"] = item.ApplyDate.ToString("yyyy-MM-dd HH:mm");
				dataRow["BH"] = item.ApplyNo;
				dataRow["BHID"] = item.RowGuid;
				dataRow["BHStatus"] = item.BaoHanStatus;
				dataTable.Rows.Add(dataRow);
			}
			// With AutoGenerateColumns off, only the designer columns appear, each filled through
			// its DataPropertyName.
			dgvOrder.AutoGenerateColumns = false;
			dgvOrder.DataSource = dataTable;
			// This is the server's total across all pages, not the number of rows on this page.
			pager1.TotalCount = TotalCount;
		}

		private string GetCertSN()
		{
			return base.TBContext.CAContext.GetCertSN();
		}

		/// <summary>
		/// Header clicks give an index of -1 and are ignored, as are clicks on cells that are not
		/// visible button cells.
		/// </summary>
		private void DgvOrder_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
			{
				return;
			}
			EpDataGridViewButtonCell buttonCell = dgvOrder.Rows[e.RowIndex].Cells[e.ColumnIndex] as EpDataGridViewButtonCell;
			if (buttonCell == null || !buttonCell.Visible)
			{
				return;
			}
			// Both actions send the row's BH value to the service.
			string ApplyNo = (dgvOrder.Rows[e.RowIndex].DataBoundItem as DataRowView)["BH"].ToString();
			if (e.ColumnIndex == colView.Index)
			{
				if (e.RowIndex < 0)
				{
					return;
				}
				DoViewBaoHan(ApplyNo);
			}
			if (e.ColumnIndex == colDownload.Index && e.RowIndex >= 0)
			{
				DoDownloadBaoHan(ApplyNo);
			}
		}

		/// <summary>
		/// Needs a certificate; a non-empty Error from the service is shown, otherwise the returned
		/// URL is opened.
		/// </summary>
		private void DoViewBaoHan(string ApplyNo)
		{
			string Error = "";
			string cert = GetCertSN();
			if (string.IsNullOrEmpty(cert))
			{
				MsgBoxA.ShowError("请插入您绑定的CA锁再试。");
				return;
			}
			string url = serviceBH.TBaohanLogin(cert, base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode, ApplyNo, out Error);
			if (!string.IsNullOrEmpty(Error))
			{
				MsgBoxA.ShowError(Error);
			}
			else
			{
				ComFunction.CallWebBrowserRun(url);
			}
		}

		private void DoDownloadBaoHan(string ApplyNo)
		{
			string Error = "";
			string certSN = GetCertSN();
			BaoHanInfo baoHanResultbySN = serviceBH.getBaoHanResultbySN(certSN, base.TBContext.ProjectFileInfo.CurrentProject.GCBH, base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode, ApplyNo, out Error);
			if (!string.IsNullOrEmpty(Error))
			{
				MsgBoxA.ShowError(Error);
				return;
			}
			string baohanFile = baoHanResultbySN.BaohanFile;
			string baohanFileName = baoHanResultbySN.BaohanFileName;
			string fileExtension = baoHanResultbySN.FileExtension;
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Title = "请选择文件保存路径";
			saveFileDialog.FileName = baohanFileName;
			if (!string.IsNullOrEmpty(fileExtension))
			{
				// A value such as "*.pdf" becomes the filter "pdf files|*.pdf".
				saveFileDialog.Filter = fileExtension.Replace("*.", "") + " files|*." + fileExtension.Replace("*.", "");
			}
			if (saveFileDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			// The file arrives as base64 text and is decoded only after the user picks a path, so
			// cancelling writes nothing.
			byte[] buffer = Convert.FromBase64String(baohanFile);
			// FileMode.Create overwrites any existing file with the same name.
			using (FileStream fileStream = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write))
			{
				fileStream.Write(buffer, 0, buffer.Length);
				fileStream.Flush();
			}
			// Opens Explorer with the saved file selected; quotes are stripped from the path
			// before it is wrapped in quotes.
			ComFunction.CallAppExRun("explorer", "/select," + "\"" + saveFileDialog.FileName.Replace("\"", "") + "\"");
		}

		/// <summary>
		/// The bound table has no data for the button columns, so their captions are set on every
		/// row after each bind; height 32 replaces the template's 23.
		/// </summary>
		protected virtual void DgvOrder_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
		{
			for (int i = 0; i < dgvOrder.Rows.Count; i++)
			{
				dgvOrder.Rows[i].Height = 32;
				((EpDataGridViewButtonCell)dgvOrder.Rows[i].Cells[colView.Index]).Value = "查看";
				((EpDataGridViewButtonCell)dgvOrder.Rows[i].Cells[colDownload.Index]).Value = "下载";
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The view and download columns have no DataPropertyName, so their cells get values only
		/// from DgvOrder_DataBindingComplete.
		/// </summary>
		private void InitializeComponent()
		{
			DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
			pnlPager = new System.Windows.Forms.Panel();
			pager1 = new Pager();
			dgvOrder = new Alvorio.CtlSkin.EpDataGridView();
			cXH = new Alvorio.Controls.EpDataGridViewXHColumn();
			columnJRJG = new System.Windows.Forms.DataGridViewTextBoxColumn();
			columnDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
			columnBH = new System.Windows.Forms.DataGridViewTextBoxColumn();
			columStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
			colView = new Alvorio.CtlSkin.EpDataGridViewButtonColumn();
			colDownload = new Alvorio.CtlSkin.EpDataGridViewButtonColumn();
			mainPanel.SuspendLayout();
			pnlPager.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)dgvOrder).BeginInit();
			SuspendLayout();
			mainPanel.Controls.Add(dgvOrder);
			mainPanel.Controls.Add(pnlPager);
			mainPanel.Padding = new System.Windows.Forms.Padding(20);
			mainPanel.Size = new System.Drawing.Size(946, 572);
			pnlPager.Controls.Add(pager1);
			pnlPager.Dock = System.Windows.Forms.DockStyle.Bottom;
			pnlPager.Location = new System.Drawing.Point(20, 520);
			pnlPager.Name = "pnlPager";
			pnlPager.Size = new System.Drawing.Size(906, 32);
			pnlPager.TabIndex = 1;
			pager1.ChoosePage = true;
			pager1.CurrentPage = 1;
			pager1.Dock = System.Windows.Forms.DockStyle.Fill;
			pager1.Location = new System.Drawing.Point(0, 0);
			pager1.Name = "pager1";
			pager1.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
			pager1.PageCount = 0;
			pager1.PageSize = 20;
			pager1.Size = new System.Drawing.Size(906, 32);
			pager1.TabIndex = 0;
			pager1.TotalCount = 0;
			pager1.EventPaging += new EventPagingHandler(pager1_EventPaging);
			dgvOrder.AllowUserToAddRows = false;
			dgvOrder.AllowUserToDeleteRows = false;
			dgvOrder.AllowUserToResizeColumns = false;
			dgvOrder.AllowUserToResizeRows = false;
			dgvOrder.AlternatingCellBackColor = System.Drawing.Color.FromArgb(242, 242, 242);
			dataGridViewCellStyle.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
			dgvOrder.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle;
			dgvOrder.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			dgvOrder.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
			dgvOrder.BackgroundColor = System.Drawing.Color.White;
			dgvOrder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			dgvOrder.ColumnFont = null;
			dgvOrder.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			dgvOrder.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			dgvOrder.ColumnHeadersHeight = 25;
			dgvOrder.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			dgvOrder.Columns.AddRange(cXH, columnJRJG, columnDate, columnBH, columStatus, colView, colDownload);
			dgvOrder.ColumnSelectForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(59, 188, 240);
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			dgvOrder.DefaultCellStyle = dataGridViewCellStyle3;
			dgvOrder.Dock = System.Windows.Forms.DockStyle.Fill;
			dgvOrder.EnableHeadersVisualStyles = false;
			dgvOrder.Font = new System.Drawing.Font("微软雅黑", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			dgvOrder.GridColor = System.Drawing.Color.White;
			dgvOrder.HeadFont = new System.Drawing.Font("微软雅黑", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			dgvOrder.HeadForeColor = System.Drawing.Color.White;
			dgvOrder.HeadSelectForeColor = System.Drawing.SystemColors.HighlightText;
			dgvOrder.Location = new System.Drawing.Point(20, 20);
			dgvOrder.MouseCellBackColor = System.Drawing.Color.FromArgb(255, 255, 192);
			dgvOrder.Name = "dgvOrder";
			dgvOrder.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle4.Font = new System.Drawing.Font("微软雅黑", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			dgvOrder.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
			dgvOrder.RowHeadersVisible = false;
			dgvOrder.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			dgvOrder.RowsDefaultCellStyle = dataGridViewCellStyle5;
			dgvOrder.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(255, 255, 192);
			dgvOrder.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
			dgvOrder.RowTemplate.Height = 23;
			dgvOrder.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			dgvOrder.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			dgvOrder.Size = new System.Drawing.Size(906, 500);
			dgvOrder.SkinGridColor = System.Drawing.Color.White;
			dgvOrder.TabIndex = 7;
			dgvOrder.TitleBack = null;
			dgvOrder.TitleBackColorBegin = System.Drawing.Color.FromArgb(78, 134, 219);
			dgvOrder.TitleBackColorEnd = System.Drawing.Color.FromArgb(78, 134, 219);
			dgvOrder.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(DgvOrder_CellClick);
			dgvOrder.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(DgvOrder_DataBindingComplete);
			cXH.DataPropertyName = "XH";
			cXH.FillWeight = 15f;
			cXH.HeaderText = "序号";
			cXH.Name = "cXH";
			columnJRJG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			columnJRJG.DataPropertyName = "JRJG";
			columnJRJG.FillWeight = 56.98338f;
			columnJRJG.HeaderText = "保函机构";
			columnJRJG.Name = "columnJRJG";
			columnDate.DataPropertyName = "Date";
			columnDate.FillWeight = 25f;
			columnDate.HeaderText = "申报日期";
			columnDate.Name = "columnDate";
			columnBH.DataPropertyName = "BH";
			columnBH.FillWeight = 40f;
			columnBH.HeaderText = "业务编号";
			columnBH.Name = "columnBH";
			columStatus.DataPropertyName = "BHStatus";
			columStatus.HeaderText = "保函状态";
			columStatus.Name = "columStatus";
			columStatus.Visible = false;
			colView.FillWeight = 15f;
			colView.HeaderText = "查看";
			colView.Name = "colView";
			colDownload.FillWeight = 15f;
			colDownload.HeaderText = "下载";
			colDownload.Name = "colDownload";
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(954, 605);
			base.Name = "frmBaoHanOrder";
			base.Shadow = true;
			base.ShowInTaskbar = false;
			Text = "保函";
			Load += new System.EventHandler(FrmBaoHanOrder_Load);
			base.Controls.SetChildIndex(mainPanel, 0);
			mainPanel.ResumeLayout(false);
			pnlPager.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)dgvOrder).EndInit();
			ResumeLayout(false);
		}
	}
}

/*
 * Builds the main window, a menu bar over a project tree and a content panel, and routes every
 * menu click and tree selection through FindModule, which turns a string key into a type in this
 * assembly. An IRunner is given the shared TBContext and run, and the project tree is then
 * rebuilt. A BaseForm is embedded in the content panel by ShowPage and recorded as
 * TBContext.CurrentBaseForm; that one slot is the only page state, so a new page replaces the old
 * one only if the old page's OnPrepareClose agrees. The three progress events from TBContext drive
 * a single modeless progress window: InitProcessBar creates it, DoProcess updates it and
 * ProcessEnd closes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.Common;
using TorveRex.Bizlogic.@global;

namespace TorveRex
{
    /// <summary>
    /// 主窗口：标题与状态栏由 TBContext.ChageFormBasicInfo 设置，菜单来自 Resources.MenuBar。
    /// 菜单项的键先按 [TBUI] 找类（地区改写的优先），找不到再当作模块类的全名；
    /// IRunner 设上 TBContext 后运行，BaseForm 页面放进内容区并成为 CurrentBaseForm。
    /// TBContext 的进度事件由进度窗体（GarteRel.frmProcess）显示。
    /// 左边的项目树列出打开的项目中投标文件的各节点，节点的 DisplayType 作为 [TBUI] 键选出显示它的页面。
    /// </summary>
    public class frmMain : Form
    {
        /// <summary>
        /// The one context handed to every module and page; its CurrentBaseForm marks the page now
        /// in the content panel.
        /// </summary>
        private readonly TBContext m_TBContext;
        private MenuStrip menuBar;
        private TreeView tvProject;
        private Splitter splitter;
        private Panel contentPanel;
        private StatusStrip statusBar;
        private ToolStripStatusLabel lblStatus;
        private ToolStripStatusLabel lblMessage;
        /// <summary>
        /// Null whenever no progress run is showing; InitProcessBar replaces it each time.
        /// </summary>
        private GarteRel.frmProcess m_ProcessForm;

        public frmMain(TBContext context)
        {
            m_TBContext = context;
            InitializeComponent();
            LoadMenu(TorveRex.UI.DORRIRIA.Properties.Resources.MenuBar);
            lblStatus.Text = "地区：" + context.BasicDB.SoftWareArea;
            context.ChageFormBasicInfo(this, statusBar);
            context.InitProcessBar += TBContext_InitProcessBar;
            context.DoProcess += TBContext_DoProcess;
            context.ProcessEnd += TBContext_ProcessEnd;
        }

        private void TBContext_InitProcessBar(object sender, ProcessEventArgs e)
        {
            // Closes any progress window left from an earlier run, so at most one exists at a
            // time.
            TBContext_ProcessEnd(sender, e);
            m_ProcessForm = new GarteRel.frmProcess();
            m_ProcessForm.Title = e.Title;
            m_ProcessForm.Minimum = e.Minimum;
            m_ProcessForm.Maximum = e.Maximum;
            m_ProcessForm.IsShowCloseBox = e.IsShowCloseBox;
            m_ProcessForm.Show(this);
            m_ProcessForm.CurrentValue = e.Value;
        }

        private void TBContext_DoProcess(object sender, ProcessEventArgs e)
        {
            // The IsDisposed check covers a user who closed the window (its close box shows when
            // IsShowCloseBox is set), because closing a modeless form disposes it.
            if (m_ProcessForm != null && !m_ProcessForm.IsDisposed)
            {
                m_ProcessForm.Message = e.Message;
                m_ProcessForm.CurrentValue = e.Value;
            }
        }

        private void TBContext_ProcessEnd(object sender, ProcessEventArgs e)
        {
            if (m_ProcessForm != null)
            {
                m_ProcessForm.Close();
                m_ProcessForm.Dispose();
                m_ProcessForm = null;
            }
        }

        private void InitializeComponent()
        {
            this.menuBar = new MenuStrip();
            this.tvProject = new TreeView();
            this.splitter = new Splitter();
            this.contentPanel = new Panel();
            this.statusBar = new StatusStrip();
            this.lblStatus = new ToolStripStatusLabel();
            this.lblMessage = new ToolStripStatusLabel();
            this.SuspendLayout();
            this.menuBar.Name = "menuBar";
            this.tvProject.Dock = DockStyle.Left;
            this.tvProject.HideSelection = false;
            this.tvProject.Name = "tvProject";
            this.tvProject.Width = 260;
            this.tvProject.AfterSelect += new TreeViewEventHandler(this.tvProject_AfterSelect);
            this.splitter.Dock = DockStyle.Left;
            this.contentPanel.Dock = DockStyle.Fill;
            this.contentPanel.BackColor = Color.White;
            this.contentPanel.Name = "contentPanel";
            this.statusBar.Items.Add(this.lblStatus);
            this.statusBar.Items.Add(this.lblMessage);
            this.statusBar.Name = "statusBar";
            this.lblStatus.Name = "lblStatus";
            this.lblMessage.Name = "lblMessage";
            this.ClientSize = new Size(1000, 680);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.tvProject);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.menuBar);
            this.MainMenuStrip = this.menuBar;
            this.Icon = TorveRex.UI.DORRIRIA.Properties.Resources.OPENFOLD;
            this.Name = "frmMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// MenuBar：&lt;MenuBar&gt;&lt;Menu Text&gt;&lt;Item Text Key [Param]/&gt;&lt;/Menu&gt;&lt;/MenuBar&gt;。
        /// </summary>
        private void LoadMenu(string menuBarXml)
        {
            // LoadXml throws on malformed XML, so a bad MenuBar resource stops the constructor.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(menuBarXml);
            foreach (XmlElement menu in doc.SelectNodes("/MenuBar/Menu"))
            {
                ToolStripMenuItem top = new ToolStripMenuItem(menu.GetAttribute("Text"));
                foreach (XmlElement item in menu.SelectNodes("Item"))
                {
                    ToolStripMenuItem menuItem = new ToolStripMenuItem(item.GetAttribute("Text"));
                    // The XmlElement kept in Tag lets MenuItem_Click read Key and Param later
                    // without searching the XML again.
                    menuItem.Tag = item;
                    menuItem.Click += MenuItem_Click;
                    top.DropDownItems.Add(menuItem);
                }
                menuBar.Items.Add(top);
            }
        }

        /// <summary>
        /// 运行菜单项的模块（M_OpenFile 为打开项目文件并显示它的项目树）。
        /// </summary>
        private void MenuItem_Click(object sender, EventArgs e)
        {
            XmlElement item = (XmlElement)((ToolStripMenuItem)sender).Tag;
            // M_OpenFile is handled here and never reaches FindModule.
            if (item.GetAttribute("Key") == "M_OpenFile")
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Title = "打开项目文件";
                ofd.Filter = ProjectFileInfo.GetFilter();
                // OpenProject runs only after OK, because && stops on a false first operand. The
                // tree is rebuilt only when OpenProject returns true.
                if (ofd.ShowDialog() == DialogResult.OK && m_TBContext.ProjectFileInfo.OpenProject(ofd.FileName))
                {
                    ClosePage();
                    LoadProjectTree();
                }
            }
            else if (item.HasAttribute("Param"))
            {
                // Param becomes the single element of parameters; for example Param "DY" gives
                // parameters[0] == "DY", which is what ZBFileExp reads.
                RunModule(item.GetAttribute("Key"), item.GetAttribute("Param"));
            }
            else
            {
                // With no Param the module receives an empty parameters array.
                RunModule(item.GetAttribute("Key"));
            }
        }

        /// <summary>
        /// 项目树：根节点是标段名称，其下是投标文件的各节点（项目文件中 FileType 为 0 的文件）；
        /// 目录编号（FileCatalog）以另一节点的编号开头的节点挂在那个节点下。没有打开项目文件时树是空的。
        /// </summary>
        public void LoadProjectTree()
        {
            // Clearing before the early return leaves an empty tree when no project is open.
            tvProject.Nodes.Clear();
            ProjectFileInfo projectFileInfo = m_TBContext.ProjectFileInfo;
            if (projectFileInfo.GetProjectDB() == null)
            {
                return;
            }
            TreeNode root = tvProject.Nodes.Add(projectFileInfo.CurrentProject.GCMC);
            Dictionary<string, TreeNode> nodes = new Dictionary<string, TreeNode>();
            // Ordering by FileCatalog puts a prefix such as "01" before "0102", so a parent node
            // already exists when its children are read.
            foreach (DataRowView row in projectFileInfo.ExecuteDataView("select FileCatalog, RealName, DisplayType from TBFiles where FileType='0' order by FileCatalog, ID"))
            {
                string catalog = row["FileCatalog"].ToString();
                TreeNode parent = null;
                // Tries the proper prefixes from longest to shortest and stops at the first hit.
                // For "010203" it tries "01020", "0102", "010", "01", "0"; if "0102" exists, it
                // becomes the parent. An empty or one-character catalog skips the loop and goes
                // under root.
                for (int length = catalog.Length - 1; length > 0 && parent == null; length--)
                {
                    nodes.TryGetValue(catalog.Substring(0, length), out parent);
                }
                TreeNode node = (parent ?? root).Nodes.Add(row["RealName"].ToString());
                // The DataRow in Tag is what tvProject_AfterSelect reads; the root has no Tag.
                node.Tag = row.Row;
                // When a catalog appears twice, the first node keeps the key, so children attach
                // to it and the later duplicate stays a leaf.
                if (!nodes.ContainsKey(catalog))
                {
                    nodes.Add(catalog, node);
                }
            }
            root.ExpandAll();
        }

        private void tvProject_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selecting the root (Tag null) does nothing.
            DataRow row = e.Node.Tag as DataRow;
            if (row != null)
            {
                ShowNodePage(row["RealName"].ToString(), row["FileCatalog"].ToString(), row["DisplayType"].ToString());
            }
        }

        /// <summary>
        /// 显示项目树节点的页面：DisplayType 作为 [TBUI] 键找页面类。没有这样的页面时在状态栏说明，返回 null。
        /// </summary>
        public BaseForm ShowNodePage(string nodeName, string fileCatalog, string displayType)
        {
            Type type = string.IsNullOrEmpty(displayType) ? null : FindModule(displayType);
            // A key that resolves to an IRunner or any other non-BaseForm type is refused here as
            // well.
            if (type == null || !typeof(BaseForm).IsAssignableFrom(type))
            {
                lblMessage.Text = "“" + nodeName + "”没有可显示的页面（显示类型 " + displayType + "）。";
                return null;
            }
            lblMessage.Text = "";
            // nonPublic true also allows a non-public parameterless constructor.
            BaseForm page = (BaseForm)Activator.CreateInstance(type, true);
            page.TBContext = m_TBContext;
            page.OpenNodeName = nodeName;
            page.FileCatalog = fileCatalog;
            page.DisplayType = displayType;
            // When the current page refuses to close, ShowPage has already disposed the new page,
            // so null is returned.
            return ShowPage(page) ? page : null;
        }

        /// <summary>
        /// 键对应的类：带 [TBUI(key)] 的类中 IsOverride 的优先；没有时按全名找类；都没有时为 null。
        /// </summary>
        public static Type FindModule(string key)
        {
            Type found = null;
            bool foundOverride = false;
            // Scans every type in this assembly. The first match on Key is kept until a match with
            // IsOverride appears; that one then wins and later matches are ignored. For example, A
            // (plain), then B (override), then C (override) gives B. Attributes are not inherited
            // (false), so a subclass needs its own [TBUI].
            foreach (Type type in typeof(frmMain).Assembly.GetTypes())
            {
                foreach (TBUIAttribute attribute in type.GetCustomAttributes(typeof(TBUIAttribute), false))
                {
                    if (attribute.Key == key && (found == null || (attribute.IsOverride && !foundOverride)))
                    {
                        found = type;
                        foundOverride = attribute.IsOverride;
                    }
                }
            }
            // Falls back to a full type name in this same assembly; null when nothing matches.
            return found ?? typeof(frmMain).Assembly.GetType(key);
        }

        /// <summary>
        /// 运行键对应的模块，或显示它的页面。返回建立的模块对象；键没有对应的类时提示并返回 null。
        /// </summary>
        public object RunModule(string key, params object[] parameters)
        {
            Type type = FindModule(key);
            if (type == null)
            {
                MsgBoxA.ShowWarning("模块“" + key + "”尚未提供。");
                return null;
            }
            // A new instance is created on every call.
            object module = Activator.CreateInstance(type, true);
            IRunner runner = module as IRunner;
            BaseForm page = module as BaseForm;
            if (runner != null)
            {
                runner.TBContext = m_TBContext;
                // Kept so the next check can tell whether the module switched to another project
                // database; != on object compares references.
                object projectDB = m_TBContext.ProjectFileInfo.GetProjectDB();
                runner.RunModule(parameters);
                // 模块可能新建、打开或改动了项目（新建项目文件、导入答疑文件）；换了项目文件时旧项目的页面关掉
                if (m_TBContext.ProjectFileInfo.GetProjectDB() != projectDB)
                {
                    ClosePage();
                }
                // The tree is rebuilt after every runner, even when the project is unchanged.
                LoadProjectTree();
            }
            else if (page != null)
            {
                page.TBContext = m_TBContext;
                ShowPage(page);
            }
            else
            {
                // The created object is still returned in this case.
                MsgBoxA.ShowWarning("“" + key + "”不是功能模块。");
            }
            return module;
        }

        /// <summary>
        /// 关掉内容区的页面（项目换了，页面属于旧项目，不再保存）。
        /// </summary>
        private void ClosePage()
        {
            // Closes without OnPrepareClose, so the page gets no chance to keep its state; use
            // ShowPage where that matters.
            BaseForm current = m_TBContext.CurrentBaseForm;
            if (current != null)
            {
                current.Close();
                current.Dispose();
                m_TBContext.CurrentBaseForm = null;
            }
        }

        /// <summary>
        /// 把页面放进内容区。当前页面的 OnPrepareClose 返回 false 时不换页，返回 false。
        /// </summary>
        public bool ShowPage(BaseForm page)
        {
            BaseForm current = m_TBContext.CurrentBaseForm;
            // A false from OnPrepareClose keeps the old page. The new page is disposed here, so
            // callers must not reuse it.
            if (current != null && !current.OnPrepareClose())
            {
                page.Dispose();
                return false;
            }
            ClosePage();
            // TopLevel must be false before a Form can be added to another control's Controls
            // collection.
            page.TopLevel = false;
            page.VisibleTitle = false;
            page.FormBorderStyle = FormBorderStyle.None;
            page.Dock = DockStyle.Fill;
            page.FormClosed += delegate
            {
                // Clears the slot only if this page still holds it, so closing an older page
                // cannot clear a newer one.
                if (m_TBContext.CurrentBaseForm == page)
                {
                    m_TBContext.CurrentBaseForm = null;
                }
            };
            contentPanel.Controls.Add(page);
            m_TBContext.CurrentBaseForm = page;
            page.Show();
            page.ShowLoad();
            return true;
        }
    }
}

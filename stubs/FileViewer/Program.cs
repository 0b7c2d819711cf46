// 替身：文件查看工具（文件查看工具.exe）。打开命令行给出的招投标文件（zip 包）：左边列出包中的文件及大小，
// 右边显示所选文件的内容（XML、文本直接显示，其他文件显示大小）；不是 zip 包的文件只显示其大小。
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        Application.EnableVisualStyles();
        // 调用方不给路径加引号，路径中有空格时会被拆成几个参数
        string file = string.Join(" ", args);
        Application.Run(new ViewerForm(file));
    }
}

class ViewerForm : Form
{
    private readonly ListBox lstEntries = new ListBox();
    private readonly TextBox txtContent = new TextBox();
    private readonly string m_FileName;

    public ViewerForm(string fileName)
    {
        m_FileName = fileName;
        Text = "文件查看工具 - " + Path.GetFileName(fileName);
        ClientSize = new Size(900, 600);
        lstEntries.Dock = DockStyle.Left;
        lstEntries.Width = 300;
        lstEntries.Name = "lstEntries";
        lstEntries.SelectedIndexChanged += delegate { ShowEntry(); };
        txtContent.Dock = DockStyle.Fill;
        txtContent.Multiline = true;
        txtContent.ReadOnly = true;
        txtContent.ScrollBars = ScrollBars.Both;
        txtContent.Name = "txtContent";
        Controls.Add(txtContent);
        Controls.Add(lstEntries);
        if (!File.Exists(fileName))
        {
            txtContent.Text = "文件不存在：" + fileName;
            return;
        }
        try
        {
            using (ZipArchive zip = ZipFile.OpenRead(fileName))
            {
                foreach (ZipArchiveEntry entry in zip.Entries.Where(e => e.Name.Length > 0))
                {
                    lstEntries.Items.Add(entry.FullName + "  (" + entry.Length + " 字节)");
                }
            }
            if (lstEntries.Items.Count > 0)
            {
                lstEntries.SelectedIndex = 0;
            }
        }
        catch (InvalidDataException)
        {
            txtContent.Text = "不是招投标文件包，大小 " + new FileInfo(fileName).Length + " 字节。";
        }
    }

    private void ShowEntry()
    {
        using (ZipArchive zip = ZipFile.OpenRead(m_FileName))
        {
            ZipArchiveEntry entry = zip.Entries.Where(e => e.Name.Length > 0).ElementAt(lstEntries.SelectedIndex);
            string ext = Path.GetExtension(entry.Name).ToLowerInvariant();
            if (ext == ".xml" || ext == ".txt")
            {
                using (StreamReader reader = new StreamReader(entry.Open(), Encoding.UTF8))
                {
                    txtContent.Text = reader.ReadToEnd();
                }
            }
            else
            {
                txtContent.Text = entry.FullName + "：" + entry.Length + " 字节";
            }
        }
    }
}

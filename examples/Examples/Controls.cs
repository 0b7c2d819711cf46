/*
 * Builds one demo window from the skinned controls, sends their events to the console and runs a
 * blocking message loop until the window closes. The optional argument chooses the MessageForm
 * type and must be an integer; without it, type 6 is used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DSkin.Controls;
using TalreNex;
using TalreNex.Controls;
using TalreNex.Template;

namespace Examples
{
    static partial class Program
    {
        // controls [类型 0-6]: 一个窗体放下 002 的每个控件，事件打印到控制台；“消息框”按给定类型弹出 MessageForm 并打印它的结果
        static int Controls(string[] args)
        {
            // int.Parse throws on non-numeric input, so "abc" ends the command before any window
            // opens.
            int type = args.Length > 1 ? int.Parse(args[1]) : 6;
            EpBaseForm form = new EpBaseForm { Text = "控件示例", ClientSize = new Size(660, 480), StartPosition = FormStartPosition.Manual, Location = new Point(40, 40) };
            NormalTextBox name = new NormalTextBox { WateText = "请输入名称", Location = new Point(20, 20), Size = new Size(300, 32) };
            NormalTextBox password = new NormalTextBox { WateText = "请输入密码", PasswordChar = '*', Location = new Point(20, 64), Size = new Size(300, 32) };
            UserSearch search = new UserSearch { WaterText = "搜索关键词", Location = new Point(20, 108) };
            search.SearchClick += (sender, e) => Console.WriteLine("search: " + search.Text);
            SwitchButton switchButton = new SwitchButton { Location = new Point(350, 28) };
            switchButton.CheckedChange += (sender, e) => Console.WriteLine("switch: " + ((SwitchButton)sender).Checked);

            DSkinTreeView tree = new DSkinTreeView { Location = new Point(20, 156), Size = new Size(300, 300) };
            // Creates two root nodes with three children each, named as the section plus an index
            // (商务标1 to 商务标3), all drawn with the error template.
            foreach (string section in new[] { "商务标", "技术标" })
            {
                DSkinTreeViewNode root = tree.Nodes.Add(new DSkinTreeViewNode(section) { Tag = "" });
                for (int i = 1; i <= 3; i++)
                {
                    // 每组第一项的 Tag 是隐藏字符串 1138 的标记：它不画上方的连线
                    root.Nodes.Add(new DSkinTreeViewNode(section + "错误 " + i) { Name = section + i, Tag = i == 1 ? "#1138" : "", Template = typeof(BSJCTViewNodeErrorLightTemplate) });
                }
            }

            BlueButton message = new BlueButton { Text = "消息框", Location = new Point(350, 108), Size = new Size(80, 32) };
            // The dialog is modal to the demo form, and its result is printed next to the type
            // that produced it.
            message.Click += (sender, e) => Console.WriteLine("message " + type + ": " + new MessageForm("这是类型 " + type + " 的消息", type).ShowDialog(form));
            WhiteGrayButton tasks = new WhiteGrayButton { Text = "任务", Location = new Point(440, 108), Size = new Size(80, 32), ShowButtonBorder = true };
            tasks.Click += (sender, e) => new MutipleProcess { listProcess = new List<string> { "生成投标文件", "压缩图片", "转换 PDF" } }.ShowDialog(form);

            form.mainPanel.Controls.AddRange(new Control[] { name, password, search, switchButton, tree, message, tasks });
            // Reads the values as they are when the window closes, including the password text.
            form.FormClosed += (sender, e) => Console.WriteLine("closed: name=" + name.Text + " password=" + password.Text + " switch=" + switchButton.Checked);
            // Blocks until the form closes; the command then returns 0.
            Application.Run(form);
            return 0;
        }
    }
}

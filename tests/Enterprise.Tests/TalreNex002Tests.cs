/*
 * Drives the 002/006 controls (skinned base form, message box, progress list, hint text box,
 * switch, search box, tree node template) without a user. Each control is built, often hosted on a
 * plain Form and shown, then "clicked" by invoking Control's protected OnClick and OnMouseClick
 * through reflection. Private fields are read by name to check labels, pictures and colours.
 * Application.DoEvents after showing or clicking lets queued messages run before the assertions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DSkin.Controls;
using DSkin.DirectUI;
using TalreNex;
using TalreNex.Controls;
using TalreNex.Template;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>Finding, reading and clicking controls of the 002/006 forms under Xvfb.</summary>
    internal static class Ui
    {
        /// <summary>
        /// Walks depth-first, yielding a parent before its descendants, and finds matches at any
        /// depth. Tests pair it with Single(), so a control type appearing twice fails the test.
        /// </summary>
        public static IEnumerable<T> All<T>(Control root) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                if (child is T)
                {
                    yield return (T)child;
                }
                foreach (T inner in All<T>(child))
                {
                    yield return inner;
                }
            }
        }

        public static T Field<T>(object owner, string name)
        {
            // Looks up the field by exact name on the runtime type, public or not. An unknown name
            // makes GetField return null and this line throw.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>What a left click does: OnClick, then OnMouseClick.</summary>
        public static void Click(Control control)
        {
            Invoke(control, "OnClick", EventArgs.Empty);
            // The mouse event is a single left click at (2,2); DoEvents then lets handlers queued
            // by the clicks run.
            Invoke(control, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
            Application.DoEvents();
        }

        private static void Invoke(Control control, string method, EventArgs e)
        {
            // The method is found on Control, but the call still dispatches virtually, so a
            // control's own override runs.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        /// <summary>Shows the controls on a plain form, so that their handles and Load events run.</summary>
        public static Form Host(params Control[] controls)
        {
            Form form = new Form { ClientSize = new Size(640, 480) };
            form.Controls.AddRange(controls);
            // Showing the form creates the handles and raises Load; DoEvents lets those messages
            // finish before the form is returned.
            form.Show();
            Application.DoEvents();
            return form;
        }
    }

    public class TalreNex002Tests
    {
        [Fact]
        public void EpBaseForm_TitleMaxMinAndCloseButtons()
        {
            EpBaseForm form = new EpBaseForm { Text = "标题" };
            Assert.Equal("标题", Ui.Field<DSkinLabel>(form, "labTitle").Text);
            // Without a window manager the state set before Show is what WindowState reads back.
            Ui.Click(form.maxBox);
            Assert.Equal(FormWindowState.Maximized, form.WindowState);
            // maxBox toggles between Maximized and Normal on each click.
            Ui.Click(form.maxBox);
            Assert.Equal(FormWindowState.Normal, form.WindowState);
            Ui.Click(Ui.Field<DSkinLabel>(form, "boxMin"));
            Assert.Equal(FormWindowState.Minimized, form.WindowState);
            // Normal is restored before Show, so the form opens unmaximized with ShowMaxButton
            // already false.
            form.WindowState = FormWindowState.Normal;
            form.ShowMaxButton = false;
            form.Show();
            Application.DoEvents();
            Assert.False(form.maxBox.Visible);
            // A point below the header, (20,100), lands on mainPanel.
            Assert.Same(form.mainPanel, form.GetChildAtPoint(new Point(20, 100)));
            Ui.Click(Ui.Field<DSkinLabel>(form, "boxClose"));
            // Clicking the close label disposes the form.
            Assert.True(form.IsDisposed);
        }

        /// <summary>
        /// type selects the button set, captions lists the visible buttons left to right, and click
        /// names the one pressed. A null click means the header X, which yields Cancel.
        /// </summary>
        [Theory]
        [InlineData(0, "#434", "#434", DialogResult.OK)]
        [InlineData(4, "#442 #448", "#442", DialogResult.Yes)]
        [InlineData(4, "#442 #448", "#448", DialogResult.Cancel)]
        [InlineData(5, "#434 #454", "#434", DialogResult.OK)]
        [InlineData(6, "#442 #448 #454", "#442", DialogResult.Yes)]
        [InlineData(6, "#442 #448 #454", "#448", DialogResult.No)]
        [InlineData(6, "#442 #448 #454", "#454", DialogResult.Cancel)]
        [InlineData(6, "#442 #448 #454", null, DialogResult.Cancel)]
        public void MessageForm_ShowsTheButtonsOfItsTypeAndReturnsTheClickedOnesResult(int type, string captions, string click, DialogResult expected)
        {
            MessageForm form = new MessageForm("一条很长的消息", type);
            string shown = null;
            form.Shown += (sender, e) =>
            {
                // Buttons are collected once the dialog is on screen. Only visible ones count,
                // ordered by Left so the caption string follows screen order.
                List<DSkinButton> buttons = Ui.All<DSkinButton>(form).Where(b => b.Visible).OrderBy(b => b.Left).ToList();
                shown = string.Join(" ", buttons.Select(b => b.Text));
                if (click == null)
                {
                    // the X in the header
                    Ui.Click(Ui.Field<DSkinLabel>(form, "lblClose"));
                }
                else
                {
                    buttons.Single(b => b.Text == click).PerformClick();
                }
            };
            // ShowDialog blocks until the click made in the Shown handler closes the dialog. Its
            // result is the DialogResult under test.
            Assert.Equal(expected, form.ShowDialog());
            Assert.Equal(captions, shown);
            Assert.Equal("一条很长的消息", Ui.Field<DSkinLabel>(form, "lblMessage").Text);
        }

        [Fact]
        public void MutipleProcess_ShowsOneRowPerTaskName()
        {
            // listProcess is set before Show; the list then holds one row per name in the same
            // order, each a ProcessItem.
            MutipleProcess form = new MutipleProcess { listProcess = new List<string> { "生成投标文件", "压缩图片", "转换 PDF" } };
            form.Show();
            Application.DoEvents();
            DSkinListBox list = Ui.All<DSkinListBox>(form).Single();
            Assert.Equal(new[] { "生成投标文件", "压缩图片", "转换 PDF" }, list.Items.Select(row => row.Text));
            Assert.All(list.Items, row => Assert.IsType<ProcessItem>(row));
            form.Close();
        }

        [Fact]
        public void NormalTextBox_HintShowsUntilTextAndPasswordCharMasks()
        {
            NormalTextBox box = new NormalTextBox { WateText = "请输入密码", PasswordChar = '*' };
            Form host = Ui.Host(box);
            // The box contains exactly one hint label and one inner TextBox.
            DuiLabel hint = Ui.All<DuiLabel>(box).Single();
            TextBox input = Ui.All<TextBox>(box).Single();
            Assert.True(hint.Visible);
            Assert.Equal("请输入密码", hint.Text);
            // Setting the inner TextBox's text hides the hint and shows through box.Text. Clearing
            // box.Text brings the hint back.
            input.Text = "secret";
            Assert.False(hint.Visible);
            Assert.Equal("secret", box.Text);
            Assert.Equal('*', input.PasswordChar);
            box.Text = "";
            Assert.True(hint.Visible);
            host.Close();
        }

        [Fact]
        public void SwitchButton_ClickTogglesAndRaisesCheckedChangeFromItself()
        {
            // The handler records each sender. Two clicks on the inner switch check it and then
            // uncheck it, and both events come from the outer SwitchButton, not the inner
            // DuiSwitchButton.
            SwitchButton button = new SwitchButton();
            Form host = Ui.Host(button);
            List<object> senders = new List<object>();
            button.CheckedChange += (sender, e) => senders.Add(sender);
            DuiSwitchButton inner = Ui.All<DuiSwitchButton>(button).Single();
            Ui.Click(inner);
            Assert.True(button.Checked);
            Ui.Click(inner);
            Assert.False(button.Checked);
            Assert.Equal(new object[] { button, button }, senders);
            host.Close();
        }

        [Fact]
        public void UserSearch_TypedTextHidesHintAndIconClickRaisesSearchClick()
        {
            UserSearch search = new UserSearch { WaterText = "搜索关键词" };
            Form host = Ui.Host(search);
            string searched = null;
            search.SearchClick += (sender, e) => searched = search.Text;
            // Text typed into txtInfo hides the hint. Clicking the only picture box raises
            // SearchClick, whose handler reads search.Text.
            search.txtInfo.Text = "招标";
            Assert.False(Ui.All<DuiLabel>(search).Single().Visible);
            Ui.Click(Ui.All<DuiPictureBox>(search).Single());
            Assert.Equal("招标", searched);
            host.Close();
        }

        [Fact]
        public void ErrorLightTemplate_DrawsItsNodeAndClickHighlightsOnlyTheClickedNode()
        {
            DSkinTreeView tree = new DSkinTreeView { Size = new Size(300, 300) };
            // The root has no template. Both children use the error-light template; only the first
            // carries a '#' tag, and the last has a '#' code inside its caption.
            DSkinTreeViewNode root = tree.Nodes.Add(new DSkinTreeViewNode("商务标") { Tag = "" });
            DSkinTreeViewNode first = root.Nodes.Add(new DSkinTreeViewNode("第一项") { Name = "a", Tag = "#1138", Template = typeof(BSJCTViewNodeErrorLightTemplate) });
            DSkinTreeViewNode last = root.Nodes.Add(new DSkinTreeViewNode("末项 #1124") { Name = "b", Tag = "", Template = typeof(BSJCTViewNodeErrorLightTemplate) });
            Form host = Ui.Host(tree);
            // Each node's row control is the first child of its Item.
            BSJCTViewNodeErrorLightTemplate firstRow = (BSJCTViewNodeErrorLightTemplate)first.Item.Controls[0];
            BSJCTViewNodeErrorLightTemplate lastRow = (BSJCTViewNodeErrorLightTemplate)last.Item.Controls[0];
            Assert.Equal("第一项", Ui.Field<DuiLabel>(firstRow, "nodeTextLabel").Text);
            // The first row hides its top connector line and shows its bottom one, while the last
            // row hides its bottom line.
            Assert.False(Ui.Field<DuiPictureBox>(firstRow, "topVerticalLinePicture").Visible);
            Assert.True(Ui.Field<DuiPictureBox>(firstRow, "bottomVerticalLinePicture").Visible);
            Assert.False(Ui.Field<DuiPictureBox>(lastRow, "bottomVerticalLinePicture").Visible);

            // a click on the caption reaches the row
            Ui.Click(Ui.Field<DuiLabel>(lastRow, "nodeTextLabel"));
            Assert.True(Ui.Field<DuiLabel>(lastRow, "selectionMarkLabel").Visible);
            // The clicked row shows its selection mark on a (255,247,249) background. The other
            // row stays white without a mark, and the root row stays transparent.
            Assert.Equal(Color.FromArgb(255, 247, 249), lastRow.BackColor);
            Assert.False(Ui.Field<DuiLabel>(firstRow, "selectionMarkLabel").Visible);
            Assert.Equal(Color.White, firstRow.BackColor);
            Assert.Equal(Color.Transparent, root.Item.Controls[0].BackColor);
            host.Close();
        }
    }
}

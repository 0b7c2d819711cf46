// 替身：Alvorio.CtlSkin 对 CSkin 皮肤表格的封装。皮肤属性落到 WinForms DataGridView 自己的样式上。
using System.Drawing;
using System.Windows.Forms;

namespace Alvorio.CtlSkin
{
    public class EpDataGridView : DataGridView
    {
        public Color AlternatingCellBackColor
        {
            get { return AlternatingRowsDefaultCellStyle.BackColor; }
            set { AlternatingRowsDefaultCellStyle.BackColor = value; }
        }

        public Color ColumnSelectForeColor
        {
            get { return DefaultCellStyle.SelectionForeColor; }
            set { DefaultCellStyle.SelectionForeColor = value; }
        }

        public Color HeadForeColor
        {
            get { return ColumnHeadersDefaultCellStyle.ForeColor; }
            set { ColumnHeadersDefaultCellStyle.ForeColor = value; }
        }

        public Color HeadSelectForeColor
        {
            get { return ColumnHeadersDefaultCellStyle.SelectionForeColor; }
            set { ColumnHeadersDefaultCellStyle.SelectionForeColor = value; }
        }

        public Color TitleBackColorBegin
        {
            get { return ColumnHeadersDefaultCellStyle.BackColor; }
            set { ColumnHeadersDefaultCellStyle.BackColor = value; }
        }

        public Font ColumnFont
        {
            get { return DefaultCellStyle.Font; }
            set { DefaultCellStyle.Font = value; }
        }

        public Font HeadFont
        {
            get { return ColumnHeadersDefaultCellStyle.Font; }
            set { ColumnHeadersDefaultCellStyle.Font = value; }
        }

        public Color SkinGridColor
        {
            get { return GridColor; }
            set { GridColor = value; }
        }

        // 渐变的终止色、悬停色与标题背景图只属于皮肤绘制，这里只保存。
        public Color TitleBackColorEnd { get; set; }

        public Color MouseCellBackColor { get; set; }

        public Image TitleBack { get; set; }
    }

    public class EpDataGridViewButtonColumn : DataGridViewButtonColumn
    {
        public EpDataGridViewButtonColumn()
        {
            CellTemplate = new EpDataGridViewButtonCell();
        }
    }

    public class EpDataGridViewButtonCell : DataGridViewButtonCell
    {
        private bool visible = true;

        /// <summary>
        /// 为 false 时单元格只画背景，不画按钮。
        /// </summary>
        public new bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (!visible)
            {
                paintParts &= DataGridViewPaintParts.Background | DataGridViewPaintParts.Border;
            }
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }

        public override object Clone()
        {
            EpDataGridViewButtonCell cell = (EpDataGridViewButtonCell)base.Clone();
            cell.visible = visible;
            return cell;
        }
    }

    public class EpGroupBox : GroupBox
    {
        public Color BorderColor { get; set; }

        public Color RectBackColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public Color TitleBorderColor { get; set; }

        public Color TitleRectBackColor { get; set; }

        public CCWin.SkinClass.RoundStyle RoundStyle { get; set; }

        public CCWin.SkinClass.RoundStyle TitleRoundStyle { get; set; }
    }
}

// 替身：Alvorio.Controls 的序号列：单元格显示绑定的序号（DataPropertyName 的值），没有绑定值时显示所在行的序号（从 1 起）。
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Alvorio.Controls
{
    public class EpDataGridViewXHColumn : DataGridViewTextBoxColumn
    {
        public EpDataGridViewXHColumn()
        {
            CellTemplate = new XHCell();
            ReadOnly = true;
        }

        private class XHCell : DataGridViewTextBoxCell
        {
            protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
                TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
            {
                if (value != null && value != System.DBNull.Value && value.ToString().Length > 0)
                {
                    return value.ToString();
                }
                return (rowIndex + 1).ToString();
            }
        }
    }
}

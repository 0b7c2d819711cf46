/*
 * Compresses the images in a Word document and mirrors the library's progress events in a modeless
 * dialog and on the console; it returns 1 if compression throws.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GarteRel;

namespace Examples
{
    static partial class Program
    {
        // compress <in.docx> <out.docx>: 压缩 Word 文档中的图片，frmProcess 随 InitProcessBar/Process 事件显示进度
        static int Compress(string[] args)
        {
            // Both paths are required; a missing one throws IndexOutOfRangeException.
            string input = Path.GetFullPath(args[1]);
            string output = Path.GetFullPath(args[2]);
            frmProcess dialog = new frmProcess { Title = "压缩图片", Minimum = 0, Maximum = 100 };
            dialog.StartPosition = FormStartPosition.CenterScreen;
            dialog.Show();
            CompressWordImage compress = new CompressWordImage();
            // This handler updates the dialog directly, with no marshalling.
            compress.InitProcessBar += (stepinfo, msg, maxvalue, precent) =>
            {
                Console.WriteLine("init: " + stepinfo + " " + msg + " max=" + maxvalue + " " + precent);
                dialog.Message = msg;
                dialog.Maximum = maxvalue;
                dialog.CurrentValue = precent;
            };
            // Process 在工作线程上发生
            compress.Process += (stepinfo, msg, maxvalue, precent) => dialog.BeginInvoke((Action)(() =>
            {
                Console.WriteLine("process: " + msg + " " + precent);
                dialog.Message = msg;
                dialog.CurrentValue = precent;
            }));
            try
            {
                compress.DoCompress(input, output);
                // Pumps messages so that updates queued by BeginInvoke are applied before the
                // dialog closes.
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("compress failed: " + ex.Message);
                return 1;
            }
            finally
            {
                // Closes the dialog whether compression succeeded or failed.
                dialog.Close();
            }
            // The sizes are read only on success, after the output file has been written.
            Console.WriteLine("in:  " + new FileInfo(input).Length + " bytes");
            Console.WriteLine("out: " + new FileInfo(output).Length + " bytes");
            return 0;
        }
    }
}

/*
 * Recompresses the pictures held in a Word document's shapes and saves the result as a .docx.
 * DoCompress reports the start through InitProcessBar and makes sure the output folder exists. It
 * then runs Compress on a separate STA thread through a CompressJob and pumps the caller's message
 * loop until that thread ends. Compress extracts each image to a temporary folder, re-encodes it
 * through GetPicThumbnail at quality 20 and puts the copy back into the shape, raising Process
 * after every shape. Failures land in the shared IsCompressSuccess flag, which DoCompress turns
 * into an exception once the worker has finished.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Aspose.Words;
using Aspose.Words.Drawing;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using log4net;
using StringStore;

namespace GarteRel
{
    public class CompressWordImage
    {
        private static readonly ILog logger;

        /// <summary>
        /// Starts true and is only ever cleared, by Compress or CompressJob.Run on the worker
        /// thread; DoCompress reads it after that thread has ended.
        /// </summary>
        protected bool IsCompressSuccess = true;

        public CompressWordImage()
        {
            // The license comes from string table entry 0 and is applied per instance, before
            // Compress opens any Document with this instance.
            License license = new License();
            license.SetLicense(StringTable.qZdWvqGMnV(0));
        }
        /// <summary>
        /// 压缩word中的图片
        /// </summary>
        /// <param name="jmFilePath">原文件路径</param>
        /// <param name="outFilePath">压缩后文件路径</param>
        public void DoCompress(string jmFilePath, string outFilePath)
        {
            // A thread entry point takes no arguments, so the paths and this instance travel to
            // the worker in a CompressJob.
            CompressJob job = new CompressJob();
            job.owner = this;
            job.jmFilePath = jmFilePath;
            job.outFilePath = outFilePath;

            OnInitProcessBar(StringTable.qZdWvqGMnV(36), StringTable.qZdWvqGMnV(36), 100, 0);
            // Compress saves straight to outFilePath, so its parent folder is created here first.
            string outFileBase = Path.GetDirectoryName(job.outFilePath);
            if (!Directory.Exists(outFileBase))
            {
                Directory.CreateDirectory(outFileBase);
            }

            // The calling thread loops on Application.DoEvents until the STA worker ends, so
            // DoCompress blocks its caller while still servicing that thread's message queue.
            Thread compressThread = new Thread(new ThreadStart(job.Run));
            compressThread.SetApartmentState(ApartmentState.STA);
            compressThread.Start();
            while (compressThread.IsAlive)
            {
                Application.DoEvents();
            }
            compressThread.Interrupt();
            compressThread.Abort();

            // Compress clears this flag when every shape failed or the save failed, and Run clears it
            // when Compress threw (the input could not be opened, for example).
            if (!IsCompressSuccess)
            {
                //出错会抛出异常，外面捕获异常
                throw new Exception(StringTable.qZdWvqGMnV(66));
            }
        }

        /// <summary>
        /// 压缩一个文件
        /// </summary>
        private void Compress(string jmFilePath, string outFilePath)
        {
            // Extracted images go in a folder under the start-up path; the finally block below
            // deletes it recursively with everything inside, so it must hold nothing else.
            string Temp = Application.StartupPath + StringTable.qZdWvqGMnV(78);
            if (!Directory.Exists(Temp))
            {
                Directory.CreateDirectory(Temp);
            }
            Document doc = new Document(jmFilePath);
            NodeCollection shapes = doc.GetChildNodes(NodeType.Shape, true);//获取文章中的所有shapes，然后在进行迭代，声明：本方法只针对shape是图片的情形，当然你也可以对shape是其他格式文件的压缩，
            int count = shapes.Count;
            int current = 0;
            int errorcount = 0;
            // Percent per shape, with a count of 0 treated as 1 to avoid dividing by zero; for 4
            // shapes it is 25, giving progress 0, 25, 50 and 75 before the final 100 sent from
            // finally.
            decimal ipercent = (decimal)(1d / (count == 0 ? 1 : count) * 100d);
            foreach (Node shapenode in shapes)
            {
                Shape shape = (Shape)shapenode;
                try
                {
                    if (shape.HasImage)
                    {
                        string picGuid = Guid.NewGuid().ToString();
                        string ext = FileFormatUtil.ImageTypeToExtension(shape.ImageData.ImageType);
                        // 图片文件放在临时文件夹里面，随它一起删除
                        string picFile = Path.Combine(Temp, picGuid);
                        shape.ImageData.Save(picFile + ext);
                        // Width and height 0 keep the original pixel size, so only the encoding
                        // changes: a copy with the _m suffix at quality 20 then replaces the
                        // shape's image.
                        GetPicThumbnail(picFile + ext, picFile + "_m" + ext, 0, 0, 20);
                        shape.ImageData.SetImage(picFile + "_m" + ext);
                    }
                }
                catch (Exception ex)
                {
                    // A failing shape is logged with its index and skipped, and the loop carries
                    // on with the next shape.
                    errorcount++;
                    logger.Error(StringTable.qZdWvqGMnV(112) + current.ToString() + StringTable.qZdWvqGMnV(118) + ex.Message + Environment.NewLine + ex.StackTrace);
                }

                OnProcess(StringTable.qZdWvqGMnV(144) + count.ToString() + StringTable.qZdWvqGMnV(162) + current.ToString() + StringTable.qZdWvqGMnV(186), Convert.ToInt32((decimal)current * ipercent));
                current++;
            }
            // A partial failure still counts as success; the flag is cleared only when at least
            // one shape exists and all of them threw.
            if (errorcount != 0 && errorcount == count)
            {
                IsCompressSuccess = false;
            }
            try
            {
                GC.Collect();
                doc.Save(outFilePath, SaveFormat.Docx);
            }
            catch (Exception ex)
            {
                IsCompressSuccess = false;
                logger.Error(jmFilePath + StringTable.qZdWvqGMnV(192) + ex.Message + Environment.NewLine + ex.StackTrace);
            }
            finally
            {
                // Runs whether or not the save worked, removing the extracted images and reporting
                // 100 percent.
                Directory.Delete(Temp, true);
                OnProcess(StringTable.qZdWvqGMnV(206), 100);
            }
        }
        /// <summary> 
        /// 对图片进行压缩处理， 
        /// </summary> 
        /// <param name="sFile">原图片的文件路径(包含路径)</param> 
        /// <param name="dFile">处理后的文件路径(包含路径)</param> 
        /// <param name="dHeight">处理后的高度，当是原图片的，宽和高同时等于0时，按原图片大小进行保存</param> 
        /// <param name="dWidth">对图片处理时的宽</param>
        /// <param name="flag">对图片质量进行处理时的数字。</param> 
        public bool GetPicThumbnail(string sFile, string dFile, int dHeight, int dWidth, int flag)
        {
            // FromFile keeps the source file open until iSource is disposed in the finally block
            // after the save attempt.
            System.Drawing.Image iSource = System.Drawing.Image.FromFile(sFile);
            ImageFormat tFormat = iSource.RawFormat;
            Size sSize = new Size(iSource.Width, iSource.Height);
            int sW = 0, sH = 0;
            // 按比例缩放 
            if (dHeight == 0 || dWidth == 0)
            {
                dWidth = sSize.Width;
                dHeight = sSize.Height;
                sW = sSize.Width;
                sH = sSize.Height;
            }
            else
            {
                // A source wider than either target dimension is fitted by setting one side to its
                // target and scaling the other by the source's proportions; otherwise it is drawn
                // unscaled. With dWidth 100 and dHeight 150, a 400x200 source becomes 100x50.
                if (sSize.Width > dHeight || sSize.Width > dWidth)
                {
                    if ((sSize.Width * dHeight) > (sSize.Width * dWidth))
                    {
                        sW = dWidth;
                        sH = (dWidth * sSize.Height) / sSize.Width;
                    }
                    else
                    {
                        sH = dHeight;
                        sW = (sSize.Width * dHeight) / sSize.Height;
                    }
                }
                else
                {
                    sW = sSize.Width;
                    sH = sSize.Height;
                }
            }

            Bitmap ob = new Bitmap(dWidth, dHeight);
            Graphics g = Graphics.FromImage(ob);

            // WhiteSmoke fills whatever the drawn image leaves uncovered, including under
            // transparent pixels.
            g.Clear(Color.WhiteSmoke);
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            // The drawing is centred: in a 100x150 canvas, a 100x50 image starts at (0, 50).
            g.DrawImage(iSource, new Rectangle((dWidth - sW) / 2, (dHeight - sH) / 2, sW, sH), 0, 0, iSource.Width, iSource.Height, GraphicsUnit.Pixel);

            g.Dispose();

            // 以下代码为保存图片时，设置压缩质量 
            EncoderParameters ep = new EncoderParameters();
            // The default EncoderParameters has a single slot, which carries this Quality value;
            // the fallback Save below does not receive it.
            long[] qy = new long[1];
            qy[0] = flag;//设置压缩的比例1-100 
            EncoderParameter eParam = new EncoderParameter(Encoder.Quality, qy);
            ep.Param[0] = eParam;

            try
            {
                ImageCodecInfo[] arrayIci = ImageCodecInfo.GetImageEncoders();
                ImageCodecInfo jpegIcIinfo = null;
                // Picks the first installed encoder whose FormatDescription matches a string table
                // entry; if none matches, the bitmap is saved in the source's own format.
                for (int x = 0; x < arrayIci.Length; x++)
                {
                    if (arrayIci[x].FormatDescription.Equals(StringTable.qZdWvqGMnV(218)))
                    {
                        jpegIcIinfo = arrayIci[x];
                        break;
                    }
                }
                if (jpegIcIinfo != null)
                {
                    ob.Save(dFile, jpegIcIinfo, ep);
                }
                else
                {
                    ob.Save(dFile, tFormat);
                }
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                iSource.Dispose();
                ob.Dispose();
            }
        }
        #region 事件
        public event Functions.ProcessHandler InitProcessBar;

        public void OnInitProcessBar(string stepinfo, string msg, int maxvalue, int precent)
        {
            if (InitProcessBar != null)
            {
                InitProcessBar(stepinfo, msg, maxvalue, precent);
            }
        }


        public event Functions.ProcessHandler Process;

        /// <summary>
        /// Raises Process with an empty step and a maximum of 0; Compress calls this on the worker
        /// thread, so handlers run there.
        /// </summary>
        public void OnProcess(string msg, int precent)
        {
            if (Process != null)
            {
                Process("", msg, 0, precent);
            }
        }
        #endregion

        static CompressWordImage()
        {
            // Runs once before first use, so the shared logger exists before Compress or
            // CompressJob.Run write to it.
            logger = LogManager.GetLogger((typeof(Functions)).GetType());
        }

        private sealed class CompressJob
        {
            public CompressWordImage owner;
            public string jmFilePath;
            public string outFilePath;

            internal void Run()
            {
                // 打不开的文件等错误若留在工作线程上会结束整个进程：记为失败，由 DoCompress 抛给调用方
                try
                {
                    owner.Compress(jmFilePath, outFilePath);
                }
                catch (Exception ex)
                {
                    owner.IsCompressSuccess = false;
                    logger.Error(jmFilePath + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace);
                }
            }
        }
    }
}

/*
 * Supplies the note shown with the upload preview: by default it says drawing files won't appear
 * in the preview, and a note about signature information replaces it for every PdfOpenType except
 * "3", "9", "28" and "38".
 */
using TorveRex.UI.GenBiaoShu;
using System.Security.Cryptography;
using System.Windows.Forms;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;
using TorveRex.Bizlogic.Golobal;
using TorveRex.Bizlogic.dorriria;
using TorveRex.UI.France;
using Alvorio.Common.File;
using TorveRex.Bizlogic.Golobal.定位重新投标;
using AlvorioWinLib.Common;

namespace TorveRex.UI.dradarix.GenBiaoShu
{
    public class TBFileUpload : global::TorveRex.UI.GenBiaoShu.TBFileUpload
    {
        protected override string GetLableInfo()
        {
            string lalValue = "此处预览将不会显示图纸文件，不会影响正常投标。";
            // Any other value, null or empty included, takes the signature note.
            if (this.TBContext.BasicDB.PdfOpenType != "3" && this.TBContext.BasicDB.PdfOpenType != "9" && this.TBContext.BasicDB.PdfOpenType != "28" && this.TBContext.BasicDB.PdfOpenType != "38")
            {
                lalValue = "如预览未显示签章信息，将不会影响正常投标/应答，签章信息以文件列表中的签章情况为准。";
            }
            return lalValue;
        }
    }
}

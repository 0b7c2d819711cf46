using Alvorio.ZTB.QingBiao.Common;
using Alvorio.ZTB.QingBiao.Common.TBContext;
using Alvorio.ZTB.QingBiao.Common.Log;
using System.Xml.Schema;

namespace Alvorio.ZTB.QingBiao.DQImplementation._119
{
    [AreaIdent("119", "", "", "1", "", "")]
    class AnHuiFJ119Imp : QDCommon
    {
    }
}

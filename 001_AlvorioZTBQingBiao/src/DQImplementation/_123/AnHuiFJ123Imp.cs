using Alvorio.ZTB.QingBiao.Common;
using Alvorio.ZTB.QingBiao.Common.TBContext;
using Alvorio.ZTB.QingBiao.Common.Log;
using System.Xml.Schema;

namespace Alvorio.ZTB.QingBiao.DQImplementation._123
{
    [AreaIdent("123", "", "", "1", "", "")]
    class AnHuiFJ123Imp : QDCommon
    {
        
    }
}

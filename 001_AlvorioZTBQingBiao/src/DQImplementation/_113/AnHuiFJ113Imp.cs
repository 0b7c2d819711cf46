using Alvorio.ZTB.QingBiao.Common;
using Alvorio.ZTB.QingBiao.Common.TBContext;
using Alvorio.ZTB.QingBiao.Common.Log;


namespace Alvorio.ZTB.QingBiao.DQImplementation._113
{
    [AreaIdent("113", "", "", "1", "", "")]
    class AnHuiFJ113Imp : QDCommon
    {
    }
}

/*
 * Registers a QDCommon subclass for area ident "113" that inherits all behaviour unchanged.
 */
using Alvorio.ZTB.QingBiao.Common;
using static Alvorio.ZTB.QingBiao.Common.TBContext;


namespace Alvorio.ZTB.QingBiao.DQImplementation._113
{
    [AreaIdent("113", "", "", "1", "", "")]
    class AnHuiFJ113Imp : QDCommon
    {
    }
}

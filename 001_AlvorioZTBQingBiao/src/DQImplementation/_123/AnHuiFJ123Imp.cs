/*
 * Registers a QDCommon subclass for area ident "123" without overriding any member.
 */
using Alvorio.ZTB.QingBiao.Common;
using static Alvorio.ZTB.QingBiao.Common.TBContext;
using System.Xml.Schema;

namespace Alvorio.ZTB.QingBiao.DQImplementation._123
{
    [AreaIdent("123", "", "", "1", "", "")]
    class AnHuiFJ123Imp : QDCommon
    {
        
    }
}

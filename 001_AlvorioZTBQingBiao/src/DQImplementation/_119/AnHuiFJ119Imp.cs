/*
 * Registers a QDCommon subclass for area ident "119"; every member comes from QDCommon.
 */
using Alvorio.ZTB.QingBiao.Common;
using static Alvorio.ZTB.QingBiao.Common.TBContext;
using System.Xml.Schema;

namespace Alvorio.ZTB.QingBiao.DQImplementation._119
{
    [AreaIdent("119", "", "", "1", "", "")]
    class AnHuiFJ119Imp : QDCommon
    {
    }
}

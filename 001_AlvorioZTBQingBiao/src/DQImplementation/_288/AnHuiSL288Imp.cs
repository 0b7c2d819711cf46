/*
 * For one area name, replaces the converter type with one loaded from an assembly file under the
 * startup folder and creates a new instance before the base XML-to-PDF conversion runs. Every
 * other name passes the supplied type and object straight through.
 */
using Alvorio.ZTB.QingBiao.Common;
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace Alvorio.ZTB.QingBiao.DQImplementation._288
{
	[AreaIdent("288", "", "", "3", "", "")]
	internal class AnHuiSL288Imp : QDCommon
	{
		public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
		{
			if (AreaName == ValueSaver.qZdWvqGMnV(4776))
			{
				tp = Assembly.LoadFile(Application.StartupPath + ValueSaver.qZdWvqGMnV(4796) + AlvoRioQD.context.Area + ValueSaver.qZdWvqGMnV(4802) + AreaName + ValueSaver.qZdWvqGMnV(4814)).GetType(ValueSaver.qZdWvqGMnV(4882));
				obj = Activator.CreateInstance(tp);
			}
			base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
		}
	}
}

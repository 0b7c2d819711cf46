/*
 * Routes XML-to-PDF conversion for area "270" by the incoming area name. One name calls a
 * nine-string overload found by reflection on the supplied type and falls back to the base
 * conversion when that overload is absent. A second name swaps in a type and instance loaded from
 * an assembly file, a third hands the base a substituted area name, and any other name reaches the
 * base unchanged.
 */
using Alvorio.ZTB.QingBiao.Common;
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Alvorio.ZTB.QingBiao.DQImplementation._270
{
	[AreaIdent("270", "", "", "2", "", "")]
	internal class AnHuiGL270Imp : QDCommon
	{
		public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
		{
			if (AreaName == ValueSaver.qZdWvqGMnV(3256))
			{
				// The lookup matches only a public overload with exactly nine string parameters,
				// and the call wraps the seven inputs between two fixed values.
				MethodInfo method = tp.GetMethod(ValueSaver.qZdWvqGMnV(2940), new Type[9]
				{
					typeof(string),
					typeof(string),
					typeof(string),
					typeof(string),
					typeof(string),
					typeof(string),
					typeof(string),
					typeof(string),
					typeof(string)
				});
				if (method != (MethodInfo)null)
				{
					method.Invoke(obj, new object[9]
					{
						ValueSaver.qZdWvqGMnV(2968),
						XMLPath,
						SMPDFFile,
						CoverPDFFile,
						OutPDF,
						XMType,
						BiaoDuanType,
						AreaName,
						ValueSaver.qZdWvqGMnV(3496)
					});
				}
				else
				{
					base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
				}
			}
			else if (AreaName == ValueSaver.qZdWvqGMnV(4776))
			{
				// The path joins the startup folder, the context area and the area name;
				// CreateInstance needs a parameterless constructor on the loaded type.
				tp = Assembly.LoadFile(Application.StartupPath + ValueSaver.qZdWvqGMnV(4796) + AlvoRioQD.context.Area + ValueSaver.qZdWvqGMnV(4802) + AreaName + ValueSaver.qZdWvqGMnV(4814)).GetType(ValueSaver.qZdWvqGMnV(4882));
				obj = Activator.CreateInstance(tp);
				base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
			}
			else if (AreaName == ValueSaver.qZdWvqGMnV(5050))
			{
				base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, ValueSaver.qZdWvqGMnV(5066));
			}
			else
			{
				base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
			}
		}
	}
}

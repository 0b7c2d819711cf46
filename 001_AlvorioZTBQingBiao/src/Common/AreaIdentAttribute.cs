/*
 * Defines an attribute that tags a class with six strings: a required XSDCode plus SoftDQInfo,
 * AreaName, ProjectType, BiaoDuanType and UseZBTempCode. BZSL, for example, is tagged with XSDCode
 * "0" and ProjectType "3".
 */
using System;

namespace Alvorio.ZTB.QingBiao.Common
{
    public class AreaIdentAttribute: Attribute
    {
        /// <summary>
        /// Only XSDCode is required. A usage such as [AreaIdent("0", "", "", "3")] leaves the other
        /// values as empty strings, never null, unless null is passed explicitly.
        /// </summary>
        public AreaIdentAttribute(string XSDCode,string SoftDQInfo = "", string AreaName = "", string ProjectType = "", string BiaoDuanType = "",string UseZBTempCode="")
        {
            this.XSDCode = XSDCode;
            this.SoftDQInfo = SoftDQInfo;
            this.AreaName = AreaName;
            this.ProjectType = ProjectType;
            this.BiaoDuanType = BiaoDuanType;
            this.UseZBTempCode = UseZBTempCode;
        }

        /// <summary>
        /// Each property is a plain get/set pair over its backing field with no validation, so null
        /// or empty values are stored as given.
        /// </summary>
        private string _XSDCode;
        public string XSDCode
        {
            get { return _XSDCode; }
            set { _XSDCode = value; }
        }
        private string _SoftDQInfo;
        public string SoftDQInfo
        {
            get { return _SoftDQInfo; }
            set { _SoftDQInfo = value; }
        }
        private string _AreaName;
        public string AreaName
        {
            get { return _AreaName; }
            set { _AreaName = value; }
        }
        private string _ProjectType;
        public string ProjectType
        {
            get { return _ProjectType; }
            set { _ProjectType = value; }
        }
        private string _BiaoDuanType;
        public string BiaoDuanType
        {
            get { return _BiaoDuanType; }
            set { _BiaoDuanType = value; }
        }
        private string _UseZBTempCode;
        /// <summary>
        /// 使用的招标文件模板代码
        /// </summary>
        public string UseZBTempCode
        {
            get { return _UseZBTempCode; }
            set { _UseZBTempCode = value; }
        }
    }
}

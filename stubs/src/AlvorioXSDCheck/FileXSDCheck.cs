// 替身：外部程序集 AlvorioXSDCheck 的 FileXSDCheck（清单 XSD 校验，无法获得）。
// 目前只到编译层面：CheckXSDFile 报告未实现。
using System;
using System.Collections.Generic;

namespace AlvorioXSDCheck
{
    public class FileXSDCheck
    {
        public List<string> CheckXSDFile(string xmlFile, string diQu, string projectType, string biaoDuanType,
            string areaName, string zbTempCode, string ext1, string ext2, string ext3, out string checkDiQu)
        {
            throw new NotSupportedException("FileXSDCheck stand-in: CheckXSDFile is not implemented yet");
        }
    }
}

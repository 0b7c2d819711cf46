// 替身：Office 2007“另存为 PDF 或 XPS”加载项的安装程序。它只做安装程序在注册表里留下的那一步：
// 在“卸载程序”列表中登记加载项（HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall）。
using System;
using Microsoft.Win32;

static class Program
{
    static int Main(string[] args)
    {
        try
        {
            using (RegistryKey product = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\SaveAsPDFandXPS"))
            {
                product.SetValue("DisplayName", "Microsoft Save as PDF or XPS Add-in for 2007 Microsoft Office programs");
            }
            return 0;
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex.Message);
            return 1;
        }
    }
}

/*
 * Builds the sorted list of check items once, in the constructor, and then runs them on demand.
 * FindItems scans the assembly of CheckBase for concrete subclasses. It adds those whose
 * CheckMethod attribute fits the area, then the control checks named in
 * DetectionContext.Instance.CheckControls. Each item holds Check and Repair delegates that point
 * to one new instance of its type. Run and Repair both go through Invoke, which turns a thrown
 * exception into a failed ChkMsg.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IPCCheckServer.CheckBizlogic;
using MessageObject;

namespace IPCCheckServer.Bizlogic
{
    public delegate CheckBizlogic.ChkMsg DoHandler(object obj);

    /// <summary>
    /// 环境检测执行器：找出本区域的检测项，按分组、序号逐项检测，未通过时可修复
    /// </summary>
    public class Check
    {
        /// <summary>
        /// 本次检测的检测项（已排序）
        /// </summary>
        public List<CheckItem> Items { get; private set; }

        /// <summary>
        /// areaFlag 为空时只做通用检测项；为 "MobileCert" 等时再加上该区域的检测项
        /// </summary>
        public Check(string areaFlag)
        {
            Items = FindItems(areaFlag);
        }

        /// <summary>
        /// 带 CheckMethod 标记、区域相符的检测项，加上设置 CheckControls 点名的控件检测项（e控件检测，
        /// 序号按设置中的先后），按分组再按序号排序
        /// </summary>
        public static List<CheckItem> FindItems(string areaFlag)
        {
            List<CheckItem> items = new List<CheckItem>();
            // Activator can only create concrete subclasses; the array is reused below for the
            // control lookup.
            Type[] types = typeof(CheckBase).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(CheckBase)) && !t.IsAbstract).ToArray();
            foreach (Type t in types)
            {
                CheckMethodAttribute attr = (CheckMethodAttribute)Attribute.GetCustomAttribute(t, typeof(CheckMethodAttribute));
                // An empty AreaFlag marks a check for every area; "MobileCert" takes the
                // empty-flag checks plus those flagged MobileCert.
                if (attr != null && (string.IsNullOrEmpty(attr.AreaFlag) || attr.AreaFlag == areaFlag))
                {
                    items.Add(NewItem(t, attr.GName, attr.Des_CN, attr.Xh));
                }
            }
            int xh = 0;
            foreach (KeyValuePair<string, string> control in DetectionContext.Instance.CheckControls)
            {
                // Only types without the attribute qualify, so an attributed check is never added
                // twice; any value but "false" enables it.
                Type t = types.FirstOrDefault(x => x.Name == control.Key && !x.IsDefined(typeof(CheckMethodAttribute), false));
                if (t != null && control.Value != "false")
                {
                    // xh counts only added controls, so the first enabled one gets 1 even if
                    // disabled keys come before it.
                    items.Add(NewItem(t, CheckGroup.e控件检测, t.Name, ++xh));
                }
            }
            // Enum values order groups as declared, a through h; Xh breaks ties.
            return items.OrderBy(i => i.GName).ThenBy(i => i.Xh).ToList();
        }

        private static CheckItem NewItem(Type type, CheckGroup group, string des, int xh)
        {
            // Needs a public parameterless constructor; both delegates are bound to this one
            // instance.
            CheckBase check = (CheckBase)Activator.CreateInstance(type);
            return new CheckItem() { Name = type.Name, GName = group, Des_CN = des, Xh = xh, DoCheck = check.Check, DoRepair = check.Repair };
        }

        /// <summary>
        /// 逐项检测，结果写入各项的 Result；repair 为 true 时对未通过的项修复，结果写入 RepairResult
        /// </summary>
        public List<CheckItem> Run(bool repair)
        {
            foreach (CheckItem item in Items)
            {
                item.Result = Invoke(item.DoCheck);
                // Cleared so a repair result from an earlier Run isn't left on an item that now
                // passes.
                item.RepairResult = null;
                if (repair && !item.Result.rtnResut)
                {
                    Repair(item);
                }
            }
            return Items;
        }

        /// <summary>
        /// 修复一项，结果写入该项的 RepairResult
        /// </summary>
        public ChkMsg Repair(CheckItem item)
        {
            item.RepairResult = Invoke(item.DoRepair);
            return item.RepairResult;
        }

        /// <summary>
        /// 检测项抛出异常时记为未通过，异常信息放在 CheckMsgTip
        /// </summary>
        private static ChkMsg Invoke(DoHandler handler)
        {
            try
            {
                // Handlers are always given null; a null result is replaced with a new ChkMsg.
                return handler(null) ?? new ChkMsg();
            }
            catch (Exception ex)
            {
                return new ChkMsg() { rtnResut = false, rtnExtends = new Dictionary<string, string>() { { "CheckMsgTip", ex.Message } } };
            }
        }
    }
}

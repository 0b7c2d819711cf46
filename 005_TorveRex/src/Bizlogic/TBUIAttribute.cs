/*
 * Carries a key and an override flag on a class; AllowMultiple lets one class register several
 * keys, and Inherited false keeps subclasses from picking up their base's keys.
 */
using System;

namespace TorveRex.Bizlogic
{
    /// <summary>
    /// 给模块或页面注册一个菜单键（或节点的 DisplayType）。同一个键有多个类时，IsOverride 为 true 的（地区版本）优先。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class TBUIAttribute : Attribute
    {
        public TBUIAttribute(string key, bool isOverride = false)
        {
            Key = key;
            IsOverride = isOverride;
        }

        public string Key { get; private set; }

        public bool IsOverride { get; private set; }
    }
}

// 替身：CSkin（CCWin）皮肤库的圆角样式枚举，只含调用到的成员。
namespace CCWin.SkinClass
{
    public enum RoundStyle
    {
        None,
        All,
    }
}

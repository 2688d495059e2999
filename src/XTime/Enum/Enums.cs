namespace QuaviNia.XTime.Enum;

/// <summary>
/// 状态
/// </summary>
public enum Status
{
    Default = 0,
    Enable = 1,
    Lock = 2
}

/// <summary>
/// 目标方式
/// </summary>
public enum TargetType
{
    DefaultTarget = 0,
    Favorite = 1
}

/// <summary>
/// 导航类型
/// </summary>
public enum PageType
{
    NormalPage = 0,
    BlackBorderPage = 1,
    WhiteBorderPage = 2,
    Group = 3,
    Page = 4
}

namespace QuaviNia.XTime.Site.Domain.Shared.Localization;

/// <summary>
/// 验证错误信息，接在字段名"{0}"之后
/// </summary>
public static class ErrorCode
{
    public const string EmptyNotAllowed = "不能为空。";

    /// <summary>
    /// {1} is the limit, and in StartRange {2} is the upper bound.
    /// </summary>
    public const string LengthOverflow = "长度不能超过{1}。";

    public const string LengthAdequacy = "长度不能小于{1}。";

    public const string StartRange = "范围需要在{1}和{2}之间。";
}

/*
 * Business exceptions of the site module, each raised with an error code under "XTime.Site:" and
 * one data entry for building its message.
 */
using Volo.Abp;

namespace QuaviNia.XTime.Site.Exceptions;

/// <summary>
/// 参数值错误
/// </summary>
public class ParameterValueErrorException : BusinessException
{
    public ParameterValueErrorException(string name) : base("XTime.Site:ParameterValueError")
    {
        // nameof(name) yields the literal key "name", not the argument's value; for example, new
        // DataAlreadyExistsErrorException("code") carries the entry name = "code".
        WithData(nameof(name), name);
    }
}

/// <summary>
/// 参数类型错误
/// </summary>
public class ParameterTypeErrorException : BusinessException
{
    public ParameterTypeErrorException(string name) : base("XTime.Site:ParameterTypeError")
    {
        WithData(nameof(name), name);
    }
}

/// <summary>
/// 数据不存在
/// </summary>
public class DataNotExistsErrorException : BusinessException
{
    public DataNotExistsErrorException(string name) : base("XTime.Site:DataNotExistsError")
    {
        WithData(nameof(name), name);
    }
}

/// <summary>
/// 数据已存在
/// </summary>
public class DataAlreadyExistsErrorException : BusinessException
{
    public DataAlreadyExistsErrorException(string name) : base("XTime.Site:DataAlreadyExistsError")
    {
        WithData(nameof(name), name);
    }
}

/// <summary>
/// 超出租户可创建的站点数量
/// </summary>
public class ExceedCreateSiteCountError : BusinessException
{
    public ExceedCreateSiteCountError(int limit) : base("XTime.Site:ExceedCreateSiteCount")
    {
        // Stored under the key "limit" with the integer value, for example limit = 3.
        WithData(nameof(limit), limit);
    }
}

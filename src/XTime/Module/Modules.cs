/*
 * Stores one installable module with its contact details, JSON configuration, status, type and
 * priority. Every setter is private or internal, and the only constructor that takes values is
 * internal. Code in other assemblies therefore cannot create a Modules entity or change its
 * values, and reads it through IModulesRepository. EF Core can build instances from rows through
 * the parameterless protected constructor. FullAuditedAggregateRoot supplies the Guid Id, the
 * creation audit values and IsDeleted.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.Domain.Repositories;
using QuaviNia.XTime.Module.Enum.Module.Modules;

namespace QuaviNia.XTime.Module.Module;

/// <summary>
/// 模块。Registered for the whole host, so it has no tenant.
/// </summary>
public class Modules : FullAuditedAggregateRoot<Guid>
{
    /// <summary>
    /// EF Core reads MaxLength as the column length; nothing in this class checks the limits when
    /// values are assigned.
    /// </summary>
    [MaxLength(200)]
    public string Name { get; private set; } = default!;

    [MaxLength(50)]
    public string Code { get; internal set; } = default!;

    [MaxLength(200)]
    public string Title { get; private set; } = default!;

    [MaxLength(500)]
    public string Description { get; private set; } = default!;

    [MaxLength(100)]
    public string Email { get; private set; } = default!;

    [MaxLength(200)]
    public string UserName { get; private set; } = default!;

    [MaxLength(100)]
    public string PhoneNumber { get; private set; } = default!;

    [MaxLength(500)]
    public string Icon { get; private set; } = default!;

    /// <summary>
    /// 模块配置（ModuleConfig 的 JSON）
    /// </summary>
    public string JsonModuleConfig { get; private set; } = default!;

    [MaxLength(500)]
    public string BannerImage { get; private set; } = default!;

    public ModuleStatus Status { get; private set; }

    public ModuleType Type { get; private set; }

    /// <summary>
    /// A plain integer with no range check; Program prints it as given.
    /// </summary>
    public int Priority { get; private set; }

    protected Modules()
    {
    }

    /// <summary>
    /// Copies each argument unchanged, with no trimming, null checks or length checks;
    /// ModulesManager.CreateAsync trims the code before passing it.
    /// </summary>
    internal Modules(Guid id, string name, string code, string title, string description, string email, string userName,
        string phoneNumber, string icon, string jsonModuleConfig, string bannerImage, ModuleStatus status, ModuleType type, int priority)
        : base(id)
    {
        Name = name;
        Code = code;
        Title = title;
        Description = description;
        Email = email;
        UserName = userName;
        PhoneNumber = phoneNumber;
        Icon = icon;
        JsonModuleConfig = jsonModuleConfig;
        BannerImage = bannerImage;
        Status = status;
        Type = type;
        Priority = priority;
    }
}

/// <summary>
/// 模块仓储
/// </summary>
public interface IModulesRepository : IRepository<Modules, Guid>
{
}

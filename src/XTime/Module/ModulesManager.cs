/*
 * Creates modules and keeps their codes unique. CreateAsync looks up the trimmed code, throws
 * DataAlreadyExistsErrorException when a module already uses it, and otherwise inserts a new
 * Modules with a generated Guid and saves it at once.
 */
using QuaviNia.XTime.Module.Enum.Module.Modules;

namespace QuaviNia.XTime.Module.Module.Manager;

/// <summary>
/// 模块管理领域服务
/// </summary>
public class ModulesManager(IModulesRepository modulesRepository) : DomainService
{
    private readonly IModulesRepository _modulesRepository = modulesRepository;

    /// <summary>
    /// 创建并保存模块；编码已存在时抛出异常
    /// </summary>
    public async Task<Modules> CreateAsync(string name, string code, string title, string description, string email,
        string userName, string phoneNumber, string icon, string jsonModuleConfig, string bannerImage,
        ModuleStatus status, ModuleType type, int priority)
    {
        // Trims before comparing, so " Site" and "Site" count as the same code; a null code throws
        // NullReferenceException here.
        var model = await _modulesRepository.FirstOrDefaultAsync(x => x.Code == code.Trim()).ConfigureAwait(false);
        if (model != null)
        {
            throw new DataAlreadyExistsErrorException(nameof(code));
        }

        var module = new Modules(GuidGenerator.Create(), name, code.Trim(), title, description, email, userName, phoneNumber,
            icon, jsonModuleConfig, bannerImage, status, type, priority);
        // autoSave true writes the row at once, so the returned entity is already stored with its
        // creation values set.
        return await _modulesRepository.InsertAsync(module, true).ConfigureAwait(false);
    }
}

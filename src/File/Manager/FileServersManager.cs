/*
 * Builds and updates file-server entities while keeping two rules: a trimmed Code must be unique
 * across the repository, and marking a server as default clears the flag on every stored server.
 * CreateAsync starts from a blank entity whose Code is empty, so SetCode treats it as new. Both
 * CreateAsync and UpdateAsync run SetCode and then SetIsDefault before the plain setters, so a
 * duplicate code throws before anything else is assigned. Neither method saves the returned entity
 * and the caller persists it, although SetIsDefault may already write other servers through
 * UpdateManyAsync.
 */
using JetBrains.Annotations;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.Guids;
using QuaviNia.XTime.Site.Exceptions;

namespace QuaviNia.XTime.Site.File.Manager;

public class FileServersManager(IFileServersRepository fileServersRepository)
    : DomainService
{
    private readonly IFileServersRepository _fileServersRepository = fileServersRepository;

    /// <summary>
    /// 创建
    /// </summary>
    /// <param name="title">名称</param>
    /// <param name="code">标识</param>
    /// <param name="iCO">图标</param>
    /// <param name="linkAddress">访问地址</param>
    /// <param name="accessKey">KEY</param>
    /// <param name="secretKey">密钥</param>
    /// <param name="bucket">空间名称</param>
    /// <param name="sort">排序</param>
    /// <param name="isDefault">是否默认</param>
    /// <returns></returns>
    public async Task<FileServers> CreateAsync(string title, string code, string? iCO, string? linkAddress, string? accessKey, string? secretKey, string? bucket, int sort, bool isDefault)
    {
        // Every field starts empty so that SetCode sees an empty Code and applies the new-entity
        // rule, and the setters below then fill in the real values.
        var fileServers = new FileServers(GuidGenerator.Create(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, false);

        await SetCode(fileServers, code).ConfigureAwait(false);
        
        await SetIsDefault(fileServers, isDefault).ConfigureAwait(false);

        fileServers.SetICO(iCO);

        fileServers.SetSort(sort);

        // Throws on a null or whitespace title, and by this point SetIsDefault may already have
        // updated other servers.
        fileServers.SetTitle(title);

        fileServers.SetLinkAddress(linkAddress);

        fileServers.SetAccessKey(accessKey);

        fileServers.SetSecretKey(secretKey);

        fileServers.SetBucket(bucket);

        return fileServers;
    }

    /// <summary>
    /// 修改
    /// </summary>
    /// <param name="id">Id</param>
    /// <param name="title">名称</param>
    /// <param name="code">标识</param>
    /// <param name="iCO">图标</param>
    /// <param name="linkAddress">访问地址</param>
    /// <param name="accessKey">KEY</param>
    /// <param name="secretKey">密钥</param>
    /// <param name="bucket">空间名称</param>
    /// <param name="sort">排序</param>
    /// <param name="isDefault">是否默认</param>
    /// <returns></returns>
    /// <exception cref="DataNotExistsErrorException"></exception>
    public virtual async Task<FileServers> UpdateAsync(Guid id, string title, string code, string? iCO, string? linkAddress, string? accessKey, string? secretKey, string? bucket, int sort, bool isDefault)
    {
        // Throws DataNotExistsErrorException when no server has this id.
        var fileServers = await _fileServersRepository.FirstOrDefaultAsync(x => x.Id == id).ConfigureAwait(false);
        if (fileServers is null)
        {
            throw new DataNotExistsErrorException(nameof(fileServers));
        }

        // An existing entity has a non-empty Code, so a match passes only if it is this same
        // server. For example, saving an unchanged code "oss" finds the server itself and passes.
        await SetCode(fileServers, code).ConfigureAwait(false);

        await SetIsDefault(fileServers, isDefault).ConfigureAwait(false);

        fileServers.SetICO(iCO);   

        fileServers.SetSort(sort);

        fileServers.SetTitle(title);

        fileServers.SetLinkAddress(linkAddress);

        fileServers.SetAccessKey(accessKey);

        fileServers.SetSecretKey(secretKey);

        fileServers.SetBucket(bucket);

        return fileServers;
    }


    public async Task SetCode([Required(ErrorMessage = "{0}不能为空。")] FileServers fileServers, [Required(ErrorMessage = "{0}不能为空。")][MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")][MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")] string code)
    {
        // The lookup uses the trimmed code, and the trimmed code is what gets stored.
        var model = await _fileServersRepository.FirstOrDefaultAsync(x => x.Code == code.Trim()).ConfigureAwait(false);

        // For a new entity with an empty Code, any stored row with the trimmed code counts as a
        // duplicate.
        if (string.IsNullOrEmpty(fileServers.Code))
        {
            if (model is not null)
            {
                throw new DataAlreadyExistsErrorException(nameof(code));
            }
        }
        else
        {
            // For an existing entity, a match counts as a duplicate only when it belongs to
            // another server.
            if (model is not null && model.Id != fileServers.Id)
            {
                throw new DataAlreadyExistsErrorException(nameof(code));
            }
        }

        fileServers.Code = code.Trim();
    }

    public async Task SetIsDefault([Required(ErrorMessage = "{0}不能为空。")] FileServers fileServers, [Required(ErrorMessage = "{0}不能为空。")] bool isDefault)
    {
        // Clearing the flag touches only this entity, and other servers keep their own flags.
        if (!isDefault)
        {
            fileServers.IsDefault = isDefault;
            return;
        }
        // Loads every server and resets each flag before this one is set. For example, with
        // servers A (default) and B, calling this for B writes both as false, and then B becomes
        // true in memory.
        var allFileServers = await _fileServersRepository.GetListAsync(includeDetails: false).ConfigureAwait(false);

        if (allFileServers.Any())
        {
            allFileServers.ForEach(x => x.IsDefault = false);
            await _fileServersRepository.UpdateManyAsync(allFileServers).ConfigureAwait(false);
        }

        // Set after the bulk reset, so this entity is the only one flagged true in memory.
        fileServers.IsDefault = isDefault;
    }
}

/*
 * Creates and updates advert spaces. CreateAsync builds the entity with empty ids and code.
 * SetApplicationClientId then looks up the client, copies its ids and checks that the code is
 * unused within that client, and only after that is the space inserted. UpdateAsync loads a space
 * by id, reapplies title, status, order and size through the entity's setters and saves it; code,
 * client and space type are not changed there.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using QuaviNia.XTime.Site.Application;
using QuaviNia.XTime.Site.Domain.Shared.Localization;
using QuaviNia.XTime.Site.Exceptions;
using AdvertSpaceType = QuaviNia.XTime.Site.Enum.AdvertSpaceType;
using AdvertStatus = QuaviNia.XTime.Site.Enum.AdvertStatus;

namespace QuaviNia.XTime.Site.Advert.Manager;

public class AdvertSpacesManager : DomainService
{

    private readonly IAdvertSpacesRepository _advertSpacesRepository;

    private readonly IApplicationClientsRepository _applicationClientsRepository;
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="advertSpacesRepository"></param>
    /// <param name="applicationClientsRepository"></param>
    public AdvertSpacesManager(IAdvertSpacesRepository advertSpacesRepository, IApplicationClientsRepository applicationClientsRepository)
    {

        _advertSpacesRepository = advertSpacesRepository;
        _applicationClientsRepository = applicationClientsRepository;
    }


    public async Task<AdvertSpaces> CreateAsync(Guid applicationClientId, string title, string code, int height, int width, AdvertSpaceType advertSpaceType, AdvertStatus status, int sort)
    {

        // The application ids and code start empty. The next call fills them, so it has to run
        // before the insert.
        AdvertSpaces advertSpaces = new AdvertSpaces(GuidGenerator.Create(), Guid.Empty, Guid.Empty, title, advertSpaceType, status, string.Empty, height, width, sort);
        await SetApplicationClientId(advertSpaces, applicationClientId, code).ConfigureAwait(false);
        advertSpaces = await _advertSpacesRepository.InsertAsync(advertSpaces).ConfigureAwait(false);
        return advertSpaces;
    }



    public virtual async Task<AdvertSpaces> UpdateAsync(
        [Required(ErrorMessage = "{0}" + ErrorCode.EmptyNotAllowed)]Guid id,
        string title,
        AdvertStatus status,
        int height,
        int width,
        int sort)
    {
        if (id == Guid.Empty)
        {
            throw new ParameterValueErrorException("id");
        }
        AdvertSpaces advertSpace = await _advertSpacesRepository.GetAsync(id).ConfigureAwait(false);
        if (advertSpace == null)
        {
            throw new DataNotExistsErrorException("advertSpace");
        }
        // Each setter validates as in the entity. If SetStatus throws, the title has already been
        // changed on the loaded entity, but the repository update is not reached.
        advertSpace.SetTitle(title);
        advertSpace.SetStatus(status);
        advertSpace.SetSort(sort);
        advertSpace.SetHeight(height);
        advertSpace.SetWidth(width);
        advertSpace = await _advertSpacesRepository.UpdateAsync(advertSpace).ConfigureAwait(false);
        return advertSpace;
    }

    /// <summary>
    /// Public, so it can also move an existing space to another client: the uniqueness check
    /// accepts a match only when it is that same space.
    /// </summary>
    public async Task SetApplicationClientId(
        [Required(ErrorMessage = "{0}" + ErrorCode.EmptyNotAllowed)] AdvertSpaces advertSpaces, [Required(ErrorMessage = "{0}" + ErrorCode.EmptyNotAllowed)] Guid applicationClientId, [Required(ErrorMessage = "{0}" + ErrorCode.EmptyNotAllowed)]
        [MaxLength(50, ErrorMessage = "{0}" + ErrorCode.LengthOverflow)]
        [MinLength(3, ErrorMessage = "{0}" + ErrorCode.LengthAdequacy)]
        string code)
    {

        // Guid.Empty is refused up front rather than looked up.
        if (applicationClientId == Guid.Empty)
        {
            throw new ParameterValueErrorException("applicationClientId");
        }
        Application.ApplicationClients applicationClient = await _applicationClientsRepository.FirstOrDefaultAsync(x => x.Id == applicationClientId)
            .ConfigureAwait(false);
        if (applicationClient == null)
        {
            throw new DataNotExistsErrorException("applicationClient");
        }
        // The ids are written to the entity before the code check, so a duplicate code still
        // leaves the new client ids on the object.
        advertSpaces.ApplicationClientId = applicationClient.Id;
        advertSpaces.ApplicationId = applicationClient.ApplicationId;
        // Comparison lowercases both sides and trims the input, so "Top" and "top" collide;
        // the stored code keeps its original casing, trimmed.
        AdvertSpaces advertSpace = await _advertSpacesRepository.FirstOrDefaultAsync(x =>
        x.ApplicationClientId == applicationClientId && x.Code.ToLower() == code.ToLower().Trim());
        if (advertSpace != null)
        {
            // A match with the same Id is the space itself keeping its own code, which is allowed;
            // any other match throws.
            if (advertSpace.Id != advertSpaces.Id)
            {
                throw new DataAlreadyExistsErrorException("advertSpace");
            }
        }
        advertSpaces.Code = code.Trim();
    }
}

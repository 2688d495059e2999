/*
 * Builds and updates adverts. CreateAsync starts from an entity with empty fields and runs each
 * Set method so the entity's own checks apply. It finishes with SetAdvertSpaceID, which loads the
 * chosen space and copies its id, code, application and client onto the advert. UpdateAsync loads
 * an advert by id and reapplies every field through the same setters. Neither method calls a
 * repository save; each returns the entity it built or changed.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using QuaviNia.XTime.Enum;
using QuaviNia.XTime.Site.Domain.Shared.Localization;
using QuaviNia.XTime.Site.Exceptions;
using AdvertStatus = QuaviNia.XTime.Site.Enum.AdvertStatus;

namespace QuaviNia.XTime.Site.Advert.Manager;

public class AdvertsManager : DomainService
{
    private readonly IAdvertSpacesRepository _advertSpacesRepository;

    private readonly IAdvertsRepository _advertsRepository;
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="advertSpacesRepository"></param>
    /// <param name="advertsRepository"></param>
    public AdvertsManager(IAdvertSpacesRepository advertSpacesRepository, IAdvertsRepository advertsRepository)
    {

        _advertSpacesRepository = advertSpacesRepository;
        _advertsRepository = advertsRepository;
    }


    public async Task<Adverts> CreateAsync(Guid advertSpaceID,
        string title,
        string subTitle,
        TargetType targetType,
        string targetUrl,
        string targetAppId,
        string content,
        string backgroundColor,
        DateTime startDate,
        DateTime endDate,
        string image,
        AdvertStatus status,
        int sort,
        bool isPublic)
    {

        // The constructor arguments are empty values. Each field that has a setter is overwritten
        // by the calls below, and the space and application fields are filled by SetAdvertSpaceID.
        Adverts adverts = new Adverts(GuidGenerator.Create(), Guid.Empty, string.Empty, string.Empty, string.Empty, TargetType.Favorite,
             string.Empty, string.Empty, string.Empty, string.Empty, DateTime.MinValue, DateTime.MinValue, string.Empty, AdvertStatus.Normal, 0,true);
        adverts.SetTitle(title);
        adverts.SetSubTitle(subTitle);
        adverts.SetTargetType(targetType);
        adverts.SetTargetUrl(targetUrl);
        adverts.SetTargetAppId(targetAppId);
        adverts.SetBackgroundColor(backgroundColor);
        // Throws when startDate is after endDate, before the space lookup runs.
        adverts.SetDate(startDate, endDate);
        adverts.SetSort(sort);
        adverts.SetIsPublic(isPublic);
        adverts.SetImage(image);
        adverts.SetStatus(status);
        adverts.SetContent(content);
        // Runs last and throws DataNotExistsErrorException when no space has the given id, so an
        // unknown space is detected only after every setter has passed.
        await SetAdvertSpaceID(adverts, advertSpaceID).ConfigureAwait(false);
        return adverts;
    }



    public virtual async Task<Adverts> UpdateAsync(
        [Required(ErrorMessage = "{0}" + ErrorCode.EmptyNotAllowed)]Guid id,
        string title,
        string subTitle,
        TargetType targetType,
        string targetUrl,
        string targetAppId,
        string content,
        string backgroundColor,
        DateTime startDate,
        DateTime endDate,
        string image,
        AdvertStatus status,
        int sort,
        bool isPublic)
    {

        if (id == Guid.Empty)
        {
            throw new ParameterValueErrorException("id");
        }
        Adverts adverts = await _advertsRepository.GetAsync(id).ConfigureAwait(false);
        if (adverts == null)
        {
            throw new DataNotExistsErrorException("adverts");
        }
        // The advert's space is not changed here; only the fields handled by setters are.
        adverts.SetTitle(title);
        adverts.SetSubTitle(subTitle);
        adverts.SetTargetType(targetType);
        adverts.SetTargetUrl(targetUrl);
        adverts.SetTargetAppId(targetAppId);
        adverts.SetContent(content);
        adverts.SetBackgroundColor(backgroundColor);
        adverts.SetDate(startDate, endDate);
        adverts.SetImage(image);
        adverts.SetStatus(status);
        adverts.SetSort(sort);
        adverts.SetIsPublic(isPublic);
        return adverts;
    }


    /// <summary>
    /// Private, so only CreateAsync ties an advert to a space.
    /// </summary>
    private async Task SetAdvertSpaceID(
        [Required(ErrorMessage = "{0}" + ErrorCode.EmptyNotAllowed)] Adverts adverts, [Required(ErrorMessage = "{0}" + ErrorCode.EmptyNotAllowed)] Guid advertSpaceID)
    {

        AdvertSpaces advertSpace = await _advertSpacesRepository.FirstOrDefaultAsync(x => x.Id == advertSpaceID).ConfigureAwait(false);
        if (advertSpace == null)
        {
            throw new DataNotExistsErrorException("advertSpace");
        }
        // The code is copied as a value at this point; nothing in this class updates it when the
        // space's code changes later.
        adverts.AdvertSpaceCode = advertSpace.Code;
        adverts.AdvertSpaceID = advertSpace.Id;
        adverts.ApplicationId = advertSpace.ApplicationId;
        adverts.ApplicationClientId = advertSpace.ApplicationClientId;
    }
}

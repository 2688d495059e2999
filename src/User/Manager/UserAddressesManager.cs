/*
 * Builds and edits user address entities. Create and update first resolve the region ids into ids
 * and names through the region repository, then apply the default flag, then set the address,
 * mobile and recipient name. Setting an address as default first clears the flag on every address
 * whose CreatorId matches the user. CreateAsync returns an entity it has not inserted, and
 * UpdateAsync returns the loaded entity without calling the repository's update. Only
 * UpdateIsDefaultAsync writes the changed address back itself.
 */
using System;
using System.Threading.Tasks;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.Domain.Services;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Volo.Abp.Domain.Repositories;
using QuaviNia.XTime.Site.Common;
using QuaviNia.XTime.Site.Exceptions;
using System.Linq;

namespace QuaviNia.XTime.Site.User.Manager;

public class UserAddressesManager : DomainService
{
    private readonly ILogger<UserAddressesManager> _logger;
    private readonly IUserAddressesRepository _userAddressesRepository;
    private readonly IRegionsRepository _regionsRepository;

    public UserAddressesManager(ILogger<UserAddressesManager> logger, 
        IUserAddressesRepository userAddressesRepository, IRegionsRepository regionsRepository)
    {
        _logger = logger;
        _userAddressesRepository = userAddressesRepository;
        _regionsRepository = regionsRepository;
    }

    /// <summary>
    /// Starts from a blank entity with a new id, zero region ids and empty strings, then fills it.
    /// Regions are resolved first, so an unknown region id throws before any other address's flag
    /// is touched. The caller must persist the result.
    /// </summary>
    public async Task<UserAddresses> CreateAsync(Guid userId, int provinceId, int cityId, int countyId, string address, string userName, string mobile, bool isDefault)
    {
        var userAddress = new UserAddresses(GuidGenerator.Create(), 0, string.Empty, 0,string.Empty, 0,string.Empty, string.Empty, string.Empty, string.Empty,false);
        await SetRegion(userAddress, provinceId, cityId, countyId).ConfigureAwait(false);
        await SetIsDefault(userAddress, isDefault, userId).ConfigureAwait(false);
        userAddress.SetAddress(address);
        userAddress.SetMobile(mobile);
        userAddress.SetUserName(userName);

        return userAddress;
    }

    /// <summary>
    /// Loads the address only when both its id and its CreatorId match, so an address made by
    /// another creator is reported as not found, with the id in the exception.
    /// </summary>
    public async Task<UserAddresses> UpdateAsync(Guid id, Guid userId, int provinceId, int cityId, int countyId, string address, string userName, string mobile, bool isDefault)
    {
        
        var userAddress = await _userAddressesRepository.FirstOrDefaultAsync(x=>x.Id== id && x.CreatorId == userId).ConfigureAwait(false);
        if (userAddress == null)
        {
            throw new DataNotExistsErrorException(id.ToString());
        }
        await SetRegion(userAddress, provinceId, cityId, countyId).ConfigureAwait(false);
        // CreatorId is non-null here because the lookup matched it against userId.
        await SetIsDefault(userAddress, isDefault, userAddress.CreatorId.Value).ConfigureAwait(false);
        userAddress.SetAddress(address);
        userAddress.SetMobile(mobile);
        userAddress.SetUserName(userName);

        return userAddress;
    }

    /// <summary>
    /// Looks up by id alone and takes the owner from the stored CreatorId. It then saves through
    /// the repository and returns the repository's result.
    /// </summary>
    public async Task<UserAddresses> UpdateIsDefaultAsync(Guid id, bool isDefault)
    {

        var userAddress = await _userAddressesRepository.FirstOrDefaultAsync(x => x.Id == id).ConfigureAwait(false);
        if (userAddress == null)
        {
            throw new DataNotExistsErrorException(id.ToString());
        }
        // A null CreatorId makes .Value throw InvalidOperationException.
        await SetIsDefault(userAddress, isDefault, userAddress.CreatorId.Value).ConfigureAwait(false);

        return await _userAddressesRepository.UpdateAsync(userAddress).ConfigureAwait(false);
    }

    /// <summary>
    /// Fills region fields from the most specific positive id. If countyId is positive, its city
    /// and province come from the ParentId chain and cityId and provinceId are ignored. Otherwise a
    /// positive cityId resolves its parent province, and otherwise a positive provinceId is used
    /// alone. Unresolved levels keep their values, and with no positive id nothing changes.
    /// Example: countyId 0 and cityId 12 set city 12 and its parent province, and leave the county
    /// as it was. A missing region throws, named after its level.
    /// </summary>
    private async Task SetRegion([Required(ErrorMessage = "{0}不能为空。")] UserAddresses userAddresses, int provinceId, int cityId, int countyId)
    {
        if (countyId > 0)
        {
            var county = (await _regionsRepository.GetListAsync(x => x.Id == countyId).ConfigureAwait(false)).FirstOrDefault();
            if (county == null)
            {
                throw new DataNotExistsErrorException(nameof(county));
            }
            var city = await _regionsRepository.GetAsync(x => x.Id == county.ParentId).ConfigureAwait(false);
            if (city == null)
            {
                throw new DataNotExistsErrorException(nameof(city));
            }
            var province = await _regionsRepository.GetAsync(x => x.Id == city.ParentId).ConfigureAwait(false);
            if (province == null)
            {
                throw new DataNotExistsErrorException(nameof(province));
            }
            userAddresses.CountyId = county.Id;
            userAddresses.County = county.Name;
            userAddresses.CityId = city.Id;
            userAddresses.City = city.Name;
            userAddresses.ProvinceId = province.Id;
            userAddresses.Province = province.Name;
            return;
        }

        if (cityId > 0)
        {
            var city = await _regionsRepository.GetAsync(x => x.Id == cityId).ConfigureAwait(false);
            if (city == null)
            {
                throw new DataNotExistsErrorException(nameof(city));
            }
            var province = await _regionsRepository.GetAsync(x => x.Id == city.ParentId).ConfigureAwait(false);
            if (province == null)
            {
                throw new DataNotExistsErrorException(nameof(province));
            }
            userAddresses.CityId = city.Id;
            userAddresses.City = city.Name;
            userAddresses.ProvinceId = province.Id;
            userAddresses.Province = province.Name;
            return;
        }

        if (provinceId > 0)
        {
            var province = await _regionsRepository.GetAsync(x => x.Id == provinceId).ConfigureAwait(false);
            if (province == null)
            {
                throw new DataNotExistsErrorException(nameof(province));
            }

            userAddresses.ProvinceId = province.Id;
            userAddresses.Province = province.Name;
        }
    }

    /// <summary>
    /// An empty userId returns at once and leaves the flag unchanged. False only clears this
    /// entity's flag. True loads all addresses of that creator, clears their flags and writes them
    /// in one UpdateManyAsync before flagging this entity. If this entity is among them, it is
    /// cleared and then set again.
    /// </summary>
    public async Task SetIsDefault([Required(ErrorMessage ="{0}不能为空。")] UserAddresses userAddresses, [Required(ErrorMessage = "{0}不能为空。")] bool isDefault, [Required(ErrorMessage = "{0}不能为空。")] Guid userId)
    {
        if (userId == Guid.Empty)
        {
            return;
        }

        if (isDefault == false)
        {
            userAddresses.IsDefault = isDefault;
            return;

        }

        var all = await _userAddressesRepository.GetListAsync(x => x.CreatorId == userId).ConfigureAwait(false);
        if (all.Any())
        {
            all.ForEach(x => x.IsDefault =false);
            await _userAddressesRepository.UpdateManyAsync(all).ConfigureAwait(false);
        }

        userAddresses.IsDefault = isDefault;
    }
}

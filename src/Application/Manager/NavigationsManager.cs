/*
 * Creates navigation entries, changes them and moves them within a tree. An entry records its
 * application, client, optional site and optional parent, plus a Layer that is 1 at the root and
 * one more than its parent below that. CreateAsync fills code, client and parent through helper
 * methods before the plain setters. UpdateAsync checks the code, applies the setters and hands the
 * parent change to UpdateParentIdAsync, which saves the entry and then shifts every descendant's
 * Layer by the same amount.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using QuaviNia.XTime.Enum;
using QuaviNia.XTime.Site.Domain.Shared.Localization;
using QuaviNia.XTime.Site.Exceptions;

namespace QuaviNia.XTime.Site.Application.Manager;

public class NavigationsManager : DomainService
{
    private readonly INavigationsRepository _navigationsRepository;
    private readonly IApplicationsRepository _applicationsRepository;
    private readonly IApplicationClientsRepository _applicationClientsRepository;

    public NavigationsManager(INavigationsRepository navigationsRepository,
        IApplicationsRepository applicationsRepository,
        IApplicationClientsRepository applicationClientsRepository)
    {
        _navigationsRepository = navigationsRepository;
        _applicationsRepository = applicationsRepository;
        _applicationClientsRepository = applicationClientsRepository;
    }


    /// <summary>
    /// Throws from SetCode for a duplicate code, from SetApplicationClientId for an empty or
    /// unknown client, and from SetParentId for a parent in another application.
    /// </summary>
    public async Task<Navigations> CreateAsync(
        string title,
        string code,
        string ico,
        string url,
        string parameter,
        string permission,
        string pageFilePath,
        Guid applicationClientId,
        Guid? siteId,
        Guid? parentId,
        TargetType targetType,
        PageType pageType,
        bool isShow,
        bool isRecommend,
        bool cacheAble,
        string highlight,
        string redirect,
        string meta,
        string metaUrl,
        int sort)
    {

        // Every field starts empty or false; the calls below replace them.
        Navigations navigation = new Navigations(GuidGenerator.Create(), String.Empty, String.Empty, String.Empty,
            String.Empty,String.Empty, String.Empty, String.Empty, Guid.Empty, Guid.Empty, default(Guid?), default(Guid?),
            0, TargetType.Favorite, PageType.NormalPage, false, false, false,
            string.Empty, string.Empty, string.Empty, string.Empty, 0 );

        // The new entry's Code is still empty, so SetCode treats it as an addition, and any entry
        // of this client with the same trimmed code is a duplicate.
        await SetCode(navigation, code, applicationClientId).ConfigureAwait(false);
        // Must run before SetParentId, which compares the parent's ApplicationId with this
        // entry's; before this call that id is still Guid.Empty.
        await SetApplicationClientId(navigation, applicationClientId, siteId).ConfigureAwait(false);
        await SetParentId(navigation, parentId).ConfigureAwait(false);

        navigation.SetTitle(title);
        navigation.SetICO(ico);
        navigation.SetUrl(url);
        navigation.SetParameter(parameter);
        navigation.SetPermission(permission);
        navigation.SetPageFilePath(pageFilePath);
        navigation.SetTargetType(targetType);
        navigation.SetPageType(pageType);
        navigation.SetIsShow(isShow);
        navigation.SetIsRecommend(isRecommend);
        navigation.SetCacheAble(cacheAble);
        navigation.SetRedirect(redirect);
        navigation.SetMeta(meta);
        navigation.SetMetaUrl(metaUrl);
        navigation.SetSort(sort);
        navigation.SetHighlight(highlight);
        // The entry is returned without a repository call in this method.
        return navigation;
    }

    public virtual async Task<Navigations> UpdateAsync(
        Navigations navigation,
        string title,
        string code,
        string ico,
        string url,
        string parameter,
        string permission,
        string pageFilePath,
        Guid? parentId,
        TargetType targetType,
        PageType pageType,
        bool isShow,
        bool isRecommend,
        bool cacheAble,
        string highlight,
        string redirect,
        string meta,
        string metaUrl,
        int sort)
    {

        // The entry is passed in already loaded, so a null here is reported as missing data.
        if (navigation == null)
        {
            throw new DataNotExistsErrorException("navigation");
        }

        // The client is not changed on update, so the code check uses the entry's own client.
        await SetCode(navigation, code, navigation.ApplicationClientId).ConfigureAwait(false);

        navigation.SetTitle(title);
        navigation.SetICO(ico);
        navigation.SetUrl(url);
        navigation.SetParameter(parameter);
        navigation.SetPermission(permission);
        navigation.SetPageFilePath(pageFilePath);
        navigation.SetTargetType(targetType);
        navigation.SetPageType(pageType);
        navigation.SetIsShow(isShow);
        navigation.SetIsRecommend(isRecommend);
        navigation.SetCacheAble(cacheAble);
        navigation.SetRedirect(redirect);
        navigation.SetMeta(meta);
        navigation.SetMetaUrl(metaUrl);
        navigation.SetSort(sort);
        navigation.SetHighlight(highlight);

        // Parent is set after SetPageType, so a root-level entry asked to be BlackBorderPage ends
        // up WhiteBorderPage. UpdateParentIdAsync saves the entry and shifts its descendants'
        // Layers with it.
        navigation = await UpdateParentIdAsync(navigation, parentId).ConfigureAwait(false);
        return navigation;
    }

    /// <summary>
    /// Public, so a parent can be changed on its own without touching the other fields; the entry
    /// is saved here.
    /// </summary>
    public virtual async Task<Navigations> UpdateParentIdAsync(Navigations navigation, Guid? parentId)
    {

        if (navigation == null)
        {
            throw new DataNotExistsErrorException("navigation");
        }
        // Layer is read before and after SetParentId to learn how far the subtree moved.
        int oldLayer = navigation.Layer;
        await SetParentId(navigation, parentId).ConfigureAwait(false);
        int newLayer = navigation.Layer;

        // The entry itself is saved whether or not its Layer changed.
        navigation = await _navigationsRepository.UpdateAsync(navigation).ConfigureAwait(false);

        // Moving between two parents at the same depth, for example from one Layer 2 entry to
        // another, leaves every descendant's Layer valid, so nothing more is loaded.
        if (oldLayer == newLayer)
        {
            return navigation;
        }

        // Example: an entry at Layer 3 moved to the root becomes Layer 1, so change is -2 and a
        // grandchild at Layer 5 becomes Layer 3.
        int change = newLayer - oldLayer;

        bool isExists = true;
        List<Guid?> pIds = new List<Guid?>();
        pIds.Add(navigation.Id);
        List<Navigations> sons;
        // Breadth-first walk, one query per level: each round loads the children of the previous
        // round's ids and stops when a level is empty. SetParentId refuses a move under the entry
        // itself or a descendant, so no cycle keeps this loop running.
        while (isExists)
        {
            // pIds is a List<Guid?> so that Contains matches the nullable ParentId column.
            sons = await _navigationsRepository.GetListAsync(x => pIds.Contains(x.ParentId)).ConfigureAwait(false);
            if (sons.Any())
            {
                foreach (Navigations s in sons)
                {
                    s.Layer = s.Layer + change;
                }
                // Each level is saved before the next level is read.
                await _navigationsRepository.UpdateManyAsync(sons).ConfigureAwait(false);
                List<Guid> idTemp = sons.Select(x => x.Id).ToList();
                // The children's non-nullable ids are copied into a fresh nullable list to seed
                // the next round.
                pIds = new List<Guid?>();
                foreach (Guid id in idTemp)
                {
                    pIds.Add(id);
                }
            }
            else
            {
                isExists = false;
            }
        }
        return navigation;
    }

    /// <summary>
    /// Trims the code for the lookup and stores it trimmed. An entry with an empty Code
    /// counts as new, so any match is a duplicate; otherwise a match is allowed only when it is the
    /// same entry.
    /// </summary>
    public async Task SetCode(
        [Required(ErrorMessage = "{0}" + ErrorCode.EmptyNotAllowed)] Navigations navigations,
        [Required(ErrorMessage = "{0}" + ErrorCode.EmptyNotAllowed)]
        [MaxLength(50, ErrorMessage = "{0}" + ErrorCode.LengthOverflow)]
        [MinLength(3, ErrorMessage = "{0}" + ErrorCode.LengthAdequacy)]
        string code, [Required(ErrorMessage = "{0}" + ErrorCode.EmptyNotAllowed)] Guid applicationClientId)
    {
        // The trimmed code is compared with stored codes within one client only, so two clients
        // may share a code.
        Navigations model = await _navigationsRepository
            .FirstOrDefaultAsync(x => x.Code == code.Trim() && x.ApplicationClientId == applicationClientId).ConfigureAwait(false);
        if (String.IsNullOrEmpty(navigations.Code))
        {
            //添加
            if (model != null)
            {
                throw new DataAlreadyExistsErrorException("code");
            }
        }
        else
        {
            //修改
            if (model != null && model.Id != navigations.Id)
            {
                throw new DataAlreadyExistsErrorException("code");
            }
        }
        // Stored trimmed, matching what the lookup compared.
        navigations.Code = code.Trim();
    }

    private async Task SetApplicationClientId(
        [Required(ErrorMessage = "{0}" + ErrorCode.EmptyNotAllowed)] Navigations navigations, [Required(ErrorMessage = "{0}" + ErrorCode.EmptyNotAllowed)] Guid applicationClientId, Guid? siteId)
    {
        // An empty client id throws before any lookup.
        if (applicationClientId == Guid.Empty)
        {
            throw new ParameterValueErrorException("applicationClientId");
        }
        ApplicationClients applicationClient = await _applicationClientsRepository.FirstOrDefaultAsync(x => x.Id == applicationClientId)
            .ConfigureAwait(false);
        if (applicationClient == null)
        {
            throw new DataNotExistsErrorException("applicationClient");
        }
        navigations.ApplicationId = applicationClient.ApplicationId;
        navigations.ApplicationClientId = applicationClient.Id;
        // A site id that is null or Guid.Empty falls back to the client's SiteId.
        navigations.SiteId = siteId.HasValue && siteId != Guid.Empty ? siteId : applicationClient.SiteId;
    }

    public async Task SetParentId(
        [Required(ErrorMessage = "{0}" + ErrorCode.EmptyNotAllowed)] Navigations navigations, Guid? parentId)
    {
        // Null and Guid.Empty both mean the entry moves to the root.
        if (parentId == Guid.Empty || parentId == null)
        {
            parentId = null;
            navigations.ParentId = parentId;
            navigations.Layer = 1;
            // At the root, a BlackBorderPage entry is turned into WhiteBorderPage; other page
            // types stay as they are.
            if (navigations.PageType == PageType.BlackBorderPage)
            {
                navigations.PageType = PageType.WhiteBorderPage;
            }
            return;
        }
        // The lookup is by Id only; the application check follows.
        Navigations parent = await _navigationsRepository.FirstOrDefaultAsync(x => x.Id == parentId).ConfigureAwait(false);
        // An unknown parent id does not throw: the entry becomes a root at Layer 1.
        if (parent == null)
        {
            // ParentId is cleared, but unlike the null branch above, the page type is left as it
            // is.
            navigations.ParentId = null;
            navigations.Layer = 1;
        }
        else if (parent.ApplicationId != navigations.ApplicationId)
        {
            // A parent from another application is reported as not existing rather than as a wrong
            // value.
            throw new DataNotExistsErrorException("parentId");
        }
        else
        {
            // Walks up from the new parent: meeting the entry itself means a move under its own
            // subtree.
            for (Guid? ancestorId = parent.Id; ancestorId != null;
                 ancestorId = (await _navigationsRepository.FirstOrDefaultAsync(x => x.Id == ancestorId).ConfigureAwait(false))?.ParentId)
            {
                if (ancestorId == navigations.Id)
                {
                    throw new ParameterValueErrorException("parentId");
                }
            }
            navigations.ParentId = parent.Id;
            // Example: a parent at Layer 2 gives this entry Layer 3.
            navigations.Layer = parent.Layer + 1;
        }
    }
}

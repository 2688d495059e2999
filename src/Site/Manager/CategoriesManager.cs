/*
 * Builds, edits and reads category entities that sit in a channel and form a parent-child tree.
 * CreateAsync starts from a blank entity with a fresh id and fills it through SetChannelId,
 * SetCode and SetParentId, which check the repositories before assigning anything. UpdateAsync
 * loads an existing category and reruns only the parent check and the plain setters, so its code
 * and channel stay as stored. Layer is always derived as the parent's Layer plus one, or 1 at the
 * root. GetCategoriesAsync and GetCategoryParents load categories once and then follow ParentId
 * links in memory.
 */
using System.ComponentModel.DataAnnotations;

namespace QuaviNia.XTime.Site.Site.Manager;

/// <summary>
/// 栏目管理领域服务
/// </summary>
public class CategoriesManager : DomainService
{
    private readonly IChannelsRepository _channelsRepository;
    private readonly ISitesRepository _sitesRepository;
    private readonly ICategoriesRepository _categoriesRepository;

    public CategoriesManager(
        IChannelsRepository channelsRepository,
        ISitesRepository sitesRepository,
        ICategoriesRepository categoriesRepository)
    {
        _channelsRepository = channelsRepository;
        _sitesRepository = sitesRepository;
        _categoriesRepository = categoriesRepository;
    }

    /// <summary>
    /// 增加栏目并设置父栏目
    /// </summary>
    /// <param name="channelId">所属栏目分类id</param>
    /// <param name="code">编码</param>
    /// <param name="title">标题</param>
    /// <param name="subTitle">副标题</param>
    /// <param name="synopsis">简介</param>
    /// <param name="thumb">缩略图</param>
    /// <param name="parentId">父栏目</param>
    /// <param name="sort">排序</param>
    /// <param name="ico">图标</param>
    /// <exception cref="DataNotExistsErrorException"></exception>
    public async Task<Categories> CreateAsync(
        Guid channelId,
        string code,
        string title,
        string subTitle,
        string synopsis,
        string thumb,
        Guid? parentId,
        int sort,
        string ico,
        string seoTitle,
        string seoKeywords,
        string seoDescription)
    {
        // The empty ids, strings and zeros are placeholders that the setters below overwrite; only
        // the generated id is kept, and SetParentId compares ancestors against it.
        Categories category = new(
            GuidGenerator.Create(),
            Guid.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            Guid.Empty,
            0,
            0,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty);
        // SetChannelId runs first and also copies the channel's SiteId, so a missing channel fails
        // before the code and parent checks run.
        await SetChannelId(category, channelId).ConfigureAwait(false);
        // Uniqueness is checked across every category, because the lookup in SetCode filters on
        // code alone and not on channel or site.
        await SetCode(category, code).ConfigureAwait(false);
        await SetParentId(category, parentId).ConfigureAwait(false);
        category.SetICO(ico);
        category.SetSort(sort);
        category.SetSubTitle(subTitle);
        category.SetSynopsis(synopsis);
        category.SetThumb(thumb);
        category.SetTitle(title);
        category.SetSEODescription(seoDescription);
        category.SetSEOKeywords(seoKeywords);
        category.SetSEOTitle(seoTitle);
        // No insert call happens here, so the caller must store the returned entity.
        return category;
    }

    /// <summary>
    /// 修改栏目并设置父栏目
    /// </summary>
    /// <param name="id">栏目id</param>
    /// <param name="code">编码</param>
    /// <param name="title">标题</param>
    /// <param name="subTitle">副标题</param>
    /// <param name="synopsis">简介</param>
    /// <param name="thumb">缩略图</param>
    /// <param name="parentId">父栏目</param>
    /// <param name="sort">排序</param>
    /// <param name="ico">图标</param>
    public virtual async Task<Categories> UpdateAsync(
        Guid id,
        string code,
        string title,
        string subTitle,
        string synopsis,
        string thumb,
        Guid? parentId,
        int sort,
        string ico,
        string seoTitle,
        string seoKeywords,
        string seoDescription)
    {
        // Only the parent, display and SEO fields change on update; Code, ChannelId and SiteId
        // keep their stored values.
        var category = await _categoriesRepository.GetAsync(id).ConfigureAwait(false);
        if (category == null)//error
        {
            throw new DataNotExistsErrorException(nameof(category));
        }

        await SetParentId(category, parentId).ConfigureAwait(false);
        category.SetICO(ico);
        category.SetSort(sort);
        category.SetSubTitle(subTitle);
        category.SetSynopsis(synopsis);
        category.SetThumb(thumb);
        category.SetTitle(title);
        category.SetSEODescription(seoDescription);
        category.SetSEOKeywords(seoKeywords);
        category.SetSEOTitle(seoTitle);
        // The changes are made on the loaded entity and returned without a repository update call
        // in this method.
        return category;
    }

    /// <summary>
    /// 设置栏目编码
    /// </summary>
    /// <exception cref="BusinessErrorException"></exception>
    public async Task SetCode(
        [NotNull, Required(ErrorMessage = "{0}不能为空。")] Categories categories,
        [NotNull, Required(ErrorMessage = "{0}不能为空。")][MaxLength(50, ErrorMessage = "{0}长度不能超过{1}。")][MinLength(3, ErrorMessage = "{0}长度不能小于{1}。")] string code)
    {
        // The lookup compares the trimmed code, and the trimmed value is what gets stored below.
        var model = await _categoriesRepository.FirstOrDefaultAsync(x => x.Code == code.Trim()).ConfigureAwait(false);
        // An empty stored code marks a new entity, so any match is a conflict; otherwise a match
        // is a conflict only when it is another row. For example, re-saving category A with "news
        // " trims to "news", finds A itself and passes.
        if (string.IsNullOrEmpty(categories.Code))
        {
            if (model != null)//编码已经存在
            {
                throw new DataAlreadyExistsErrorException(nameof(code));
            }
        }
        else
        {
            if (model != null && model.Id != categories.Id)//编码已经存在
            {
                throw new DataAlreadyExistsErrorException(nameof(code));
            }
        }

        categories.Code = code.Trim();
    }

    /// <summary>
    /// 设置所属栏目分类及站点
    /// </summary>
    /// <exception cref="BusinessErrorException"></exception>
    private async Task SetChannelId(
        [NotNull, Required(ErrorMessage = "{0}不能为空。")] Categories categories,
        [NotNull, Required(ErrorMessage = "{0}不能为空。")] Guid channelId)
    {
        // Guid.Empty is rejected before any repository lookup.
        if (channelId == Guid.Empty)
        {
            throw new ParameterValueErrorException(nameof(channelId));
        }

        Channels? channel = await _channelsRepository.GetAsync(channelId).ConfigureAwait(false);
        if (channel == null)//error
        {
            throw new DataNotExistsErrorException(nameof(channel));
        }

        // SiteId is copied from the channel, so the category's site follows its channel at the
        // time of assignment.
        categories.ChannelId = channel.Id;
        categories.SiteId = channel.SiteId;
    }

    /// <summary>
    /// 设置父栏目
    /// </summary>
    /// <param name="categories">栏目</param>
    /// <param name="parentId">父栏目id</param>
    /// <exception cref="BusinessErrorException"></exception>
    public async Task SetParentId(
        [NotNull, Required(ErrorMessage = "{0}不能为空。")] Categories categories,
        Guid? parentId)
    {
        // Both null and Guid.Empty mean "no parent": the category becomes a root at Layer 1.
        if (parentId == Guid.Empty || !parentId.HasValue)
        {
            parentId = null;
            categories.ParentId = parentId;
            categories.Layer = 1;
            return;
        }

        var parentCategory = await _categoriesRepository.GetAsync(parentId.Value).ConfigureAwait(false);
        if (parentCategory == null)
        {
            throw new DataNotExistsErrorException(nameof(parentCategory));
        }

        // Walks up from the new parent: meeting the category itself means a move under its own
        // subtree.
        for (Guid? ancestorId = parentCategory.Id; ancestorId != null && ancestorId != Guid.Empty;
             ancestorId = (await _categoriesRepository.FirstOrDefaultAsync(x => x.Id == ancestorId).ConfigureAwait(false))?.ParentId)
        {
            // Example: moving A under its grandchild C walks C, then B, then A; A's id matches and
            // the move is rejected. The walk stops when an ancestor has no parent or is not found,
            // and each step is one repository query.
            if (ancestorId == categories.Id)
            {
                throw new ParameterValueErrorException(nameof(parentId));
            }
        }

        // Example: a parent at Layer 2 gives this category Layer 3.
        categories.ParentId = parentCategory.Id;
        categories.Layer = parentCategory.Layer + 1;
    }

    /// <summary>
    /// 添加内容数量
    /// </summary>
    /// <param name="id">栏目id</param>
    /// <exception cref="BusinessErrorException"></exception>
    public async Task<Categories> AddContentQuantity(Guid id)
    {
        var category = await _categoriesRepository.GetAsync(id).ConfigureAwait(false);
        if (category == null)//error
        {
            throw new DataNotExistsErrorException(nameof(category));
        }

        // The counter is raised on the loaded entity and persisted straight away, unlike
        // CreateAsync and UpdateAsync.
        category.ContentQuantity += 1;
        await _categoriesRepository.UpdateAsync(category).ConfigureAwait(false);
        return category;
    }

    /// <summary>
    /// 获取栏目上下级关系
    /// </summary>
    /// <param name="categoryId">栏目id</param>
    public async Task<List<Categories>> GetCategoriesAsync(Guid categoryId)
    {
        // Loads every category, across all channels, once; both recursive helpers search this
        // in-memory list. An unknown id yields an empty list.
        List<Categories> categories = await _categoriesRepository.GetListAsync(false).ConfigureAwait(false);
        var category = categories.FirstOrDefault(s => s.Id == categoryId);
        if (category == null)
        {
            return new List<Categories>();
        }

        List<Categories> relationship = new List<Categories>();
        // Ancestors are added first, then all descendants, then the category itself; the stable
        // sort by Layer puts roots first. Example: R (1) > A (2) > C (3), asked for A, gives R, A,
        // C.
        GetCategoriesParentRelationship(categories, category, relationship);
        GetCategoriesSonRelationship(categories, category, relationship);
        relationship.Add(category);
        return relationship.OrderBy(s => s.Layer).ToList();
    }

    /// <summary>
    /// 递归获取栏目上级的关系
    /// </summary>
    private List<Categories> GetCategoriesParentRelationship(List<Categories> categories, Categories category, List<Categories> relationship)
    {
        // Recursion ends at a root or when the parent id is not in the loaded list.
        if (category.ParentId == null || category.ParentId == Guid.Empty)
        {
            return relationship;
        }

        var parent = categories.FirstOrDefault(s => s.Id == category.ParentId);
        if (parent == null)
        {
            return relationship;
        }

        relationship.Add(parent);
        return GetCategoriesParentRelationship(categories, parent, relationship);
    }

    /// <summary>
    /// 递归获取栏目下级的关系
    /// </summary>
    private List<Categories> GetCategoriesSonRelationship(List<Categories> categories, Categories category, List<Categories> relationship)
    {
        // All children of a node are added before the method recurses into each of them, so the
        // list grows level by level within each branch.
        var children = categories.Where(s => s.ParentId == category.Id).ToList();
        if (children.IsNullOrEmpty())
        {
            return relationship;
        }

        relationship.AddRange(children);
        foreach (var item in children)
        {
            GetCategoriesSonRelationship(categories, item, relationship);
        }

        return relationship;
    }

    /// <summary>
    /// 获取栏目的父关系
    /// </summary>
    public async Task<List<Categories>> GetCategoryParents(List<Guid> categoryIds)
    {
        List<Categories> iSearch;
        var iSearchFull = new List<Categories>();

        //获取当前ids
        iSearch = await _categoriesRepository.GetListAsync(s => categoryIds.Contains(s.Id)).ConfigureAwait(false);
        // No matching ids gives an empty list rather than null.
        if (iSearch == null || iSearch.Count == 0)
        {
            return iSearchFull;
        }

        iSearchFull.AddRange(iSearch);

        // Ancestors are looked up only in the channel of the first category found, so a walk ends
        // when it reaches a parent stored under a different channel.
        Guid channelId = iSearch[0].ChannelId;

        var allIsearch = await _categoriesRepository.GetListAsync(s => s.ChannelId == channelId).ConfigureAwait(false);

        foreach (var item in iSearch)
        {
            //查找栏目

            Guid?
                tempId = item.ParentId;
            bool idDo = true;
            // Root categories add nothing beyond themselves.
            if (tempId == null || tempId == Guid.Empty)
            {
                continue;
            }

            //大循环开始
            while (idDo)
            {
                // The walk for this item ends when the next ancestor is not in the channel's list.
                var categoryTemp = allIsearch.FirstOrDefault(s => s.Id == tempId);
                if (categoryTemp == null)
                {
                    idDo = false;
                    break;
                }

                tempId = categoryTemp.ParentId;
                //是否存在iSearchFull
                if (!iSearchFull.Where(s => s.Id == categoryTemp.Id).Any())
                {
                    // The check is by Id, so an ancestor shared by several requested items is
                    // added once; the walk still continues to the root either way. Example:
                    // siblings B and C under A add A only once.
                    iSearchFull.Add(categoryTemp);
                }
            } //大循环结束
        }
        // The result lists the requested categories first, in repository order, then the ancestors
        // in the order they were found.
        return iSearchFull;
    }
}

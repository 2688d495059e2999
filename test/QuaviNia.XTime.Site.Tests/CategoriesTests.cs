/*
 * Checks how CategoriesManager keeps a tree of categories in a channel, where Layer is one more
 * than the parent's layer and 1 for a root. Moves, content counters and the ancestor and
 * descendant queries are traced over small trees built by the local helper.
 */
using QuaviNia.XTime.Site.Site;
using QuaviNia.XTime.Site.Site.Manager;

namespace QuaviNia.XTime.Site.Tests;

public class CategoriesTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    /// <summary>
    /// Uses the code as the title too, and inserts whatever the manager returns.
    /// </summary>
    private async Task<Categories> CreateAsync(Guid channelId, string code, Guid? parentId = null)
    {
        var category = await Get<CategoriesManager>().CreateAsync(channelId, code, code, "", "", "", parentId, 0, "", "", "", "");
        return await Get<ICategoriesRepository>().InsertAsync(category);
    }

    [Fact]
    public async Task CreateAsync_places_a_category_in_its_channel_one_layer_below_its_parent()
    {
        AsNewTenant();
        var channel = await CreateChannelAsync((await CreateSiteAsync()).Id);

        var root = await CreateAsync(channel.Id, "root");
        var child = await CreateAsync(channel.Id, "child", root.Id);

        var stored = await Fresh<ICategoriesRepository>().GetAsync(child.Id);
        // The child of a root gets Layer 2 and copies the channel and its site.
        Assert.Equal((channel.Id, channel.SiteId, root.Id, 2), (stored.ChannelId, stored.SiteId, stored.ParentId, stored.Layer));
        Assert.Equal((null, 1), (root.ParentId, root.Layer));
        // Reusing "root" in the same channel is refused, and an empty channel id is a parameter
        // value error.
        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => CreateAsync(channel.Id, "root"));
        await Assert.ThrowsAsync<ParameterValueErrorException>(() => CreateAsync(Guid.Empty, "other"));
    }

    [Fact]
    public async Task UpdateAsync_moves_a_category_and_AddContentQuantity_counts_its_content()
    {
        AsNewTenant();
        var channel = await CreateChannelAsync((await CreateSiteAsync()).Id);
        var root = await CreateAsync(channel.Id, "root");
        var child = await CreateAsync(channel.Id, "child", root.Id);
        var moving = await CreateAsync(channel.Id, "moving");

        // Moving under child, which sits at Layer 2, gives Layer 3; the 3 passed here is the sort,
        // which the assertion below also expects.
        await Get<CategoriesManager>().UpdateAsync(moving.Id, "moving", "新标题", "", "", "", child.Id, 3, "", "", "", "");
        // Each call adds one to ContentQuantity and is stored without a repository call, so two
        // calls read back as 2.
        await Get<CategoriesManager>().AddContentQuantity(moving.Id);
        await Get<CategoriesManager>().AddContentQuantity(moving.Id);

        var stored = await Fresh<ICategoriesRepository>().GetAsync(moving.Id);
        Assert.Equal((child.Id, 3, "新标题", 3), (stored.ParentId, stored.Layer, stored.Title, stored.Sort));
        Assert.Equal(2, stored.ContentQuantity);
        // Guid.Empty as the parent makes the category a root again, with ParentId null and Layer
        // 1.
        var toRoot = await Get<CategoriesManager>().UpdateAsync(moving.Id, "moving", "新标题", "", "", "", Guid.Empty, 3, "", "", "", "");
        Assert.Equal((null, 1), (toRoot.ParentId, toRoot.Layer));
        // Putting root under its own child would make a loop, and is refused.
        await Assert.ThrowsAsync<ParameterValueErrorException>(() =>
            Get<CategoriesManager>().UpdateAsync(root.Id, "root", "", "", "", "", child.Id, 0, "", "", "", ""));
    }

    [Fact]
    public async Task GetCategoriesAsync_returns_ancestors_descendants_and_itself_by_layer()
    {
        AsNewTenant();
        var channel = await CreateChannelAsync((await CreateSiteAsync()).Id);
        var root = await CreateAsync(channel.Id, "root");
        var middle = await CreateAsync(channel.Id, "middle", root.Id);
        var leaf = await CreateAsync(channel.Id, "leaf", middle.Id);
        await CreateAsync(channel.Id, "sibling", root.Id);

        var related = await Get<CategoriesManager>().GetCategoriesAsync(middle.Id);

        // For middle the result holds its ancestor root, itself and its descendant leaf, in layer
        // order; sibling is none of these and is left out.
        Assert.Equal([root.Id, middle.Id, leaf.Id], related.Select(x => x.Id));
        // An id that matches no category gives an empty list rather than an error.
        Assert.Empty(await Get<CategoriesManager>().GetCategoriesAsync(Guid.NewGuid()));
    }

    [Fact]
    public async Task GetCategoryParents_returns_the_given_categories_with_their_ancestors_once()
    {
        AsNewTenant();
        var channel = await CreateChannelAsync((await CreateSiteAsync()).Id);
        var root = await CreateAsync(channel.Id, "root");
        var leaf = await CreateAsync(channel.Id, "leaf", (await CreateAsync(channel.Id, "middle", root.Id)).Id);
        var sibling = await CreateAsync(channel.Id, "sibling", root.Id);

        var parents = await Get<CategoriesManager>().GetCategoryParents([leaf.Id, sibling.Id]);

        // root is an ancestor of both leaf and sibling but appears once; the codes are sorted
        // because the returned order is not asserted.
        Assert.Equal(["leaf", "middle", "root", "sibling"], parents.Select(x => x.Code).Order());
        Assert.Empty(await Get<CategoriesManager>().GetCategoryParents([Guid.NewGuid()]));
    }
}

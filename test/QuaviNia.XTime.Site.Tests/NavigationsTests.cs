/*
 * Tests NavigationsManager, which builds menu entries for an application client. An entry copies
 * its application and site from the client. Its Layer is one more than its parent's, or 1 when it
 * has no parent. A parent id that matches no entry is dropped and the entry goes to the top, but a
 * parent from another application fails. Moving an entry, through UpdateParentIdAsync or
 * UpdateAsync, shifts the Layer of each descendant by the same amount, and a move under the
 * entry's own grandchild is refused.
 */
using QuaviNia.XTime.Enum;
using QuaviNia.XTime.Site.Application;
using QuaviNia.XTime.Site.Application.Manager;

namespace QuaviNia.XTime.Site.Tests;

public class NavigationsTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    private async Task<Navigations> CreateAsync(Guid clientId, string code, Guid? parentId = null)
    {
        // The code doubles as the title. Only the client, code and parent change between calls.
        var navigation = await Get<NavigationsManager>().CreateAsync(code, code, "ico", "url", "", "perm", "page", clientId, null, parentId,
            TargetType.DefaultTarget, PageType.Page, true, false, false, "", "", "{}", "", 0);
        return await Get<INavigationsRepository>().InsertAsync(navigation);
    }

    [Fact]
    public async Task CreateAsync_takes_the_client_s_application_and_site_and_layers_below_the_parent()
    {
        AsNewTenant();
        var client = await CreateClientAsync();

        var root = await CreateAsync(client.Id, "root");
        var child = await CreateAsync(client.Id, "child", root.Id);
        // A parent id that matches no entry is not an error: the entry is stored at the top level.
        var orphan = await CreateAsync(client.Id, "orphan", Guid.NewGuid());

        var stored = await Fresh<INavigationsRepository>().GetAsync(child.Id);
        // Layer 2 is the root's layer 1 plus one.
        Assert.Equal((client.ApplicationId, client.SiteId, root.Id, 2), (stored.ApplicationId, stored.SiteId, stored.ParentId, stored.Layer));
        Assert.Equal((null, 1), (root.ParentId, root.Layer));
        var storedOrphan = await Fresh<INavigationsRepository>().GetAsync(orphan.Id);
        Assert.Equal((null, 1), (storedOrphan.ParentId, storedOrphan.Layer));
    }

    [Fact]
    public async Task A_code_is_unique_per_client_and_a_parent_must_share_the_application()
    {
        AsNewTenant();
        var client = await CreateClientAsync("web");
        var other = await CreateClientAsync("app");
        var root = await CreateAsync(client.Id, "root");

        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => CreateAsync(client.Id, "root"));
        // The same code is accepted under a different client.
        Assert.Equal(other.Id, (await CreateAsync(other.Id, "root")).ApplicationClientId);
        // Each CreateClientAsync makes its own site and application, so root is not a valid parent
        // for the other client, and the error names parentId.
        var error = await Assert.ThrowsAsync<DataNotExistsErrorException>(() => CreateAsync(other.Id, "child", root.Id));
        Assert.Equal("parentId", error.Data["name"]);
        // A client id that matches no client also fails.
        await Assert.ThrowsAsync<DataNotExistsErrorException>(() => CreateAsync(Guid.NewGuid(), "lost"));
    }

    [Fact]
    public async Task UpdateAsync_changes_the_fields()
    {
        AsNewTenant();
        var client = await CreateClientAsync();
        var parent = await CreateAsync(client.Id, "parent");
        var navigation = await CreateAsync(client.Id, "menu");

        // The assertions below read the same entity object, with no repository call in between.
        await Get<NavigationsManager>().UpdateAsync(navigation, "菜单", "menu-2", "i", "u", "?a=1", "p", "f", parent.Id,
            TargetType.Favorite, PageType.Group, false, true, true, "h", "r", "m", "mu", 6);

        Assert.Equal(("菜单", "menu-2", "?a=1", TargetType.Favorite, PageType.Group, 6), (navigation.Title, navigation.Code, navigation.Parameter, navigation.TargetType, navigation.PageType, navigation.Sort));
        // Giving a parent recomputes Layer: a parent at layer 1 puts this entry at 2.
        Assert.Equal((parent.Id, 2, "mu"), (navigation.ParentId, navigation.Layer, navigation.MetaUrl));
        // Code "parent" is already used by another entry of this client.
        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => Get<NavigationsManager>().UpdateAsync(navigation, "菜单", "parent", "", "", "", "", "", null,
            TargetType.Favorite, PageType.Group, false, true, true, "", "", "", "", 6));
        // A random parent id is dropped on update as well, which returns the entry to layer 1 once
        // saved.
        await Get<INavigationsRepository>().UpdateAsync(await Get<NavigationsManager>().UpdateAsync(navigation, "菜单", "menu-2", "", "", "", "", "", Guid.NewGuid(),
            TargetType.Favorite, PageType.Group, false, true, true, "", "", "", "", 6));
        var stored = await Fresh<INavigationsRepository>().GetAsync(navigation.Id);
        Assert.Equal((null, 1), (stored.ParentId, stored.Layer));
    }

    [Fact]
    public async Task UpdateParentIdAsync_moves_an_entry_and_shifts_its_descendants()
    {
        AsNewTenant();
        var client = await CreateClientAsync();
        var top = await CreateAsync(client.Id, "top");
        var moving = await CreateAsync(client.Id, "moving");
        var child = await CreateAsync(client.Id, "child", moving.Id);
        var grandchild = await CreateAsync(client.Id, "grandchild", child.Id);

        // Before the move the layers are moving 1, child 2 and grandchild 3. After it, each is one
        // higher.
        await Get<NavigationsManager>().UpdateParentIdAsync(moving, top.Id);

        var stored = (await Fresh<INavigationsRepository>().GetListAsync()).ToDictionary(x => x.Id);
        Assert.Equal((top.Id, 2), (stored[moving.Id].ParentId, stored[moving.Id].Layer));
        Assert.Equal(3, stored[child.Id].Layer);
        Assert.Equal(4, stored[grandchild.Id].Layer);
        // Moving back to the top lowers every layer by one, so the grandchild goes from 4 to 3.
        await Get<NavigationsManager>().UpdateParentIdAsync(moving, null);
        Assert.Equal(3, (await Fresh<INavigationsRepository>().GetAsync(grandchild.Id)).Layer);
        // Moving an entry under its own grandchild is refused as a value error.
        await Assert.ThrowsAsync<ParameterValueErrorException>(() => Get<NavigationsManager>().UpdateParentIdAsync(moving, grandchild.Id));
    }

    [Fact]
    public async Task UpdateAsync_to_another_parent_shifts_the_descendants()
    {
        AsNewTenant();
        var client = await CreateClientAsync();
        var top = await CreateAsync(client.Id, "top");
        var moving = await CreateAsync(client.Id, "moving");
        var child = await CreateAsync(client.Id, "child", moving.Id);

        await Get<NavigationsManager>().UpdateAsync(moving, "moving", "moving", "", "", "", "", "", top.Id,
            TargetType.Favorite, PageType.Group, true, false, false, "", "", "", "", 0);

        // The child was at layer 2. Going under top lifts moving to 2 and the child to 3, as read
        // from the store.
        Assert.Equal(3, (await Fresh<INavigationsRepository>().GetAsync(child.Id)).Layer);
    }
}

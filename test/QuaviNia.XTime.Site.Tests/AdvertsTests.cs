/*
 * Checks that AdvertSpacesManager creates and updates a space under an application client, and
 * that AdvertsManager creates adverts that copy their space's identity. Each test calls
 * AsNewTenant first, builds what it needs through the SiteTestBase helpers, calls a manager got
 * from Get, and reads the row back through Fresh. The space manager's calls reach the store by
 * themselves, while a new advert is stored only once the test inserts it into IAdvertsRepository.
 */
using QuaviNia.XTime.Enum;
using QuaviNia.XTime.Site.Advert;
using QuaviNia.XTime.Site.Advert.Manager;
using QuaviNia.XTime.Site.Enum;

namespace QuaviNia.XTime.Site.Tests;

public class AdvertSpacesTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    [Fact]
    public async Task CreateAsync_stores_the_space_with_the_client_s_application()
    {
        AsNewTenant();
        var client = await CreateClientAsync();

        // The stored ApplicationId is not an argument here: it is taken from the client.
        var space = await Get<AdvertSpacesManager>().CreateAsync(client.Id, "首页顶部", "Top", 90, 720, AdvertSpaceType.Image, AdvertStatus.Normal, 1);

        var stored = await Fresh<IAdvertSpacesRepository>().GetAsync(space.Id);
        Assert.Equal((client.ApplicationId, client.Id, "Top", 90, 720), (stored.ApplicationId, stored.ApplicationClientId, stored.Code, stored.Height, stored.Width));
    }

    [Fact]
    public async Task A_code_is_unique_per_client_whatever_its_case()
    {
        AsNewTenant();
        var client = await CreateClientAsync("web");
        var other = await CreateClientAsync("app");
        var manager = Get<AdvertSpacesManager>();
        await manager.CreateAsync(client.Id, "顶部", "Top", 1, 1, AdvertSpaceType.Image, AdvertStatus.Normal, 0);

        // "top" clashes with the stored "Top" on the same client, so codes are compared without
        // regard to case.
        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => manager.CreateAsync(client.Id, "顶部", "top", 1, 1, AdvertSpaceType.Image, AdvertStatus.Normal, 0));
        // The trailing space is kept as part of the code, and the same code is refused on the next
        // line.
        await manager.CreateAsync(client.Id, "侧边", "Side ", 1, 1, AdvertSpaceType.Image, AdvertStatus.Normal, 0);
        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => manager.CreateAsync(client.Id, "侧边", "Side ", 1, 1, AdvertSpaceType.Image, AdvertStatus.Normal, 0));
        // The other client may reuse "top", so uniqueness does not reach across clients.
        Assert.Equal(other.Id, (await manager.CreateAsync(other.Id, "顶部", "top", 1, 1, AdvertSpaceType.Image, AdvertStatus.Normal, 0)).ApplicationClientId);
        await Assert.ThrowsAsync<DataNotExistsErrorException>(() => manager.CreateAsync(Guid.NewGuid(), "顶部", "side", 1, 1, AdvertSpaceType.Image, AdvertStatus.Normal, 0));
        // An undefined AdvertSpaceType value such as 9 is reported as a parameter value error.
        await Assert.ThrowsAsync<ParameterValueErrorException>(() => manager.CreateAsync(client.Id, "顶部", "side", 1, 1, (AdvertSpaceType)9, AdvertStatus.Normal, 0));
    }

    [Fact]
    public async Task UpdateAsync_stores_title_status_size_and_sort()
    {
        AsNewTenant();
        var client = await CreateClientAsync();
        var space = await Get<AdvertSpacesManager>().CreateAsync(client.Id, "顶部", "Top", 1, 1, AdvertSpaceType.Text, AdvertStatus.Normal, 0);

        // UpdateAsync takes no code, so Code stays "Top", and with no repository call the change
        // is still read back, so the manager saves it.
        await Get<AdvertSpacesManager>().UpdateAsync(space.Id, "底部", AdvertStatus.Disable, 50, 300, 7);

        var stored = await Fresh<IAdvertSpacesRepository>().GetAsync(space.Id);
        Assert.Equal(("底部", AdvertStatus.Disable, 50, 300, 7, "Top"), (stored.Title, stored.Status, stored.Height, stored.Width, stored.Sort, stored.Code));
        // Guid.Empty as the id is refused as a bad parameter value, not as missing data.
        await Assert.ThrowsAsync<ParameterValueErrorException>(() => Get<AdvertSpacesManager>().UpdateAsync(Guid.Empty, "底部", AdvertStatus.Normal, 1, 1, 0));
    }
}

public class AdvertsTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    private static readonly DateTime Start = new(2026, 1, 1);

    /// <summary>
    /// Each call makes its own client, so spaces made by this helper never share a client.
    /// </summary>
    private async Task<AdvertSpaces> CreateSpaceAsync()
    {
        var client = await CreateClientAsync();
        return await Get<AdvertSpacesManager>().CreateAsync(client.Id, "顶部", "top", 1, 1, AdvertSpaceType.Image, AdvertStatus.Normal, 0);
    }

    [Fact]
    public async Task CreateAsync_copies_the_space()
    {
        AsNewTenant();
        var space = await CreateSpaceAsync();

        // The manager returns the advert without storing it, which is why the test inserts it
        // next.
        var advert = await Get<AdvertsManager>().CreateAsync(space.Id, "广告", "副", TargetType.DefaultTarget, "https://a.com", "", "内容", "#fff",
            Start, Start.AddDays(7), "img", AdvertStatus.Normal, 1, false);
        await Get<IAdvertsRepository>().InsertAsync(advert);

        var stored = await Fresh<IAdvertsRepository>().GetAsync(advert.Id);
        // Space id, space code and both application ids come from the space, not from the call.
        Assert.Equal((space.Id, "top", space.ApplicationId, space.ApplicationClientId), (stored.AdvertSpaceID, stored.AdvertSpaceCode, stored.ApplicationId, stored.ApplicationClientId));
        Assert.Equal(("广告", Start.AddDays(7), false), (stored.Title, stored.EndDate, stored.IsPublic));
    }

    [Fact]
    public async Task CreateAsync_refuses_a_start_after_the_end_and_an_unknown_space()
    {
        AsNewTenant();
        var space = await CreateSpaceAsync();
        var manager = Get<AdvertsManager>();

        var error = await Assert.ThrowsAsync<ParameterValueErrorException>(() => manager.CreateAsync(space.Id, "广告", "", TargetType.DefaultTarget, "", "", "", "",
            Start, Start.AddDays(-1), "", AdvertStatus.Normal, 0, true));
        // A start one day after the end fails, and the error names both fields in Data["name"];
        // equal start and end dates are accepted elsewhere in these tests.
        Assert.Equal("startDate,endDate", error.Data["name"]);
        await Assert.ThrowsAsync<DataNotExistsErrorException>(() => manager.CreateAsync(Guid.NewGuid(), "广告", "", TargetType.DefaultTarget, "", "", "", "",
            Start, Start, "", AdvertStatus.Normal, 0, true));
        // A title of only whitespace gives a plain ArgumentException rather than one of the
        // parameter error types.
        await Assert.ThrowsAsync<ArgumentException>(() => manager.CreateAsync(space.Id, " ", "", TargetType.DefaultTarget, "", "", "", "",
            Start, Start, "", AdvertStatus.Normal, 0, true));
    }

    [Fact]
    public async Task UpdateAsync_changes_the_fields()
    {
        AsNewTenant();
        var space = await CreateSpaceAsync();
        var advert = await Get<IAdvertsRepository>().InsertAsync(await Get<AdvertsManager>().CreateAsync(space.Id, "广告", "", TargetType.DefaultTarget, "", "", "", "",
            Start, Start, "", AdvertStatus.Normal, 0, true));

        var updated = await Get<AdvertsManager>().UpdateAsync(advert.Id, "新广告", "新副", TargetType.Favorite, "u", "appid", "c", "#000",
            Start.AddDays(1), Start.AddDays(2), "i2", AdvertStatus.Normal, 3, false);

        Assert.Equal(("新广告", TargetType.Favorite, "appid", Start.AddDays(1), "i2", 3, false),
            (updated.Title, updated.TargetType, updated.TargetAppId, updated.StartDate, updated.Image, updated.Sort, updated.IsPublic));
        // The space is not an argument of UpdateAsync, so the advert stays in its space.
        Assert.Equal(space.Id, updated.AdvertSpaceID);
    }
}

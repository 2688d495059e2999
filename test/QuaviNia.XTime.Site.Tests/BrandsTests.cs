/*
 * Checks BrandsManager, which builds and changes brand entities but leaves saving to the caller,
 * so each test inserts or updates through IBrandsRepository before reading back with Fresh. A
 * brand is placed under a channel and copies the channel's site.
 */
using QuaviNia.XTime.Site.Site;
using QuaviNia.XTime.Site.Site.Manager;

namespace QuaviNia.XTime.Site.Tests;

public class BrandsTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    [Fact]
    public async Task CreateAsync_takes_the_site_from_the_channel()
    {
        AsNewTenant();
        var channel = await CreateChannelAsync((await CreateSiteAsync()).Id);

        // SiteId is not passed but copied from the channel; the returned brand is stored by the
        // insert that follows.
        var brand = await Get<BrandsManager>().CreateAsync(channel.Id, "品牌", "简称", "ico", "brand-a", "P", "简介", Enum.Status.Enable, 3);
        await Get<IBrandsRepository>().InsertAsync(brand);

        var stored = await Fresh<IBrandsRepository>().GetAsync(brand.Id);
        Assert.Equal((channel.Id, channel.SiteId, "brand-a", "品牌", "简称", 3), (stored.ChannelId, stored.SiteId, stored.Code, stored.Name, stored.Abbreviation, stored.Sort));
    }

    [Fact]
    public async Task CreateAsync_refuses_a_bad_channel_a_used_code_and_a_blank_name_or_abbreviation()
    {
        AsNewTenant();
        var channel = await CreateChannelAsync((await CreateSiteAsync()).Id);
        var manager = Get<BrandsManager>();
        await Get<IBrandsRepository>().InsertAsync(await manager.CreateAsync(channel.Id, "品牌", "简称", null, "brand-a", null, null, Enum.Status.Enable, 0));

        await Assert.ThrowsAsync<ParameterValueErrorException>(() => manager.CreateAsync(Guid.Empty, "品牌", "简称", null, "brand-b", null, null, Enum.Status.Enable, 0));
        await Assert.ThrowsAsync<DataNotExistsErrorException>(() => manager.CreateAsync(Guid.NewGuid(), "品牌", "简称", null, "brand-b", null, null, Enum.Status.Enable, 0));
        // "brand-a" was inserted above, so reusing it is refused.
        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => manager.CreateAsync(channel.Id, "品牌", "简称", null, "brand-a", null, null, Enum.Status.Enable, 0));
        await Assert.ThrowsAsync<ArgumentException>(() => manager.CreateAsync(channel.Id, " ", "简称", null, "brand-b", null, null, Enum.Status.Enable, 0));
        // A whitespace name and an empty abbreviation both give a plain ArgumentException.
        await Assert.ThrowsAsync<ArgumentException>(() => manager.CreateAsync(channel.Id, "品牌", "", null, "brand-b", null, null, Enum.Status.Enable, 0));
        // An undefined Status is a parameter type error for brands.
        await Assert.ThrowsAsync<ParameterTypeErrorException>(() => manager.CreateAsync(channel.Id, "品牌", "简称", null, "brand-b", null, null, (Enum.Status)9, 0));
    }

    [Fact]
    public async Task UpdateAsync_changes_the_fields_and_keeps_channel_and_site()
    {
        AsNewTenant();
        var channel = await CreateChannelAsync((await CreateSiteAsync()).Id);
        var manager = Get<BrandsManager>();
        var brand = await Get<IBrandsRepository>().InsertAsync(await manager.CreateAsync(channel.Id, "品牌", "简称", null, "brand-a", null, null, Enum.Status.Enable, 0));

        // UpdateAsync changes the given entity without saving it, and the next line persists the
        // change; passing its own code "brand-a" is accepted.
        await manager.UpdateAsync(brand, "新品牌", "新简称", "i", "brand-a", "X", "s", Enum.Status.Select, 8);
        await Get<IBrandsRepository>().UpdateAsync(brand);

        var stored = await Fresh<IBrandsRepository>().GetAsync(brand.Id);
        Assert.Equal(("新品牌", "新简称", "X", Enum.Status.Select, 8), (stored.Name, stored.Abbreviation, stored.Initial, stored.Status, stored.Sort));
        // Channel and site are not arguments of UpdateAsync, so they stay as created.
        Assert.Equal((channel.Id, channel.SiteId), (stored.ChannelId, stored.SiteId));
        // A null brand is reported as missing data, unlike a null version, which is a parameter
        // value error.
        await Assert.ThrowsAsync<DataNotExistsErrorException>(() => manager.UpdateAsync(null!, "n", "a", null, "brand-a", null, null, Enum.Status.Enable, 0));
    }
}

/*
 * Tests for the smaller managers of the site module: tags, channel tags, logistics companies,
 * mystery codes and third-party app configs. Each test switches to a new tenant and builds
 * entities through a manager. It inserts or updates them through the matching repository and,
 * where storage matters, reads them back in a fresh scope. The assertions fix which exception type
 * each manager raises for a used code or name, a missing record, an undefined enum value and other
 * bad arguments, so changing any of those types breaks these tests.
 */
using Volo.Abp.Domain.Entities;
using QuaviNia.XTime.Site.Common;
using QuaviNia.XTime.Site.Common.Manager;
using QuaviNia.XTime.Site.Enum;
using static QuaviNia.XTime.Site.Enum.MysteryCode;
using Status = QuaviNia.XTime.Enum.Status;

namespace QuaviNia.XTime.Site.Tests;

public class TagsTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    [Fact]
    public async Task CreateAsync_refuses_a_used_code_and_a_name_used_within_the_same_type()
    {
        AsNewTenant();
        var manager = Get<TagsManager>();
        // The manager returns the tag, and the test inserts it so that the duplicate checks below
        // can find it.
        var tag = await Get<ITagsRepository>().InsertAsync(await manager.CreateAsync("热门", "hot", TagType.Default, 1));

        Assert.Equal(("热门", TagType.Default, 1), (tag.Name, tag.Type, tag.Sort));
        // Code "hot" is already taken, so a different name does not help.
        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => manager.CreateAsync("其他", "hot", TagType.Default, 0));
        // The same name with type Default fails even with a new code.
        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => manager.CreateAsync("热门", "hot-2", TagType.Default, 0));
        // The same name is accepted under TagType.User, so name uniqueness is scoped to the type.
        // This tag is not inserted.
        Assert.Equal(TagType.User, (await manager.CreateAsync("热门", "hot-2", TagType.User, 0)).Type);
        // An undefined TagType value is reported as a type error, not a value error.
        await Assert.ThrowsAsync<ParameterTypeErrorException>(() => manager.CreateAsync("新", "new", (TagType)9, 0));
    }

    [Fact]
    public async Task UpdateAsync_changes_code_and_sort()
    {
        AsNewTenant();
        var manager = Get<TagsManager>();
        var tag = await Get<ITagsRepository>().InsertAsync(await manager.CreateAsync("热门", "hot", TagType.Default, 1));
        // A second tag holds code "new" so that the rename below can collide with it.
        await Get<ITagsRepository>().InsertAsync(await manager.CreateAsync("最新", "new", TagType.Default, 1));

        // The manager looks the tag up by id and returns it changed; the repository then saves it.
        await Get<ITagsRepository>().UpdateAsync(await manager.UpdateAsync(tag.Id, "hot-2", 5));

        var stored = await Fresh<ITagsRepository>().GetAsync(tag.Id);
        Assert.Equal(("hot-2", 5), (stored.Code, stored.Sort));
        // Taking the other tag's code fails.
        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => manager.UpdateAsync(tag.Id, "new", 5));
        // An id matching no tag gives DataNotExistsErrorException.
        await Assert.ThrowsAsync<DataNotExistsErrorException>(() => manager.UpdateAsync(Guid.NewGuid(), "x-1", 5));
    }
}

public class ChannelTagsTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    [Fact]
    public async Task CreateAsync_and_UpdateAsync_set_count_sort_and_top_flag()
    {
        var tenantId = AsNewTenant();
        var manager = Get<ChannelTagsManager>();
        // Random channel and tag ids are accepted at creation. The numbers 2, 1 and false fill
        // content quantity, sort and the top flag, which the update then sets to 9, 3 and true.
        var channelTag = await Get<IChannelTagsRepository>().InsertAsync(await manager.CreateAsync(tenantId, Guid.NewGuid(), Guid.NewGuid(), "热门", 2, 1, false));

        await Get<IChannelTagsRepository>().UpdateAsync(await manager.UpdateAsync(channelTag, 9, 3, true));

        // The record is found by TagId, which only this row has because the id was freshly
        // generated.
        var stored = await Fresh<IChannelTagsRepository>().GetAsync(x => x.TagId == channelTag.TagId);
        Assert.Equal((channelTag.ChannelId, "热门", 9, 3, true), (stored.ChannelId, stored.TagName, stored.ContentQuantity, stored.Sort, stored.IsTop));
        // Unlike ChannelsManager, this manager rejects a null entity with ArgumentNullException.
        await Assert.ThrowsAsync<ArgumentNullException>(() => manager.UpdateAsync(null!, 1, 1, true));
    }
}

public class LogisticsCompaniesTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    [Fact]
    public async Task CreateAsync_and_UpdateAsync_keep_codes_unique()
    {
        AsNewTenant();
        var manager = Get<LogisticsCompaniesManager>();
        // Two companies are stored so that the update can try to take the other one's code "yto".
        var company = await Get<ILogisticsCompaniesRepository>().InsertAsync(await manager.CreateAsync("顺丰", "sf", "ico", "logo", "简介", 1, Status.Enable));
        await Get<ILogisticsCompaniesRepository>().InsertAsync(await manager.CreateAsync("圆通", "yto", "", "", "", 2, Status.Enable));

        // Keeping its own code "sf" is accepted while name, sort and status change.
        await Get<ILogisticsCompaniesRepository>().UpdateAsync(await manager.UpdateAsync(company.Id, "顺丰速运", "sf", "i", "l", "s", 3, Status.Lock));

        var stored = await Fresh<ILogisticsCompaniesRepository>().GetAsync(company.Id);
        Assert.Equal(("顺丰速运", "sf", Status.Lock, 3), (stored.Name, stored.Code, stored.Status, stored.Sort));
        // Taking "yto" from the other company fails.
        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => manager.UpdateAsync(company.Id, "顺丰", "yto", "", "", "", 3, Status.Lock));
        // Creating a second company with code "sf" fails.
        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => manager.CreateAsync("顺丰", "sf", "", "", "", 0, Status.Enable));
        await Assert.ThrowsAsync<DataNotExistsErrorException>(() => manager.UpdateAsync(Guid.NewGuid(), "韵达", "yd", "", "", "", 0, Status.Enable));
        // An undefined Status is a value error here, whereas TagsManager reports an undefined enum
        // as a type error.
        await Assert.ThrowsAsync<ParameterValueErrorException>(() => manager.CreateAsync("韵达", "yd", "", "", "", 0, (Status)9));
    }
}

public class MysteryCodesTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    [Fact]
    public async Task CreateAsync_refuses_a_used_code()
    {
        AsNewTenant();
        var manager = Get<MysteryCodesManager>();
        var userId = Guid.NewGuid();
        // The code is inserted so that the duplicate check below can find it. The user id passed
        // in is kept on the entity.
        var code = await Get<IMysteryCodesRepository>().InsertAsync(await manager.CreateAsync("invite-1", "[]", userId, MysteryCodeType.User, DateTime.MaxValue));

        Assert.Equal(("invite-1", userId), ((await Fresh<IMysteryCodesRepository>().GetAsync(x => x.Code == "invite-1")).Code, code.UserId));
        // The check ignores type and user: a Default code with no user still collides with
        // "invite-1".
        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => manager.CreateAsync("invite-1", "[]", null, MysteryCodeType.Default, DateTime.MaxValue));
        // An undefined MysteryCodeType is a value error.
        await Assert.ThrowsAsync<ParameterValueErrorException>(() => manager.CreateAsync("invite-2", "[]", null, (MysteryCodeType)9, DateTime.MaxValue));
    }
}

public class ThirdPartyAppConfigsTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    [Fact]
    public async Task CreateAsync_takes_an_existing_site_and_stores_an_empty_config()
    {
        AsNewTenant();
        var site = await CreateSiteAsync();

        // The empty last argument is stored as "{}" config, as it is for channels.
        var config = await Get<IThirdPartyAppConfigsRepository>().InsertAsync(
            await Get<ThirdPartyAppConfigsManager>().CreateAsync(site.Id, "微信", "wechat", "", "", "wx-app", "key", "secret", ""));

        var stored = await Fresh<IThirdPartyAppConfigsRepository>().GetAsync(config.Id);
        Assert.Equal((site.Id, "wechat", "wx-app", "{}"), (stored.SiteId, stored.Code, stored.AppID, stored.Config));
    }

    [Fact]
    public async Task CreateAsync_refuses_a_bad_site_a_used_code_and_a_blank_app_id()
    {
        AsNewTenant();
        var site = await CreateSiteAsync();
        var manager = Get<ThirdPartyAppConfigsManager>();
        await Get<IThirdPartyAppConfigsRepository>().InsertAsync(await manager.CreateAsync(site.Id, "微信", "wechat", "", "", "wx-app", "", "", ""));

        // Guid.Empty is a parameter error. A random site id instead surfaces ABP's
        // EntityNotFoundException, not the module's DataNotExistsErrorException.
        await Assert.ThrowsAsync<ParameterValueErrorException>(() => manager.CreateAsync(Guid.Empty, "微信", "other", "", "", "wx", "", "", ""));
        await Assert.ThrowsAsync<EntityNotFoundException>(() => manager.CreateAsync(Guid.NewGuid(), "微信", "other", "", "", "wx", "", "", ""));
        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => manager.CreateAsync(site.Id, "微信", "wechat", "", "", "wx", "", "", ""));
        // A whitespace-only app id fails with a plain ArgumentException.
        await Assert.ThrowsAsync<ArgumentException>(() => manager.CreateAsync(site.Id, "微信", "other", "", "", " ", "", "", ""));
    }

    [Fact]
    public async Task UpdateAsync_changes_the_fields()
    {
        AsNewTenant();
        var site = await CreateSiteAsync();
        var manager = Get<ThirdPartyAppConfigsManager>();
        var config = await manager.CreateAsync(site.Id, "微信", "wechat", "", "", "wx-app", "", "", "");

        // This config is never inserted. The assertion reads the same in-memory object, so the
        // test only checks that UpdateAsync sets the fields.
        await manager.UpdateAsync(config, "支付宝", "alipay", "简介", "logo", "ali-app", "k", "s", "{\"a\":1}");

        Assert.Equal(("支付宝", "alipay", "ali-app", "k", "s", "{\"a\":1}"), (config.Title, config.Code, config.AppID, config.APIKey, config.SecretKey, config.Config));
    }
}

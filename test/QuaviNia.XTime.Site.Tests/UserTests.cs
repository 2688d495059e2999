/*
 * Tests the user-side domain managers and entities: addresses, invite relationships, user tags,
 * points and capital logs, and login providers. Each fixture-based test calls AsNewTenant before
 * writing any data. It then builds entities through a manager taken from Get and persists them
 * with a repository. Assertions run on rows read back through Fresh. The final class needs no
 * fixture and constructs the entities directly.
 */
using Volo.Abp.Users;
using QuaviNia.XTime.Site.Common;
using QuaviNia.XTime.Site.Common.Manager;
using QuaviNia.XTime.Site.Enum;
using QuaviNia.XTime.Site.Enum.User;
using QuaviNia.XTime.Site.User;
using QuaviNia.XTime.Site.User.Manager;
using static QuaviNia.XTime.Site.Enum.MysteryCode;

namespace QuaviNia.XTime.Site.Tests;

public class UserAddressesTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    /// <summary>
    /// Builds the address through the manager and then saves it, because the manager call itself
    /// does not insert. The default county 110101 is the one EnsureRegionsAsync seeds. Any other id
    /// needs its own region rows, or the lookup throws.
    /// </summary>
    private async Task<UserAddresses> CreateAsync(Guid userId, bool isDefault, int countyId = 110101)
    {
        // ABP's auditing fills CreatorId from the current user on insert, so this line is what
        // makes the CreatorId assertion equal userId.
        CurrentUser.Id = userId;
        var address = await Get<UserAddressesManager>().CreateAsync(userId, 0, 0, countyId, "长安街1号", "张三", "13800000000", isDefault);
        return await Get<IUserAddressesRepository>().InsertAsync(address);
    }

    /// <summary>
    /// Seeds a three-level chain in which each row's fourth argument is the id of the row above it:
    /// 11, then 1101, then 110101. Checking for 110101 first keeps a second call in the same tenant
    /// from inserting duplicates.
    /// </summary>
    private async Task EnsureRegionsAsync()
    {
        if (await Get<IRegionsRepository>().FirstOrDefaultAsync(x => x.Id == 110101) == null)
        {
            await Get<IRegionsRepository>().InsertAsync(new Regions(11, "北京市", "11", 0, 1, 0));
            await Get<IRegionsRepository>().InsertAsync(new Regions(1101, "北京城区", "1101", 11, 2, 0));
            await Get<IRegionsRepository>().InsertAsync(new Regions(110101, "东城区", "110101", 1101, 3, 0));
        }
    }

    [Fact]
    public async Task CreateAsync_fills_the_regions_from_the_county()
    {
        AsNewTenant();
        await EnsureRegionsAsync();
        var userId = Guid.NewGuid();

        var address = await CreateAsync(userId, true);

        var stored = await Fresh<IUserAddressesRepository>().GetAsync(address.Id);
        // Only the county id was passed in. The province and city ids and names come from walking
        // up the seeded parents: 110101 to 1101 to 11.
        Assert.Equal((11, "北京市", 1101, "北京城区", 110101, "东城区"), (stored.ProvinceId, stored.Province, stored.CityId, stored.City, stored.CountyId, stored.County));
        Assert.Equal((userId, true, "张三"), (stored.CreatorId, stored.IsDefault, stored.UserName));
        // County 999 has no region row, so creation throws before anything is inserted.
        await Assert.ThrowsAsync<DataNotExistsErrorException>(() => CreateAsync(userId, false, 999));
    }

    [Fact]
    public async Task A_new_default_clears_the_user_s_other_defaults_only()
    {
        AsNewTenant();
        await EnsureRegionsAsync();
        var userId = Guid.NewGuid();
        var first = await CreateAsync(userId, true);
        // This second user also holds a default. It should stay untouched, which shows the
        // clearing is scoped to one user.
        var otherUsers = await CreateAsync(Guid.NewGuid(), true);

        // Adding a second default for userId turns the first one off. Both of the user's addresses
        // end up in the store, but only the newest is default.
        var second = await CreateAsync(userId, true);

        var stored = (await Fresh<IUserAddressesRepository>().GetListAsync()).ToDictionary(x => x.Id);
        Assert.Equal((false, true, true), (stored[first.Id].IsDefault, stored[second.Id].IsDefault, stored[otherUsers.Id].IsDefault));
    }

    [Fact]
    public async Task UpdateAsync_changes_only_the_user_s_own_address()
    {
        AsNewTenant();
        await EnsureRegionsAsync();
        var userId = Guid.NewGuid();
        var address = await CreateAsync(userId, false);
        var manager = Get<UserAddressesManager>();

        // The manager returns the changed entity without saving it; the repository UpdateAsync
        // persists the change.
        await Get<IUserAddressesRepository>().UpdateAsync(await manager.UpdateAsync(address.Id, userId, 11, 0, 0, "新地址", "李四", "13900000000", true));

        var stored = await Fresh<IUserAddressesRepository>().GetAsync(address.Id);
        Assert.Equal(("新地址", "李四", "13900000000", true), (stored.Address, stored.UserName, stored.Mobile, stored.IsDefault));
        // A user id that does not own the address is reported as missing data, not as a permission
        // error.
        await Assert.ThrowsAsync<DataNotExistsErrorException>(() => manager.UpdateAsync(address.Id, Guid.NewGuid(), 11, 0, 0, "他人", "王五", "", false));
        // An address made only of whitespace is rejected by argument validation.
        await Assert.ThrowsAsync<ArgumentException>(() => manager.UpdateAsync(address.Id, userId, 11, 0, 0, " ", "李四", "", false));
    }

    [Fact]
    public async Task UpdateIsDefaultAsync_stores_the_flag()
    {
        AsNewTenant();
        await EnsureRegionsAsync();
        var userId = Guid.NewGuid();
        var first = await CreateAsync(userId, true);
        var second = await CreateAsync(userId, false);

        // No repository call follows this line, so UpdateIsDefaultAsync saves on its own. It also
        // clears the first address's default.
        await Get<UserAddressesManager>().UpdateIsDefaultAsync(second.Id, true);

        var stored = (await Fresh<IUserAddressesRepository>().GetListAsync()).ToDictionary(x => x.Id);
        Assert.Equal((false, true), (stored[first.Id].IsDefault, stored[second.Id].IsDefault));
        await Assert.ThrowsAsync<DataNotExistsErrorException>(() => Get<UserAddressesManager>().UpdateIsDefaultAsync(Guid.NewGuid(), true));
    }
}

public class UserRelationshipsTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    /// <summary>
    /// An expiry of DateTime.MaxValue keeps the code valid for the whole test. The default config
    /// "[]" is an empty JSON array, so it parses.
    /// </summary>
    private async Task CreateCodeAsync(string code, Guid? ownerId, string config = "[]")
    {
        await Get<IMysteryCodesRepository>().InsertAsync(await Get<MysteryCodesManager>().CreateAsync(code, config, ownerId, MysteryCodeType.User, DateTime.MaxValue));
    }

    [Fact]
    public async Task CreateAsync_links_the_user_to_the_code_s_owner_and_the_owner_s_inviter()
    {
        AsNewTenant();
        var (a, b, c) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        await CreateCodeAsync("code-a", a);
        await CreateCodeAsync("code-b", b, "[{\"Key\":\"channel\",\"Value\":\"app\"}]");
        var manager = Get<UserRelationshipsManager>();
        // b joins with a's code, which yields a single layer-1 row linking b to a.
        await manager.CreateAsync(b, "code-a", UserRelationshipStatus.Normal);
        Assert.Equal([(b, a, 1)], (await Fresh<IUserRelationshipsRepository>().GetListAsync()).Select(x => (x.UserId, x.InviterId, x.Layer)));

        // c joins with b's code. It gets a direct layer-1 row to b plus b's chain copied one layer
        // deeper, giving (c, a, 2). The method returns only the direct row.
        var direct = await manager.CreateAsync(c, "code-b", UserRelationshipStatus.Normal);

        var rows = await Fresh<IUserRelationshipsRepository>().GetListAsync();
        Assert.Equal([(b, a, 1), (c, b, 1), (c, a, 2)],
            rows.OrderBy(x => x.UserId == c).ThenBy(x => x.Layer).Select(x => (x.UserId, x.InviterId, x.Layer)));
        Assert.All(rows, x => Assert.Equal(UserRelationshipStatus.Normal, x.Status));
        Assert.Equal((c, b, 1), (direct.UserId, direct.InviterId, direct.Layer));
    }

    [Fact]
    public async Task CreateAsync_refuses_an_unknown_code_a_config_that_does_not_parse_and_a_code_without_owner()
    {
        AsNewTenant();
        await CreateCodeAsync("bad-config", Guid.NewGuid(), "not json");
        await CreateCodeAsync("no-owner", null);
        var manager = Get<UserRelationshipsManager>();

        // Data["name"] tells which check failed: "mysteryCodes" for a code that isn't found,
        // "config" for a config that won't parse, and "UserId" for a code with no owner.
        Assert.Equal("mysteryCodes", (await Assert.ThrowsAsync<DataNotExistsErrorException>(() => manager.CreateAsync(Guid.NewGuid(), "unknown", UserRelationshipStatus.Blocked))).Data["name"]);
        Assert.Equal("config", (await Assert.ThrowsAsync<DataNotExistsErrorException>(() => manager.CreateAsync(Guid.NewGuid(), "bad-config", UserRelationshipStatus.Blocked))).Data["name"]);
        Assert.Equal("UserId", (await Assert.ThrowsAsync<DataNotExistsErrorException>(() => manager.CreateAsync(Guid.NewGuid(), "no-owner", UserRelationshipStatus.Blocked))).Data["name"]);
    }

    [Fact]
    public async Task UpdateStatusAsync_stores_the_status()
    {
        AsNewTenant();
        await CreateCodeAsync("code-c", Guid.NewGuid());
        var manager = Get<UserRelationshipsManager>();
        var relationship = await manager.CreateAsync(Guid.NewGuid(), "code-c", UserRelationshipStatus.Normal);

        await manager.UpdateStatusAsync(relationship.Id, UserRelationshipStatus.Blocked);

        Assert.Equal(UserRelationshipStatus.Blocked, (await Fresh<IUserRelationshipsRepository>().GetAsync(relationship.Id)).Status);
        // 9 is outside the defined statuses and is rejected as a type error. An unknown
        // relationship id is reported as missing data.
        await Assert.ThrowsAsync<ParameterTypeErrorException>(() => manager.UpdateStatusAsync(relationship.Id, (UserRelationshipStatus)9));
        await Assert.ThrowsAsync<DataNotExistsErrorException>(() => manager.UpdateStatusAsync(Guid.NewGuid(), UserRelationshipStatus.Blocked));
    }
}

public class UserTagsTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    [Fact]
    public async Task CreateAsync_reuses_the_user_tags_it_names_and_creates_the_missing_ones()
    {
        AsNewTenant();
        var tags = Get<TagsManager>();
        // Only this tag has the User type. The "地区" tag below exists only as TagType.Default.
        var reused = await Get<ITagsRepository>().InsertAsync(await tags.CreateAsync("爱好", "hobby", TagType.User, 0));
        var otherType = await Get<ITagsRepository>().InsertAsync(await tags.CreateAsync("地区", "area", TagType.Default, 0));
        var userId = Guid.NewGuid();

        // The lookup matches on name and type together. "爱好" therefore reuses the existing tag,
        // while "地区" gets a new User-type tag instead of the Default one.
        var userTags = await Get<UserTagsManager>().CreateAsync(userId,
            [new TagWeight { TagName = "爱好", Weight = 1.5m }, new TagWeight { TagName = "地区", Weight = 2m }]);

        // Ordering by weight makes the comparison independent of the order in which the manager
        // returns the tags.
        Assert.Equal([("爱好", 1.5m), ("地区", 2m)], userTags.Select(x => (x.TagName, x.Weight)).OrderBy(x => x.Weight));
        Assert.All(userTags, x => Assert.Equal(userId, x.UserId));
        Assert.Equal(reused.Id, userTags.Single(x => x.TagName == "爱好").TagId);
        var created = await Fresh<ITagsRepository>().GetAsync(userTags.Single(x => x.TagName == "地区").TagId);
        Assert.NotEqual(otherType.Id, created.Id);
        Assert.Equal(TagType.User, created.Type);
    }
}

public class LedgerEntriesTests
{
    [Fact]
    public void Points_added_stay_to_be_used_and_no_more_than_remains_can_be_used()
    {
        // The log is built directly, with no repository, so the tests below check only in-memory
        // behaviour.
        var log = new UserPointsLogs(Guid.NewGuid(), 0, 0, 0, "", Guid.Empty, PointsType.Normal, 0);

        // Trace: setting 120 leaves 120, using 45 leaves 75, and using 40 leaves 35.
        Assert.Equal(120, log.SetAddPoints(120).RemainderPoints);
        Assert.Equal(75, log.UsePoints(45).RemainderPoints);
        Assert.Equal(35, log.UsePoints(40).RemainderPoints);
        // 50 is more than the 35 remaining. The call throws with name "usedPoints" and leaves the
        // remainder at 35.
        Assert.Equal("usedPoints", Assert.Throws<ParameterValueErrorException>(() => log.UsePoints(50)).Data["name"]);
        Assert.Equal(35, log.RemainderPoints);
        // The result is 0, not 35 minus 20, so SetAddPoints does not add to what is left. A
        // negative amount ends at zero.
        Assert.Equal(0, log.SetAddPoints(-20).RemainderPoints);
        // An empty user id counts as missing data, while an undefined points type is a type error.
        Assert.Throws<DataNotExistsErrorException>(() => log.SetUserId(Guid.Empty));
        Assert.Throws<ParameterTypeErrorException>(() => log.SetType((PointsType)9));
    }

    [Fact]
    public void Capital_logs_and_login_providers_refuse_undefined_types_and_statuses()
    {
        // Capital logs and login providers reject undefined enum values with
        // ParameterValueErrorException. Points logs use ParameterTypeErrorException instead.
        var capital = new UserCapitalLogs(Guid.NewGuid(), Guid.NewGuid(), 10, 0, 10, 0, CapitalType.Withdrawal, CapitalChanngeType.Income, "", Guid.Empty);
        var provider = new UserLoginProviders(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), "open", "union", LoginProviderStatus.Subscribe, null, null);

        Assert.Equal(CapitalChanngeType.Expense, capital.SetChanngeType(CapitalChanngeType.Expense).ChanngeType);
        Assert.Throws<ParameterValueErrorException>(() => capital.SetType((CapitalType)9));
        Assert.Throws<ParameterValueErrorException>(() => capital.SetChanngeType((CapitalChanngeType)9));
        Assert.Equal(LoginProviderStatus.UnSubscribe, provider.SetStatus(LoginProviderStatus.UnSubscribe).Status);
        Assert.Throws<ParameterValueErrorException>(() => provider.SetStatus((LoginProviderStatus)9));
    }
}

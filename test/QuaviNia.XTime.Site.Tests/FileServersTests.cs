/*
 * Tests FileServersManager, where making a server the default clears that flag on the tenant's
 * other servers, and codes must stay unique. The helper builds a server with fixed settings and
 * inserts it, so each call yields a stored server. Reads go through Fresh so that the flags are
 * seen as saved after the manager changed the other servers.
 */
using QuaviNia.XTime.Site.File;
using QuaviNia.XTime.Site.File.Manager;

namespace QuaviNia.XTime.Site.Tests;

public class FileServersTests(SiteFixture fixture) : SiteTestBase(fixture)
{
    private async Task<FileServers> CreateAsync(string code, bool isDefault)
    {
        var server = await Get<FileServersManager>().CreateAsync("存储", code, "ico", "https://oss", "ak", "sk", "bucket", 1, isDefault);
        return await Get<IFileServersRepository>().InsertAsync(server);
    }

    [Fact]
    public async Task A_new_default_server_clears_the_default_of_the_others()
    {
        AsNewTenant();
        var first = await CreateAsync("oss-1", true);

        // Creating this second default server is what clears the first one's flag in the store.
        var second = await CreateAsync("oss-2", true);

        var stored = (await Fresh<IFileServersRepository>().GetListAsync()).ToDictionary(x => x.Code);
        Assert.False(stored["oss-1"].IsDefault);
        Assert.True(stored["oss-2"].IsDefault);
        Assert.Equal(("bucket", "ak"), (second.Bucket, second.AccessKey));
        // Code "oss-1" is taken even though this server would not be the default.
        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() => CreateAsync("oss-1", false));
    }

    [Fact]
    public async Task UpdateAsync_changes_the_fields_and_may_take_the_default()
    {
        AsNewTenant();
        await CreateAsync("oss-1", true);
        var server = await CreateAsync("oss-2", false);

        await Get<IFileServersRepository>().UpdateAsync(
            await Get<FileServersManager>().UpdateAsync(server.Id, "新存储", "oss-2", null, "https://cdn", null, null, "b2", 4, true));

        var stored = (await Fresh<IFileServersRepository>().GetListAsync()).ToDictionary(x => x.Code);
        Assert.Equal(("新存储", "https://cdn", "b2", 4, true), (stored["oss-2"].Title, stored["oss-2"].LinkAddress, stored["oss-2"].Bucket, stored["oss-2"].Sort, stored["oss-2"].IsDefault));
        Assert.False(stored["oss-1"].IsDefault);
        // The server's own code "oss-2" was accepted above, but "oss-1" belongs to the other
        // server.
        await Assert.ThrowsAsync<DataAlreadyExistsErrorException>(() =>
            Get<FileServersManager>().UpdateAsync(server.Id, "新存储", "oss-1", null, null, null, null, null, 4, false));
        // An id matching no server gives DataNotExistsErrorException.
        await Assert.ThrowsAsync<DataNotExistsErrorException>(() =>
            Get<FileServersManager>().UpdateAsync(Guid.NewGuid(), "新存储", "oss-9", null, null, null, null, null, 4, false));
    }
}

// The start: creates the site module on the SQLite file of appsettings.json, seeds it and prints
// the back-office application, its client, the menu tree and the module row.
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Data;
using QuaviNia.XTime.Module.Module;
using QuaviNia.XTime.Site.Application;
using QuaviNia.XTime.Site.EntityFrameworkCore;
using QuaviNia.XTime.Site.Enum;

// With BasePath set to the output folder, appsettings.json and its SQLite connection string are
// read next to the program, not from the working directory; using var disposes the application at
// the end.
using var application = await AbpApplicationFactory.CreateAsync<SiteEntityFrameworkCoreModule>(options =>
{
    options.Configuration.BasePath = AppContext.BaseDirectory;
});
await application.InitializeAsync();
var services = application.ServiceProvider;

// Creates the tables from SiteDbContext's model when the database is missing or has no tables;
// seeding next would fail without them.
await services.GetRequiredService<SiteDbContext>().Database.EnsureCreatedAsync();
// Runs every registered seed contributor with no tenant id; the lookups below rely on the rows
// they insert.
await services.GetRequiredService<IDataSeeder>().SeedAsync();

// First throws InvalidOperationException if seeding left no BackManagement application; the client
// and module lookups below fail the same way.
var backOffice = (await services.GetRequiredService<IApplicationsRepository>()
    .GetListAsync(x => x.Type == ApplicationType.BackManagement)).First();
Console.WriteLine($"Application: {backOffice.Name} ({backOffice.Code}, {backOffice.Type}, site: {backOffice.SiteId?.ToString() ?? "none"})");

var client = (await services.GetRequiredService<IApplicationClientsRepository>()
    .GetListAsync(x => x.ApplicationId == backOffice.Id)).First();
Console.WriteLine($"Client: {client.Name} ({client.Code})");

var menu = await services.GetRequiredService<INavigationsRepository>()
    .GetListAsync(x => x.ApplicationClientId == client.Id);
Console.WriteLine("Menu:");
// null starts at the root items, whose ParentId is null.
PrintMenu(null);

var module = (await services.GetRequiredService<IModulesRepository>()
    .GetListAsync(x => x.Code == "XTime.Site")).First();
Console.WriteLine($"Module: {module.Name} ({module.Code}, {module.Status}, {module.Type}, priority {module.Priority})");

await application.ShutdownAsync();

void PrintMenu(Guid? parentId)
{
    // Filters the fully loaded list in memory at each level, so higher Sort values print first
    // among siblings.
    foreach (var item in menu.Where(x => x.ParentId == parentId).OrderByDescending(x => x.Sort))
    {
        // Indents two spaces per Layer, for example four spaces for Layer 2; Layer is read from
        // the row, not from recursion depth.
        Console.WriteLine($"{new string(' ', item.Layer * 2)}{item.Title} ({item.Code})");
        PrintMenu(item.Id);
    }
}

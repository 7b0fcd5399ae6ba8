// A stand-in for the Alnotra server, for development only; not the product. It serves the
// sign-in steps on 7102 and the app gateway on 7103 (admin) and 7104 (console), the ports of the
// app's "This PC (development)" preset, on localhost over https with a certificate it makes
// itself. State starts from seed.json and lives in memory.
using Alnotra.Stubs.AlnotraServer;

const int IdentityPort = 7102, AdminPort = 7103, ConsolePort = 7104;

var builder = WebApplication.CreateBuilder(args);
var certificate = DevCertificate.Create();
builder.WebHost.ConfigureKestrel(kestrel =>
{
    foreach (var port in new[] { IdentityPort, AdminPort, ConsolePort })
        kestrel.ListenLocalhost(port, listen => listen.UseHttps(certificate));
});
builder.Logging.AddSimpleConsole(o => { o.SingleLine = true; o.TimestampFormat = "HH:mm:ss "; });
// The stand-in's own lines (codes to type, who signed in, each gateway call) stay readable.
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

var seed = Seed.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
var registry = new Registry();
registry.Accounts.AddRange(seed.Accounts.Select(Account.From));
Firms.Enter(seed, registry);
builder.Services.AddSingleton(seed);
builder.Services.AddSingleton(registry);
builder.Services.AddSingleton<Tokens>();
builder.Services.AddSingleton<SignInFlow>();
builder.Services.AddSingleton<Gateway>();
AddPartnerSide(builder);

var app = builder.Build();
app.Services.GetRequiredService<Tokens>().Issuer = $"https://localhost:{IdentityPort}/";

var identity = $"*:{IdentityPort}";
app.MapPost("/native/v1/signout", (HttpRequest request, SignInFlow flow) => flow.SignOut(request)).RequireHost(identity);
app.MapPost("/native/v1/{**path}", (string path, HttpRequest request, SignInFlow flow) => flow.HandleAsync(path, request)).RequireHost(identity);
app.MapPost("/connect/token", async (HttpRequest request, Tokens tokens) =>
{
    var form = await request.ReadFormAsync();
    lock (Registry.Gate) return tokens.Grant(name => form[name].ToString());
}).RequireHost(identity).DisableAntiforgery();
app.MapPost("/app/v1/{kind:regex(^[cq]$)}/{name}", (string kind, string name, HttpRequest request, Gateway gateway) =>
    gateway.HandleAsync(kind, name, request)).RequireHost($"*:{AdminPort}", $"*:{ConsolePort}");
MapPartnerSide(app, $"*:{ConsolePort}");

app.Lifetime.ApplicationStarted.Register(() =>
{
    var log = app.Services.GetRequiredService<ILogger<Program>>();
    log.LogInformation("Alnotra server stand-in: sign-in https://localhost:{Identity}, admin https://localhost:{Admin}, console https://localhost:{Console}; {Operations} gateway operations.",
        IdentityPort, AdminPort, ConsolePort, app.Services.GetRequiredService<Gateway>().Count);
    foreach (var account in seed.Accounts)
        log.LogInformation("Seed account {Phone} / {Email} / password {Password}: {Note}",
            account.Phone, account.Email, account.Password ?? "(none: sign in by code)", account.Note);
});

app.Run();

public partial class Program
{
    /// <summary>The partner side: its state and gateway operations (PartnerSide.cs).</summary>
    static partial void AddPartnerSide(WebApplicationBuilder builder);

    /// <summary>Its start-up and the public pages its links lead to, on the console host.</summary>
    static partial void MapPartnerSide(WebApplication app, string host);
}

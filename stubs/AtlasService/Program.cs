// Stands in for the atlas SOAP service that can't be had here: a small working replacement answering from data.json.
using System.Text.Json;
using AtlasService;
using SoapCore;

public static class Server
{
  public static WebApplication Start(string url)
  {
    var b = WebApplication.CreateBuilder();
    b.Logging.SetMinimumLevel(LogLevel.Warning);
    b.WebHost.UseUrls(url);
    b.Services.AddSoapCore().AddSingleton<AtlasServiceImpl>().AddSingleton<IAtlasService>(s => s.GetRequiredService<AtlasServiceImpl>());
    var app = b.Build();
    ((IApplicationBuilder)app).UseSoapEndpoint<IAtlasService>("/AtlasService.svc/soap", new SoapEncoderOptions(), SoapSerializer.DataContractSerializer);
    app.StartAsync().GetAwaiter().GetResult();
    return app;
  }

  static void Main(string[] args) => Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5085").WaitForShutdown();
}

public record PushRegistration(string AppId, string DeviceId, string Platform, string RegistrationId);

public class AtlasData
{
  public AFolder[] Folders { get; set; } = [];
  public ACase[] Cases { get; set; } = [];
  public AItem[] Items { get; set; } = [];
  public AArticle[] Articles { get; set; } = [];
  public ARecommendation[] Recommendations { get; set; } = [];
}

public class AtlasServiceImpl : IAtlasService
{
  static readonly AtlasData D = JsonSerializer.Deserialize<AtlasData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
  readonly List<PushRegistration> regs = [];

  public IReadOnlyList<PushRegistration> Registrations { get { lock (regs) return regs.ToArray(); } }

  static bool Has(string s, string t) => s?.Contains(t, StringComparison.OrdinalIgnoreCase) == true;

  public AItem[] GetLatestItems(string l) => D.Items.Where(x => x.Language == l).OrderByDescending(x => x.Date).Take(10).ToArray();

  public AIndex GetIndex(int f, string l) => new()
  {
    Folders = D.Folders.Where(x => x.Language == l && x.ParentId == f).ToArray(),
    Cases = D.Cases.Where(x => x.Language == l && x.FolderId == f).ToArray()
  };

  public ACase GetCase(int id, string l)
  {
    var c = D.Cases.FirstOrDefault(x => x.Id == id && x.Language == l);
    return c == null ? null : new() { Id = c.Id, FolderId = c.FolderId, Language = c.Language, Headline = c.Headline, Description = c.Description, Items = D.Items.Where(x => x.CaseId == id).ToArray() };
  }

  public AItem GetItem(int id, string l) => D.Items.FirstOrDefault(x => x.Id == id && x.Language == l);

  public ASearchResult Search(string t, string l)
  {
    if (string.IsNullOrWhiteSpace(t)) return new() { Items = [], Cases = [] };
    return new()
    {
      Items = D.Items.Where(x => x.Language == l && (Has(x.Headline, t) || Has(x.Description, t) || Has(x.Icd10, t))).ToArray(),
      Cases = D.Cases.Where(x => x.Language == l && Has(x.Headline, t)).ToArray()
    };
  }

  public ARecommendation[] GetRecommendations(string l) => D.Recommendations.Where(x => x.Language == l).ToArray();

  public AArticle[] GetArticles(string l) => D.Articles.Where(x => x.Language == l).ToArray();

  public bool RegisterPushDevice(string appId, string deviceId, string platform, string registrationId)
  {
    lock (regs)
    {
      regs.RemoveAll(r => r.RegistrationId == registrationId);
      regs.Add(new(appId, deviceId, platform, registrationId));
    }
    Console.WriteLine($"registered: appId={appId} deviceId={deviceId} platform={platform} registration_id={registrationId}");
    return true;
  }
}

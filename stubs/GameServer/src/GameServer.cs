// Stand-in for the game's server, which is not rebuilt: a plain HTTP listener on 127.0.0.1 that
// answers the client's calls in the client's wire format. GETs serve the entry point, the static
// data file, the locale file and the asset files; every API call is a POST to the API url naming
// its method in the JaltaBex-method header, with the request DTO as JSON body. The answer is the
// bare response DTO as JSON, its operation state in the x-JaltaBex-os header. Players are kept in
// memory and changed through the shared Bl.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Bl.Versions;
using JaltaBex.Shared.Dto;
using JaltaBex.Shared.Dto.Commands;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.Dto.Request;
using JaltaBex.Shared.Dto.Response;
using JaltaBex.Shared.Dto.Response.Ep;
using JaltaBex.Shared.StaticData;
using Newtonsoft.Json;
using JaltaBex.Shared.Bl.Extensions;
using BlPlayer = JaltaBex.Shared.Bl.Player;
using PlayerData = JaltaBex.Shared.Dto.Entity.Player;
using AgumentReality = JaltaBex.Shared.Dto.Entity.AgumentReality;
using AmountObject = JaltaBex.Shared.Dto.Entity.AmountObject;
using ObjectPack = JaltaBex.Shared.Dto.Entity.ObjectPack;

namespace GameServer
{
    public class GameServer : IDisposable
    {
        /// <summary>Any operation state other than Success: the call was refused.</summary>
        public const int Refused = 1;

        private class Clock : ITimeReader
        {
            public DateTime Time => DateTime.UtcNow;
        }

        private class Account
        {
            public BlPlayer Bl;
            public PlayerData Data;
            public int? LastLanguageId;
        }

        private static readonly ITimeReader ServerClock = new Clock();
        private static readonly Dictionary<string, string[]> CitiesByCountry = new Dictionary<string, string[]>
        {
            { "RU", new[] { "Moscow", "Kazan" } }, { "GB", new[] { "London", "Leeds" } },
            { "US", new[] { "Boston", "Denver" } }, { "CA", new[] { "Toronto" } }, { "AU", new[] { "Perth" } },
            { "NZ", new[] { "Auckland" } }, { "IL", new[] { "Haifa" } }, { "OTHER", new[] { "Other" } },
        };

        private readonly HttpListener _listener = new HttpListener();
        private readonly StaticStorage _staticStorage = StaticStorage.CreateTestDataStaticStorage();
        private readonly string _staticJson;
        private readonly AssetStore _assets;
        private readonly Dictionary<string, Account> _players = new Dictionary<string, Account>();
        private readonly Dictionary<string, string> _tokens = new Dictionary<string, string>();
        private readonly object _lock = new object();
        private readonly List<CommandData> _received = new List<CommandData>();
        private readonly Random _random = new Random();

        public int Port { get; }
        public string BaseUrl => "http://127.0.0.1:" + Port + "/";
        public string EntryPointUrl => BaseUrl + "api/entrypoint";
        public string[] PlayerIds
        {
            get { lock (_lock) return _players.Keys.ToArray(); }
        }

        /// <summary>The commands that reached the server in BulkCommand calls, in order.</summary>
        public CommandData[] ReceivedCommands
        {
            get { lock (_lock) return _received.ToArray(); }
        }

        /// <param name="port">0 picks a free port.</param>
        /// <param name="levelsDirectory">The match-3 level JSONs put in the match3/levels bundle.</param>
        public GameServer(int port = 0, string levelsDirectory = null)
        {
            Port = port != 0 ? port : FreePort();
            var data = _staticStorage.StaticData;
            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
            if (data.Version == null)
                data.Version = AssetStore.Md5(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data, typeof(StaticData), settings))).Substring(0, 8);
            _staticJson = JsonConvert.SerializeObject(data, typeof(StaticData), settings);
            _assets = new AssetStore(levelsDirectory, data.AgumentReality.DropTable.Select(d => d.ObjectId).Append(data.AgumentReality.FirstTimeCharacther).Distinct().ToArray());
            _listener.Prefixes.Add(BaseUrl);
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await _listener.GetContextAsync(); }
                    catch (Exception) { break; }
                    _ = Task.Run(() => Serve(context));
                }
            });
        }

        public void Dispose()
        {
            if (_listener.IsListening) _listener.Stop();
            _listener.Close();
            _assets.Delete();
        }

        private void Serve(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                int status = 200, state = -1;
                byte[] body;
                lock (_lock)
                {
                    var path = context.Request.Url.AbsolutePath.TrimStart('/');
                    if (context.Request.HttpMethod == "POST" && path == "api/")
                    {
                        string json;
                        using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) json = reader.ReadToEnd();
                        var token = context.Request.Headers["x-JaltaBex-auth"];
                        Account account = null;
                        if (token != null && _tokens.TryGetValue(token, out var id)) account = _players[id];
                        body = Call(context.Request.Headers["JaltaBex-method"], json, account, out state, out status);
                    }
                    else
                    {
                        body = Get(path, context.Request.QueryString["ver"], out status);
                    }
                }
                response.StatusCode = status;
                if (state >= 0) response.Headers["x-JaltaBex-os"] = state.ToString();
                response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                response.StatusCode = 500;
                Console.Error.WriteLine("game server: " + e);
            }
            response.Close();
        }

        private static byte[] Json(object value) => Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));

        private byte[] Get(string path, string version, out int status)
        {
            status = 200;
            if (path == "api/entrypoint")
            {
                // One well-formed supported version is expected: a url carrying two ?ver= fails.
                var supported = version != null && Regex.IsMatch(version, @"^\d+\.\d+$")
                                && VersionManager.IsClientVersionSupported(new SimpleVersion(version));
                return Json(new EntryPointResponse
                {
                    OperationState = supported ? EntryPointOperationState.Success : (EntryPointOperationState)Refused,
                    ApiUrl = supported ? BaseUrl + "api/" : null
                });
            }
            if (path == "static/" + _staticStorage.StaticData.Version + ".json") return Encoding.UTF8.GetBytes(_staticJson);
            var locale = Regex.Match(path, @"^locale/(\d+)\.json$");
            if (locale.Success) return Json(LocaleFor(int.Parse(locale.Groups[1].Value)));
            var file = _assets.Find(path);
            if (file != null) return File.ReadAllBytes(file);
            status = 404;
            return new byte[0];
        }

        /// <summary>The texts the connection window shows, in the requested language (English for all).</summary>
        private static Locale LocaleFor(int languageId)
        {
            var locale = new Locale { Language = (JaltaBexLanguages)languageId };
            foreach (var step in new[] { "CHECK_INTERNET", "CHECK_INTERNET_CONNECTION", "GET_ENTRY", "GET_TOKEN", "BULK_COMMAND",
                         "GET_VERSION", "GET_STATIC_DATA", "GET_LOCALE_URL", "GET_LOCALE", "GET_TIME", "GET_PROFILE", "GET_RATING", "SYNCH_ASSETS" })
                foreach (var label in new[] { step, step + "_LOADING", step + "_ERROR" })
                    locale.Strings[label] = label.Substring(0, 1) + label.Substring(1).ToLowerInvariant().Replace('_', ' ');
            locale.Strings["Loading"] = "Loading";
            locale.Strings["COMPLETE"] = "Complete";
            // The region window's country names and the AR catch window's reward texts.
            foreach (var country in CitiesByCountry.Keys) locale.Strings["country_name_" + country] = country;
            foreach (var resource in Enum.GetNames(typeof(JaltaBex.Shared.StaticData.Types.StaticObjects))) locale.Strings[resource + "_AR.desc"] = resource;
            return locale;
        }

        private byte[] Call(string method, string json, Account account, out int state, out int status)
        {
            status = 200;
            state = 0;
            if (method == "GuestSignIn") return Json(GuestSignIn(JsonConvert.DeserializeObject<GuestSignInRequest>(json), ref state));
            if (account == null)
            {
                state = -1;
                status = 401;
                return new byte[0];
            }
            var player = account.Bl;
            var now = DateTime.UtcNow;
            ResponseData result;
            switch (method)
            {
                case "BulkCommand":
                    var bulk = JsonConvert.DeserializeObject<BulkCommandRequest>(json);
                    if (bulk.ClientVersion == null || !VersionManager.IsClientVersionSupported(new SimpleVersion(bulk.ClientVersion)))
                        state = (int)BulkCommandOperationState.ClientVersionNotActual;
                    else if (bulk.Commands != null) _received.AddRange(bulk.Commands);
                    result = new BulkCommandResponse();
                    break;
                case "StaticDataGet":
                    var format = JsonConvert.DeserializeObject<StaticDataGetRequest>(json).Format;
                    if (format != DataFormat.JSON) state = (int)StaticDataGetOperationState.ServerSideErrorLoadJaltaBexClientConfiguration;
                    result = new StaticDataGetResponse { Version = _staticStorage.StaticData.Version, Url = BaseUrl + "static/" + _staticStorage.StaticData.Version + ".json" };
                    break;
                case "LocaleDataGet":
                    var language = JsonConvert.DeserializeObject<LocaleDataGetRequest>(json).LanguageId;
                    if (account.LastLanguageId == language) state = (int)LocaleDataGetOperationState.UserLocaleIsLast;
                    account.LastLanguageId = language;
                    result = new LocaleDataGetResponse { LocaleFileUrl = BaseUrl + "locale/" + language + ".json" };
                    break;
                case "ServerTime":
                    result = new ServerTimeResponse { ServerTime = now, Speed = 1 };
                    break;
                case "ProfileGet":
                    player.Actualize();
                    result = new ProfileGetResponse { Profile = new Profile { Player = account.Data, AugumentFreeTryTime = FreeTryTime(account.Data) } };
                    break;
                case "WorldRating":
                    result = WorldRating(JsonConvert.DeserializeObject<WorldRatingRequest>(json), account);
                    break;
                case "PersonalRating":
                    var personal = Ratings(_players.Values, JsonConvert.DeserializeObject<PersonalRatingRequest>(json), account, out var mine);
                    result = new PersonalRatingResponse { Ratings = personal, MyRating = mine };
                    break;
                case "CityRating":
                    var city = Ratings(_players.Values.Where(p => p.Data.City == account.Data.City), JsonConvert.DeserializeObject<CityRatingRequest>(json), account, out var myCity);
                    result = new CityRatingResponse { CityRatings = city, MyCity = myCity };
                    break;
                case "Country":
                    result = new CountryResponse { Countries = CitiesByCountry.Keys.Select(c => new Country { Id = c, Name = c }).ToList() };
                    break;
                case "CitiesByCountry":
                    var country = JsonConvert.DeserializeObject<CitiesByCountryRequest>(json).CountryIso3 ?? "";
                    if (!CitiesByCountry.ContainsKey(country)) state = Refused;
                    result = new CitiesByCountryResponse { Cities = (CitiesByCountry.TryGetValue(country, out var names) ? names : new string[0])
                        .Select(n => new City { Id = country + "-" + n, Name = n, CountryIso3 = country }).ToList() };
                    break;
                case "ChangeCountry":
                    var newCountry = JsonConvert.DeserializeObject<ChangeCountryRequest>(json).Country;
                    if (newCountry != null && CitiesByCountry.ContainsKey(newCountry)) player.SetCountry(newCountry);
                    else state = Refused;
                    result = new ChangeCountryResponse { Country = account.Data.Country };
                    break;
                case "ChangeCity":
                    var cityId = JsonConvert.DeserializeObject<ChangeCityRequest>(json).CityId ?? "";
                    var cityName = CitiesByCountry.SelectMany(c => c.Value.Select(n => c.Key + "-" + n)).Contains(cityId) && !player.IsCitySetted ? cityId : null;
                    if (cityName != null) player.SetCity(cityId);
                    else state = Refused;
                    result = new ChangeCityResponse { CityName = cityName?.Substring(cityName.IndexOf('-') + 1) };
                    break;
                case "ChangeNickname":
                    var nickname = JsonConvert.DeserializeObject<ChangeNicknameRequest>(json).Nickname;
                    try { player.SetNickname(nickname); }
                    catch (InvalidOperationException) { state = Refused; }
                    result = new ChangeNicknameResponse();
                    break;
                case "AgumentReality":
                case "AgumentRealityTry":
                case "AgumentRealityClaim":
                case "AgumentRealityDiscard":
                    result = AgumentReality(method, account, ref state);
                    break;
                case "Payment":
                    // The store stand-in never pays, so no payment is accepted.
                    state = Refused;
                    result = new PaymentResponse { ObjectPack = ObjectPack.Empty() };
                    break;
                case "AssetList":
                    _assets.List(JsonConvert.DeserializeObject<AssetListRequest>(json).Platform, BaseUrl, out var assets, out var parts);
                    result = new AssetListResponse { Assets = assets, Parts = parts };
                    break;
                default:
                    state = -1;
                    status = 400;
                    return new byte[0];
            }
            result.Time = now;
            result.NodeName = "stand-in";
            return Json(result);
        }

        private GuestSignInResponse GuestSignIn(GuestSignInRequest request, ref int state)
        {
            if (request.ClientVersion == null || !VersionManager.IsClientVersionSupported(new SimpleVersion(request.ClientVersion)))
            {
                state = (int)GuestSignInOperationState.ClientVersionNotActual;
                return new GuestSignInResponse();
            }
            var id = string.IsNullOrEmpty(request.Id) ? Guid.NewGuid().ToString("N") : request.Id;
            if (!_players.ContainsKey(id)) _players[id] = NewPlayer(id);
            var token = Guid.NewGuid().ToString("N");
            _tokens[token] = id;
            return new GuestSignInResponse { Signature = token, GuestId = id, ServerVersion = VersionManager.ServerVersion.ToString(), Time = DateTime.UtcNow, NodeName = "stand-in" };
        }

        /// <summary>A new player from the static data's start values.</summary>
        private Account NewPlayer(string id)
        {
            var start = _staticStorage.StaticData;
            var data = new PlayerData { Id = id, StateTime = DateTime.UtcNow, AgumentReality = new AgumentReality() };
            data.Match3.Level = start.Match3.InitialLevel;
            data.Match3.Lives = start.Match3.InitialLivesCount;
            data.Match3.ActualTime = data.StateTime;
            var player = new BlPlayer(ServerClock, _staticStorage, data);
            player.Steward.TakeObjectPack(start.StartPack);
            return new Account { Bl = player, Data = data };
        }

        private static float Points(Account account) =>
            account.Data.Resources.Where(r => r.ObjectId == JaltaBex.Shared.StaticData.Types.StaticObjects.Cp.ToString()).Sum(r => r.Amount);

        /// <summary>Players by points, places from 1; the requested places and the caller's own line.</summary>
        private static PersonalRating[] Ratings(IEnumerable<Account> players, RatingRequestBase request, Account me, out PersonalRating mine)
        {
            var all = players.OrderByDescending(Points).ThenBy(p => p.Data.Id)
                .Select((p, i) => new PersonalRating { Place = i + 1, Points = Points(p), TreeId = p.Data.Id, Nickname = p.Data.Nickname, City = p.Data.City })
                .ToArray();
            mine = all.First(r => r.TreeId == me.Data.Id);
            return all.Where(r => r.Place >= request.StartPlace && r.Place <= request.EndPlace).ToArray();
        }

        private WorldRatingResponse WorldRating(RatingRequestBase request, Account me)
        {
            var all = _players.Values.Where(p => p.Data.City != null).GroupBy(p => p.Data.City).Select(g => new { City = g.Key, Points = g.Sum(Points) })
                .OrderByDescending(c => c.Points).ThenBy(c => c.City)
                .Select((c, i) => new WorldRating { Place = i + 1, Points = c.Points, City = c.City }).ToArray();
            return new WorldRatingResponse
            {
                WorldRatings = all.Where(r => r.Place >= request.StartPlace && r.Place <= request.EndPlace).ToArray(),
                MyRating = all.FirstOrDefault(r => r.City == me.Data.City)
            };
        }

        private DateTime? FreeTryTime(PlayerData data) =>
            data.AgumentReality?.LastFreeTryTime?.AddSeconds(_staticStorage.StaticData.AgumentReality.Cooldown);

        /// <summary>
        /// A try picks a character and reward (the first try gives the static data's first-time
        /// ones) once the cooldown has passed; a claim pays the reward, a discard drops it.
        /// </summary>
        private AgumentRealityResponse AgumentReality(string method, Account account, ref int state)
        {
            var data = account.Data;
            var config = _staticStorage.StaticData.AgumentReality;
            var now = DateTime.UtcNow;
            var ar = data.AgumentReality ?? (data.AgumentReality = new AgumentReality { IsEnabled = true });
            switch (method)
            {
                case "AgumentRealityTry":
                    if (ar.Character != null || FreeTryTime(data) > now || data.Match3.Level < config.Match3Level)
                    {
                        state = Refused;
                        break;
                    }
                    if (!ar.IsTryBefore)
                    {
                        ar.Character = config.FirstTimeCharacther;
                        ar.Reward = config.FirstTimeReward.ToDto();
                    }
                    else
                    {
                        var pick = Pick(config.DropTable);
                        var drop = Pick(pick.DropItems);
                        var amount = drop.MaxAmount.HasValue ? (float)Math.Round(drop.Amount + _random.NextDouble() * (drop.MaxAmount.Value - drop.Amount)) : drop.Amount;
                        ar.Character = pick.ObjectId;
                        ar.Reward = ObjectPack.Empty();
                        ar.Reward.AddResources(new AmountObject { ObjectId = drop.ObjectId, Amount = amount });
                    }
                    ar.IsTryBefore = true;
                    ar.LastFreeTryTime = now;
                    break;
                case "AgumentRealityClaim":
                    if (ar.Character == null) state = Refused;
                    else account.Bl.Steward.TakeObjectPack(ar.Reward);
                    break;
            }
            var response = method == "AgumentRealityTry" ? new AgumentRealityTryResponse()
                : method == "AgumentRealityClaim" ? new AgumentRealityClaimResponse()
                : method == "AgumentRealityDiscard" ? new AgumentRealityDiscardResponse() : new AgumentRealityResponse();
            response.Character = ar.Character;
            response.Reward = ar.Reward;
            response.LastFreeTryTime = ar.LastFreeTryTime;
            response.TimeToFreeTry = FreeTryTime(data);
            if (state == 0 && (method == "AgumentRealityClaim" || method == "AgumentRealityDiscard"))
            {
                ar.Character = null;
                ar.Reward = null;
            }
            return response;
        }

        private T Pick<T>(T[] items) where T : DropItem
        {
            var roll = _random.NextDouble() * items.Sum(i => i.Weight);
            foreach (var item in items)
                if ((roll -= item.Weight) < 0) return item;
            return items.Last();
        }
    }
}

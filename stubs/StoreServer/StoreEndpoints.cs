// ストアとサインインのサーバーの代役(ローカル実行とテスト用): アプリが呼ぶ API・チャンネル・Cien・ダウンロード・サインインの窓口。
using System.Buffers.Text;
using System.Text;
using System.Text.Json;

namespace StoreServer;

/// <summary>
/// 窓口の登録。パスの先頭は待ち受けの名前(<see cref="StoreServerHost"/> が受けたポートから付ける)
/// </summary>
internal static class StoreEndpoints
{
    /// <summary>
    /// Registers minimal-API routes that all read and change the StoreState held by the host.
    /// Sign-in runs in two steps. First, /login/oauth2/auth checks the query and redirects with an
    /// unsigned id_token that StoreState remembers together with the request's state value. Then
    /// POST login takes that token from the Authorization header, compares the form's state with
    /// it, and issues a session whose id the other routes read from the SID cookie through Session.
    /// For owned works, detail lists download URLs; unowned works with a trial list the trial file
    /// instead. /download/file answers 503 for a failing file, 403 when the file is not owned, and
    /// otherwise sets a token cookie and redirects to /download/serve. That route checks the cookie
    /// and, when a delay is set, sends half the file, waits, then sends the rest. A missing or
    /// unknown session gives a 400 JSON body.
    /// </summary>
    private const string SidCookie = "__EvneLin_SID";
    private const string DownloadCookie = "evnelin_dl";
    private const int PurchasePageSize = 100;
    private const int RevisionPageSize = 5;
    private const int ReviewPageSize = 10;

    private static readonly JsonSerializerOptions Json = new();

    /// <summary>1x1 の透明な PNG(作品画像の代わり)</summary>
    private static readonly byte[] Png = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

    public static void Map(WebApplication app, StoreServerHost host)
    {
        var state = host.State;

        // --- API (apiDomain) ---
        app.MapGet("/api/home/api/native-app/nest/update/info",
            () => Ok(new { meta = Meta(200), data = state.Data.Update }));

        app.MapGet("/api/home/api/native-app/nest/purchases", (HttpContext ctx, int? page) =>
        {
            if (Session(ctx, state) is not { } customer)
                return Unauthorized();
            var works = customer.Purchases.Select(state.FindWork).OfType<Work>().ToList();
            var products = works.Skip((Math.Max(page ?? 1, 1) - 1) * PurchasePageSize).Take(PurchasePageSize)
                .Select(w => Product(host, state, w, customer));
            return Ok(new { meta = Meta(200), data = new { count = works.Count, products } });
        });

        app.MapGet("/api/home/api/native-app/nest/product/detail", (HttpContext ctx, string? workno, string? fields) =>
        {
            if (Session(ctx, state) is not { } customer)
                return Unauthorized();
            if (state.FindWork(workno) is not { } work)
                return Ok(Array.Empty<object>());
            var detail = Detail(host, state, work, customer);
            var wanted = (fields ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
            if (wanted.Length > 0)
                detail = detail.Where(kv => wanted.Contains(kv.Key)).ToDictionary();
            return Ok(new[] { detail });
        });

        app.MapGet("/api/home/api/native-app/nest/all/work/types",
            () => Ok(new { meta = Meta(200), data = new { all_work_types = state.Data.WorkTypes } }));

        app.MapPost("/api/home/api/native-app/nest/login", async (HttpContext ctx) =>
        {
            var form = await ctx.Request.ReadFormAsync();
            var issued = state.TakeIdToken(ctx.Request.Headers.Authorization.ToString());
            if (issued is not { } token || token.State != form["state"] || state.FindCustomer(token.CustomerId) is not { } customer)
                return Results.Json(new { meta = Meta(401, "invalid_token") }, Json, statusCode: 401);
            return Ok(new
            {
                meta = Meta(200),
                data = new
                {
                    session_id = state.IssueSession(customer.CustomerId),
                    session_name = SidCookie,
                    login_id = customer.LoginId,
                    customer_id = customer.CustomerId,
                    token = new { },
                },
            });
        });

        app.MapDelete("/api/home/api/native-app/nest/login", (HttpContext ctx) =>
            ctx.Request.Cookies.TryGetValue(SidCookie, out var sid) && state.DropSession(sid)
                ? Ok(new { meta = Meta(200) })
                : Unauthorized());

        app.MapPost("/api/maniax/product/revision/ajax", async (HttpContext ctx) =>
        {
            var form = await ctx.Request.ReadFormAsync();
            var revisions = state.FindWork(form["product_id"])?.Revisions ?? [];
            var page = Math.Max(int.TryParse(form["page"], out var p) ? p : 1, 1);
            var list = revisions.Skip((page - 1) * RevisionPageSize).Take(RevisionPageSize)
                .Select(r => new { release_date = r.ReleaseDate, content_update_type = r.ContentUpdateType });
            var more = revisions.Count > page * RevisionPageSize;
            // 本物と同じく末尾に 1 行の HTML コメントが付く
            return Results.Text(JsonSerializer.Serialize(new { list, more }, Json) + $"\n<!-- revision page {page} -->",
                "application/json", Encoding.UTF8);
        });

        app.MapGet("/api/{siteId}/user/product/summary/=/products/{workId}", (HttpContext ctx, string siteId, string workId) =>
        {
            if (Session(ctx, state) is not { } customer)
                return Unauthorized();
            if (state.FindWork(workId) is not { } work || work.SiteId != siteId)
                return Ok(new { });
            var bought = customer.Purchases.Contains(work.Workno);
            return Ok(new Dictionary<string, object>
            {
                [work.Workno] = new
                {
                    product_id = work.Workno,
                    is_bought = bought,
                    is_own = bought,
                    down_url = bought ? $"{host.Url("api")}home/download/=/product_id/{work.Workno}.html" : null,
                },
            });
        });

        app.MapGet("/api/home/mypage/short-review/ajax", (HttpContext ctx, int? page) =>
        {
            if (Session(ctx, state) is not { } customer)
                return Unauthorized();
            List<KeyValuePair<string, int>> reviews;
            lock (customer)
                reviews = customer.Reviews.ToList();
            var current = Math.Max(page ?? 1, 1);
            var products = reviews.Skip((current - 1) * ReviewPageSize).Take(ReviewPageSize).Select(r =>
            {
                var work = state.FindWork(r.Key);
                return new
                {
                    product_id = r.Key,
                    product_name = work?.WorkName,
                    maker_name = work == null ? null : state.FindMaker(work.MakerId)?.MakerName,
                    rate = r.Value,
                    is_reviewed = true,
                };
            });
            return Ok(new { is_more = reviews.Count > current * ReviewPageSize, products });
        });

        app.MapPost("/api/home/mypage/short-review/ajax", async (HttpContext ctx) =>
        {
            if (Session(ctx, state) is not { } customer)
                return Unauthorized();
            var form = await ctx.Request.ReadFormAsync();
            var workno = form["product_id"].ToString();
            if (form["action"] != "post" || !customer.Purchases.Contains(workno)
                || !int.TryParse(form["point"], out var point) || point is < 1 or > 5)
                return Ok(new { success = false });
            lock (customer)
                customer.Reviews[workno] = point;
            return Ok(new { success = true });
        });

        app.MapGet("/api/home/login",
            () => Results.Content("<!doctype html><meta charset=\"utf-8\"><title>EvneLin</title><p>ログインしています…</p>", "text/html"));

        app.MapGet("/api/img/{name}.png", () => Results.Bytes(Png, "image/png"));

        // --- チャンネル (channelDomain) ---
        app.MapGet("/channel/api/channel/channel-content/{workId}", (string workId, string? callback) =>
        {
            if (state.FindWork(workId) is not { PlayId: { } playId } work)
                return Results.NotFound();
            var json = JsonSerializer.Serialize(new { play_id = playId, talks_count = work.Talks.Count, matomes_count = work.Matomes.Count }, Json);
            return Results.Text(callback == null ? json : $"{callback}({json});", "text/javascript", Encoding.UTF8);
        });

        app.MapGet("/channel/search/api/global-search/product", (string? play_id) =>
        {
            var work = state.Data.Works.Find(w => w.PlayId?.ToString() == play_id);
            var talks = (work?.Talks ?? []).Select((t, i) => new
            {
                id = t.Id,
                title = t.Title,
                thumb_url = $"{host.Url("api")}img/talk{t.Id}.png",
                last_res_date = t.LastResDate,
                res_count = t.ResCount,
                tags = t.Tags,
                rank = new { day = i + 1 },
                play_id = work!.PlayId,
                work_name = work.WorkName,
                has_active_campaign = false,
            });
            var matomes = (work?.Matomes ?? []).Select(m => new { id = m.Id, title = m.Title, updated_at = m.UpdatedAt });
            return Ok(new
            {
                facet = new { },
                talk = new { items = talks },
                antenna = Array.Empty<object>(),
                matome = new { items = matomes },
                magazine = new { },
                related_tags = Array.Empty<object>(),
            });
        });

        // --- Cien (cienDomain) ---
        app.MapGet("/cien/evnelin/lookup/{makerId}.json",
            (string makerId) => state.FindMaker(makerId) is { } maker ? Ok(maker.Ciens) : Results.NotFound());

        // --- ダウンロード (downloadDomain): ファイル URL は転送先とクッキーを返す ---
        app.MapGet("/download/file/{workno}/{fileName}", (HttpContext ctx, string workno, string fileName) =>
        {
            if (state.IsFileFailing(fileName))
                return Results.StatusCode(503);
            if (Session(ctx, state) is not { } customer || !customer.Purchases.Contains(workno)
                || state.FindWork(workno) is not { } work || state.ArchiveOf(work).All(f => f.Name != fileName))
                return Results.StatusCode(403);
            ctx.Response.Headers.SetCookie = $"{DownloadCookie}={state.IssueDownloadToken(workno)}; Path=/; Secure; HttpOnly";
            return Results.Redirect($"{state.ServeOrigin ?? host.Url("download")}serve/{workno}/{fileName}");
        });

        app.MapGet("/download/serve/{workno}/{fileName}", async (HttpContext ctx, string workno, string fileName) =>
        {
            if (!state.AllowsDownload(ctx.Request.Cookies[DownloadCookie], workno) || state.FindWork(workno) is not { } work)
                return Results.StatusCode(403);
            var file = state.ArchiveOf(work).FirstOrDefault(f => f.Name == fileName);
            if (file.Bytes == null)
                return Results.NotFound();
            if (state.FileDelayOf(fileName) is not { } delay)
                return Results.File(file.Bytes, "application/octet-stream", enableRangeProcessing: true);
            // 半分送って止まる
            var half = file.Bytes.Length / 2;
            ctx.Response.ContentLength = file.Bytes.Length;
            await ctx.Response.Body.WriteAsync(file.Bytes.AsMemory(0, half));
            await ctx.Response.Body.FlushAsync();
            await Task.Delay(delay);
            await ctx.Response.Body.WriteAsync(file.Bytes.AsMemory(half));
            return Results.Empty;
        });

        // --- 体験版 (trialDomain): ファイルをそのまま返す ---
        app.MapGet("/trial/{siteId}/{fileName}", (string siteId, string fileName) =>
        {
            var work = state.Data.Works.Find(w => w.Trial && w.SiteId == siteId && fileName == $"{w.Workno}_trial.zip");
            return work == null
                ? Results.NotFound()
                : Results.File(state.TrialArchiveOf(work).Bytes, "application/octet-stream", enableRangeProcessing: true);
        });

        // --- サインイン (loginDomain) ---
        // 認可要求には 302 で {redirect_uri}#id_token=…&state=…&session_state=… を返す(ログイン画面はこの 3xx を待つ)
        app.MapGet("/login/oauth2/auth", (HttpContext ctx) =>
        {
            var query = ctx.Request.Query;
            var redirectUri = query["redirect_uri"].ToString();
            var nonce = query["nonce"].ToString();
            var requestState = query["state"].ToString();
            if (query["client_id"] != "evnelin.user" || query["response_type"] != "id_token"
                || redirectUri.TrimEnd('/') != $"{host.Url("api")}home/login" || nonce == "" || requestState == "")
                return Results.BadRequest("invalid authorization request");
            var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var payload = new { iss = host.Url("login"), aud = "evnelin.user", sub = state.SignInCustomerId, nonce, iat = now, exp = now + 3600 };
            // 署名なしの JWT(alg=none)
            var idToken = Base64Url.EncodeToString("""{"alg":"none","typ":"JWT"}"""u8) + "."
                + Base64Url.EncodeToString(JsonSerializer.SerializeToUtf8Bytes(payload, Json)) + ".";
            state.RememberIdToken(idToken, state.SignInCustomerId, requestState);
            return Results.Redirect(
                $"{redirectUri}#id_token={idToken}&state={Uri.EscapeDataString(requestState)}&session_state={StoreState.RandomHex()}");
        });

        app.MapGet("/login/logout", (string? redirect_uri) =>
            redirect_uri != null && (redirect_uri.StartsWith(host.Url("login")) || redirect_uri.StartsWith(host.Url("api")))
                ? Results.Redirect(redirect_uri)
                : Results.Content("<!doctype html><meta charset=\"utf-8\"><title>EvneLin</title><p>ログアウトしました</p>", "text/html"));
    }

    private static IResult Ok(object value) => Results.Json(value, Json);

    /// <summary>SID が無い・無効。アプリは購入一覧の 400 を未ログインと読む</summary>
    private static IResult Unauthorized() => Results.Json(new { meta = Meta(400, "not_logged_in") }, Json, statusCode: 400);

    private static object Meta(int code, string? errorType = null) => new { code, error_type = errorType, error_detail = (string?)null };

    private static Customer? Session(HttpContext ctx, StoreState state) =>
        state.CustomerOfSession(ctx.Request.Cookies[SidCookie]);

    private static string Image(StoreServerHost host, Work work, string kind) =>
        $"//{new Uri(host.Url("api")).Authority}/img/{work.Workno}_{kind}.png";

    /// <summary>購入一覧の 1 件</summary>
    private static object Product(StoreServerHost host, StoreState state, Work work, Customer customer)
    {
        var maker = state.FindMaker(work.MakerId);
        return new
        {
            age_category = work.AgeCategory,
            author_names = "",
            contents_file_size = state.ArchiveOf(work).Sum(f => (long)f.Bytes.Length),
            dl_format = 0,
            file_type = work.FileType,
            image_urls = new { main = Image(host, work, "main"), thum = Image(host, work, "thum") },
            inservice = 1,
            is_dlsiteplay_work = false,
            is_smartphone_work = false,
            maker_id = work.MakerId,
            maker_name = maker?.MakerName,
            maker_name_kana = maker?.MakerNameKana,
            os_types = work.OsTypes,
            point = 0,
            regist_date = work.RegistDate,
            reserve_work_download_start_date = (string?)null,
            sales_date = work.SalesDate,
            site_id = work.SiteId,
            tags = Array.Empty<object>(),
            update_date = work.UpdateDate,
            work_name = work.WorkName,
            work_name_kana = work.WorkNameKana,
            work_type = work.WorkType,
            workno = work.Workno,
            floor_id = work.SiteId,
            imposed = 0,
            customer_id = customer.CustomerId,
        };
    }

    /// <summary>作品詳細。購入済みなら製品版、未購入で体験版があれば体験版のファイルを載せる</summary>
    private static Dictionary<string, object?> Detail(StoreServerHost host, StoreState state, Work work, Customer customer)
    {
        var bought = customer.Purchases.Contains(work.Workno);
        IEnumerable<(string Name, byte[] Bytes, string Url)> files = bought
            ? state.ArchiveOf(work).Select(f =>
                (f.Name, f.Bytes, $"//{new Uri(host.Url("download")).Authority}/file/{work.Workno}/{f.Name}"))
            : work.Trial
                ? [(state.TrialArchiveOf(work).Name, state.TrialArchiveOf(work).Bytes,
                    $"//{new Uri(host.Url("trial")).Authority}/{work.SiteId}/{work.Workno}_trial.zip")]
                : [];
        var contents = files.Select(f => new
        {
            file_name = f.Name,
            file_size = f.Bytes.Length.ToString(),
            file_size_unit = "B",
            url = f.Url,
        }).ToList();
        return new Dictionary<string, object?>
        {
            ["age_category"] = work.AgeCategory,
            ["dl_format"] = 0,
            ["file_type"] = work.FileType,
            ["intro_s"] = work.IntroS,
            ["machine"] = "WIN",
            ["options"] = "",
            ["regist_date"] = work.RegistDate,
            ["work_name"] = work.WorkName,
            ["work_name_kana"] = work.WorkNameKana,
            ["work_type"] = work.WorkType,
            ["maker_id"] = work.MakerId,
            ["maker_name"] = state.FindMaker(work.MakerId)?.MakerName,
            ["site_id"] = work.SiteId,
            ["image_main"] = new { url = Image(host, work, "main") },
            ["image_thum"] = new { url = Image(host, work, "thum") },
            ["contents_file_size"] = contents.Sum(c => long.Parse(c.file_size)),
            ["is_reserve_work"] = false,
            ["workno"] = work.Workno,
            ["contents_with_url"] = contents,
            ["os_types"] = work.OsTypes,
            ["sales_date"] = work.SalesDate,
            ["inservice"] = 1,
            ["on_sale"] = 1,
        };
    }
}

namespace GarsaTec.Services.Auth;

/// <summary>
/// ループバックリスナーが受け取った認証トークンを表す。
/// </summary>
/// <param name="IdToken">OIDCのidToken</param>
/// <param name="State">DLsiteが返したstateパラメータ</param>
/// <param name="SessionState">OIDCのSessionState</param>
public sealed record LoginCredentials(string IdToken, string State, string SessionState);

/// <summary>
/// 認証処理の結果と、取得したクレデンシャル。
/// </summary>
public sealed record LoginAuthorizationResponse(LoginAuthorizationResult Result, LoginCredentials? Credentials = null, string IssuerHost = "");

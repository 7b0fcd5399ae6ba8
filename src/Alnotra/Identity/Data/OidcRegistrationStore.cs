namespace Alnotra.Identity.Data {
  /// <summary>
  ///   What an application admin sends when registering a sign-in client. The secret
  ///   is the PLAIN text here.
  /// </summary>
  public sealed record OidcClientRequest(string ClientId,
                                         string DisplayName,
                                         IReadOnlyList<string> RedirectUris,
                                         IReadOnlyList<string> PostLogoutRedirectUris,
                                         short? ProductId,
                                         bool CustomerAudience,
                                         string Secret,
                                         bool Native = false);

  /// <summary>
  ///   What the admin shows of one client. Deliberately without the secret.
  /// </summary>
  public sealed record OidcClientView(string ClientId,
                                      string DisplayName,
                                      string ClientType,
                                      short? ProductId,
                                      bool CustomerAudience,
                                      IReadOnlyList<string> RedirectUris,
                                      IReadOnlyList<string> PostLogoutRedirectUris,
                                      bool Native = false);
}

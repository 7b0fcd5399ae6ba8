// A stand-in for the Alnotra server, for development only; not the product.
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Alnotra.Core.Auth.Client;
using Alnotra.Core.Common.Qr;
using Alnotra.Core.Common.Validation;

namespace Alnotra.Stubs.AlnotraServer;

/// <summary>
/// The sign-in steps under /native/v1: each call answers with the next step for its
/// transaction. Codes that would go out by SMS, WhatsApp or email are written to the log instead,
/// so a person at this machine can sign in.
/// </summary>
public sealed class SignInFlow(Registry registry, Tokens tokens, Seed seed, ILogger<SignInFlow> log)
{
    const int MaxAttempts = 5;
    static readonly TimeSpan CodeLife = TimeSpan.FromMinutes(10);
    static readonly TimeSpan TransactionLife = TimeSpan.FromMinutes(30);

    /// <summary>
    /// The sign-in JSON both ways: snake_case, nulls left out. The steps are the app's own
    /// records; their read-only conveniences (is_ready and the like) are not written.
    /// </summary>
    public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web)
    {
        PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
        DictionaryKeyPolicy = JsonNamingPolicy.SnakeCaseLower,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver
        {
            Modifiers =
            {
                info =>
                {
                    if (info.Kind != JsonTypeInfoKind.Object) return;
                    foreach (var property in info.Properties.Where(p => p.Set is null).ToList())
                        info.Properties.Remove(property);
                },
            },
        },
    };

    readonly Dictionary<string, Transaction> transactions = [];

    /// <summary>POST /native/v1/{path}.</summary>
    public async Task<IResult> HandleAsync(string path, HttpRequest request)
    {
        StepRequest body;
        try
        {
            body = await JsonSerializer.DeserializeAsync<StepRequest>(request.Body, Json) ?? new StepRequest();
        }
        catch (JsonException)
        {
            return Refuse(new Refusal("invalid_request", "The request could not be read."));
        }

        lock (Registry.Gate)
        {
            try
            {
                var step = path switch
                {
                    "signin/password" => Password(body),
                    "signin/otp/start" => OtpStart(body),
                    "signin/otp/resend" => OtpResend(body),
                    "signin/otp/verify" => OtpVerify(body),
                    "signin/mfa" => Mfa(body),
                    "signin/mfa/setup/begin" => MfaSetupBegin(body),
                    "signin/mfa/setup/confirm" => MfaSetupConfirm(body),
                    "signin/password/change" => ChangePassword(body),
                    "signin/workspace" => Workspace(body),
                    "password/reset/start" => ResetStart(body),
                    "password/reset/finish" => ResetFinish(body),
                    _ => throw new Refusal("not_found", $"native/v1/{path} is not served by this stand-in.", status: 404),
                };
                return Results.Json(step, Json);
            }
            catch (Refusal refusal)
            {
                return Refuse(refusal);
            }
        }
    }

    /// <summary>POST /native/v1/signout: ends the session; the answer is not read.</summary>
    public IResult SignOut(HttpRequest request)
    {
        lock (Registry.Gate) tokens.SignOut(request.Headers.Authorization.ToString());
        return Results.NoContent();
    }

    // ── first factor ───────────────────────────────────────────────

    AlnotraNativeStep Password(StepRequest r)
    {
        CheckClient(r.ClientId);
        var account = registry.Find(r.Identifier);
        if (account?.LockedUntilUtc is { } until && until > DateTime.UtcNow)
            throw new Refusal("slow_down", "Too many wrong passwords. Wait a minute and try again.",
                retryAfter: (int)Math.Ceiling((until - DateTime.UtcNow).TotalSeconds));
        if (account is null || account.Password is null || account.Password != r.Password)
        {
            if (account is not null && ++account.FailedPasswords >= MaxAttempts)
            {
                account.FailedPasswords = 0;
                account.LockedUntilUtc = DateTime.UtcNow.AddMinutes(1);
            }
            throw new Refusal("invalid_grant", account is { Password: null }
                ? "This account has no password yet. Sign in with a code instead."
                : "The mobile number or password is wrong.");
        }
        account.FailedPasswords = 0;
        var tx = Open(account, r, Purpose.SignIn);
        tx.FirstFactor = true;
        return Next(tx);
    }

    AlnotraNativeStep OtpStart(StepRequest r)
    {
        CheckClient(r.ClientId);
        var account = registry.Find(r.Identifier)
            ?? throw new Refusal("invalid_grant", "No account uses that number or email. Check it and try again.");
        var tx = Open(account, r, Purpose.SignIn);
        return SendCode(tx, r.Channel ?? (r.Identifier?.Contains('@') == true ? "email" : null));
    }

    AlnotraNativeStep OtpResend(StepRequest r)
    {
        var tx = Find(r.Transaction, Stage.Code);
        return SendCode(tx, r.Channel ?? tx.Channel);
    }

    AlnotraNativeStep OtpVerify(StepRequest r)
    {
        var tx = Find(r.Transaction, Stage.Code);
        if (tx.Purpose != Purpose.SignIn) throw Unexpected();
        CheckCode(tx, r.Code);
        tx.FirstFactor = true;
        return Next(tx);
    }

    // ── second factor ──────────────────────────────────────────────

    AlnotraNativeStep Mfa(StepRequest r)
    {
        var tx = Find(r.Transaction, Stage.Mfa);
        var account = tx.Account;
        if (r.RecoveryCode is { } recovery)
        {
            var typed = Plain(recovery);
            var match = account.RecoveryCodes.FirstOrDefault(c => Plain(c) == typed);
            if (match is null) throw Wrong(tx, "That recovery code is not one of yours, or it was used already.");
            account.RecoveryCodes.Remove(match);
            log.LogInformation("Recovery code used by {Account}; {Left} left.", account.Label, account.RecoveryCodes.Count);
        }
        else if (!Totp.Verify(account.AuthenticatorKey!, r.Code, DateTimeOffset.UtcNow))
        {
            throw Wrong(tx, "That code is wrong. Use the one the app shows now.");
        }

        if (r.TrustDevice == true)
        {
            account.TrustedDevices[tx.DeviceId] = DateTime.UtcNow.AddDays(30);
            log.LogInformation("{Account} trusts device {Device} for 30 days.", account.Label, tx.DeviceId);
        }
        tx.SecondFactor = true;
        return Next(tx);
    }

    AlnotraNativeStep MfaSetupBegin(StepRequest r)
    {
        var tx = Find(r.Transaction, Stage.MfaSetup);
        tx.PendingKey ??= Totp.NewKey();
        var uri = Totp.Uri("Alnotra", tx.Account.Label, tx.PendingKey);
        log.LogInformation("Authenticator key offered to {Account}: {Key}", tx.Account.Label, Totp.ToBase32(tx.PendingKey));
        return new AlnotraNativeStep("mfa_setup_required", Transaction: tx.Id,
            OtpauthUri: uri, SecretBase32: Totp.ToBase32(tx.PendingKey), QrSvg: QrCodeSvg.FromText(uri, 2, 4));
    }

    AlnotraNativeStep MfaSetupConfirm(StepRequest r)
    {
        var tx = Find(r.Transaction, Stage.MfaSetup);
        if (tx.PendingKey is null)
            throw new Refusal("invalid_request", "Start the authenticator set-up first.");
        if (!Totp.Verify(tx.PendingKey, r.Code, DateTimeOffset.UtcNow))
            throw Wrong(tx, "That code is wrong. Enter the one the authenticator app shows now.");

        var account = tx.Account;
        account.AuthenticatorKey = tx.PendingKey;
        account.RecoveryCodes = Enumerable.Range(0, 10).Select(_ => NewRecoveryCode()).ToList();
        log.LogInformation("{Account} set up an authenticator; recovery codes: {Codes}",
            account.Label, string.Join(" ", account.RecoveryCodes));
        tx.SecondFactor = true;
        // The codes ride on whatever comes next; the app shows them before following the status.
        return Next(tx) with { RecoveryCodes = account.RecoveryCodes.ToList() };
    }

    // ── what the account still needs ───────────────────────────────

    AlnotraNativeStep ChangePassword(StepRequest r)
    {
        var tx = Find(r.Transaction, Stage.PasswordChange);
        SetPassword(tx.Account, r.NewPassword, r.Confirm);
        tx.Account.MustChangePassword = false;
        log.LogInformation("{Account} chose a new password.", tx.Account.Label);
        return Next(tx);
    }

    AlnotraNativeStep Workspace(StepRequest r)
    {
        var tx = Find(r.Transaction, Stage.Workspace);
        var chosen = registry.WorkspacesOf(tx.Account.Id).FirstOrDefault(w => w.Tenant.Id == r.TenantId);
        if (chosen.Tenant is null)
            throw new Refusal("access_denied", "You do not work in that business.");
        if (!chosen.Tenant.CanEnter)
            throw new Refusal("access_denied", $"{chosen.Tenant.Name} cannot be entered now ({chosen.Tenant.Status}).");
        tx.TenantId = chosen.Tenant.Id;
        return Next(tx);
    }

    /// <summary>
    /// The next step for a transaction whose first factor is done: the second factor (or setting
    /// one up), a forced password change, the business, then the ticket.
    /// </summary>
    AlnotraNativeStep Next(Transaction tx)
    {
        var account = tx.Account;
        if (!tx.SecondFactor)
        {
            if (account.AuthenticatorKey is { } key)
            {
                if (account.TrustedDevices.TryGetValue(tx.DeviceId, out var until) && until > DateTime.UtcNow)
                {
                    tx.SecondFactor = true;
                }
                else
                {
                    tx.Stage = Stage.Mfa;
                    log.LogInformation("Authenticator code for {Account} now: {Code}", account.Label, Totp.Code(key, DateTimeOffset.UtcNow));
                    return new AlnotraNativeStep("mfa_required", Transaction: tx.Id,
                        Mfa: new AlnotraNativeMfa(["totp", "recovery_code"], CanTrustDevice: true));
                }
            }
            else if (account.MfaRequired)
            {
                tx.Stage = Stage.MfaSetup;
                return new AlnotraNativeStep("mfa_setup_required", Transaction: tx.Id,
                    Message: "This account needs an authenticator app. Set one up to carry on.");
            }
            else
            {
                tx.SecondFactor = true;
            }
        }

        if (account.MustChangePassword)
        {
            tx.Stage = Stage.PasswordChange;
            return new AlnotraNativeStep("password_change_required", Transaction: tx.Id,
                Message: "Your password was set for you. Choose your own before you carry on.");
        }

        if (tx.TenantId is null)
        {
            var workspaces = registry.WorkspacesOf(account.Id);
            if (workspaces.Count == 0)
                throw new Refusal("access_denied", "This account does not work in any business yet.");
            var hinted = workspaces.FirstOrDefault(w => w.Tenant.Id == tx.TenantHint && w.Tenant.CanEnter);
            if (hinted.Tenant is not null) tx.TenantId = hinted.Tenant.Id;
            else if (workspaces is [{ Tenant.CanEnter: true } only]) tx.TenantId = only.Tenant.Id;
            else
            {
                tx.Stage = Stage.Workspace;
                return new AlnotraNativeStep("workspace_required", Transaction: tx.Id,
                    Workspaces: workspaces.Select(w => new AlnotraNativeWorkspace(
                        w.Tenant.Id, w.Tenant.Name, w.Tenant.OrganisationName,
                        Registry.RoleName(w.Membership.Role), w.Tenant.Status, w.Tenant.CanEnter)).ToList());
            }
        }

        transactions.Remove(tx.Id);
        var ticket = tokens.IssueTicket(account, tx.TenantId!.Value, tx.ClientId, tx.DeviceId, tx.DeviceName, tx.Persistent);
        log.LogInformation("{Account} signed in to {Tenant}.", account.Label, registry.Tenant(tx.TenantId.Value)?.Name);
        return new AlnotraNativeStep("ready", Ticket: ticket, ExpiresIn: 120, TenantId: tx.TenantId);
    }

    // ── password reset ─────────────────────────────────────────────

    AlnotraNativeStep ResetStart(StepRequest r)
    {
        CheckClient(r.ClientId);
        var account = registry.Find(r.Identifier)
            ?? throw new Refusal("invalid_grant", "No account uses that number or email. Check it and try again.");
        var tx = Open(account, r, Purpose.Reset);
        return SendCode(tx, r.Channel ?? (r.Identifier?.Contains('@') == true ? "email" : null));
    }

    AlnotraNativeStep ResetFinish(StepRequest r)
    {
        var tx = Find(r.Transaction, Stage.Code);
        if (tx.Purpose != Purpose.Reset) throw Unexpected();
        CheckCode(tx, r.Code);
        SetPassword(tx.Account, r.NewPassword, r.Confirm);
        tx.Account.MustChangePassword = false;
        tx.Account.LockedUntilUtc = null;
        transactions.Remove(tx.Id);
        log.LogInformation("{Account} reset the password.", tx.Account.Label);
        return new AlnotraNativeStep("password_reset", Message: "Your password is changed. Sign in with it now.");
    }

    // ── codes ──────────────────────────────────────────────────────

    /// <summary>
    /// A fresh code for the transaction, "sent" on the channel asked for: written to the log.
    /// </summary>
    AlnotraNativeStep SendCode(Transaction tx, string? channel)
    {
        var account = tx.Account;
        var wanted = channel?.Trim().ToLowerInvariant() switch
        {
            null or "" or "auto" or "phone" => account.Phone is not null ? "sms" : "email",
            var c => c,
        };
        var (destination, masked) = wanted switch
        {
            "sms" or "whatsapp" when account.Phone is not null => (account.Phone, MobileNumber.Mask(account.Phone)),
            "email" when account.Email is not null => (account.Email, MaskEmail(account.Email)),
            "sms" or "whatsapp" => throw new Refusal("invalid_request", "This account has no mobile number. Use the email instead."),
            "email" => throw new Refusal("invalid_request", "This account has no email address. Use the mobile number instead."),
            _ => throw new Refusal("invalid_request", $"Codes are not sent by '{wanted}'."),
        };

        tx.Code = RandomNumberGenerator.GetInt32(0, 1_000_000).ToString("D6", System.Globalization.CultureInfo.InvariantCulture);
        tx.CodeExpiresUtc = DateTime.UtcNow + CodeLife;
        tx.Channel = wanted;
        tx.Attempts = 0;
        tx.Stage = Stage.Code;
        log.LogWarning(tx.Purpose == Purpose.Reset ? "Password reset code for {Destination} ({Channel}): {Code}" : "OTP for {Destination} ({Channel}): {Code}",
            destination, wanted, tx.Code);
        return new AlnotraNativeStep("code_sent", Transaction: tx.Id, Channel: wanted, MaskedDestination: masked,
            Message: wanted == "whatsapp" ? $"We sent a 6-digit code on WhatsApp to {masked}." : null,
            ExpiresIn: (int)CodeLife.TotalSeconds);
    }

    void CheckCode(Transaction tx, string? code)
    {
        if (tx.CodeExpiresUtc < DateTime.UtcNow)
            throw new Refusal("invalid_grant", "The code has expired. Send a new one.");
        if (tx.Code is null || (code ?? "").Trim() != tx.Code)
            throw Wrong(tx, "That code is wrong. Check it and try again.");
    }

    /// <summary>A wrong answer; the fifth on one transaction ends it.</summary>
    Refusal Wrong(Transaction tx, string description)
    {
        if (++tx.Attempts < MaxAttempts) return new Refusal("invalid_grant", description);
        transactions.Remove(tx.Id);
        return new Refusal("invalid_grant", "Too many wrong tries. Start again.");
    }

    // ── helpers ────────────────────────────────────────────────────

    Transaction Open(Account account, StepRequest r, Purpose purpose)
    {
        if (string.IsNullOrWhiteSpace(r.DeviceId))
            throw new Refusal("invalid_request", "device_id is required.");
        foreach (var stale in transactions.Values.Where(t => t.ExpiresUtc < DateTime.UtcNow).Select(t => t.Id).ToList())
            transactions.Remove(stale);
        var tx = new Transaction
        {
            Id = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant(),
            Account = account,
            Purpose = purpose,
            ClientId = r.ClientId!,
            DeviceId = r.DeviceId,
            DeviceName = r.DeviceName,
            Persistent = r.Persistent ?? true,
            TenantHint = Guid.TryParse(r.TenantHint, out var hint) ? hint : null,
            ExpiresUtc = DateTime.UtcNow + TransactionLife,
        };
        transactions[tx.Id] = tx;
        return tx;
    }

    Transaction Find(string? id, Stage stage)
    {
        if (id is null || !transactions.TryGetValue(id, out var tx) || tx.ExpiresUtc < DateTime.UtcNow)
            throw new Refusal("invalid_request", "This sign-in has timed out. Start again.");
        if (tx.Stage != stage) throw Unexpected();
        return tx;
    }

    static Refusal Unexpected() => new("invalid_request", "That step is not the one this sign-in is waiting for. Start again.");

    void CheckClient(string? clientId)
    {
        if (clientId is null || !seed.Clients.Contains(clientId))
            throw new Refusal("unauthorized_client", $"The client '{clientId}' is not registered here.");
    }

    static void SetPassword(Account account, string? password, string? confirm)
    {
        if (string.IsNullOrEmpty(password) || password.Length < 8)
            throw new Refusal("invalid_request", "Use at least 8 characters.", errors: new() { ["new_password"] = "Use at least 8 characters." });
        if (password != confirm)
            throw new Refusal("invalid_request", "The two passwords are not the same.", errors: new() { ["confirm"] = "Type the same password again." });
        if (password == account.Password)
            throw new Refusal("invalid_request", "Choose a password you have not used here before.", errors: new() { ["new_password"] = "Choose a new password." });
        account.Password = password;
    }

    static string Plain(string code) => code.Replace("-", "").Replace(" ", "").ToUpperInvariant();

    static string NewRecoveryCode()
    {
        const string letters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        var chars = Enumerable.Range(0, 8).Select(_ => letters[RandomNumberGenerator.GetInt32(letters.Length)]).ToArray();
        return new string(chars, 0, 4) + "-" + new string(chars, 4, 4);
    }

    static string MaskEmail(string email)
    {
        var at = email.IndexOf('@');
        return at <= 1 ? "•••" + email[Math.Max(at, 0)..] : email[..2] + "•••" + email[at..];
    }

    static IResult Refuse(Refusal r) => Results.Json(new ErrorBody(r.Error, r.Message, r.RetryAfter, r.Errors), Json, statusCode: r.Status);

    enum Purpose { SignIn, Reset }

    enum Stage { Start, Code, Mfa, MfaSetup, PasswordChange, Workspace }

    sealed class Transaction
    {
        public string Id { get; init; } = "";
        public Account Account { get; init; } = null!;
        public Purpose Purpose { get; init; }
        public string ClientId { get; init; } = "";
        public string DeviceId { get; init; } = "";
        public string? DeviceName { get; init; }
        public bool Persistent { get; init; }
        public Guid? TenantHint { get; init; }
        public DateTime ExpiresUtc { get; init; }
        public Stage Stage { get; set; }
        public string? Code { get; set; }
        public DateTime CodeExpiresUtc { get; set; }
        public string? Channel { get; set; }
        public int Attempts { get; set; }
        public bool FirstFactor { get; set; }
        public bool SecondFactor { get; set; }
        public byte[]? PendingKey { get; set; }
        public Guid? TenantId { get; set; }
    }

    /// <summary>Every field any step sends; each step reads its own.</summary>
    sealed record StepRequest(
        string? ClientId = null, string? DeviceId = null, string? DeviceName = null, string? Identifier = null,
        string? Password = null, bool? Persistent = null, string? TenantHint = null, string? Channel = null,
        string? Transaction = null, string? Code = null, string? RecoveryCode = null, bool? TrustDevice = null,
        string? NewPassword = null, string? Confirm = null, Guid? TenantId = null);

    sealed record ErrorBody(string Error, string ErrorDescription, int? RetryAfter, Dictionary<string, string>? Errors);

    sealed class Refusal(string error, string description, int status = 400, int? retryAfter = null, Dictionary<string, string>? errors = null)
        : Exception(description)
    {
        public string Error { get; } = error;
        public int Status { get; } = status;
        public int? RetryAfter { get; } = retryAfter;
        public Dictionary<string, string>? Errors { get; } = errors;
    }
}

namespace Alnotra.Core.Common.Forms;

// Allgemeine, DB-unabhängige Request/Response-Verträge des Forms-Moduls —
// die Native API spricht diese Typen, egal ob Lite auf Sqlite, MariaDB oder
// Postgres läuft. Wire-Spiegel im Browser-JS: shared/modules/Forms/.

/// OTP-Versand anstoßen: prüft Challenge-Regeln, liefert die maskierte Anzeige.
/// Session filtert rate_limits. Stamp/Honeypot kommen von der Eingabe-Element-
/// Aufnahme (main.js) — der Lite-Host setzt Spam-Scoring ein; die Native
/// Referenz-API ignoriert sie heute.
/// CaptchaToken ist vom Host beim reCAPTCHA-Retry durchgereicht; React-POST
/// setzt ihn heute nicht, Host steuert per NeedsCaptcha.
public sealed record OtpStartRequest(
    // 'email' | 'sms' | 'voice'.
    string Channel,
    // 'local' | 'international'.
    string? Dial,
    // Mail-Adresse (email) bzw. aggregierte Telefon-Nummer (sms/voice).
    string Value,
    // Optionales reCAPTCHA-Token (Rückfall-Retry).
    string? CaptchaToken,
    // Optionaler Browser-Session-Key (rate_limits.vendor_session).
    string? Session,
    // Optionaler Positionsabdruck; der Lite-Host scored Proof-of-Work daraus.
    string? Stamp,
    // Optionaler Honeypot-Inhalt aus der Eingabe-Element-Aufnahme.
    string? Honeypot);

/// Versand-Ergebnis: die maskierte Anzeige für den Code-Schritt. Ok=false trägt
/// Field ('destination'|'captcha'|'rate'|'network') und eine Anzeige-Nachricht;
/// NeedsCaptcha fordert ein reCAPTCHA-Retry, ChallengeId/ExpiresInSeconds sind
/// dann nicht gesetzt.
public sealed record OtpStartResult(
    bool Ok,
    string? ChallengeId,
    string? Masked,
    int ExpiresInSeconds,
    int ResendInSeconds,
    string Channel,
    string? Session,
    string? Field = null,
    string? Message = null,
    bool NeedsCaptcha = false);

/// OTP-Code prüfen: pro Session, über alle Challenges; maximal `max_attempts`.
public sealed record OtpVerifyRequest(
    string ChallengeId,
    string Code,
    // Dieselbe Session wie beim Versand — bindet die Verifikation (CWE-384).
    string? Session);

/// Prüfergebnis: bei Ok der proof (Opaque-Token, einmalig, TTL, session-gebunden)
/// und der versendete Wert (E-Mail/E.164). Sonst TriesLeft/Seconds/Message.
public sealed record OtpVerifyResult(
    bool Ok,
    string? Proof,
    string? Value,
    int? TriesLeft,
    string? Message);

/// Datei-Upload: Bytes base64-kodiert im JSON-Envelope (Bytes überqueren die Harness).
public sealed record FormFile(string? FileName, string? ContentType, string? ContentBase64);

namespace Alnotra.Admin.Services;

/// <summary>One consumption purpose — a row of <c>auth.end_user_purpose</c>.</summary>
/// <param name="Purpose">The purpose code the account consumes.</param>
/// <param name="TemplateCode">The consumer's approved message template for it.</param>
/// <param name="ValidMinutes">The consumption receipt lifetime.</param>
/// <param name="DailyCeiling">The consumer's daily cost ceiling (0 = unlimited).</param>
/// <param name="IsActive">Whether the purpose is consumable now.</param>
/// <param name="AlertedOn">The day the cost ceiling raised its once-per-day alert, if it has.</param>
public sealed record EndUserPurposeRow(
    string Purpose,
    string TemplateCode,
    byte ValidMinutes,
    int DailyCeiling,
    bool IsActive,
    DateOnly? AlertedOn);

/// <summary>One day of one consumer's consumption — a row of <c>mart.daily_consumer_summary</c>.</summary>
/// <remarks>
/// The counters are the consumption families: cascade OTP and push of both
/// kinds. A PWA verification is a <b>flow step</b>, not a consumption, so it is not here.
/// </remarks>
/// <param name="Day">The day.</param>
/// <param name="OtpSent">OTP consumptions sent on the day.</param>
/// <param name="OtpVerified">OTP consumptions the human verified.</param>
/// <param name="OtpFailed">OTP consumptions the human did not complete.</param>
/// <param name="OtpRefused">OTP consumptions Alnotra refused before any channel.</param>
/// <param name="PushSent">Push consumptions the consumer's device received.</param>
/// <param name="PushInvalid">Push consumptions the device rejected.</param>
/// <param name="PushFailed">Push consumptions the transport could not deliver.</param>
public sealed record EndUserUsageRow(
    DateOnly Day,
    int OtpSent,
    int OtpVerified,
    int OtpFailed,
    int OtpRefused,
    int PushSent,
    int PushInvalid,
    int PushFailed);

/// <summary>The consumption apps of one end-user and their recent usage — the "Apps & Usage" page.</summary>
/// <param name="Apps">The end-user's consumption accounts.</param>
/// <param name="Purposes">The consumption purposes the apps consume.</param>
/// <param name="Usage">Its consumption from the mart.</param>
public sealed record EndUserAppsView(
    IReadOnlyList<EndUserAppRow> Apps,
    IReadOnlyList<EndUserPurposeRow> Purposes,
    IReadOnlyList<EndUserUsageRow> Usage);

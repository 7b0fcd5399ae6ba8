namespace Alnotra.Messaging.Communication;

/// <summary>
/// Number of SMS segments a body occupies, whether it is encoded as
/// Unicode, and its encoded length.
/// </summary>
public sealed record SmsSegmentation(
    int Segments,
    bool IsUnicode,
    int EncodedLength);

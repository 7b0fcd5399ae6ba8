namespace Alnotra.Core.Data.Reference;

/// <summary>The identity a GSTIN asserts: whether it is valid, the state and PAN it encodes, and a message when it is not.</summary>
public sealed record GstinInfo(string Gstin, bool Valid, short? StateId, string State, string? Pan, string? Message);

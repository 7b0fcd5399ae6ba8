namespace Alnotra.Core.Data.Billing;

/// <summary>
/// What a product pay link's reference resolves to on the public pay page.
/// </summary>
public enum ProductPayLinkState : byte
{
}

/// <summary>
/// Which kind of code a referral code typed at sign-up turned out to be.
/// </summary>
public enum ReferralCodeKind : byte
{
}

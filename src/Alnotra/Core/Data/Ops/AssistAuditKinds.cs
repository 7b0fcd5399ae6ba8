namespace Alnotra.Core.Data.Ops;

/// <summary>
/// Who ran an audited assist session: Alnotra staff or a partner's people.
/// </summary>
public enum AssistActorKind : byte
{
}

/// <summary>
/// How an audited assist session ended.
/// </summary>
public enum AssistOutcome : byte
{
}

/// <summary>
/// How a product's month stands against its availability target.
/// </summary>
public enum SlaStanding : byte
{
}

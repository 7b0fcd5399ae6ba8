using System;
using Alnotra.Ops.Contracts;

namespace Alnotra.Partner.Ui.Services;

/// <summary>How a device stands on one shared deck — the first read of what it holds.</summary>
public sealed record VaultDeck(DeviceDeck Deck, bool Downloaded, int PagesHere,
    DateTime? LeaseUntilUtc, string Problem);

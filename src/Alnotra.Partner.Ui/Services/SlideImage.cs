namespace Alnotra.Partner.Ui.Services;

/// <summary>One slide, ready to paint.</summary>
public sealed record SlideImage(short PageNo, string DataUrl, string TalkTrack, bool IsPriceSlide);

namespace Alnotra.Ui.Components.Kit;

/// <summary>
/// The kit's colour roles. The member name, lowercased, is the CSS class suffix
/// (<c>tone-success</c>), so renaming a member changes the class it emits.
/// </summary>
public enum OxTone
{
    Neutral,
    Primary,
    Info,
    Success,
    Warning,
    Danger,
}

/// <summary>How serious a message, badge, spinner or progress bar reads.</summary>
public enum Severity
{
    Primary,
    Info,
    Success,
    Warning,
    Error,
}

/// <summary>A button's look; mapped to classes by <c>KitCss.Button</c>.</summary>
public enum ButtonVariant
{
    Primary,
    Secondary,
    Outline,
    Quiet,
    Danger,
    DangerOutline,
    Success,
    Warning,
    Info,
    Link,
}

/// <summary>A button's height.</summary>
public enum ButtonSize
{
    Small,
    Medium,
    Large,
}

/// <summary>A form control's height.</summary>
public enum ControlSize
{
    Small,
    Medium,
    Large,
}

/// <summary>Where a button's icon sits: leading (the default), trailing or stacked above the text.</summary>
public enum IconPosition
{
    Left,
    Right,
    Top,
}

/// <summary>A badge's outline; the default adds no shape class.</summary>
public enum BadgeShape
{
    Default,
    Pill,
    Circle,
    Dot,
}

/// <summary>A dialog's width; the member name, lowercased, is the <c>size-</c> class.</summary>
public enum DialogSize
{
    Medium,
}

/// <summary>A message's look; the member name, lowercased, is the <c>var-</c> class.</summary>
public enum MessageVariant
{
    Default,
}

/// <summary>How a radio group lays out its options.</summary>
public enum RadioLayout
{
    Row,
    Column,
    Cards,
}

/// <summary>A grid column's alignment.</summary>
public enum OxAlign
{
    Start,
    End,
    Center,
}

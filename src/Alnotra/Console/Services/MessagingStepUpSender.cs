namespace Alnotra.Console.Services;

/// <summary>The step-up code sender's settings: the platform template
/// the code is sent with.</summary>
public sealed class MessagingStepUpSender
{
    /// <summary>The platform template whose category sends the step-up
    /// code.</summary>
    public const string TemplateCode = "StepUpOtp";
}

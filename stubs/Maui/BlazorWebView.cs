// Stand-in for Microsoft.AspNetCore.Components.WebView.Maui.BlazorWebView, RootComponent and
// RootComponentsCollection (package Microsoft.AspNetCore.Components.WebView.Maui, which no
// registry here serves). It holds the host page and the root components as the real view does;
// it has no handler, so nothing is rendered on plain net10.0.
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls;

namespace Microsoft.AspNetCore.Components.WebView.Maui;

/// <summary>Stand-in: a view that would host Blazor components in the platform's web view.</summary>
public class BlazorWebView : View
{
    /// <summary>The page, relative to the app's content root, that the components render into.</summary>
    public string? HostPage { get; set; }

    /// <summary>The components rendered into the host page, each at its selector.</summary>
    public RootComponentsCollection RootComponents { get; } = new();
}

/// <summary>Stand-in: one component rendered at a CSS selector of the host page.</summary>
public class RootComponent
{
    public string? Selector { get; set; }

    public Type? ComponentType { get; set; }
}

/// <summary>Stand-in: the root components of a <see cref="BlazorWebView"/>.</summary>
public class RootComponentsCollection : ObservableCollection<RootComponent>
{
}

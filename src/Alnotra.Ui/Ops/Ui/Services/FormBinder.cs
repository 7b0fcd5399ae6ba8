using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;
using System.Reflection;

namespace Alnotra.Ops.Ui.Services;

/// <summary>
/// Gives a Blazor screen the binding the server-rendered site had: every declared model has a
/// <see cref="SupplyParameterFromFormAttribute"/>, and a posted value replaces the
/// one the page arrived with — per property, and only where the form carries one.
/// </summary>
///
/// <remarks>
/// <para>Fields are bound by name: <c>name.property</c> for a class and <c>name</c> for a simple
/// value, with check-box semantics for booleans and repeated names filling a list.</para>
/// </remarks>
public static class FormBinder
{
    /// <summary>
    /// Weak references, so tracking alone does not keep a discarded screen alive. Dead entries are
    /// pruned on every Track and Untrack.
    /// </summary>
    private static readonly List<WeakReference<ComponentBase>> Live = new();

    /// <summary>Registers a component to receive posted form data.</summary>
    public static void Track(ComponentBase component)
    {
        lock (Live)
        {
            Live.RemoveAll(w => !w.TryGetTarget(out _));
            Live.Add(new WeakReference<ComponentBase>(component));
        }
    }

    /// <summary>Deregisters a component.</summary>
    public static void Untrack(ComponentBase component)
    {
        lock (Live)
        {
            // Removes every entry for this component, along with any already collected.
            Live.RemoveAll(w => !w.TryGetTarget(out var c) || ReferenceEquals(c, component));
        }
    }

    /// <summary>
    /// A simple value is present when its exact name is posted. A class is present when any
    /// "name.property" key is, e.g. "Order.Total" marks "Order". Both checks ignore case.
    /// </summary>
    private static bool Present(IFormCollection form, string name, bool simple)
        => simple ? form.ContainsKey(name) : form.Keys.Any(k => k.StartsWith(name + ".", StringComparison.OrdinalIgnoreCase));

    private static bool IsSimple(Type t)
    {
        // Nullable types count by their underlying type, so int? is simple like int.
        var u = Nullable.GetUnderlyingType(t) ?? t;
        return u.IsPrimitive || u.IsEnum || u == typeof(string) || u == typeof(decimal) || u == typeof(Guid)
            || u == typeof(DateTime) || u == typeof(DateOnly) || u == typeof(TimeOnly)
            || u == typeof(DateTimeOffset) || u == typeof(TimeSpan);
    }

    private static object? Read(IFormCollection form, string name, Type type)
    {
        if (IsSimple(type))
        {
            return Convert(form.TryGetValue(name, out var v) ? v : StringValues.Empty, type);
        }
        // The model is a new instance and needs a public parameterless constructor. Properties the
        // form omits keep that instance's values.
        var obj = Activator.CreateInstance(type)!;
        foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite))
        {
            var field = name + "." + p.Name;
            if (IsSimple(p.PropertyType))
            {
                if (form.TryGetValue(field, out var v))
                {
                    p.SetValue(obj, Convert(v, p.PropertyType));
                }
                else if (p.PropertyType == typeof(bool))
                {
                    // Only a plain bool: an absent one means an unchecked box. An absent bool?
                    // keeps the new instance's value.
                    p.SetValue(obj, false);
                }
                continue;
            }
            // Only lists of simple items bind. Nested classes, and lists whose name is not posted,
            // are left as constructed.
            if (IsList(p.PropertyType, out var item) && form.TryGetValue(field, out var many))
            {
                var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item))!;
                foreach (var value in many)
                {
                    // An empty item is dropped. One that fails to parse adds the type's default,
                    // e.g. "x" in an int list adds 0.
                    if (Convert(new StringValues(value), item) is { } parsed)
                    {
                        list.Add(parsed);
                    }
                }
                if (p.PropertyType.IsArray)
                {
                    var array = Array.CreateInstance(item, list.Count);
                    list.CopyTo(array, 0);
                    p.SetValue(obj, array);
                }
                else
                {
                    p.SetValue(obj, list);
                }
            }
        }
        return obj;
    }

    private static bool IsList(Type t, out Type item)
    {
        item = typeof(object);
        // Arrays and any single-argument generic enumerable count as lists, but only with a simple
        // item type.
        if (t.IsArray)
        {
            item = t.GetElementType()!;
            return IsSimple(item);
        }
        if (t.IsGenericType && t.GetGenericArguments().Length == 1
            && typeof(System.Collections.IEnumerable).IsAssignableFrom(t))
        {
            item = t.GetGenericArguments()[0];
            return IsSimple(item);
        }
        return false;
    }

    /// <summary>Binds a posted form into every tracked component that supplies form parameters.</summary>
    public static void Bind(IFormCollection form)
    {
        List<ComponentBase> targets;
        lock (Live)
        {
            // A snapshot is taken so the lock is not held while component setters run.
            targets = Live.Select(w => w.TryGetTarget(out var c) ? c : null).Where(c => c != null).ToList()!;
        }
        foreach (var target in targets)
        {
            // The field name is the attribute's Name when set, otherwise the property name. Only
            // public writable properties count.
            var supplied = target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Select(p => (Prop: p, Attribute: p.GetCustomAttribute<SupplyParameterFromFormAttribute>()))
                .Where(x => x.Attribute != null && x.Prop.CanWrite)
                .Select(x => (x.Prop, Field: x.Attribute!.Name ?? x.Prop.Name))
                .ToList();
            // A component none of whose form models appear in the post is skipped entirely.
            if (!supplied.Any(x => Present(form, x.Field, IsSimple(x.Prop.PropertyType))))
            {
                continue;
            }
            foreach (var (prop, field) in supplied)
            {
                // A model the form does not carry keeps what it has.
                if (Present(form, field, IsSimple(prop.PropertyType)))
                {
                    prop.SetValue(target, Read(form, field, prop.PropertyType));
                }
            }
        }
    }

    private static object? Convert(StringValues values, Type type)
    {
        var underlying = Nullable.GetUnderlyingType(type) ?? type;
        // For a single value the last one wins, e.g. posted "1" and "2" bind 2.
        var raw = values.LastOrDefault() ?? "";
        if (underlying == typeof(bool))
        {
            // Any "true" (any case) or "on" gives true, e.g. ["false","true"] binds true. No
            // values gives false.
            return values.Any(v => string.Equals(v, "true", StringComparison.OrdinalIgnoreCase) || v == "on");
        }
        if (raw.Length == 0)
        {
            // An empty value binds as empty text, and as null for every other type.
            return underlying == typeof(string) ? "" : null;
        }
        try
        {
            if (underlying == typeof(string))
            {
                return raw;
            }
            if (underlying.IsEnum)
            {
                // Names match ignoring case, and a number string also parses, even one no member
                // has.
                return Enum.Parse(underlying, raw, ignoreCase: true);
            }
            if (underlying == typeof(Guid))
            {
                return Guid.Parse(raw);
            }
            if (underlying == typeof(DateTime))
            {
                // An <input type="datetime-local"> value carries no offset; it is parsed in its
                // machine form and kept unspecified.
                return DateTime.ParseExact(raw, DateTimeFormats.MachineLocal, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
            }
            if (underlying == typeof(DateOnly))
            {
                return DateOnly.ParseExact(raw, DateTimeFormats.MachineDate, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
            }
            if (underlying == typeof(TimeOnly))
            {
                return TimeOnly.ParseExact(raw, DateTimeFormats.MachineTime, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
            }
            if (underlying == typeof(DateTimeOffset))
            {
                // Unlike the other date types, no exact format is required; any invariant-culture
                // form parses.
                return DateTimeOffset.Parse(raw, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (underlying == typeof(TimeSpan))
            {
                // An <input type="time"> value arrives in the invariant HH:mm form, whatever the
                // page language.
                return TimeSpan.ParseExact(raw, "c", System.Globalization.CultureInfo.InvariantCulture);
            }
            // Whole numbers parse in the invariant form; every other type goes through ChangeType.
            return underlying == typeof(int)
                ? (object)int.Parse(raw, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture)
                : underlying == typeof(long)
                    ? long.Parse(raw, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture)
                    : System.Convert.ChangeType(raw, underlying, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception ex) when (ex is FormatException or OverflowException or ArgumentException or InvalidCastException)
        {
            // A value that does not parse binds as the type's default.
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}

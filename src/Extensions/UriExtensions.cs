/*
 * Appends path segments to a base address, joining each pair with exactly one slash.
 */
using System;
using System.Linq;

namespace CydaTec.Core.Extensions;

public static class UriExtensions
{
    public static Uri Combine(this Uri uri, params string[] paths)
    {
        return new Uri(paths.Aggregate(uri.AbsoluteUri, (current, path) => current.TrimEnd('/') + "/" + path.TrimStart('/')));
    }
    public static string CombineAsString(this Uri uri, params string[] paths)
    {
        return uri.Combine(paths).AbsoluteUri;
    }

    
}

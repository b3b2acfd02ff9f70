/*
 * Finds markdown-style links "[text](url)" in a location description and records each one with its
 * character range in the raw string and any location id in its url. It can also reduce the links
 * to their text, or replace each link with its text wrapped in a colour tag.
 * CreateClickableDescription needs ranges from ParseLinks on the same string, because they index
 * into it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

[Serializable]
public class ParsedLink
{
    public string displayText;
    public string originalUrl;
    public int? locationId;
    public int startIndex;
    /// <summary>
    /// Exclusive end, equal to match.Index + match.Length, so the span covers the brackets and
    /// parentheses too.
    /// </summary>
    public int endIndex;
    
    public ParsedLink(string displayText, string originalUrl, int? locationId, int startIndex, int endIndex)
    {
        this.displayText = displayText;
        this.originalUrl = originalUrl;
        this.locationId = locationId;
        this.startIndex = startIndex;
        this.endIndex = endIndex;
    }
}

public static class DescriptionLinkParser
{
    /// <summary>
    /// Group 1 is the display text, with no ']', and group 2 is the url, which ends at the first
    /// ')'.
    /// </summary>
    private static readonly Regex LinkPattern = new Regex(@"\[([^\]]+)\]\(([^)]+)\)", RegexOptions.Compiled);

    public static List<ParsedLink> ParseLinks(string description)
    {
        var links = new List<ParsedLink>();
        
        if (string.IsNullOrEmpty(description))
            return links;

        var matches = LinkPattern.Matches(description);
        
        foreach (Match match in matches)
        {
            string displayText = match.Groups[1].Value;
            string url = match.Groups[2].Value;

            int? locationId = ExtractLocationId(url);

            var link = new ParsedLink(
                displayText,
                url,
                locationId,
                match.Index,
                match.Index + match.Length
            );
            
            links.Add(link);
        }

        return links;
    }

    public static string RemoveLinksFromDescription(string description)
    {
        if (string.IsNullOrEmpty(description))
            return description;

        return LinkPattern.Replace(description, "$1");
    }

    private static int? ExtractLocationId(string url)
    {
        // Accepts both "locationId=" and "locationIds=" and keeps only the first run of digits, so
        // "?locationIds=12,13" gives 12. A number too large for int makes TryParse fail and yields
        // null.
        var match = Regex.Match(url, @"locationIds?=(\d+)");
        if (match.Success && int.TryParse(match.Groups[1].Value, out int result))
        {
            return result;
        }
        return null;
    }

    public static string CreateClickableDescription(string description, List<ParsedLink> links)
    {
        if (links.Count == 0)
            return description;

        string result = description;
        
        // Works from the last link back, so each edit leaves the start indices of earlier links
        // valid. For example "Go [here](x?locationId=5)" has its link at 3..25 and becomes "Go
        // <color=#4A9EFF>here</color>".
        for (int i = links.Count - 1; i >= 0; i--)
        {
            var link = links[i];
            result = result.Remove(link.startIndex, link.endIndex - link.startIndex);
            result = result.Insert(link.startIndex, $"<color=#4A9EFF>{link.displayText}</color>");
        }

        return result;
    }
}

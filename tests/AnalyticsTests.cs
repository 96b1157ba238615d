/*
 * Checks the measurement requests that event logging and error logging produce. Fixed rebuilds the
 * query shared by every hit around a given hit type, and Sent matches the newest recorded request
 * against it. The test logs one event and then two errors, checking the request after each call.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Job 16: analytics hits built by IAS_Analytics and handed to IAS_Manager.</summary>
public class AnalyticsTests
{
    static string Fixed(string Type)
    {
        // The shared parts come from the running device: the lowercased system language, the
        // screen as width x height, and the URL-escaped device identifier.
        return "Request https://www.google-analytics.com/collect?v=1&ul=" + Application.systemLanguage.ToString().ToLower() + "&t=" + Type
            + "&sr=" + Screen.width + "x" + Screen.height + "&an=com.example.snipershooter&tid=UA-00000000-00&aid=com.example.snipershooter&cid="
            + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier) + "&_u=.sB&av=1.0&_v=ma1b3";
    }

    /// <summary>The last request is the hit Expected, closed by a cache buster.</summary>
    static void Sent(string Expected)
    {
        // The match is anchored at both ends and ignores case, so lowercase escapes such as %3d
        // pass, while any added or reordered parameter fails. Only the numeric z value may vary.
        Assert.Matches(new Regex("^" + Regex.Escape(Expected) + "&z=\\d+$", RegexOptions.IgnoreCase), Play.Requests().Last());
    }

    [Fact]
    public void EventsAndErrorsBecomeMeasurementHitsWithTheirTextEscaped()
    {
        Play.Begin();
        GoogleAnalytics.Instance.LogEvent("Tips & tricks", "a=b", "two words", 3);
        Sent(Fixed("event") + "&ec=Tips+%26+tricks&ea=a%3db&ev=3&el=two+words&qt=2500");
        new IAS_Analytics().LogError("Map fell & broke", true);
        Sent(Fixed("exception") + "&exd=Map+fell+%26+broke&exf=1&qt=2500");
        new IAS_Analytics().LogError("No sound");
        Assert.Matches("&exd=No\\+sound&exf=0&qt=2500&z=\\d+$", Play.Requests().Last());
    }
}

using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 16: analytics hits built by IAS_Analytics and handed to IAS_Manager.</summary>
public class AnalyticsTests
{
    static string Fixed(string Type)
    {
        return "Request http://www.google-analytics.com/collect?v=1&ul=" + Application.systemLanguage.ToString().ToLower() + "&t=" + Type
            + "&sr=" + Screen.width + "x" + Screen.height + "&an=com.example.snipershooter&tid=UA-00000000-00&aid=com.example.snipershooter&cid="
            + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier) + "&_u=.sB&av=1.0&_v=ma1b3";
    }

    [Fact]
    public void EventsAndErrorsBecomeMeasurementHitsWithTheirTextEscaped()
    {
        Play.Begin();
        GoogleAnalytics.Instance.LogEvent("Tips & tricks", "a=b", "two words", 3);
        Assert.Equal((Fixed("event") + "&ec=Tips+%26+tricks&ea=a%3db&ev=3&el=two+words&qt=2500&z=185").ToLowerInvariant(), Play.Requests().Last().ToLowerInvariant());
        new IAS_Analytics().LogError("Map fell & broke", true);
        Assert.Equal((Fixed("exception") + "&exd=Map+fell+%26+broke&exf=1&qt=2500&z=185").ToLowerInvariant(), Play.Requests().Last().ToLowerInvariant());
        new IAS_Analytics().LogError("No sound");
        Assert.EndsWith("&exd=No+sound&exf=0&qt=2500&z=185", Play.Requests().Last());
    }
}

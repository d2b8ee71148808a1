// Stand-in for the Google Analytics plugin: each screen and event hit is printed with Debug.Log
// instead of being sent.
using UnityEngine;

public class GoogleAnalyticsV4
{
    /// <summary>
    /// Set here from the start with no scene object; in the plugin, its component sets this in
    /// Awake.
    /// </summary>
    public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    public void LogScreen(string title)
    {
        Debug.Log("Analytics screen: " + title);
    }

    public void LogEvent(EventHitBuilder builder)
    {
        Debug.Log("Analytics event: " + builder.category + " / " + builder.action + " / " + builder.label + " / " + builder.value);
    }
}

public class EventHitBuilder
{
    internal string category, action, label;
    internal long value;

    public EventHitBuilder SetEventCategory(string eventCategory)
    {
        category = eventCategory;
        return this;
    }

    public EventHitBuilder SetEventAction(string eventAction)
    {
        action = eventAction;
        return this;
    }

    public EventHitBuilder SetEventLabel(string eventLabel)
    {
        label = eventLabel;
        return this;
    }

    public EventHitBuilder SetEventValue(long eventValue)
    {
        value = eventValue;
        return this;
    }
}

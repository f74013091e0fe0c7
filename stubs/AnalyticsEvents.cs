// Stand-in for the analytics service: events are kept in order and logged; LogEventsToServer
// "sends" them, which empties the queue.
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsEvents : MonoBehaviour
{
    private static AnalyticsEvents sInstance;

    public static AnalyticsEvents Get
    {
        get { return sInstance; }
    }

    public List<string> Events { get; } = new List<string>();

    private void Awake()
    {
        sInstance = this;
    }

    public void LogUIEvent(string name, string value)
    {
        Add("UI " + name + " " + value);
    }

    public void LogOpenCrateEvent(string rarity, int medals, int gems, string itemIds)
    {
        Add("OpenCrate " + rarity + " medals " + medals + " gems " + gems + " items " + itemIds);
    }

    public void LogTransactionEvent(string type, string item, int medals, int gems, int realMoney, int medalsReceived, int gemsReceived)
    {
        Add("Transaction " + type + " " + item + " gems received " + gemsReceived);
    }

    public void LogEventsToServer()
    {
        Debug.Log("Analytics: " + Events.Count + " events sent");
        Events.Clear();
    }

    public void Add(string analyticsEvent)
    {
        Events.Add(analyticsEvent);
        Debug.Log("Analytics: " + analyticsEvent);
    }
}

public class AnalyticsManager : MonoBehaviour
{
    private static AnalyticsManager sInstance;

    public static AnalyticsManager Get
    {
        get { return sInstance; }
    }

    private void Awake()
    {
        sInstance = this;
    }

    public void LogBuyMedals(int medals)
    {
        AnalyticsEvents.Get.Add("BuyMedals " + medals);
    }
}

// Stand-in for the ad service (rewarded video ads): plain; it reports the ad as watched at once.
using System;

public static class Admob
{
    public static void ShowRewarded(Action onRewarded) { onRewarded(); }
}

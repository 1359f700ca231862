/*
 * Tracks elapsed play time in two ways and answers calendar questions relative to a fixed epoch.
 * Update accumulates unscaled and scaled frame times. The day and second counters all measure from
 * the same constructed DateTime. OnApplicationPause records, in whole seconds, how long the app
 * spent paused, for GetPausedTime.
 */
using System;
using UnityEngine;

public class TimeManager : MonoBehaviourSingleton<TimeManager> {
    /// <summary>
    /// Sum of unscaledDeltaTime, so it ignores Time.timeScale; scaledGameTime follows timeScale and
    /// stops advancing at zero scale.
    /// </summary>
    float gameTime;
    float scaledGameTime;
    /// <summary>
    /// Seconds-since-epoch stamp taken when the app pauses; pausedTime is the gap filled in on
    /// resume.
    /// </summary>
    double pauseTime = 0;
    double pausedTime = 0;

    // Use this for initialization
    void Start() { }

    // Update is called once per frame
    void Update() {
        gameTime += Time.unscaledDeltaTime;
        scaledGameTime += Time.deltaTime;
    }

    public int GetCurrentDay() {
        // The cast applies to TotalSeconds, so the division is integer and truncates: 129600
        // seconds (1.5 days) gives day 1.
        return (int)DateTime.Now.Subtract(new DateTime(2019, 1, 1)).TotalSeconds / (24 * 3600);
    }

    /// <summary>
    /// Same count taken on UTC, so it can differ from GetCurrentDay by one around local midnight.
    /// </summary>
    public int GetCurrentDayUTC() {
        return (int)DateTime.UtcNow.Subtract(new DateTime(2019, 1, 1)).TotalSeconds / (24 * 3600);
    }

    public int GetCurrentTime() {
        return (int)DateTime.Now.Subtract(new DateTime(2019, 1, 1)).TotalSeconds;
    }

    public DayOfWeek GetCurrentDayofWeek() {
        return DateTime.Now.DayOfWeek;
    }

    public float GetGameTime() {
        return gameTime;
    }

    public float GetScaledGameTime() {
        return scaledGameTime;
    }

    public double GetPausedTime() {
        return pausedTime;
    }

    public int GetNextDayRemainTime() {
        var currentTime = (int)DateTime.Now.Subtract(new DateTime(2019, 1, 1)).TotalSeconds;
        var nextTime = (int)DateTime.Now.AddDays(1).Subtract(new DateTime(2019, 1, 1)).TotalSeconds;

        // Rounds the moment one day ahead down to a multiple of 86400, the start of the next day.
        // Example: at 10:00 on day N, current is N*86400+36000 and the next start is (N+1)*86400,
        // so 50400 seconds (14 hours) remain.
        var nextDayStart = nextTime - (nextTime % (24 * 3600));

        return nextDayStart - currentTime;
    }

    void OnApplicationPause(bool pause) {
        if (!pause) {
            // On resume, the difference from the stored pause stamp gives the seconds spent
            // paused.
            pausedTime = GetCurrentTime() - pauseTime;
        } else {
            pauseTime = GetCurrentTime();
        }
    }
}

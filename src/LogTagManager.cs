using UnityEngine;

/// <summary>
/// Tagged log lines written through Debug.Log: Log with a tag of its own, LogD for debug and LogI
/// for information lines.
/// </summary>
public static class LogTagManager {
    public static void Log(string tag, string message) {
        Debug.Log("[" + tag + "] " + message);
    }

    public static void LogD(string message) {
        Log("D", message);
    }

    public static void LogI(string message) {
        Log("I", message);
    }
}

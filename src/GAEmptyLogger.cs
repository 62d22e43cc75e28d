/*
 * Implements the logger interface with empty methods, so every message is silently dropped.
 */
using UnityEngine;

public class GAEmptyLogger : IGALogger {

    #region IGALogger implementation
    public void log (string data) { }
    public void logStartRequest(string url) { }
    public void logSuccessfulRequest(string url) { }
    public void logFailedRequest(string url, string error) { }
    #endregion

}

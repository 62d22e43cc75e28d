/*
 * Every message, including request start, success and failure lines with a bracketed tag and the
 * URL, goes to the Unity console through Debug.Log.
 */
using UnityEngine;

public class GADebugLogger : IGALogger {
    private string _pathToLogFile;

    #region IGALogger implementation
    public void log (string data)
    {
        Debug.Log(data);
    }

    public void logStartRequest(string url)
    {
        log(string.Format("[started] {0}", url));
    }

    public void logSuccessfulRequest(string url)
    {
        log(string.Format("[succeeded] {0}", url));
    }

    public void logFailedRequest(string url, string error)
    {
        log(string.Format("[failed] {0}, {1}", url, error));
    }
    #endregion

}

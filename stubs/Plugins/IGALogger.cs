// Stands in for the request-logging interface of the GA HTTP tracker plugin (the game implements it: GADebugLogger, GAEmptyLogger).

public interface IGALogger {
	void log(string data);
	void logStartRequest(string url);
	void logSuccessfulRequest(string url);
	void logFailedRequest(string url, string error);
}

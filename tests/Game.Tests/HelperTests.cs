/*
 * Checks small helpers outside any level: the main menu corner buttons after a resize, the event
 * dispatcher, the easing curves and the two loggers. Results are read directly or from the Output
 * lines that Fresh collects.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HelperTests : Fresh {
	[Fact]
	public void AWindowResizeMovesTheMainMenuCornerButtons() {
		Launch();
		Run("run 9");
		Run("screen 1280x720", "run 0.2");
		Vector3 music = GameObject.Find("Music Button").transform.position;
		// At 1280 by 720 the button sits 85 units in from the top-left corner of a view centred on
		// the origin.
		Assert.Equal(-640f + 85f, music.x, 3);
		Assert.Equal(360f - 85f, music.y, 3);
	}

	[Fact]
	public void TheEventDispatcherCallsEachListenerOfTheEventInOrder() {
		EventDispatcher dispatcher = new GameObject("Events").AddComponent<EventDispatcher>();
		List<string> heard = new List<string>();
		dispatcher.AddEventListener("go", (type, target) => heard.Add("a " + type));
		dispatcher.AddEventListener("go", (type, target) => heard.Add("b " + type));
		dispatcher.AddEventListener("stop", (type, target) => heard.Add("c " + type));
		dispatcher.DispatchEvent("go");
		dispatcher.DispatchEvent("unknown");
		Assert.Equal(new[] { "a go", "b go" }, heard);
	}

	[Fact]
	public void TheEasingCurvesRunFromTheStartToTheEnd() {
		// With 2, 4 and 1 as the first three arguments, times 0, 0.5 and 1 give 2, 4 and 6, so the
		// curve ends at 2 plus 4.
		Assert.Equal(2f, Easing.QuadraticInOut(2f, 4f, 1f, 0f), 4);
		Assert.Equal(4f, Easing.QuadraticInOut(2f, 4f, 1f, 0.5f), 4);
		Assert.Equal(6f, Easing.QuadraticInOut(2f, 4f, 1f, 1f), 4);
		Assert.Equal(6f, Easing.CubicOut(2f, 4f, 1f, 1f), 4);
		// BackOut overshoots: at 0.8 of the way from 0 to 1 it is already past 1.
		Assert.True(Easing.BackOut(0f, 1f, 1f, 0.8f, 1.70158f) > 1f);
		Assert.Equal(3f, Easing.QuadraticIn(new Vector3(2f, 2f, 2f), new Vector3(4f, 4f, 4f), 1f, 0.5f).y, 4);
	}

	[Fact]
	public void TheDebugLoggerTagsEachRequestAndTheEmptyOneSaysNothing() {
		IGALogger logger = new GADebugLogger();
		logger.logStartRequest("u");
		logger.logFailedRequest("u", "timeout");
		new GAEmptyLogger().logStartRequest("u");
		Assert.Equal(new[] { "[started] u", "[failed] u, timeout" }, Output);
	}
}

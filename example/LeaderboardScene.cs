using UnityEngine;

/// <summary>
/// The per-level leaderboard: background, title with the level name and board label, status
/// text, the score list and its row prefab, the view tabs (one parent), paging and back buttons.
/// "GUI Components" is the object the leaderboard tells when scores are loaded.
/// </summary>
public static class LeaderboardScene {
	public static void Build() {
		GUICamera guiCamera = Make.GuiCamera();
		Make.AudioSources("MoveBack");

		Leaderboard board = Make.Add<Leaderboard>("GUI Components", null);
		board.guiCam = guiCamera;
		board.uiMan = Make.Ui(guiCamera);
		board.background = Make.Background(board.gameObject);
		board.leaderboardLabel = Make.Title(board.gameObject, out board.title);
		board.levelTitle = Make.Text("Level Name", board.title);
		board.statusText = Make.Text("Status", board.gameObject);
		board.leaderboardList = Make.Add<UIScrollList>("Score List", board.gameObject);

		GameObject tabs = Make.Object("Tabs", board.gameObject);
		board.tabAll = Make.Control<UIPanelTab>("Tab All Time", tabs, board, "OnPanelTabChange");
		board.tabDaily = Make.Control<UIPanelTab>("Tab Today", tabs, board, "OnPanelTabChange");
		board.tabWeekly = Make.Control<UIPanelTab>("Tab This Week", tabs, board, "OnPanelTabChange");
		board.tabFriends = Make.Control<UIPanelTab>("Tab Friends", tabs, board, "OnPanelTabChange");
		board.tabUser = Make.Control<UIPanelTab>("Tab Me", tabs, board, "OnPanelTabChange");

		board.prevButton = Make.Button("Previous", board.gameObject, board, "OnPrevBtnClick");
		board.nextButton = Make.Button("Next", board.gameObject, board, "OnNextBtnClick");
		board.backButton = Make.Button("Back Button", board.gameObject, board, "OnReturnBtnClick");

		LeaderboardScore row = Make.Add<LeaderboardScore>("Score", null);
		row.background = Make.Background(row.gameObject);
		row.rankText = Make.Text("Rank", row.gameObject);
		row.nameText = Make.Text("Name", row.gameObject);
		row.timeText = Make.Text("Time", row.gameObject);
		board.scorePrefab = Make.Prefab(row);
	}
}

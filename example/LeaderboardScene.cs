using UnityEngine;

/// <summary>
/// The per-level leaderboard: background, title with the level name and board label, status
/// text, the score list and its row prefab, the view tabs (one parent), paging and back buttons.
/// "GUI Components" is the object the leaderboard tells when scores are loaded.
/// </summary>
public static class LeaderboardScene {
	public static void Build() {
		GUICamera guiCamera = Parts.GuiCamera();
		Parts.AudioSources("MoveBack");

		Leaderboard board = Parts.Add<Leaderboard>("GUI Components", null);
		board.guiCam = guiCamera;
		board.uiMan = Parts.Ui(guiCamera);
		board.background = Parts.Background(board.gameObject);
		board.leaderboardLabel = Parts.Title(board.gameObject, out board.title);
		board.levelTitle = Parts.Text("Level Name", board.title);
		board.statusText = Parts.Text("Status", board.gameObject);
		board.leaderboardList = Parts.Add<UIScrollList>("Score List", board.gameObject);

		GameObject tabs = Parts.Object("Tabs", board.gameObject);
		board.tabAll = Parts.Control<UIPanelTab>("Tab All Time", tabs, board, "OnPanelTabChange");
		board.tabDaily = Parts.Control<UIPanelTab>("Tab Today", tabs, board, "OnPanelTabChange");
		board.tabWeekly = Parts.Control<UIPanelTab>("Tab This Week", tabs, board, "OnPanelTabChange");
		board.tabFriends = Parts.Control<UIPanelTab>("Tab Friends", tabs, board, "OnPanelTabChange");
		board.tabUser = Parts.Control<UIPanelTab>("Tab Me", tabs, board, "OnPanelTabChange");

		board.prevButton = Parts.Button("Previous", board.gameObject, board, "OnPrevBtnClick");
		board.nextButton = Parts.Button("Next", board.gameObject, board, "OnNextBtnClick");
		board.backButton = Parts.Button("Back Button", board.gameObject, board, "OnReturnBtnClick");

		LeaderboardScore row = Parts.Add<LeaderboardScore>("Score", null);
		row.background = Parts.Background(row.gameObject);
		row.rankText = Parts.Text("Rank", row.gameObject);
		row.nameText = Parts.Text("Name", row.gameObject);
		row.timeText = Parts.Text("Time", row.gameObject);
		board.scorePrefab = Parts.Prefab(row);
	}
}

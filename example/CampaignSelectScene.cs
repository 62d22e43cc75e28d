using UnityEngine;

/// <summary>
/// The campaign pages (one a campaign of the manifest: its button, name and progress), the paging
/// arrows, the back button and the store prompt.
/// </summary>
public static class CampaignSelectScene {
	// The pages the scene holds: the five campaigns and the bonus campaign.
	private const int Campaigns = 6;

	public static void Build() {
		GUICamera guiCamera = Make.GuiCamera();
		Make.AudioSources("StateChange", "MoveBack", "MoveForwardFast");

		CampaignSelect select = Make.Add<CampaignSelect>("GUI Components", null);
		select.guiCamera = guiCamera;
		select.uiMan = Make.Ui(guiCamera);
		select.backArrow = Make.Button("Back Button", select.gameObject, select, "OnMenuBtnClick");
		select.mBox = Make.MessageBox("Message Box", 2);

		string[] names = new string[Campaigns];
		for (int i = 0; i < Campaigns; i++) {
			names[i] = "Campaign " + (i + 1);
		}
		GameObject[] pages;
		select.panelManager = Make.Pages(select.gameObject, out select.panelManagerParent, out pages, names);
		Make.Arrows(select.panelManagerParent, select, out select.arrowLeft, out select.arrowRight);

		// The campaign button takes its tap through CampaignSelect's input delegate. Only the
		// first page is shown until the panel manager moves.
		select.campaigns = new CampaignGraphic[Campaigns];
		for (int i = 0; i < Campaigns; i++) {
			CampaignGraphic graphic = pages[i].AddComponent<CampaignGraphic>();
			graphic.button = Make.Button("Campaign Button " + (i + 1), pages[i], null, null);
			graphic.titleText = Make.Text("Campaign Name", pages[i]);
			graphic.percCompleteText = Make.Text("Campaign Complete", pages[i]);
			pages[i].SetActiveRecursively(i == 0);
			select.campaigns[i] = graphic;
		}
	}
}

/*
 * Builds the Options scene: a GUI camera, two named audio sources, the language font references
 * and an Options component that gets a background, title, back button and a panel manager with six
 * pages in a fixed order. Each page is then filled with controls whose taps call handlers either
 * on Options or on a page's own component. The page indices used after Make.Pages depend on the
 * order of the names passed to it. Pages 3 to 5 are switched off at the end of Build.
 */
using UnityEngine;

/// <summary>
/// The options pages (Gameplay, Display, Language, then the Game Center/OpenFeint, OpenFeint and
/// developer pages that Options takes out at start), their toggles, radio groups and
/// language buttons, paging arrows, back, and the LanguageReferences fonts.
/// </summary>
public static class OptionsScene {
	// The language keys, with the name each button shows.
	private static readonly string[,] Languages = {
		{ "en", "English" }, { "fr", "Français" }, { "it", "Italiano" }, { "de", "Deutsch" }, { "es", "Español" },
		{ "pt", "Português" }, { "ja", "日本語" }, { "ko", "한국어" }, { "zh", "中文" }, { "ru", "Русский" }
	};

	public static void Build() {
		GUICamera guiCamera = Make.GuiCamera();
		// Each name becomes a child of the root "AudioSources" object, so it can be found by that
		// path.
		Make.AudioSources("MoveBack", "MoveForwardFast");
		Fonts();

		Options options = Make.Add<Options>("GUI Components", null);
		options.guiCam = guiCamera;
		options.uiMan = Make.Ui(guiCamera);
		// The pages it counts: the three shown, the OpenFeint page and the developer page, which
		// Start takes off (the Game Center/OpenFeint page came later and is not counted).
		options.optionsCount = 5;
		options.Titles = new string[4];
		options.background = Make.Background(options.gameObject);
		options.TitleLabel = Make.Title(options.gameObject, out options.title);
		options.backButton = Make.Button("Back Button", options.gameObject, options, "OnMenuBtnClick");

		GameObject[] pages;
		// Make.Pages returns the pages in the order named here, so pages[0] is Gameplay, 1
		// Display, 2 Language, 3 Social, 4 OpenFeint and 5 Developer; reordering these names
		// breaks every index below.
		options.panelManager = Make.Pages(options.gameObject, out options.panelManagerParent, out pages,
			"Gameplay", "Display", "Language", "Social", "OpenFeint", "Developer");
		// The arrows sit under the panel manager's parent at x = -420 and x = 420, both wired to
		// handlers on options.
		Make.Arrows(options.panelManagerParent, options, out options.arrowLeft, out options.arrowRight);

		options.musicBox = Toggle("Music", pages[0], options, "OnEnableMusicChecked", out options.musicTitleText);
		options.soundFxBox = Toggle("Sound Effects", pages[0], options, "OnEnableSoundEffectsChecked", out options.sfxTitleText);
		options.thrustersBox = Toggle("Invert Thrusters", pages[0], options, "OnInvertThrustersChecked", out options.thrustersTitleText);
		// The description is a child of the thrusters box, not of the page, so it moves and hides
		// with that box.
		options.thrustersDescText = Make.Text("Invert Thrusters Description", options.thrustersBox);
		options.clearDataButton = Make.Button("Clear Data", pages[0], options, "OnClearDataBtnClick");

		// Both quality radio buttons are children of this one object, which Options keeps as
		// displayGroupController.
		options.displayGroupController = Make.Object("Quality", pages[1]);
		options.btnDisplayHQ = Make.Control<UIRadioBtn>("High Quality", options.displayGroupController, options, "OnHighQualityBtnClick", "High Quality Title");
		options.displayHQText = options.btnDisplayHQ.spriteText;
		options.btnDisplayLQ = Make.Control<UIRadioBtn>("Low Quality", options.displayGroupController, options, "OnLowQualityBtnClick", "Low Quality Title");
		options.displayLQText = options.btnDisplayLQ.spriteText;
		options.displayHUDBtn = Make.Control<UIStateToggleBtn>("HUD On Top", pages[1], options, "OnPositionHUDBtnClick");
		options.displayHUDTitleText = Make.Text("HUD Title", pages[1]);
		options.displayHUDDescText = Make.Text("HUD Description", pages[1]);

		OptionsLangauge languages = Make.Add<OptionsLangauge>("Languages", pages[2]);
		// GetLength(0) counts the rows of the table, ten here, so the keys and buttons arrays line
		// up by index; for example i = 6 gives key "ja" and a button named "Language ja" showing
		// its native name.
		int count = Languages.GetLength(0);
		languages.languageKeys = new string[count];
		languages.languageBtns = new UIRadioBtn[count];
		for (int i = 0; i < count; i++) {
			languages.languageKeys[i] = Languages[i, 0];
			// Every language button calls OnLanguageBtnClick on options, not on the
			// OptionsLangauge component that holds it.
			languages.languageBtns[i] = Make.Control<UIRadioBtn>("Language " + Languages[i, 0], languages.gameObject, options, "OnLanguageBtnClick");
			languages.languageBtns[i].Text = Languages[i, 1];
		}
		options.langController = languages;

		// These UIPanel components are the ones Make.Pages added to each page; the Developer page
		// gets no script of its own.
		options.panelOFGC = pages[3].GetComponent<UIPanel>();
		options.optionsOFGC = SocialPage(pages[3]);
		options.panelOpenFeint = pages[4].GetComponent<UIPanel>();
		options.optionsOpenFeint = OpenFeintPage(pages[4]);
		options.panelDeveloper = pages[5].GetComponent<UIPanel>();
		// Starting at 3 switches off Social, OpenFeint and Developer, the last three pages, and
		// leaves Gameplay, Display and Language active.
		for (int i = 3; i < pages.Length; i++) {
			pages[i].SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// A box holding an on/off toggle (state 0 on, 1 off) and its title.
	/// </summary>
	private static GameObject Toggle(string name, GameObject page, Options options, string method, out SpriteText title) {
		// Only the box and its title are handed back; the toggle control is reachable only as the
		// box's "NAME Toggle" child.
		GameObject box = Make.Object(name, page);
		Make.Control<UIStateToggleBtn>(name + " Toggle", box, options, method);
		title = Make.Text(name + " Title", box);
		return box;
	}

	/// <summary>
	/// The "LanguageReferences" object: the default font and the ja, ko, zh and ru fonts.
	/// </summary>
	private static void Fonts() {
		LanguageReferences refs = Make.Add<LanguageReferences>("LanguageReferences", null);
		refs.defaultFont = Font("Default", out refs.defaultMaterial);
		refs.jaFont = Font("Japanese", out refs.jaMaterial);
		refs.koFont = Font("Korean", out refs.koMaterial);
		refs.zhFont = Font("Chinese", out refs.zhMaterial);
		refs.ruFont = Font("Cyrillic", out refs.ruMaterial);
	}

	/// <summary>
	/// Both objects are made new and empty, named after the font, rather than loaded from assets.
	/// </summary>
	private static TextAsset Font(string name, out Material material) {
		material = new Material { name = name + " Font Material" };
		return new TextAsset { name = name + " Font" };
	}

	private static OptionsOFGC SocialPage(GameObject page) {
		OptionsOFGC social = page.AddComponent<OptionsOFGC>();
		social.titleText = Make.Text("Social Title", page);
		social.description = Make.Text("Social Description", page);
		// The three choice buttons call handlers on the OptionsOFGC component itself.
		social.optionNone = Make.Control<UIRadioBtn>("Social None", page, social, "OnOptionsNoneClick");
		social.optionOF = Make.Control<UIRadioBtn>("Social OpenFeint", page, social, "OnOptionsOFClick");
		social.optionGC = Make.Control<UIRadioBtn>("Social Game Center", page, social, "OnOptionsGCClick");
		social.panelNone = Make.Object("Panel None", page);
		social.panelOF = Make.Object("Panel OpenFeint", page);
		social.panelGC = Make.Object("Panel Game Center", page);
		social.loginStatus = Make.Text("Login Status", page);
		// The OpenFeint status and buttons are children of panelOF, and the Game Center status is
		// a child of panelGC, so each group shows and hides with its panel.
		social.ofStatusText = Make.Text("OpenFeint Status", social.panelOF);
		social.ofDashboardBtn = Make.Button("OpenFeint Dashboard", social.panelOF, social, "OnOFDashboardBtnClick");
		social.ofSyncBtn = Make.Button("OpenFeint Sync", social.panelOF, social, "OnOFSyncBtnClick");
		social.gcStatusText = Make.Text("Game Center Status", social.panelGC);
		return social;
	}

	private static OptionsOpenFeint OpenFeintPage(GameObject page) {
		// Each button on this page calls a handler on the OptionsOpenFeint component just added.
		OptionsOpenFeint openFeint = page.AddComponent<OptionsOpenFeint>();
		openFeint.txtEnable = Make.Text("OpenFeint Enable Title", page);
		openFeint.btnEnable = Make.Button("OpenFeint Log In", page, openFeint, "OnLogBtnClick");
		openFeint.btnDashboard = Make.Button("OpenFeint Dashboard", page, openFeint, "OnDashboardBtnClick");
		openFeint.btnSync = Make.Button("OpenFeint Sync", page, openFeint, "OnSyncDataClick");
		return openFeint;
	}
}

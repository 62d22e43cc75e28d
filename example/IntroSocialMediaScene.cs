/*
 * Builds the social opt-in screen in code. An IntroSocialMedia root holds the status text, a
 * cancel button and two prompt groups, and each text and button is stored in one of its fields.
 */
using UnityEngine;

/// <summary>
/// The social-network opt-in: its two prompts (never shown on this build), the status text and
/// the cancel button.
/// </summary>
public static class IntroSocialMediaScene {
	public static void Build() {
		GUICamera guiCamera = Make.GuiCamera();
		IntroSocialMedia social = Make.Add<IntroSocialMedia>("IntroSocialMedia", null);
		social.guiCamera = guiCamera;
		social.txtStatus = Make.Text("Status", social.gameObject);
		// Only the cancel button's GameObject is kept, not its button component.
		social.cancel = Make.Button("Cancel", social.gameObject, social, "OnCancel").gameObject;

		social.prompt = Make.Object("Prompt", social.gameObject);
		social.ofTitleText = Make.Text("OF Title", social.prompt);
		social.ofDescText = Make.Text("OF Description", social.prompt);
		social.ofEnableFeint = Make.Button("OF Enable", social.prompt, social, "OnEnableFeint");
		social.ofIgnore = Make.Button("OF Ignore", social.prompt, social, "OnIgnoreFeint");

		social.prompt2 = Make.Object("Prompt 2", social.gameObject);
		social.ofgcTitleText = Make.Text("OFGC Title", social.prompt2);
		social.ofgcDescText = Make.Text("OFGC Description", social.prompt2);
		social.ofgcEnableFeint = Make.Button("OFGC Enable OpenFeint", social.prompt2, social, "OnEnableFeint");
		social.ofgcEnableGamecenter = Make.Button("OFGC Enable Game Center", social.prompt2, social, "OnEnableGameCenter");
		// Both prompts route to the same handler names, so OnEnableFeint and OnIgnoreFeint serve
		// the buttons of either group.
		social.ofgcIgnore = Make.Button("OFGC Ignore", social.prompt2, social, "OnIgnoreFeint");
	}
}

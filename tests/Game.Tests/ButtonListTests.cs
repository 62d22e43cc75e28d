/*
 * Builds a ButtonList from plain Labels and drives it directly with Draw, key holds and Update,
 * without loading a scene.
 */
using UnityEngine;
using Xunit;

public class ButtonListTests : Fresh {
	private static Label NewLabel(string text) {
		return new Label(text, new Rect(0, 0, 100, 20), text, Color.white, null, TextAnchor.UpperLeft);
	}

	[Fact]
	public void TheListDrawsItsLabels() {
		ButtonList list = new ButtonList();
		list.AddItem(NewLabel("Resume"));
		list.AddItem(NewLabel("Quit"));
		list.Draw();
		Assert.Equal(new[] { "Resume", "Quit" }, GUI.Drawn);
	}

	[Fact]
	public void TheArrowKeysWrapAndReturnClicksTheSelectedItem() {
		ButtonList list = new ButtonList();
		Label first = NewLabel("first");
		Label last = NewLabel("last");
		list.AddItem(first);
		list.AddItem(last);
		string clicked = null;
		last.onClickCallback = (item, evt) => clicked = item.name;

		// Keys are read on their release, the frame after the press.
		Input.HoldKey(KeyCode.UpArrow, 1);
		Engine.Frame();
		Engine.Frame();
		list.Update();
		Assert.True(last.isSelected);
		Assert.False(first.isSelected);

		Input.HoldKey(KeyCode.Return, 1);
		Engine.Frame();
		Engine.Frame();
		list.Update();
		Assert.Equal("last", clicked);
	}
}

/*
 * Checks two profile paths using the shared Game, Inner, LocalServer and Dialogs helpers. The
 * first test registers bare edit-window bodies in Resources.assets and wires a reflected Profile
 * object to three labels. It then drives each edit through Edit (open by the profile's routine,
 * type into the body's label, press OK) and waits until the window is shut, the network is idle
 * and the Common scene's touch collider is off. The second test checks that createSceneTorkAsync
 * still calls back when the leader's pair file is absent. Both tests restore what they changed,
 * then run frames so the Destroy calls take effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Data.Client;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using UnityEngine;
using Xunit;

public class ProfileTests
{
	[Fact]
	public void NameProducerNameAndIntroductionAreCheckedSentAndShown()
	{
		Game.Start();
		Game.CommonMarks();
		// The Common object's BoxCollider serves as the touch block; the idle check waits for it
		// to be disabled, so an edit only counts as finished once input is let through again.
		BoxCollider touchBlock = GameObject.Find("Common").GetComponent<BoxCollider>();
		GameObject screen = new GameObject("MenuCmn_CardInfo");
		string[] bodies = { "Etc_LinkWinM_NameEdit", "Etc_LinkWinM_ProducerEdit", "Etc_LinkWinM_Introduction" };
		try
		{
			using (new SignedInPlayer())
			using (LocalServer server = new LocalServer())
			using (Dialogs windows = new Dialogs())
			{
				// One handler serves both cases: a body containing "Bad" gets status 457 and any
				// other body gets 200.
				server.On("/api/player/name.json", r => (200, r.body.Contains("Bad") ? "{\"status_code\":457}" : "{\"status_code\":200}"));
				server.On("/api/player/producer.json", "{\"status_code\":200}");
				server.On("/api/player/profile.json", "{\"status_code\":200}");
				// The edit windows' bodies, and the profile tab's labels as its scroll set finds them.
				foreach (string body in bodies)
				{
					GameObject prefab = new GameObject(body);
					// The body is kept inactive because it is only a resource; Edit later finds
					// its label by the path built below and types into it.
					prefab.SetActive(false);
					// The introduction body uses Ctrl_Message/Label_Message, while the name and
					// producer bodies share Ctrl_Name/Label_Name, matching the label paths passed
					// to Edit.
					GameObject field = new GameObject(body.EndsWith("Introduction") ? "Ctrl_Message" : "Ctrl_Name");
					field.transform.SetParent(prefab.transform, false);
					new GameObject(body.EndsWith("Introduction") ? "Label_Message" : "Label_Name", typeof(UILabel)).transform.SetParent(field.transform, false);
					Resources.assets["Data/UI/Etc/" + body] = prefab;
				}
				MenuCmnCardInfo main = screen.AddComponent<MenuCmnCardInfo>();
				// Disabled so Unity runs neither its Start nor its Update; only the field the
				// Profile needs points at it.
				main.enabled = false;
				UILabel[] shown = Enumerable.Range(0, 3).Select(i => new GameObject("Label" + i, typeof(UILabel)).GetComponent<UILabel>()).ToArray();
				Array.ForEach(shown, l => l.transform.SetParent(screen.transform, false));
				// Profile is a nested type reached by name; its main and label fields are set by
				// reflection so the labels' text can be compared with the saved data at the end.
				object profile = Inner.New(Inner.T(typeof(MenuCmnCardInfo), "Profile"));
				Inner.Set(profile, "main", main, "uiName", shown[0], "uiProducerName", shown[1], "uiIntroduction", shown[2]);
				const string name = "Etc_NameEnter_WindowTitle";
				// The result of RunUntil is asserted each time, so an edit that never settles
				// fails the test rather than leaking into the next step.
				Func<string, bool> idle = key => Game.RunUntil(() => !windows.IsOpen(key) && !NetworkManager.isNetworkActive() && !touchBlock.enabled);

				// A name starting with a space stops at the check: the 457 window over the name window, nothing sent.
				Edit(windows, profile, "OpenNameEdit", name, "Ctrl_Name/Label_Name", " Mika");
				// The 457 window sits over the name window, so it is pressed first and the name
				// window is then shut by hand.
				windows.Press("error457", "01:Ok");
				windows.Press(name, "00:Shut");
				Assert.True(idle(name));
				// No request at all shows that the leading-space check happens before anything is
				// sent.
				Assert.Empty(server.requests);
				// A word the server refuses closes the name window; the 457 window's OK opens it again.
				Edit(windows, profile, "OpenNameEdit", name, "Ctrl_Name/Label_Name", "Bad");
				windows.Press("error457", "01:Ok");
				windows.Press(name, "00:Shut");
				Assert.True(idle(name));
				// The name keeps the value it had before, "P", so the refused word was not saved.
				Assert.Equal("P", DataManager.userData.player_name);

				Edit(windows, profile, "OpenNameEdit", name, "Ctrl_Name/Label_Name", "Mika");
				Assert.True(idle(name));
				// The producer edit reuses the name window's key and label path, so the same key
				// is waited on.
				Edit(windows, profile, "OpenProducerNameEdit", name, "Ctrl_Name/Label_Name", "Ren");
				Assert.True(idle(name));
				Edit(windows, profile, "OpenIntroductionEdit", "Etc_Introduction", "Ctrl_Message/Label_Message", "Hello");
				Assert.True(idle("Etc_Introduction"));
				Assert.Equal(("Mika", "Ren", "Hello"), (DataManager.userData.player_name, DataManager.userData.producer_name, DataManager.userData.self_introduction));
				Assert.Equal(new[] { "Mika", "Ren", "Hello" }, shown.Select(l => l.text));
				// Four requests in all: the refused "Bad" name, then Mika, Ren and Hello; the
				// leading-space name sent nothing.
				Assert.Equal(4, server.requests.Count);
				Assert.True(NoTouchManager.touchPermit);
			}
		}
		finally
		{
			foreach (string body in bodies)
			{
				// Only prefabs that were actually registered are removed and destroyed, so this
				// also works if the test stopped before the loop finished.
				if (Resources.assets.Remove("Data/UI/Etc/" + body, out UnityEngine.Object prefab))
				{
					UnityEngine.Object.Destroy(prefab);
				}
			}
			UnityEngine.Object.Destroy(screen);
			// Two frames let the destroyed objects go before the next test looks up objects by
			// name.
			Game.Frames(2);
		}
	}

	[Fact]
	public void TheProfileScreensTalkIsBuiltWhenTheLeadersPairFileIsMissing()
	{
		Game.Start();
		// The lost-file flag is saved here, then written back and applied with requiredInfoUpdate
		// in the finally block.
		byte lostFileCheck = DataManager.requiredInfoData.lostFileCheck;
		GameObject menu = new GameObject("MenuCmn");
		try
		{
			using (new SignedInPlayer())
			{
				// The menu's voice channels and the leader's solo lines; the voiced leader's pair file is not there.
				MenuCmn parent = menu.AddComponent<MenuCmn>();
				parent.enabled = false;
				// All four voice channels the menu holds are given an empty SoundCtl by field
				// name.
				Inner.Set(parent, "soloVoice", new MenuCmn.SoundCtl(), "pairTellVoice", new MenuCmn.SoundCtl(), "pairMineVoice", new MenuCmn.SoundCtl(), "pairOthersVoice", new MenuCmn.SoundCtl());
				CharacterCmn character = menu.AddComponent<CharacterCmn>();
				// An empty serif dictionary gives the leader no solo lines.
				Inner.Set(character, "menuCmn", parent, "_soloSerif", new SoloSerifData { serif = new Dictionary<string, SoloInData>() });
				// The profile screen's start waits for its talk lists, as Etc01Profile does.
				bool built = false;
				// The callback only sets built; the test passes only if the build reaches it
				// despite the missing pair file.
				character.createSceneTorkAsync(9010, () => built = true);
				Assert.True(Game.RunUntil(() => built));
			}
		}
		finally
		{
			UnityEngine.Object.Destroy(menu);
			Game.Frames(2);
			DataManager.requiredInfoData.lostFileCheck = lostFileCheck;
			DataManager.requiredInfoUpdate();
		}
	}

	/// <summary>Opens an edit window through the profile's button routine, types text into its label and presses OK.</summary>
	static void Edit(Dialogs windows, object profile, string open, string key, string label, string text)
	{
		Inner.Call(profile, open);
		windows.Opened(key);
		// Typing is done by setting the label's text directly, with the label found by path under
		// the window's body.
		WindowManager.bodyObject(key).transform.Find(label).GetComponent<UILabel>().text = text;
		windows.Press(key, "01:Ok");
	}
}

// The host's title scene: built in code from what its scripts look up. UserDataManager and
// LogoManager stand on objects of their own names; the buttons they share go to LogoManager, whose
// handlers read the saved data when pressed, but ReviewOk goes to UserDataManager's DataResetOk,
// which clears the trophies too; the others are reached with call. The older
// pieces sit on what they served: NewGame.cs on NewGame, DataReset on ReviewOk (RevText holds its
// Text beside the managers' TextMesh, RevOk is ReviewOk's label), BackupReset on its own object.
using UnityEngine;
using UnityEngine.UI;

namespace Example {
	public static class TitleScene {
		public static void Build () {
			Make.Common();
			Make.Sprite("logo", null, 0, 2.5f);
			Make.Sprite("logo_star", null, 1.5f, 3).gameObject.AddComponent<logo_star>();
			Make.Sprite("touchstart", null, 0, -4);

			// The opening walk: the walker turns into the UFO that flies off.
			OpeningAnime anime = Make.Sprite("OpeningAnime", null, 1.5f, 0).gameObject.AddComponent<OpeningAnime>();
			anime.ufo = Make.Art("ufo01");
			Make.Sprite("granp_walk", null, -0.42f, 0);
			Make.Sprite("dog_walk", null, -1.2f, 0);
			Make.Sprite("ufo01_152_17", null, 0, 6.285f);

			UserDataManager user = Make.Obj("UserDataManager").AddComponent<UserDataManager>();
			LogoManager logo = Make.Obj("LogoManager").AddComponent<LogoManager>();
			logo.geturl = "http://games.example/games/GameMaster/Login";

			// The greeting, and the name input below the screen.
			GameObject canvas = Make.Obj("UserNameCanvas", null, 0, 0.5f);
			canvas.AddComponent<Canvas>();
			user.UserNameField = Make.Text("NameText", canvas);
			GameObject nameInput = Make.Obj("NameInput", null, 0, -16);
			user.usernameinput = logo.usernameinput = nameInput.AddComponent<InputField>();
			Make.Text("NamePlaceholder", nameInput, "Handle Name", 0, 1);
			logo.dropdownage = Make.Obj("AgeDropdown", nameInput, 0, 0).AddComponent<Dropdown>();
			logo.togglegroupsex = Make.Obj("SexToggleGroup", nameInput, 0, -0.5f).AddComponent<ToggleGroup>();
			Toggle male = SexToggle("Male", logo.togglegroupsex, -1);
			SexToggle("Female", logo.togglegroupsex, 1);
			male.isOn = true;
			Make.Button("NameInputSend", nameInput, logo, "NameSet", null, 0, -1.5f);

			// The start menu and the reset question, off the screen until called.
			GameObject startMenu = Make.Obj("StartMenu", null, 0, -8);
			Make.Button("Continue", startMenu, logo, "ContinueOk", null, -3, 0);
			Button newGame = Make.Button("NewGame", startMenu, logo, "NewGameOk", null, 0, 0);
			newGame.gameObject.AddComponent<NewGame>();
			GameObject review = Make.Obj("ReviewMenu", null, 0, 8);
			Make.Mesh("RevText", review, "Reset saved data?", 0, 1).gameObject.AddComponent<Text>();
			Button reviewOk = Make.Button("ReviewOk", review, user, "DataResetOk", null, -1, 0);
			reviewOk.gameObject.AddComponent<DataReset>();
			Make.Text("RevOk", reviewOk.gameObject, "OK");
			Make.Button("ReviewNo", review, logo, "DataResetNo", null, 1, 0);

			// Links: the player's page, the news and the staff roll.
			GameObject pageButton = Make.Obj("UserPageViewButton", Make.Obj("UserPageView", null, -2, -5));
			Make.Button(pageButton, pageButton.AddComponent<userpageview>(), "OpenURL");
			GameObject link = Make.Obj("Link", null, 0, -5);
			test_url_view url = link.AddComponent<test_url_view>();
			Make.Button(link, url, "OpenURL");
			Make.Button("StaffRoll", null, url, "OpenStaffRollURL", null, 2, -5);

			// The high scores that BackupReset shows and clears on a press.
			GameObject backup = Make.Sprite("BackupReset", null, 10, 0).gameObject;
			backup.AddComponent<BackupReset>();
			for (int i = 1; i <= 11; i++) Make.Text("score" + i, backup, "", 0, 6 - i);
		}

		static Toggle SexToggle (string name, ToggleGroup group, float x) {
			Toggle toggle = Make.Obj(name, group.gameObject, x, 0).AddComponent<Toggle>();
			toggle.group = group;
			Make.Text("Label", toggle.gameObject, name.ToLower());
			return toggle;
		}
	}
}

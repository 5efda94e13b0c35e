// The host's map scene: built in code from what its scripts look up.
// Planets: MapSelectMenu1 holds the map nodes (Map0N with MapSelect, pressed through Map0N_mask);
// each planet's stages wait off screen in StageSelectMenuN (StageViewN, backN, StageK). A stage
// StageK (StageSelect, grey when locked) is pressed through its child StageK_button, the Button
// that MapSelectManager turns off while the stage is locked.
using UnityEngine;

namespace Example {
	public static class MapScene {
		public static void Build () {
			Make.Common();
			Make.Sprite("bg");
			StageManager stages = Make.Obj("StageManager").AddComponent<StageManager>();
			stages.mapcsvUrl = "http://www.eventhost.example/unity/map.csv";
			stages.stagecsvUrl = "http://www.eventhost.example/unity/stage.csv";
			stages.ABurl = "http://www.eventhost.example/AssetBundles/";
			stages.stagemanagertext = Make.Text("stagemanagertext", null, "", 0, 4);

			MapSelectManager manager = Make.Obj("MapSelectManager").AddComponent<MapSelectManager>();
			manager.trophy2 = Make.Art("trophy2");
			manager.trophy3 = Make.Art("trophy3");
			manager.planetclerflg1 = Make.Art("planetclerflg1");
			manager.planetclerflg2 = Make.Art("planetclerflg2");

			GameObject content = Make.Obj("MapSelectMenuContent", Make.Obj("MapSelectMenu1"));
			GameObject[] menus = new GameObject[4];
			for (int m = 1; m <= 3; m++) {
				GameObject node = Make.Obj("MapNode" + m, content, 2 * m - 5, 0);
				MapSelect map = Make.Image("Map0" + m, node).gameObject.AddComponent<MapSelect>();
				map.MapNum = m;
				map.ThisNum = 1;
				Make.Image("Map0" + m + "_name", node, 0, -1);
				Make.Button("Map0" + m + "_mask", node, map, "ButtonPush");
				Make.Sprite("MapFlg" + m, node, 0.5f, 0.5f).sprite = manager.planetclerflg1;

				menus[m] = Make.Obj("StageSelectMenu" + m, null, 6, 0);
				Make.Sprite("StageView" + m, menus[m]);
				StageSelectBack back = Make.Obj("back" + m, menus[m], -2, -4).AddComponent<StageSelectBack>();
				back.MapNum = m;
				back.PlanetNum = 1;
				Make.Button(back.gameObject, back, "ButtonPush");
			}
			Make.Obj("MapNode4", content, 3, 0);
			GameObject closed = Make.Obj("CloseMapNode", null, 3, 0);
			Make.Button(closed, closed.AddComponent<MapSelect>(), "NoPlanet");
			Make.Prefab("Prefabs/mapselect/CloseMapNode", closed);

			// stages 1-3 on planet 1, 4-6 on planet 2, 7-11 on planet 3
			for (int n = 1; n <= 11; n++) {
				int m = System.Math.Min((n + 2) / 3, 3), k = n - 3 * m + 2;
				GameObject stage = Make.Sprite("Stage" + n, menus[m], k - 2, k % 2 - 2).gameObject;
				StageSelect select = stage.AddComponent<StageSelect>();
				select.myNum = n;
				select.StageNum = m;
				Make.Button("Stage" + n + "_button", stage, select, "ButtonPush");
				StageClearFlgCheck flg = Make.Obj("Stage" + n + "_flg", stage).AddComponent<StageClearFlgCheck>();
				flg.StageNum = n;
				flg.Score = Make.Text("score" + n, stage, "", 0, -0.5f);
				Make.Sprite("trophy" + n, stage, 0.3f, 0.3f).sprite = Make.Art("trophy1");
			}

			Make.Obj("EventManager").AddComponent<EventManager>();
			Make.Obj("FadeIn").AddComponent<FadeIn>();
		}
	}
}

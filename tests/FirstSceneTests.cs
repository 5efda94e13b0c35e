/*
 * Drives the first scene through Play. With no saved username, a notice stays until StartButton is
 * pressed. A saved username moves on to the title scene by itself. Ads report ready at start.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests {
	public class FirstSceneTests {
		[Fact]
		public void NoSavedNameShowsTheNoticeAndStaysUntilStartIsPressed () {
			using (var p = new Play().Start()) {
				p.Do("wait 3");
				Assert.Equal("StartMenu", Engine.sceneName);
				Assert.Contains("world rankings", Play.Find("DialogText").GetComponent<Text>().text);
				p.Do("click DialogClose", "wait 1");
				Assert.Null(Play.Find("Dialog01"));
				Assert.Equal("StartMenu", Engine.sceneName);
				p.Do("click StartButton", "wait 1.5");
				Assert.Equal("02_title160401", Engine.sceneName);
			}
		}

		[Fact]
		public void SavedNameOpensTheTitleByItself () {
			// Play is built without Start, so the username lands in its fresh PlayerPrefs file
			// before the first scene reads it.
			using (var p = new Play()) {
				PlayerPrefs.SetString("username", "kaz");
				p.Start().Do("wait 3");
				Assert.Null(Play.Find("Dialog01"));
				Assert.Equal("02_title160401", Engine.sceneName);
			}
		}

		[Fact]
		public void AdsAreInitializedAtStart () {
			using (var p = new Play().Start()) {
				p.Do("wait 0.1");
				Assert.True(p.Logged("Advertisement initialized"));
				Assert.True(UnityEngine.Advertisements.Advertisement.IsReady());
			}
		}
	}
}

/*
 * Checks single rules behind the menu: news line wrapping through a private method, where
 * scrolling and dragging leave the level list, and that Sequence gives each index once per round.
 * Each test starts from the fresh scene the base class builds.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests : MenuTest {
	[Fact]
	public void LineBreakWrapsAtTheLastSpaceAndBreaksLongWords() {
		News news = Object.FindObjectOfType(typeof(News)) as News;
		string fortyNine = new string('a', 49);
		// A 49-letter word at width 47 stays whole. At width 8 the break comes after "bbb " and
		// keeps its space. Twelve letters at width 5 split as 5, 5 and 2.
		Assert.Equal(fortyNine, CallPrivate(news, "LineBreak", fortyNine, 47));
		Assert.Equal("aaa bbb \nccc", CallPrivate(news, "LineBreak", "aaa bbb ccc", 8));
		Assert.Equal("aaaaa\naaaaa\naa", CallPrivate(news, "LineBreak", "aaaaaaaaaaaa", 5));
	}
	
	[Fact]
	public void ScrollToLevelCentresTheLevelWithinTheList() {
		// Ten secret taps unlock every level, so the whole list is shown.
		for(int i = 0; i < 10; i++) {
			MenuScene.Tap("unlockAllLevelsSecret");
		}
		LevelSelect.Singleton.FindAndChangeToLevel("Switchbacks");
		MenuScene.Tap("startgame");
		// The list spans y 140 to 660, so a centred level has its y at 140 + 520 / 2 = 400. Fuzzy
		// Ferry instead has its bottom edge at 660.
		Assert.Equal(140f + 520f / 2f, Drawn("Switchbacks").y);
		
		MenuScene.Tap("backtomenu");
		LevelSelect.Singleton.FindAndChangeToLevel("Fuzzy Ferry");
		MenuScene.Tap("startgame");
		Assert.Equal(140f + 520f, Drawn("Fuzzy Ferry").yMax);
	}
	
	[Fact]
	public void DraggingStopsAtBothEndsOfTheList() {
		MenuScene.Tap("startgame");
		MenuScene.Drag(100f, 600f, -600f);
		MenuScene.Wait(2f);
		// Dragging up 600 from y 600 runs into the end of the list; once settled, River Valley
		// sits at 140 + 520 - 60 - 150 = 450.
		Assert.Equal(140f + 520f - 60f - 150f, Drawn("River Valley").y);
		
		MenuScene.Drag(100f, 200f, 450f);
		MenuScene.Wait(2f);
		// Dragging back down 450 stops at the top, with Border Town at the list top of 140.
		Assert.Equal(140f, Drawn("Border Town").y);
	}
	
	[Fact]
	public void SequenceGivesEachIndexOnceBeforeAnyRepeats() {
		Sequence sequence = new Sequence(4);
		for(int round = 0; round < 2; round++) {
			HashSet<int> drawn = new HashSet<int>();
			for(int i = 0; i < 4; i++) {
				drawn.Add(sequence.GetNext());
			}
			// Each round of four draws must give 0 to 3 exactly once, and the second round shows
			// that drawing starts over once every index is used.
			Assert.Equal(new HashSet<int> { 0, 1, 2, 3 }, drawn);
		}
	}
}

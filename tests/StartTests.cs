/*
 * Checks that a new game lists a Story button and that pressing it initializes the map menu.
 */
using Xunit;

public class StartTests {
	[Fact]
	public void LoadingSceneLeadsToTheMainMenuWhoseStoryOpensTheMap() {
		using (GameRun game = new GameRun()) {
			Assert.Contains("Button \"Story\"", game.Do("gui"));
			Assert.Contains("Map menu initialized.", game.Do("press Story", "run 2"));
		}
	}
}

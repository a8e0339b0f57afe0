using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void FirstStartWithoutSteamAsksForTheNameAndSavesIt()
        {
            using var run = new GameRun();
            InputField query = GameRun.Find<InputField>("NameQuery");
            Assert.Matches("^XenoBlaster[0-9]+$", query.text);

            run.Do("type NameQuery Alice");
            run.Do("click NameOK");

            Assert.Equal("Alice", PlayerPrefs.GetString("playerName"));
            Assert.Equal("Alice", GameRun.Find<InputField>("SettingsNameInput").text);
            Assert.Null(GameObject.Find("NameQuery"));

            run.Boot();
            Assert.Null(GameObject.Find("NameQuery"));
            Assert.Equal("Alice", GameRun.Find<InputField>("SettingsNameInput").text);
        }
    }
}

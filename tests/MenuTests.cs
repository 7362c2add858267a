using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void MainMenuPanelsOpenAndExitQuits()
        {
            using Play play = new Play();
            string shown = play.Do("click Settings\nscreen");
            Assert.Contains("SettingsPanel", shown);
            Assert.Contains("[quit]", play.Do("click SettingsBack\npress Escape\nclick ExitYes"));
            Assert.True(play.Host.Quit);
        }
    }
}

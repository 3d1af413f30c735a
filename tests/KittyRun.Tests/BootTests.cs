/*
 * Checks that the one game GameDriver.Run shares, booted once before any test, ran past the logo
 * screen's 300 frames and settled on the start screen with resources enabled, a font loaded and a
 * storage device chosen.
 */
using KittyRun.Engine;
using Xunit;

namespace KittyRun.Tests
{
    public class BootTests
    {
        [Fact]
        public void BootPassesTheLogoAndLoadingScreensToTheStartScreen()
        {
            GameDriver.Run(game =>
            {
                // The logo screen alone lasts 300 frames.
                Assert.True(GameDriver.BootFrames > 300);
                Assert.IsType<StartMenuScreen>(GameDriver.BootScreen);
                Assert.Equal(1, game.Settings()["resources_enabled"]);
                Assert.NotNull(GameDriver.Field<ResourceLibrary>(game, "mResources").GetFont(0));
                Assert.NotNull(KittyRunGame.mStorageManager.Device);
            });
        }
    }
}

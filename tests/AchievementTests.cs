// Achievements and the game services' status helper.
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AchievementTests
    {
        // Opens the LNER A4's firebox from its cab the given number of times.
        static Play OpenFirebox(int openings)
        {
            Play play = DrivingTests.Level("Desert");
            // Engine 24 followed by ChangeEngine selects the engine after it, as 11 becomes 12 in
            // the driving tests. One ChangeCamera gives the first view, which the camera test
            // shows is Inside. The cursor then goes to 960, 540, the middle of the screen, where
            // every click below lands.
            play.Run("set TrainController.SelectedEngine 24", "call GUIController.ChangeEngine", "call GUIController.ChangeCamera", "mouse 960 540");
            // One opening is a single press and release. The count openings * 2 - 1 gives three
            // clicks for two openings and five for three, and each press and each release is
            // followed by one frame.
            for (int i = 0; i < openings * 2 - 1; i++)
                play.Run("down", "frames 1", "up", "frames 1");
            return play;
        }

        [Fact]
        public void EarnedAchievementsAreSavedLoadedAfterARestartAndDeleted()
        {
            // One opening earns Fire Man, worth 5 points, and saves it in PlayerPrefs under the
            // title itself.
            Play play = OpenFirebox(1);
            Assert.True(AchievementStatus.isAchievementEarned("Fire Man"));
            Assert.Equal(5, AchievementStatus.TotalPoints);
            Assert.Contains("Fire Man = True", play.Run("pref Fire Man"));
            // After the restart, the points and the firebox count return only from PlayerPrefs,
            // read when the Achievements scene loads.
            play.Restart();
            Assert.Contains("TotalAchievementPoints: 5", play.Run("load Achievements", "show"));
            // Index 19 is Fire Man: the page test finds it in slot 1 of the page that starts at
            // 18.
            Assert.True(AchievementStatus.AchievementList[19].Earned);
            Assert.Equal(1, AchievementStatus.FireBoxCount);
            // Deleting through the screen's controller removes the title and counter keys and also
            // zeroes the count held in memory, so the next restart shows 0 points.
            play.Run("call AchievementController.DeleteAllAchievements");
            Assert.False(PlayerPrefs.HasKey("Fire Man"));
            Assert.False(PlayerPrefs.HasKey("FireBoxCount"));
            Assert.Equal(0, AchievementStatus.FireBoxCount);
            play.Restart();
            Assert.Contains("TotalAchievementPoints: 0", play.Run("load Achievements", "show"));
        }

        [Fact]
        public void EarningMatchesTheTitleStartOnceAndTotalsThePoints()
        {
            new Play();
            // A title is earned when it starts with the given text, so Fire earns Fire Man but, as
            // the last assertion shows, not Fire Master.
            AchievementStatus.EarnAchievements("Fire");
            Assert.True(AchievementStatus.AchievementList.Single(a => a.Earned).AchievementTitle == "Fire Man");
            // Earning Fire Man again adds nothing and an unmatched text earns nothing, so the
            // total stays 5. Train Master then adds 25, giving 30.
            AchievementStatus.EarnAchievements("Fire Man");
            AchievementStatus.EarnAchievements("Nothing like it");
            Assert.Equal(5, AchievementStatus.CalculateTotalPoints());
            AchievementStatus.EarnAchievements("Train Master");
            Assert.Equal(30, AchievementStatus.CalculateTotalPoints());
            // Train Master, last in the list, is earned but not reported, and its key, the title
            // followed by Reported, holds the string False.
            Assert.False(AchievementStatus.AchievementList.Last().Reported);
            Assert.Equal("False", PlayerPrefs.GetString("Train MasterReported"));
            Assert.False(AchievementStatus.isAchievementEarned("Fire Master"));
        }

        [Fact]
        public void DeletingClearsEverySavedValue()
        {
            // Loading Menu3d writes defaults such as Slider, so the deletion must also remove keys
            // that achievements never wrote.
            Play play = new Play("Menu3d");
            AchievementStatus.EarnAchievements("Backcoupler");
            AchievementStatus.PassengerCity = true;
            AchievementStatus.SaveAchievements();
            AchievementStatus.DeleteAllAchievments();
            Assert.False(PlayerPrefs.HasKey("Backcoupler"));
            Assert.False(PlayerPrefs.HasKey("PassengerCity"));
            Assert.False(PlayerPrefs.HasKey("Slider"));
            Assert.False(AchievementStatus.isAchievementEarned("Backcoupler"));
        }

        [Fact]
        public void PagesOfSixWrapWithEarnedColours()
        {
            Play play = OpenFirebox(1);
            // Before any paging, slot 0 holds Baby Steps and slot 5 a 25-point achievement.
            string shown = play.Run("load Achievements", "show");
            Assert.Contains("AchievementTitles0: Baby Steps", shown);
            Assert.Contains("AchievementValues5: 25", shown);
            Assert.Contains("More Toys False", shown);
            AchievementController screen = play.Find<AchievementController>();
            // Three pages of six move the display to index 18. There Fire Man sits in slot 1,
            // drawn yellow as earned, while slot 2 is grey.
            for (int i = 0; i < 3; i++)
                play.Run("call AchievementController.NextPage");
            Assert.Equal("Fire Man", screen.AchievementTitles[1].text);
            Assert.Equal(Color.yellow, screen.AchievementImage[1].color);
            Assert.Equal(Color.grey, screen.AchievementImage[2].color);
            Assert.Contains("TotalAchievementPoints: 5", play.Run("show"));
            // Three more pages reach 36, the last page. NextPage wraps it to 0, PrevPage from 0
            // wraps back to 36, and the next PrevPage steps back six to 30.
            for (int i = 0; i < 3; i++)
                play.Run("call AchievementController.NextPage");
            Assert.Equal(36, screen.DisplayIndex);
            Assert.True(screen.AchievementImage[5].enabled);
            play.Run("call AchievementController.NextPage");
            Assert.Equal(0, screen.DisplayIndex);
            play.Run("call AchievementController.PrevPage");
            Assert.Equal(36, screen.DisplayIndex);
            play.Run("call AchievementController.PrevPage");
            Assert.Equal(30, screen.DisplayIndex);
            Assert.Contains("Scene: Menu3d", play.Run("call AchievementController.BackToMenu", "frames 1"));
        }

        [Fact]
        public void EachNewAchievementPopsUpOnceForFourSeconds()
        {
            // The popup shows in the frame of the click.
            Play play = OpenFirebox(1);
            AchievementMessage popup = play.Find<AchievementMessage>();
            // The popup takes its title, points and description from the earned achievement and
            // sets its Reported key to True.
            Assert.True(popup.MessageBox.activeSelf);
            Assert.Equal("Fire Man", popup.AchievementTitle.text);
            Assert.Equal("5", popup.AchievementValue.text);
            Assert.Equal("Open a steam engine firebox", popup.AchievementDescription.text);
            Assert.Equal("True", PlayerPrefs.GetString("Fire ManReported"));
            // At 3.9 seconds it is still up and by 4.1 it is gone. A further second logs no second
            // Found Achievement, since Fire Man is already reported.
            play.Run("wait 3.9");
            Assert.True(popup.MessageBox.activeSelf);
            play.Run("wait 0.2");
            Assert.False(popup.MessageBox.activeSelf);
            Assert.DoesNotContain("Found Achievement", play.Run("wait 1"));
            Assert.False(popup.MessageBox.activeSelf);
        }

        [Fact]
        public void PositiveStatusesAreSuccess()
        {
            // Success and SuccessWithStale count as success; the error and timeout statuses don't.
            Assert.True(CommonTypesUtil.StatusIsSuccess(ResponseStatus.Success));
            Assert.True(CommonTypesUtil.StatusIsSuccess(ResponseStatus.SuccessWithStale));
            Assert.False(CommonTypesUtil.StatusIsSuccess(ResponseStatus.InternalError));
            Assert.False(CommonTypesUtil.StatusIsSuccess(ResponseStatus.Timeout));
        }
    }
}

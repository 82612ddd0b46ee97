/*
 * Drives the quest screens as a player would. Each test logs in one of the prepared accounts, taps
 * buttons and flips toggles through text commands sent to GameSession.Run, then polls the rendered
 * screen text and the client model until the expected change appears or ten seconds pass. Rewards
 * are checked as exact differences in gold, food, turns or cash read before and after the action.
 * Refusals are checked by the server's error screen. When a wait fails, the current screen dump
 * becomes the assertion message, so the failure shows what was on screen.
 */
using System;
using System.Linq;
using Xunit;
using static GameSession;

/// <summary>
/// Quests (J37-J39), the newbie guide and suggestion bar (J40), the tutorial and its quiz (J41) and the game guide
/// (J42), driven as a player through the screens the code opens, against the server stand-in. The account "quester"
/// holds quests of every line (a finished main, goal, newbie and daily quest, two time-limited quests, 4 daily
/// quests done, 5 cash); "novice" has not started the tutorial, "scholar" finished it without the quiz reward.
/// </summary>
[Collection("Engine")]
public class QuestJobsTests {
    /// <summary>
    /// Logs in and returns the session, which the caller owns and disposes through using.
    /// </summary>
    static GameSession LogIn(string account, string password) {
        var session = new GameSession();
        session.LogIn(account, password);
        return session;
    }

    /// <summary>
    /// Waits for a rendered title line and not just the screen, so later reads see a filled list.
    /// The defaults pick the account that holds quests of every line.
    /// </summary>
    static GameSession OpenQuests(string account = "quester", string password = "quest123") {
        var session = LogIn(account, password);
        session.Run("call HomeUI.ShowQuest");
        Assert.True(session.WaitFor(() => ScreenOf(session, "QuestUI").Contains("text title:"), 10f), session.Run("screen"));
        return session;
    }

    [Fact]
    public void J37_MainAndGoalQuestsClaimTheirRewardAndMoveOnToTheNextQuest() {
        using (var session = OpenQuests()) {
            string main = ScreenOf(session, "QuestUI");
            // Row 0 is the newbie quest, then the finished main quest first.
            Assert.Contains("Upgrade a building", main);
            Assert.Contains("Upgrade the headquarters", main);
            // Gold is read before the claim so the reward can be checked as an exact difference of
            // 1000.
            long gold = Model(session).GameModel.Gold;

            // Row 0 is the newbie quest, so cell #1 is the finished main quest.
            session.Run("call QuestTabMain.GetReward MainQuestCell#1");
            // The claimed quest leaving the list shows the server has answered. The next quest of
            // the line, Upgrade a farm, takes its place.
            Assert.True(session.WaitFor(() => !ScreenOf(session, "QuestUI").Contains("Upgrade the headquarters"), 10f), session.Run("screen"));
            Assert.Equal(gold + 1000, Model(session).GameModel.Gold);
            Assert.Contains("Upgrade a farm", ScreenOf(session, "QuestUI"));
            // The reward panel shows the gold; its Confirm closes it.
            Assert.Contains("text amount: \"1,000\"", ScreenOf(session, "GiftCodeRewardsUI"));
            session.Run("call GiftCodeRewardsUI.HideGiftRewards");
            Assert.True(session.WaitFor(() => !session.Has("GiftCodeRewardsUI"), 10f), session.Run("screen"));

            // Switching to the goal tab re-renders the list, and the claimable goal shows full
            // progress of 2/2.
            session.Run("set QuestUI.toggleAchievement on");
            string goal = ScreenOf(session, "QuestUI");
            Assert.Contains("Own two castles", goal);
            Assert.Contains("text progress: \"2/2\"", goal);
            gold = Model(session).GameModel.Gold;
            session.Run("call QuestTabGoal.GetReward GoalQuestCell#0");
            // The follow-up goal keeps the progress already made, so it starts at 2/3 rather than
            // 0/3, and the claim pays 2000 gold.
            Assert.True(session.WaitFor(() => ScreenOf(session, "QuestUI").Contains("Own three castles"), 10f), session.Run("screen"));
            Assert.Contains("text progress: \"2/3\"", ScreenOf(session, "QuestUI"));
            Assert.Equal(gold + 2000, Model(session).GameModel.Gold);
        }
    }

    [Fact]
    public void J37_AnUnfinishedQuestIsRefusedByTheServer() {
        using (var session = OpenQuests()) {
            // Quest 2 (40 of 100 done): its cell offers no claim; a request for it gets the server's refusal.
            bool? result = null;
            // The call goes straight to the network flow, past the cell that offers no claim, so
            // only the server's check can refuse it. The callback's result is left unread.
            session.Driver.Flow.NET_GetQuestReward(1, 2, 2, ok => result = ok);
            Assert.True(session.WaitForScreen("serverErrorUI"), session.Run("screen"));
            Assert.Contains("The quest is not finished yet", ScreenOf(session, "serverErrorUI"));
            Assert.Contains(2, Model(session).Activity.QuestLines[1].ActiveGroups.Dictionary.Keys);
        }
    }

    [Fact]
    public void J38_DailyQuestRewardAndTheBonusChestOnceFiveAreDone() {
        using (var session = OpenQuests()) {
            session.Run("set QuestUI.toggleDaily on");
            string daily = ScreenOf(session, "QuestUI");
            // Four of ten daily quests are done before the claim. Claiming one moves the counter
            // to 5/10 and drops that quest from the list.
            Assert.Contains("Progress: 4/10", daily);
            Assert.Contains("Recruit soldiers", daily);
            Assert.Contains("Train soldiers", daily);

            session.Run("call QuestTabDaily.GetReward DailyQuestCell#0");
            Assert.True(session.WaitFor(() => ScreenOf(session, "QuestUI").Contains("Progress: 5/10"), 10f), session.Run("screen"));
            Assert.DoesNotContain("Recruit soldiers", ScreenOf(session, "QuestUI"));

            // Chest 2 needs 10: its dialog says so and its button is off.
            session.Run("call QuestTabDaily.ShowReward2");
            Assert.True(session.WaitFor(() => ScreenOf(session, "DailyRewardBonusUI").Contains("Finish 10 daily quests"), 10f), session.Run("screen"));
            // The button's state is read from the live component rather than the screen text. With
            // 5 of 10 done, chest 2 must not be takeable.
            var bonus = UnityEngine.Object.FindObjectsOfType<DailyRewardBonusUI>()[0];
            Assert.False(bonus.button.GetComponent<UnityEngine.UI.Selectable>().interactable);
            session.Run("call DailyRewardBonusUI.Close");
            Assert.True(session.WaitFor(() => !session.Has("DailyRewardBonusUI"), 10f));

            // Chest 1 (5 done): 30 turns.
            int turns = Model(session).GameModel.Turn;
            session.Run("call QuestTabDaily.ShowReward1");
            Assert.True(session.WaitForScreen("DailyRewardBonusUI"), session.Run("screen"));
            Assert.Contains("text rewardTurn: \"30\"", ScreenOf(session, "DailyRewardBonusUI"));
            session.Run("call DailyRewardBonusUI.ReceiveRewards");
            Assert.True(session.WaitFor(() => !session.Has("DailyRewardBonusUI"), 10f), session.Run("screen"));
            // The taken chest's number, 1, is recorded in GotLargeDailyQuestReward.
            Assert.Contains(1, Model(session).Activity.GotLargeDailyQuestReward.CopyValues);
            Assert.True(Model(session).GameModel.Turn >= turns + 30);
        }
    }

    [Fact]
    public void J37_J38_TheQuestTabsAreOneGroupSoOneTapShowsEachTab() {
        using (var session = OpenQuests()) {
            // Each toggle is set on in turn, and the group alone must turn the previous one off.
            // The dump lists the toggles in order, so the exact two-line fragment pins both states
            // at once.
            session.Run("set QuestUI.toggleDaily on");
            Assert.Contains("Progress: 4/10", ScreenOf(session, "QuestUI"));
            // Back to the main tab: the daily one turns off.
            session.Run("set QuestUI.toggleMain on");
            string main = ScreenOf(session, "QuestUI");
            Assert.Contains("Upgrade the headquarters", main);
            Assert.DoesNotContain("Progress: 4/10", main);
            Assert.Contains("toggle toggleMain: on\n  toggle toggleDaily: off", main);
            session.Run("set QuestUI.toggleAchievement on");
            Assert.Contains("Own two castles", ScreenOf(session, "QuestUI"));
            session.Run("set QuestUI.toggleDaily on");
            Assert.Contains("Progress: 4/10", ScreenOf(session, "QuestUI"));
        }
    }

    [Fact]
    public void J38_TheServerRefusesAChestBeforeItsQuestsAreDone() {
        using (var session = OpenQuests()) {
            // Asks for chest 2 with only 5 daily quests done. The callback is empty, so only the
            // error screen and the untouched model are checked.
            session.Driver.Flow.NET_GetDailyQuestRewardsBonus(2, response => { });
            Assert.True(session.WaitForScreen("serverErrorUI"), session.Run("screen"));
            Assert.Contains("Finish 10 daily quests first", ScreenOf(session, "serverErrorUI"));
            Assert.Empty(Model(session).Activity.GotLargeDailyQuestReward.CopyValues);
        }
    }

    [Fact]
    public void J39_AHeroGoesOnATimedQuestThenTheOtherWaits() {
        using (var session = OpenQuests()) {
            session.Run("set QuestUI.toggleTimeLimit on");
            string tab = ScreenOf(session, "QuestUI");
            Assert.Contains("Guard the border", tab);
            Assert.Contains("Escort a caravan", tab);
            // Food is read before the quest. The 800 food lands as soon as the hero is sent, not
            // when the 30 minutes end.
            long food = Model(session).GameModel.Food;

            session.Run("call QuestTabTimeLimit.DoQuest TimeLimitQuestCell#0");
            Assert.True(session.WaitForScreen("QuestAssignHeroUI"), session.Run("screen"));
            Assert.Contains("Guard the border", ScreenOf(session, "QuestAssignHeroUI"));
            // A chosen hero shows its name on the dialog.
            session.Run("call QuestAssignHeroUI.SelectHeroCell HeroSelectCell#1");
            Assert.Contains("text heroName:", ScreenOf(session, "QuestAssignHeroUI"));
            session.Run("call QuestAssignHeroUI.Confirm");
            // Waits for both the dialog to close and the quest to leave the list before the food
            // is read.
            Assert.True(session.WaitFor(() => !session.Has("QuestAssignHeroUI") && !ScreenOf(session, "QuestUI").Contains("Guard the border"), 10f), session.Run("screen"));
            Assert.Equal(food + 800, Model(session).GameModel.Food);
            // The line now waits the quest's 30 minutes: the other quest shows the running timer.
            Assert.Contains("text runningTimer: \"0:", ScreenOf(session, "QuestUI"));
        }
    }

    [Fact]
    public void J39_NoHeroChosenIsRefusedAndSkippingWithoutTheCashShowsTheCodesMessage() {
        using (var session = OpenQuests()) {
            session.Run("set QuestUI.toggleTimeLimit on");
            session.Run("call QuestTabTimeLimit.DoQuest TimeLimitQuestCell#0");
            Assert.True(session.WaitForScreen("QuestAssignHeroUI"), session.Run("screen"));
            // With no hero selected, the server's error screen opens over the dialog, which stays
            // open.
            session.Run("call QuestAssignHeroUI.Confirm");
            Assert.True(session.WaitForScreen("serverErrorUI"), session.Run("screen"));
            Assert.Contains("Choose a hero for the quest", ScreenOf(session, "serverErrorUI"));
            Assert.True(session.Has("QuestAssignHeroUI"));
            // Dismisses the error so the next taps reach the hero dialog.
            session.Run("call MessageUI.Confirm");

            session.Run("call QuestAssignHeroUI.SelectHeroCell HeroSelectCell#0");
            session.Run("call QuestAssignHeroUI.Confirm");
            Assert.True(session.WaitFor(() => !session.Has("QuestAssignHeroUI"), 10f), session.Run("screen"));
            // Skipping the 30 minutes costs DataHelper.CashToSkipDelayQuest: one cash a started 5 minutes.
            Assert.Equal(6, DataHelper.CashToSkipDelayQuest(1800));
            // 1800 s is six 5-minute blocks, 1800 / 300 = 6. Zero seconds left still costs 1, so a
            // skip never costs less than one cash.
            Assert.Equal(1, DataHelper.CashToSkipDelayQuest(0));
            session.Run("call QuestTabTimeLimit.SkipDelayTime");
            Assert.True(session.WaitForScreen("ConfirmCashUI"), session.Run("screen"));
            // About 1800 s are left (a second either way between the clocks).
            Assert.Matches("text textCash: \"[67]\"", ScreenOf(session, "ConfirmCashUI"));
            session.Run("call ConfirmCashUI.Confirm");
            // The role holds 5 cash: the client's own check stops the request.
            Assert.True(session.WaitFor(() => ScreenOf(session, "MessageUI").Contains("Not enough Gems."), 10f), session.Run("screen"));
            // Cash is still 5, so the refused skip took nothing.
            Assert.Equal(5, Model(session).GameModel.Cash);
        }
    }

    [Fact]
    public void J40_TheSuggestionBarShowsTheNewbieQuestAndClaimsIt() {
        // Logs in without opening quests, since the suggestion bar is on the home screen.
        using (var session = LogIn("quester", "quest123")) {
            string home = ScreenOf(session, "HomeUI");
            // The finished newbie quest shows in green on the bar.
            Assert.Contains("text detail: \"<color=#4AEE41FF>Upgrade a building</color>\"", home);
            long gold = Model(session).GameModel.Gold;
            // Claiming from the bar pays 500 gold and moves the bar on to the next newbie quest,
            // Research, whose id is 52.
            session.Run("call HomeUI.ShowNewBieGuideQuest");
            Assert.True(session.WaitFor(() => ScreenOf(session, "HomeUI").Contains("text detail: \"Research\""), 10f), session.Run("screen"));
            Assert.Contains("Start a research at the academy.", ScreenOf(session, "HomeUI"));
            Assert.Equal(gold + 500, Model(session).GameModel.Gold);
            Assert.Equal(52, Model(session).GetCurrentNewbieQuest().QuestId);

            // The suggestion toggle of the main tab hides the bar while the newbie quests last.
            session.Run("call HomeUI.ShowQuest");
            Assert.True(session.WaitForScreen("QuestUI"), session.Run("screen"));
            // The toggle's effect is read from the flow's own flag rather than from the home
            // screen.
            session.Run("set QuestTabMain.suggestQuest off");
            Assert.False(session.Driver.Flow.IsShowQuestSuggestion());
        }
    }

    [Fact]
    public void J41_ANewRolePlaysTheTutorialTalkToTheEndAndSavesItsSteps() {
        // "novice" has no tutorial step yet, so login leads straight into the tutorial talk.
        using (var session = LogIn("novice", "novice123")) {
            Assert.True(session.WaitFor(() => ScreenOf(session, "tutorialStepUI").Contains("Welcome, my lord"), 10f), session.Run("screen"));
            // The first tap ends the writing effect, the second goes on.
            session.Run("call TutorialStepUI.TalkNext");
            session.Run("call TutorialStepUI.TalkNext");
            Assert.True(session.WaitFor(() => ScreenOf(session, "tutorialStepUI").Contains("Build up your castles"), 10f), session.Run("screen"));
            // The wait allows the step save of 1 to arrive after the text has already changed.
            Assert.True(session.WaitFor(() => Model(session).IndexModel.TutorialStep == 1, 10f));
            session.Run("call TutorialStepUI.TalkNext");
            session.Run("call TutorialStepUI.TalkNext");
            // Step 1000 ends the tutorial and offers the quiz, the reward not being taken.
            Assert.True(session.WaitFor(() => Model(session).IndexModel.TutorialStep == 1000 && session.Has("TutorialTestUI"), 10f), session.Run("screen"));
            // The talk screen is gone once the quiz is offered.
            Assert.False(session.Has("tutorialStepUI"));
        }
    }

    [Fact]
    public void J41_TheQuizPassedWithFiveRightAnswersGivesItsReward() {
        using (var session = LogIn("scholar", "scholar123")) {
            Assert.True(session.WaitForScreen("TutorialTestUI"), session.Run("screen"));
            long cash = Model(session).GameModel.Cash;
            session.Run("call TutorialTestUI.DoTest");
            // For each of the five questions, the test finds the shown question in
            // TutorialTestInfo and picks whichever of the two answer slots holds its TrueAnswer.
            // It checks which slot holds the answer instead of assuming one.
            for (int i = 0; i < 5; i++) {
                var quiz = UnityEngine.Object.FindObjectsOfType<TutorialTestUI>()[0];
                TutorialTestInfo info = TutorialTestInfo.mapInfo.Values.First(q => q.Question == quiz.question.text);
                Assert.Contains("text question: \"" + info.Question + "\"", ScreenOf(session, "TutorialTestUI"));
                session.Run(quiz.answer1.text == info.TrueAnswer ? "set TutorialTestUI.toggleAnswer1 on" : "set TutorialTestUI.toggleAnswer2 on");
                session.Run("call TutorialTestUI.ShowNextQuestion");
            }
            // The result group shows only after the fifth right answer, and SubmitPassed then
            // claims 50 cash.
            Assert.True(UnityEngine.Object.FindObjectsOfType<TutorialTestUI>()[0].objGroupResult.activeSelf, session.Run("screen"));
            session.Run("call TutorialTestUI.SubmitPassed");
            Assert.True(session.WaitFor(() => Model(session).IndexModel.GotTutorialReward && !session.Has("TutorialTestUI"), 10f), session.Run("screen"));
            Assert.Equal(cash + 50, Model(session).GameModel.Cash);
        }
    }

    [Fact]
    public void J41_AQuestionLeftUnansweredFailsTheQuizAndGivesNoReward() {
        using (var session = LogIn("scholar", "scholar123")) {
            Assert.True(session.WaitForScreen("TutorialTestUI"), session.Run("screen"));
            long cash = Model(session).GameModel.Cash;
            session.Run("call TutorialTestUI.DoTest");
            // Moving on with no answer chosen shows the retry group instead of the result.
            session.Run("call TutorialTestUI.ShowNextQuestion");
            var quiz = UnityEngine.Object.FindObjectsOfType<TutorialTestUI>()[0];
            Assert.True(quiz.objGroupRetry.activeSelf);
            Assert.False(quiz.objGroupResult.activeSelf);
            session.Run("call TutorialTestUI.SubmitCancel");
            // Cancelling still sets GotTutorialReward and closes the quiz, while cash stays the
            // same.
            Assert.True(session.WaitFor(() => Model(session).IndexModel.GotTutorialReward && !session.Has("TutorialTestUI"), 10f), session.Run("screen"));
            Assert.Equal(cash, Model(session).GameModel.Cash);
        }
    }

    [Fact]
    public void J42_TheGameGuideShowsEachGroupsHeadersAndTheirContent() {
        using (var session = LogIn("quester", "quest123")) {
            session.Run("call HomeUI.ShowGameGuide");
            // Waiting for a header line rather than the screen means the first tab's headers are
            // rendered.
            Assert.True(session.WaitFor(() => ScreenOf(session, "GameGuideUI").Contains("text header:"), 10f), session.Run("screen"));
            string guide = ScreenOf(session, "GameGuideUI");
            Assert.Contains("text header: \"Getting started\"", guide);
            Assert.Contains("text header: \"Castles\"", guide);
            // With no header picked, the first tab shows the content of guide entry 1, looked up
            // through TextData rather than written out.
            Assert.Contains(TextData.getGuideText(GuideTabInfo.mapInfo[1].ContentStart), guide);

            // The second tab replaces the first tab's headers.
            session.Run("set GameGuideUI.toggles[1] on");
            guide = ScreenOf(session, "GameGuideUI");
            Assert.Contains("text header: \"Heroes\"", guide);
            Assert.DoesNotContain("Getting started", guide);
            // The second header row of this tab shows guide entry 4's content.
            session.Run("call GameGuideTab.SelectHeaderCell GameGuideHeaderRow#1");
            Assert.Contains(TextData.getGuideText(GuideTabInfo.mapInfo[4].ContentStart), ScreenOf(session, "GameGuideUI"));

            // The tabs are one group: the third turns the others off.
            session.Run("set GameGuideUI.toggles[2] on");
            guide = ScreenOf(session, "GameGuideUI");
            Assert.Contains("toggle toggles[0]: off\n  toggle toggles[1]: off\n  toggle toggles[2]: on", guide);
            Assert.DoesNotContain("Heroes", guide);
        }
    }
}

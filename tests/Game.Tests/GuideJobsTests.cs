using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// The newbie guide's pointer (J40) and the skip of a tutorial step that cannot be shown (J41), driven as a player
/// against the server stand-in. "guided" has the newbie quest "Research" to do (its steps point at regions 0 and 1
/// of the Home screen); "straggler" saved tutorial step 3, a talk followed by a tap on the recruit screen.
/// </summary>
[Collection("Engine")]
public class GuideJobsTests {
    [Fact]
    public void J40_ThePointerFollowsTheQuestsStepsOverTheHomeScreenAndASecondTapOnTheBarStopsIt() {
        using (var session = new GameSession()) {
            session.LogIn("guided", "guided123");
            NewbieStepUI pointer = session.Driver.Flow.newbieStepUI;
            TutorialClickUI home = UnityEngine.Object.FindObjectsOfType<TutorialClickUI>()[0];
            Assert.Contains("text detail: \"Research\"", session.Run("screen"));
            session.Run("call HomeUI.ShowNewBieGuideQuest");
            Assert.True(session.WaitFor(() => session.Has("newbieStepUI")), session.Run("screen"));
            // Step 2: region 0 (96x96) under a spot 12 wider and taller, the arrow pointing down.
            Assert.True(pointer.touchSpot.position == home.regionRects[0].position);
            Assert.Equal(new Vector2(108, 108), pointer.touchSpot.sizeDelta);
            Assert.True(pointer.objArrowDown.activeSelf);

            // A tap on the pointed control goes on to step 3: region 1 (160x64), the arrow pointing up.
            ExecuteEvents.Click(home.regionRects[0].gameObject);
            Assert.True(session.WaitFor(() => pointer.touchSpot.position == home.regionRects[1].position), session.Run("screen"));
            Assert.Equal(new Vector2(172, 76), pointer.touchSpot.sizeDelta);
            Assert.True(pointer.objArrowUp.activeSelf && !pointer.objArrowDown.activeSelf);

            // The bar tapped while the guide plays stops it; the quest stays.
            session.Run("call HomeUI.ShowNewBieGuideQuest");
            Assert.False(session.Has("newbieStepUI"), session.Run("screen"));
            Assert.Equal(52, session.Driver.Flow.ClientModel.GetCurrentNewbieQuest().QuestId);
        }
    }

    [Fact]
    public void J41_AClickStepWhoseScreenNeverOpensIsSkippedToTheNextMarkedStep() {
        using (var session = new GameSession()) {
            session.LogIn("straggler", "straggler123");
            Assert.True(session.WaitFor(() => session.Run("screen").Contains("Let us recruit one.")), session.Run("screen"));
            session.Run("call TutorialStepUI.TalkNext");
            session.Run("call TutorialStepUI.TalkNext");
            // Step 4 waits for the recruit screen, which is not open: after 10 s the skip button shows.
            GameObject skip = session.Driver.Flow.objButtonSkipClickStep;
            Assert.True(session.WaitFor(() => skip.activeSelf, 15f), session.Run("screen"));
            session.Run("call GameFlow.SkipCurrentClickStep");
            Assert.True(session.WaitForScreen("MessageUI"), session.Run("screen"));
            Assert.Contains("text textMessage: \"The tutorial step could not be shown. The game will reload and continue.\"", session.Run("screen"));
            // Step 4 is not marked: the next marked step, 5, is saved.
            Assert.Equal(5, (int)session.Server.World.FindUser("straggler").Role["PROP_INDEX"]["_TUTORIAL_STEP"]);

            session.Run("call MessageUI.Confirm");
            Assert.True(session.WaitFor(() => session.Has("LoginUI") && !session.Has("HomeUI"), 10f), session.Run("screen"));
            session.LogIn("straggler", "straggler123");
            Assert.True(session.WaitFor(() => session.Run("screen").Contains("Recruit more heroes whenever you can.")), session.Run("screen"));
        }
    }
}

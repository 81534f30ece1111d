/*
 * Boots the game through the TestGame helpers and checks the loading screen, the main window, the
 * guide and story, the save in PlayerPrefs and its reload, and the window stack. Each test starts
 * from TestGame.NewGame, or from Reset and then Boot. It moves time with EnginePlayer.Run or acts
 * through taps and UIManager calls. Most tests end with TestGame.NoErrors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Jobs 1, 2, 5 and 27: boot, save and continue, windows, guide and story.</summary>
public class BootJobsTests
{
    [Fact]
    public void ANewGameBootsToTheMainWindowAndStartsTheGuide()
    {
        TestGame.NewGame();

        Assert.Equal(1f, LoadingView.Instance.loadingSlider.value);
        Assert.Equal("Main", EnginePlayer.ActiveScene);
        Assert.NotNull(TestGame.Module<GameModel>().world.CurShop);
        Assert.Equal(WindowType.Main, UIManager.CurrentWindowType);
        var main = UIManager.CurrentWindow;
        Assert.True(main.gameObject.activeInHierarchy);
        Assert.True(main.GetComponentInChildren<MoneyView>().gameObject.activeInHierarchy);
        Assert.Equal(TestGame.Module<StateModel>().CurrentMoney.Value.ToString(), main.GetComponentInChildren<MoneyView>().text.text);
        Assert.Equal(GuideStep.StartGuide, TestGame.Module<GuideModel>().CurrentGuide);
        TestGame.NoErrors();
    }

    [Fact]
    public void TheGameIsSavedOnceTheStartGuideIsDoneAndContinuedOnTheNextStart()
    {
        TestGame.NewGame();
        // After six frames, pausing and checking that no GameData key exists shows that no save is
        // written before the start guide is played.
        EnginePlayer.Run(6);
        EnginePlayer.Pause(true);
        Assert.False(PlayerPrefs.HasKey("GameData"));

        TestGame.PlayStartGuide();
        // Waits for the GameData key to appear, with a limit of 10 given to WaitFor.
        Assert.True(TestGame.WaitFor(() => PlayerPrefs.HasKey("GameData"), 10));
        EnginePlayer.Run(8);
        var state = TestGame.Module<StateModel>();
        // Diamond and Exp are changed after the first save, so the asserts after Boot hold only if
        // this later state is saved as well.
        state.Diamond.Value = 77;
        state.Exp.Value = 1.5;
        // Records each occupied table slot as a (pos, level) pair in slot order, and the same
        // query after Boot must give an equal list.
        var snacks = TestGame.Shop<ShopComponent>().tableSlots.Where(t => t.element.Value != null)
            .Select(t => (t.pos, t.element.Value.Level)).ToList();
        Assert.NotEmpty(snacks);
        var money = state.CurrentMoney.Value;
        EnginePlayer.Quit();

        TestGame.Boot();
        state = TestGame.Module<StateModel>();
        Assert.Equal(77, state.Diamond.Value);
        Assert.Equal(1.5, state.Exp.Value);
        Assert.Equal(1, state.Level.Value);
        // Money is checked only as a lower bound, so it may grow between Quit and this check.
        Assert.True(state.CurrentMoney.Value >= money);
        Assert.Equal(snacks, TestGame.Shop<ShopComponent>().tableSlots.Where(t => t.element.Value != null)
            .Select(t => (t.pos, t.element.Value.Level)).ToList());
        Assert.True(TestGame.Module<GuideModel>().IsFinished(GuideStep.StartGuide));
        TestGame.NoErrors();
    }

    [Fact]
    public void ASaveThatCannotBeReadStartsANewGame()
    {
        TestGame.Reset();
        // A GameData value that the loader cannot read as a save.
        PlayerPrefs.SetString("GameData", "bm90IGEgc2F2ZQ==");
        TestGame.Boot();

        // Starting gold from the config and an unfinished start guide show that a fresh game began
        // instead of a load.
        Assert.Equal(ConfigManager.Instance.BasicConfig.InitialGold.ToString(), TestGame.Module<StateModel>().CurrentMoney.Value.ToString());
        Assert.False(TestGame.Module<GuideModel>().IsFinished(GuideStep.StartGuide));
    }

    [Fact]
    public void WindowsStackAndCloseByButtonMaskAndBack()
    {
        TestGame.NewGame();
        TestGame.PlayStartGuide();
        var ui = UIManager.Instance;
        var main = UIManager.CurrentWindow;

        var charm = ui.ShowView(WindowType.Charm);
        Assert.Same(charm, UIManager.CurrentWindow);
        // A window shown over Main turns the shared mask on.
        Assert.True(ui.mask.gameObject.activeSelf);
        var autoMerge = ui.ShowView(WindowType.AutoMerge);
        Assert.Same(autoMerge, UIManager.CurrentWindow);

        // Tapping the close button hides the top window and brings back the one beneath it.
        EventSystem.Tap(autoMerge.close.gameObject);
        Assert.False(autoMerge.gameObject.activeSelf);
        Assert.Same(charm, UIManager.CurrentWindow);

        // Tapping the mask also closes the top window, and with only Main left the mask goes off.
        EventSystem.Tap(ui.mask.gameObject);
        Assert.Same(main, UIManager.CurrentWindow);
        Assert.False(ui.mask.gameObject.activeSelf);

        ui.ShowView(WindowType.Charm);
        // The second Back runs with only Main left, and Main must still be current and active
        // after it.
        ui.Back();
        ui.Back();
        Assert.Same(main, UIManager.CurrentWindow);
        Assert.True(main.gameObject.activeSelf);
        TestGame.NoErrors();
    }

    [Fact]
    public void AWindowShownAgainComesToTheTopAndOneClosedBeneathLeavesTheTop()
    {
        TestGame.NewGame();
        TestGame.PlayStartGuide();
        var ui = UIManager.Instance;
        var charm = ui.ShowView(WindowType.Charm);
        var autoMerge = ui.ShowView(WindowType.AutoMerge);

        // Showing Charm again returns the same instance and puts its sortingOrder above
        // AutoMerge's.
        Assert.Same(charm, ui.ShowView(WindowType.Charm));
        Assert.Same(charm, UIManager.CurrentWindow);
        Assert.True(charm.sortingOrder > autoMerge.sortingOrder);

        // Closing a window that is not on top leaves the top unchanged and takes the closed one
        // out of the stack.
        ui.CloseView(autoMerge);
        Assert.Same(charm, UIManager.CurrentWindow);
        Assert.Null(ui.FindWindowInStack(WindowType.AutoMerge));
        ui.Back();
        Assert.Equal(WindowType.Main, UIManager.CurrentWindowType);
    }

    [Fact]
    public void TheStartGuidePlaysItsItemsInTurnAndANewGameShowsTheStory()
    {
        TestGame.NewGame();
        // A new game shows the story, an AnimEventHandler under the loading canvas, while the
        // story guide item is the current guide.
        var story = LoadingView.Instance.canvas.GetComponentInChildren<AnimEventHandler>();
        Assert.NotNull(story);
        Assert.IsType<StoryGuideItemView>(GuideView.currentGuide);

        TestGame.PlayStartGuide();
        // Once the start guide is played through, no guide is current or running and the story
        // object is hidden.
        Assert.Null(GuideView.currentGuide);
        Assert.False(GuideView.IsGuiding);
        Assert.False(story.gameObject.activeSelf);
        TestGame.NoErrors();
    }
}

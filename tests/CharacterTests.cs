/*
 * Plays the last level of a world through AdventureTest and checks the character unlock. The
 * unlock popup comes before any win panel. Selecting the character recolours the scene and saves
 * its index. Closing the popup leads to the world-win panel and then Home, with the next world
 * open. The second test replays that last level after the world is finished; neither the popup nor
 * new progress appears.
 */
using UnityEngine;
using Xunit;

/// <summary>Finishing a world unlocks its adventure character, which can be selected at once.</summary>
public class CharacterTests : AdventureTest
{
    static bool Trigger(Component c, string name) => c.GetComponent<Animator>().ConsumeTrigger(name);

    [Fact]
    public void LastLevelOfWorldOneUnlocksItsCharacter_SelectedRecoloursAndSaves_ThenHomeWithWorldTwo()
    {
        // One wave per level, so a single won wave wins the level.
        Waves = 1;
        // Fourteen levels done make index 14 the one to play. It is the world's last level, as the
        // save of 15 after the win shows.
        StartAtHome(() => { GameManager._worldData["world_1"] = 14; GameManager._powerupTutorial = new[] { true, true, true }; });
        GameManager gm = Object.FindObjectOfType<GameManager>();
        PlayWorldFromHome(1);
        Assert.Equal(14, WorldManager._levelToPlay);
        StartLevel();
        WinWave();

        Assert.Equal(15, SavedUser()._worldData["world_1"]);
        Assert.Equal(0, SavedUser()._worldData["world_2"]);
        var popup = Object.FindObjectOfType<CharUnlockedPopup>();
        Assert.True(Trigger(popup, "Open"));
        // World 1's character is entry 1 of _adventureCharList, which indexes the character
        // manager's list.
        Character unlocked = gm._characterManager._characters[GameManager._adventureCharList[1]];
        Assert.Equal((int)unlocked._name, popup._charIndex);
        Assert.Contains(unlocked._name.ToString(), popup._text.text);
        // The win panel waits until the popup closes.
        Assert.False(Trigger(OverPanel, "Win"));

        popup.SelectCharacter();
        Assert.Same(unlocked, GameManager._activeCharacter);
        // Selecting applies the character's colour and sprites to the header, the power-up bar
        // button, the foreground and the footer circle.
        Assert.Equal(unlocked._color, Manager._header.color);
        Assert.Equal(unlocked._color, Bar._button.GetComponent<SVGImporter.SVGImage>().color);
        Assert.Same(unlocked._foreground, Manager._foregroundFtr.sprite);
        Assert.Same(unlocked._footerCircle, Manager._leftCircle.sprite);
        Assert.Equal(popup._charIndex, SavedUser()._selectedCharacterIndex);

        // Closing the popup shows the world-win panel, whose transition leads Home, world 2 open
        popup.ClosePanel();
        Assert.True(Trigger(OverPanel, "WorldWin"));
        OverPanel.LoadNextWorld();
        Assert.True(Trigger(Transition, "NextWorld"));
        Transition.LoadScene();
        Host.Frame(2);
        Assert.Equal("Home", Scene);
        Assert.Equal(2, GameManager._unlockedWorld);
        // World 1's progress marker shows its check once the world is complete.
        Assert.True(Object.FindObjectOfType<ProgressController>()._progress[0]._check.activeSelf);
        PlayWorldFromHome(2);
        Assert.Equal("Adventure", Scene);
        Assert.Equal(2, WorldManager._world);
        // World 2 starts at level index 0.
        Assert.Equal(0, WorldManager._levelToPlay);
    }

    [Fact]
    public void SavedCharacterColoursTheLevel_AndReplayingAWorldsLastLevelUnlocksNothing()
    {
        Waves = 1;
        StartAtHome(() =>
        {
            GameManager._worldData["world_1"] = 15;
            GameManager._worldData["world_2"] = 3;
            // The saved character index 1 is applied when the level loads.
            GameManager._selectedCharacterIndex = 1;
        });
        WorldManager._world = 1;
        WorldManager._levelToPlay = 14;//As the Levels scene's button sets it
        Object.FindObjectOfType<GameManager>().LoadScene("Adventure");
        Host.Frame();
        Character active = GameManager._activeCharacter;
        Assert.Equal((CharacterName)1, active._name);
        Assert.Equal(active._color, Manager._txtLvlNumber.color);
        Assert.Same(active._background, Manager._backgroundFtr.sprite);

        StartLevel();
        WinWave();
        // Replaying a finished world's last level shows the replay variant and leaves both worlds'
        // saves as they were.
        Assert.True(Trigger(OverPanel, "WorldWinReplayMode"));
        Assert.False(Trigger(Object.FindObjectOfType<CharUnlockedPopup>(), "Open"));
        Assert.Equal(3, SavedUser()._worldData["world_2"]);
        Assert.Equal(15, SavedUser()._worldData["world_1"]);
    }
}

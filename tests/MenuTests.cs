// The main menu, played through the host's "Menu" scene.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the main menu in the host's Menu scene, with Main replaced by an almost empty scene
    /// so that each test ends once Main is loaded. Saves are written by hand as JSON holding only
    /// saveInfo, in the folder the menu reads, and screenshots are captured beside them for
    /// previews. Restart acts as a new program start in the same data folder: it requires that no
    /// engine errors were logged, resets the language, builds a new session and registers the empty
    /// Main again. Slots reads the save list back from the screen text, so its order is the order
    /// the menu shows.
    /// </summary>
    public class MenuTests : Play
    {
        /// <summary>
        /// Three save times a day apart, used to check newest-first ordering.
        /// </summary>
        static readonly DateTime day1 = new DateTime(2024, 5, 1, 10, 0, 0), day2 = day1.AddDays(1), day3 = day1.AddDays(2);

        /// <summary>
        /// Each test starts with the empty Main registered and one frame run.
        /// </summary>
        public MenuTests() => Begin();

        // "Main" is another scene's work: an empty one stands in, so these tests end where it is loaded.
        void Begin()
        {
            // The replacement Main contains only an event system object.
            Engine.scenes["Main"] = () => Scenes.EventSystemObject();
            Do("frames 1");
        }

        /// <summary>A new start of the program in the same data folder.</summary>
        void Restart()
        {
            // A restart first checks that the previous run logged no engine error.
            Assert.Empty(Engine.errors);
            // lang is static and would otherwise carry into the new session, so it is reset before
            // the saved settings are read again.
            LanguageManager.lang = "en";
            session = new Session(output);
            Begin();
        }

        string Scene => SceneManager.GetActiveScene().name;

        /// <summary>A save as SaveData writes it (the parts the menu reads: its saveInfo).</summary>
        string WriteSave(string file, string name, DateTime date, string image = "", bool autosave = false)
        {
            // The file goes to Saves under dataDir with a .json extension, and the folder is
            // created on first use.
            string path = Path.Combine(dataDir, "Saves", file + ".json");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The date uses DateTime's default string form, which is the same form Slots compares
            // against. difficultyLevel and version are fixed; only name, image, date and autosave
            // vary.
            File.WriteAllText(path, $"{{\"saveInfo\":{{\"path\":\"\",\"imagePath\":\"{image}\",\"dateTime\":\"{date}\",\"isLocked\":false,\"autosave\":{(autosave ? "true" : "false")},\"version\":\"1.1.3\",\"difficultyLevel\":2,\"playerName\":\"{name}\"}}}}");
            return path;
        }

        string Screenshot()
        {
            string path = Path.Combine(dataDir, "Images", "Save_img.png");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // A save that points at this capture gets a preview, and deleting that save removes
            // the image file.
            ScreenCapture.CaptureScreenshot(path);
            return path;
        }

        /// <summary>
        /// Each match's quoted label is a slot's text, taken in screen order.
        /// </summary>
        string[] Slots() => Regex.Matches(Screen(), "SaveSlot\\(Clone\\) \"(.*)\"").Select(m => m.Groups[1].Value).ToArray();

        /// <summary>
        /// Walks through the settings pages and back, checks that each page hides the one before
        /// it, and checks that Exit ends the host's reading.
        /// </summary>
        [Fact]
        public void MenuPagesSwitchAndExitQuits()
        {
            Do("click Close", "click Settings");
            string s = Screen();
            Assert.Contains("VideoPage/Shadows", s);
            Assert.DoesNotContain("MainMenu", s);
            Assert.DoesNotContain("Prologue", s);
            Do("click Controls");
            Assert.Contains("ControlsPage/KeyRun", s = Screen());
            Assert.DoesNotContain("VideoPage", s);
            Do("click Audio");
            Assert.Contains("AudioPage/Music", s = Screen());
            Assert.DoesNotContain("ControlsPage", s);
            Do("click Back", "click Settings");
            Assert.Contains("VideoPage", s = Screen());
            Assert.DoesNotContain("AudioPage", s);
            Do("click Back", "click Load");
            Assert.Contains("LoadMenu/Back", s = Screen());
            Assert.DoesNotContain("SettingsMenu", s);
            Do("click Back");
            Assert.Contains("MainMenu/Exit", Screen());
            // The host reads no further line.
            Assert.False(session.Run("click Exit"));
        }

        /// <summary>
        /// Sets name, difficulty and lock in the new game window and checks that they reach
        /// GameplayManager with no save path left over.
        /// </summary>
        [Fact]
        public void NewGameKeepsNameDifficultyAndLockIntoMain()
        {
            // A leftover save path is set so the test can show that the new game clears it.
            SaveSystem.savePath = "old";
            Do("click NewGame", "wait 0.6");
            Assert.DoesNotContain("MainMenu", Screen());
            // The window holds the name, the tiles, the lock, Play and Back, and nothing else.
            Assert.Equal(new[] { "Back", "Difficulty", "NameLabel", "Play", "PlayerName" }, At("CharacterWindow").transform.Cast<Transform>().Select(t => t.name).OrderBy(n => n));
            // Clicking LockOpen turns it into LockClosed.
            Do("type PlayerName Ann", "click Hard", "click LockOpen");
            string s = Screen();
            Assert.Contains("DifficultyBar \"- Hard -\"", s);
            Assert.Contains("Description/HardInfo", s);
            Assert.Contains("LockClosed", s);
            Do("click Play", "wait 1");
            // The loading screen shows 100% after one second, and Main follows one second later.
            Assert.Contains("Loading/Percent \"100%\"", Screen());
            Do("wait 1");
            Assert.Equal("Main", Scene);
            Assert.Equal((DifficultyLevel.Hard, true, "Ann"), (GameplayManager.currentDifficultyLevel, GameplayManager.isLocked, GameplayManager.playerName));
            Assert.Null(SaveSystem.savePath);
        }

        /// <summary>
        /// With the static settings preset to other values, opening the window, going back and
        /// starting a new game resets them to their defaults.
        /// </summary>
        [Fact]
        public void NewGameLeftAsItOpensStartsUnlockedNormalAsScrapGuy()
        {
            (GameplayManager.currentDifficultyLevel, GameplayManager.isLocked, GameplayManager.playerName) = (DifficultyLevel.Hard, true, "Ann");
            // Back returns to the main menu before the window is opened again.
            Do("click NewGame", "wait 0.6", "click Back", "wait 0.6");
            Assert.Contains("MainMenu/NewGame", Screen());
            Do("click NewGame", "wait 0.6", "click Play", "wait 2");
            Assert.Equal("Main", Scene);
            Assert.Equal((DifficultyLevel.Normal, false, "ScrapGuy"), (GameplayManager.currentDifficultyLevel, GameplayManager.isLocked, GameplayManager.playerName));
        }

        [Fact]
        public void LoadSceneShowsProgressThenOpensMain()
        {
            // Opened directly, the Load scene reports full progress within 1.3 seconds and opens
            // Main within 2.6.
            SceneManager.LoadScene("Load");
            Do("wait 1.3");
            Assert.Contains("Canvas/Percent \"100%\"", Screen());
            Do("wait 1.3");
            Assert.Equal("Main", Scene);
        }

        [Fact]
        public void ContinueLoadsTheNewestSave()
        {
            // The autosave is the older file, so Continue picks save1 by its date, not by the
            // autosave flag.
            WriteSave("save", "Ann", day1, autosave: true);
            string newest = WriteSave("save1", "Bob", day2);
            Do("click Continue", "wait 2");
            Assert.Equal("Main", Scene);
            Assert.Equal(newest, SaveSystem.savePath);
        }

        [Fact]
        public void ContinueWithoutSavesStartsANewGame()
        {
            // A leftover path has to be cleared so that Main starts a new game.
            SaveSystem.savePath = "old";
            Do("click Continue", "wait 2");
            Assert.Equal("Main", Scene);
            Assert.Null(SaveSystem.savePath);
        }

        [Fact]
        public void LoadListPreviewsDeletesAndLoadsSaves()
        {
            string older = WriteSave("save", "Ann", day1);
            string image = Screenshot(), newest = WriteSave("save1", "Bob", day2, image);
            Do("click Load");
            // Slots are listed newest first, each as the name, a space and the date.
            Assert.Equal(new[] { "Bob " + day2, "Ann " + day1 }, Slots());
            var menu = Find<MenuManager>();
            // Hovering the first slot, which is Bob's, shows its preview with the captured image.
            Do("hover SaveSlot(Clone)");
            Assert.True(menu.savePreviewAnimator.GetBool("Show"));
            Assert.NotNull(menu.imagePreview.texture);
            // Delete removes the hovered save and its image file, and hides the preview.
            Do("click Delete");
            Assert.False(File.Exists(newest) || File.Exists(image));
            Assert.False(menu.savePreviewAnimator.GetBool("Show"));
            Assert.Equal(new[] { "Ann " + day1 }, Slots());
            // The remaining slot loads and becomes the save path.
            Do("click SaveSlot(Clone)", "wait 2");
            Assert.Equal("Main", Scene);
            Assert.Equal(older, SaveSystem.savePath);
        }

        [Fact]
        public void LoadListPutsTheAutosaveFirstUnpreviewedAndSkipsBrokenFiles()
        {
            // The autosave is the oldest save but is listed first, labelled Autosave instead of
            // its player name.
            WriteSave("save", "Ann", day1, Screenshot(), autosave: true);
            // A save with an empty player name is shown as Player.
            WriteSave("save1", "", day2);
            WriteSave("save2", "Bob", day3);
            // A file that does not parse is left out of the list.
            File.WriteAllText(Path.Combine(dataDir, "Saves", "save3.json"), "{broken");
            Do("click Load", "hover SaveSlot(Clone)");
            Assert.Equal(new[] { "Autosave " + day1, "Bob " + day3, "Player " + day2 }, Slots());
            // Hovering the autosave shows no preview, even though it has an image.
            Assert.False(Find<MenuManager>().savePreviewAnimator.GetBool("Show"));
        }

        [Fact]
        public void VideoLanguageAndAudioSettingsAreKeptForTheNextStart()
        {
            // Each choice is stored as soon as it is made, with no separate save step.
            Do("click Settings", "pick Shadows 1", "pick Language 1", "click Audio", "pick Music 0.8");
            var saved = SaveSettings.LoadGameSettings();
            Assert.Equal((1, 1, 0.8f), (saved.shadowsQuality, saved.language, saved.music));
            // Shadow choice 1 is applied straight away as low shadow resolution.
            Assert.Equal(ShadowResolution.Low, QualitySettings.shadowResolution);
            Restart();
            // After the restart the language comes from the stored settings.
            Assert.Equal("pl", LanguageManager.lang);
            Do("click Settings");
            string s = Screen();
            Assert.Contains("Shadows [dropdown 1] \"Low\"", s);
            Assert.Contains("Language [dropdown 1] \"Polski\"", s);
            Do("click Audio");
            Assert.Contains("Music [slider 0.8]", Screen());
        }

        [Fact]
        public void RemappedKeyRunsThePlayerIsSavedAndDefaultsRestoreIt()
        {
            // From the settings page, a new game in the real Main: how far 2 s of W go with each key held.
            float[] Walks(params string[] keys)
            {
                // Register brings back the real Main in place of the empty one that Begin set.
                Scenes.Register();
                // After the intro, Space is held twice to close the two tutorial windows so that
                // the player can move.
                Do("click Back", "click NewGame", "wait 0.6", "click Play", "wait 8", "hold Space", "wait 1", "release Space", "wait 1", "hold Space", "wait 1", "release Space");
                var player = PlayerController.instance.transform;
                return keys.Select(k =>
                {
                    float z = player.position.z;
                    // Each key is held together with W for two seconds, and the distance is the z
                    // gained.
                    Do("hold W", "hold " + k, "wait 2", "release W", "release " + k, "wait 1");
                    return player.position.z - z;
                }).ToArray();
            }
            // KeyRun is clicked, and after a short wait K is pressed and taken as the new binding.
            Do("click Settings", "click Controls", "click KeyRun", "wait 0.2", "press K");
            Assert.Contains("KeyRun \"K\"", Screen());
            Do("click SaveKeys");
            Restart();
            Do("click Settings", "click Controls");
            Assert.Contains("KeyRun \"K\"", Screen());
            var walks = Walks("K", "LeftShift");
            // The thresholds lie between a two-second walk and a two-second run: more than 5
            // counts as running and under 4.5 as walking.
            Assert.True(walks[0] > 5 && walks[1] < 4.5f, "K runs and Left Shift walks: " + string.Join(", ", walks));
            Restart();
            // DefaultKeys gives running back to Left Shift.
            Do("click Settings", "click Controls", "click DefaultKeys");
            Assert.Contains("KeyRun \"Left Shift\"", Screen());
            Assert.True(Walks("LeftShift")[0] > 5);
        }

        [Fact]
        public void LinkButtonsOpenTheirAddresses()
        {
            // Each link button opens its address through Application, and the test checks the last
            // address opened.
            Do("click Wishlist");
            Assert.Equal("https://example.com/wishlist", Application.openedUrls.Last());
            Do("click Community");
            Assert.Equal("https://example.com/community", Application.openedUrls.Last());
        }
    }
}

// Scenes "Menu" and "Load" as their scene files would hold them.
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the Menu scene in code. It sets up the camera, platform and canvas, then a
        /// MenuManager object that also carries the new-game, video and audio components. Then it
        /// builds each page, storing every page and widget in a field of the component that drives
        /// it, so those components can switch the pages later.
        /// </summary>
        static void BuildMenu()
        {
            // A menu option: a button whose text and image are tinted under the pointer.
            void Btn(string name, Transform parent, string text, UnityAction click)
            {
                // Btn is the only way menu options are made here, so every option gets the tint
                // behaviour along with its click listener.
                var b = ButtonUI(name, parent, text, click);
                // MenuOption reads its TextMeshProUGUI and Image from the button object itself, so
                // ButtonUI's result must carry both on that same object.
                Add<MenuOption>(b.gameObject, o => { o.text = b.GetComponent<TextMeshProUGUI>(); o.image = b.GetComponent<Image>(); });
            }

            var cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            // The post-processing profile is created in code, and ambient occlusion and color
            // grading are added up front, so the volume on the camera holds both effects from the
            // start.
            var profile = ScriptableObject.CreateInstance<PostProcessProfile>();
            profile.AddSettings<AmbientOcclusion>();
            profile.AddSettings<ColorGrading>();
            cam.AddComponent<PostProcessVolume>().profile = profile;
            // The platform's MeshRenderer is kept in a local because the difficulty component
            // receives it further down as platformRenderer.
            var platform = Obj("Platform").AddComponent<MeshRenderer>();
            var canvasObject = UI("Canvas");
            canvasObject.AddComponent<Canvas>();
            canvasObject.AddComponent<CanvasScaler>();
            canvasObject.AddComponent<RatioChanger>();
            var canvas = canvasObject.transform;

            // One object holds the menu's logic; its AudioSource is shared as the sound source of
            // the link button, the lockpads and the difficulty tiles.
            var manager = Obj("MenuManager");
            var sfx = manager.AddComponent<AudioSource>();
            var m = manager.AddComponent<MenuManager>();
            var newGame = manager.AddComponent<MenuNewGame>();
            var v = manager.AddComponent<VideoSettings>();
            var a = manager.AddComponent<AudioSettings>();

            // Each page is stored in its MenuManager field and then used at once as the parent of
            // its children, so MenuManager and the hierarchy refer to the same objects.
            var ui = (m.mainUI = UI("MainUI", canvas)).transform;
            var menu = (m.mainMenu = UI("MainMenu", ui)).transform;
            // The order of these calls sets the sibling order, which is also the scene order
            // Session.Find uses for PATH#N and Session.Show uses for printing.
            Btn("Continue", menu, "Continue", m.LoadGame);
            Btn("NewGame", menu, "New Game", newGame.ShowCharacterMenu);
            Btn("Load", menu, "Load Game", m.Load);
            Btn("Settings", menu, "Settings", m.Settings);
            Btn("Exit", menu, "Exit", m.ExitGame);
            var links = UI("Links", ui).transform;
            var community = TextUI("Community", links, "Community");
            // The link button is handed the text it sits on and the shared sound source.
            Add<LinkButton>(community.gameObject, l => { l.url = "https://example.com/community"; l.text = community; l.audioSource = sfx; });
            var wishlist = TextUI("Wishlist", links, "Add to your wishlist");
            wishlist.gameObject.AddComponent<Image>();
            // The Image is added before WishlistButton is attached, so the button's object already
            // carries it.
            Add<WishlistButton>(wishlist.gameObject, w => w.url = "https://example.com/wishlist");

            // Settings: the pages' widgets drive VideoSettings and AudioSettings, which sit on the manager.
            var settings = (m.settingsMenu = Hidden(UI("SettingsMenu", ui))).transform;
            // The settings pages are created as children of SettingsMenu, so whenever SettingsMenu
            // is inactive, no page counts as active in the hierarchy either.
            Btn("Video", settings, "Video", m.VideoMenu);
            Btn("Controls", settings, "Controls", m.ControlMenu);
            Btn("Audio", settings, "Audio", m.AudioMenu);
            Btn("Back", settings, "Back", m.Back);
            var video = (m.videoSettings = Hidden(UI("VideoPage", settings))).transform;
            VideoWidgets(v, video);
            // The directional light is a separate root object that VideoSettings keeps a reference
            // to, not a child of the page.
            v.directionalLight = Obj("Directional Light").AddComponent<Light>();

            var controls = (m.controlSettings = Hidden(UI("ControlsPage", settings))).transform;
            controls.gameObject.AddComponent<ControlMapsManager>();
            var remapScreen = Hidden(UI("RemapScreen", controls));
            TextUI("Prompt", remapScreen.transform, "Press a key");
            // Add returns the component, so the RemapManager's methods can be wired to the
            // Default, Save and Load buttons below; its counter text starts at "5".
            var remap = Add<RemapManager>(controls.gameObject, r => { r.remapScreen = remapScreen; r.counter = TextUI("Counter", remapScreen.transform, "5"); });
            // Each entry gives the object name, the Rewired action, the half of the axis and
            // whether it is the second binding; forward and backward share Vertical, split into
            // Positive and Negative, and ConfigureInput gives Horizontal and Vertical two key
            // pairs each.
            var keys = new (string name, string action, AxisRange range, bool alternative)[]
            {
                ("KeyForward", "Vertical", AxisRange.Positive, false), ("KeyBackward", "Vertical", AxisRange.Negative, false),
                ("KeyLeft", "Horizontal", AxisRange.Negative, false), ("KeyRight", "Horizontal", AxisRange.Positive, false),
                ("KeyForward2", "Vertical", AxisRange.Positive, true), ("KeyBackward2", "Vertical", AxisRange.Negative, true),
                ("KeyLeft2", "Horizontal", AxisRange.Negative, true), ("KeyRight2", "Horizontal", AxisRange.Positive, true),
                ("KeyRun", "Run", AxisRange.Positive, false), ("KeyAutoRun", "AlwaysRun", AxisRange.Positive, false),
                ("KeyBuilding", "BuildingMode", AxisRange.Positive, false), ("KeyFight", "FightMode", AxisRange.Positive, false),
                ("KeyCameraLeft", "CameraLeft", AxisRange.Positive, false), ("KeyCameraRight", "CameraRight", AxisRange.Positive, false),
            };
            foreach (var k in keys)
            {
                // Each key label starts empty and is passed to its ButtonRemap as buttonText.
                var text = TextUI(k.name, controls, "");
                text.gameObject.AddComponent<Image>();
                // The lambda uses the loop's k and text, and a foreach variable is a fresh one on
                // every pass, so each ButtonRemap gets its own entry.
                Add<ButtonRemap>(text.gameObject, b => { b.controllerType = ControllerType.Keyboard; b.buttonName = k.action; b.axisRange = k.range; b.alternative = k.alternative; b.buttonText = text; });
            }
            Btn("DefaultKeys", controls, "Default", remap.LoadDefaultMap);
            Btn("SaveKeys", controls, "Save", remap.SaveMap);
            Btn("LoadKeys", controls, "Load", remap.LoadMap);

            var audio = (m.audioSettings = Hidden(UI("AudioPage", settings))).transform;
            AudioWidgets(a, audio);

            // The load list: slots made from the prefab, the screenshot preview.
            var load = (m.loadMenu = Hidden(UI("LoadMenu", ui))).transform;
            // slotParent is where MenuManager places the save slots; the slots come from
            // slotPrefab.
            m.slotParent = UI("Saves", load).transform;
            var preview = UI("Preview", load);
            m.imagePreview = preview.AddComponent<RawImage>();
            m.savePreviewAnimator = preview.AddComponent<Animator>();
            m.aspectRatioFitter = preview.AddComponent<AspectRatioFitter>();
            Btn("Back", load, "Back", m.Back);
            var slot = m.slotPrefab = Prefab("SaveSlot");
            slot.AddComponent<Image>();
            // The slot's description is a TextMeshProUGUI on the slot object itself, beside its
            // Image, and the Delete child calls DeleteSave on this slot's LoadSlotMenu.
            var slotMenu = Add<LoadSlotMenu>(slot, s => s.description = slot.AddComponent<TextMeshProUGUI>());
            TextUI("Delete", slot.transform, "Delete").gameObject.AddComponent<Button>().onClick.AddListener(slotMenu.DeleteSave);

            var prologue = (m.prologue_window = Hidden(UI("Prologue", ui))).transform;
            TextUI("Text", prologue, "This is the prologue: the first chapter of the story.");
            // The prologue's OK button hides its window straight away through SetActive, without
            // going through MenuManager.
            Btn("Close", prologue, "OK", () => prologue.gameObject.SetActive(false));

            // The new-game window: name, difficulty tiles, lock and descriptions.
            var window = (newGame.characterWindow = Hidden(UI("CharacterWindow", ui))).transform;
            // The main menu and the links object are listed together for MenuNewGame.
            newGame.unactiveAll = new[] { m.mainMenu, links.gameObject };
            TextUI("NameLabel", window, "Your name");
            newGame.playerNameText = UI("PlayerName", window).AddComponent<TMP_InputField>();
            var difficulty = UI("Difficulty", window).transform;
            // Each lockpad is a text tile with an Image, a Glow child and the shared sound source;
            // locked tells the two apart.
            GameObject Lockpad(string name, bool locked, string text)
            {
                var g = TextUI(name, difficulty, text).gameObject;
                g.AddComponent<Image>();
                Add<MenuLockpadButton>(g, l => { l.locked = locked; l.glowIcon = Hidden(UI("Glow", g.transform)); l.audioSource = sfx; });
                return g;
            }
            Add<MenuDifficultyLevel>(difficulty.gameObject, d =>
            {
                d.difficultyBarText = TextUI("DifficultyBar", difficulty, "");
                d.platformRenderer = platform;
                d.intensity = 2;
                (d.blue, d.green, d.yellow, d.red) = (Color.blue, Color.green, Color.yellow, Color.red);
                d.lockpad_open = Lockpad("LockOpen", false, "Difficulty can change in game");
                // Only the closed lockpad goes through Hidden; the open one is left as Lockpad
                // returned it.
                d.lockpad_close = Hidden(Lockpad("LockClosed", true, "Difficulty locked for this game"));
            });
            // levels and about are read with the same index i that is cast to DifficultyLevel, so
            // index 0 pairs "Peaceful" with the first text and 3 pairs "Hard" with the last; both
            // arrays must follow the enum's numbering.
            string[] levels = { "Peaceful", "Easy", "Normal", "Hard" };
            string[] about = { "No raids: explore and build at your own pace.", "Slower hunger, less damage taken.", "The game as it is meant to be played.", "Faster hunger, more damage, quicker raids." };
            var infos = new GameObject[4];
            var description = UI("Description", difficulty).transform;
            for (int i = 0; i < 4; i++)
            {
                var tile = TextUI(levels[i], difficulty, levels[i]).gameObject;
                Add<MenuDifficultyButton>(tile, b =>
                {
                    b.difficultyLevel = (DifficultyLevel)i;
                    b.border = tile.AddComponent<Image>();
                    b.icon = UI("Icon", tile.transform).AddComponent<Image>();
                    b.hint = Hidden(UI("Hint", tile.transform));
                    b.hintText = TextUI("HintText", b.hint.transform, about[i]);
                    b.audioSource = sfx;
                });
                // Each level also gets a description line under Description; infos collects them
                // in level order.
                infos[i] = TextUI(levels[i] + "Info", description, about[i]).gameObject;
            }
            // The four description objects go to MenuDifficultyDescription by position: infos[0]
            // is peaceful and infos[3] is hard.
            Add<MenuDifficultyDescription>(description.gameObject, d => (d.peaceful, d.easy, d.normal, d.hard) = (infos[0], infos[1], infos[2], infos[3]));
            Btn("Play", window, "Play", newGame.PlayButton);
            Btn("Back", window, "Back", newGame.BackCharacterMenu);

            // The loading UI sits directly under the canvas, not under MainUI.
            var loading = (m.loadingUI = Hidden(UI("Loading", canvas))).transform;
            var bar = Widget<Image>("Bar", loading);
            // The bar starts empty; MenuLoad receives the same Image as its progressBar.
            bar.fillAmount = 0;
            Add<MenuLoad>(manager, l => { l.progressBar = bar; l.progressText = TextUI("Percent", loading, "0%"); l.fadeEffect = Hidden(UI("LoadFade", canvas)); });
            // The fade plays once each time it is shown, then hides itself (an animation event).
            newGame.fadeEffect = Fade("Fade", canvas, 1f);
            Fill(m);
            EventSystemObject();
        }

        /// <summary>
        /// Builds the Load scene: a canvas whose LoadSceneManager gets a bar starting at zero fill,
        /// a "0%" text and a fade object, all direct children of the canvas.
        /// </summary>
        static void BuildLoad()
        {
            var canvas = UI("Canvas");
            canvas.AddComponent<Canvas>();
            Add<LoadSceneManager>(canvas, l =>
            {
                (l.progressBar = Widget<Image>("Bar", canvas.transform)).fillAmount = 0;
                (l.progressText, l.fadeEffect) = (TextUI("Percent", canvas.transform, "0%"), Hidden(UI("Fade", canvas.transform)));
            });
            EventSystemObject();
        }

        // ---- the video and audio settings' widgets: the menu's pages and the pause menu's Settings page ----
        static void VideoWidgets(VideoSettings v, Transform page)
        {
            // Each widget is stored in its VideoSettings field, and its change callback is the
            // matching setter.
            v.resolution = DropdownUI("Resolution", page, v.SetResolution);
            v.fullScreen = ToggleUI("FullScreen", page, v.SetFullScreen);
            // The five shadow options run from "Off" to "Very High", so dropdown index 0 means
            // Off.
            v.shadows = DropdownUI("Shadows", page, v.SetShadows, "Off", "Low", "Medium", "High", "Very High");
            v.softShadows = ToggleUI("SoftShadows", page, v.SetSoftShadows);
            (v.highQualityFog = ToggleUI("Fog", page, v.SetFogQuality)).SetIsOnWithoutNotify(true);
            v.textures = DropdownUI("Textures", page, v.SetTexturesQuality, "Full", "Half", "Quarter", "Eighth");
            v.ambientOccluson = ToggleUI("AmbientOcclusion", page, v.SetAmbientOcclusion);
            v.antyAliasing = DropdownUI("AntiAliasing", page, v.SetAntyaliasing, "Off", "2x", "4x", "8x");
            v.vSync = ToggleUI("VSync", page, v.SetVsync);
            // The contrast slider starts at 0.33.
            v.contrast = SliderUI("Contrast", page, 0.33f, v.SetContrast);
            v.language = DropdownUI("Language", page, v.SetLanguage, "English", "Polski", "Русский", "中文", "Čeština", "Português", "Español", "Deutsch", "Türkçe");
        }

        static void AudioWidgets(AudioSettings a, Transform page)
        {
            // All three sliders report to the same SetVolume, and each is stored in its own
            // AudioSettings field; music starts at 0.45, effects at 0.62 and ambient at 0.2.
            a.sliderMusic = SliderUI("Music", page, 0.45f, a.SetVolume);
            a.sliderSfx = SliderUI("Effects", page, 0.62f, a.SetVolume);
            a.ambientSlider = SliderUI("Ambient", page, 0.2f, a.SetVolume);
            Fill(a);
        }
    }
}

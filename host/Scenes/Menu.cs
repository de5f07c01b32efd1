// Scenes "Menu" and "Load" as their scene files would hold them.
using System.Collections.Generic;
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
        static void BuildMenu()
        {
            GameObject Off(GameObject g) { g.SetActive(false); return g; }
            TextMeshProUGUI Label(string name, Transform parent, string text)
            {
                var t = UI(name, parent).AddComponent<TextMeshProUGUI>();
                t.text = text;
                return t;
            }
            GameObject Btn(string name, Transform parent, string text, UnityAction click)
            {
                var t = Label(name, parent, text);
                var image = t.gameObject.AddComponent<Image>();
                t.gameObject.AddComponent<Button>().onClick.AddListener(click);
                Add<MenuOption>(t.gameObject, o => { o.text = t; o.image = image; });
                return t.gameObject;
            }
            TMP_Dropdown Drop(string name, Transform parent, UnityAction set, params string[] options)
            {
                var d = UI(name, parent).AddComponent<TMP_Dropdown>();
                d.captionText = d.gameObject.AddComponent<TextMeshProUGUI>();
                d.AddOptions(new List<string>(options));
                d.onValueChanged.AddListener(_ => set());
                return d;
            }
            Toggle Check(string name, Transform parent, UnityAction set)
            {
                var t = UI(name, parent).AddComponent<Toggle>();
                t.onValueChanged.AddListener(_ => set());
                return t;
            }
            Slider Slide(string name, Transform parent, float value, UnityAction set)
            {
                var s = UI(name, parent).AddComponent<Slider>();
                s.value = value;
                s.onValueChanged.AddListener(_ => set());
                return s;
            }

            var cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            var profile = ScriptableObject.CreateInstance<PostProcessProfile>();
            profile.AddSettings<AmbientOcclusion>();
            profile.AddSettings<ColorGrading>();
            cam.AddComponent<PostProcessVolume>().profile = profile;
            var platform = Obj("Platform").AddComponent<MeshRenderer>();
            var canvasObject = UI("Canvas");
            canvasObject.AddComponent<Canvas>();
            canvasObject.AddComponent<CanvasScaler>();
            canvasObject.AddComponent<RatioChanger>();
            var canvas = canvasObject.transform;

            var manager = Obj("MenuManager");
            var sfx = manager.AddComponent<AudioSource>();
            var m = manager.AddComponent<MenuManager>();
            var newGame = manager.AddComponent<MenuNewGame>();
            var v = manager.AddComponent<VideoSettings>();
            var a = manager.AddComponent<AudioSettings>();

            var ui = (m.mainUI = UI("MainUI", canvas)).transform;
            var menu = (m.mainMenu = UI("MainMenu", ui)).transform;
            Btn("Continue", menu, "Continue", m.LoadGame);
            Btn("NewGame", menu, "New Game", newGame.ShowCharacterMenu);
            Btn("Load", menu, "Load Game", m.Load);
            Btn("Settings", menu, "Settings", m.Settings);
            Btn("Exit", menu, "Exit", m.ExitGame);
            var links = UI("Links", ui).transform;
            var community = Label("Community", links, "Community");
            Add<LinkButton>(community.gameObject, l => { l.url = "https://example.com/community"; l.text = community; l.audioSource = sfx; });
            var wishlist = Label("Wishlist", links, "Add to your wishlist");
            wishlist.gameObject.AddComponent<Image>();
            Add<WishlistButton>(wishlist.gameObject, w => w.url = "https://example.com/wishlist");

            // Settings: the pages' widgets drive VideoSettings and AudioSettings, which sit on the manager.
            var settings = (m.settingsMenu = Off(UI("SettingsMenu", ui))).transform;
            Btn("Video", settings, "Video", m.VideoMenu);
            Btn("Controls", settings, "Controls", m.ControlMenu);
            Btn("Audio", settings, "Audio", m.AudioMenu);
            Btn("Back", settings, "Back", m.Back);
            var video = (m.videoSettings = Off(UI("VideoPage", settings))).transform;
            v.resolution = Drop("Resolution", video, v.SetResolution);
            v.fullScreen = Check("FullScreen", video, v.SetFullScreen);
            v.shadows = Drop("Shadows", video, v.SetShadows, "Off", "Low", "Medium", "High", "Very High");
            v.softShadows = Check("SoftShadows", video, v.SetSoftShadows);
            (v.highQualityFog = Check("Fog", video, v.SetFogQuality)).SetIsOnWithoutNotify(true);
            v.textures = Drop("Textures", video, v.SetTexturesQuality, "Full", "Half", "Quarter", "Eighth");
            v.ambientOccluson = Check("AmbientOcclusion", video, v.SetAmbientOcclusion);
            v.antyAliasing = Drop("AntiAliasing", video, v.SetAntyaliasing, "Off", "2x", "4x", "8x");
            v.vSync = Check("VSync", video, v.SetVsync);
            v.contrast = Slide("Contrast", video, 0.33f, v.SetContrast);
            v.language = Drop("Language", video, v.SetLanguage, "English", "Polski", "Русский", "中文", "Čeština", "Português", "Español", "Deutsch", "Türkçe");
            v.directionalLight = Obj("Directional Light").AddComponent<Light>();

            var controls = (m.controlSettings = Off(UI("ControlsPage", settings))).transform;
            controls.gameObject.AddComponent<ControlMapsManager>();
            var remapScreen = Off(UI("RemapScreen", controls));
            Label("Prompt", remapScreen.transform, "Press a key");
            var remap = Add<RemapManager>(controls.gameObject, r => { r.remapScreen = remapScreen; r.counter = Label("Counter", remapScreen.transform, "5"); });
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
                var text = Label(k.name, controls, "");
                text.gameObject.AddComponent<Image>();
                Add<ButtonRemap>(text.gameObject, b => { b.controllerType = ControllerType.Keyboard; b.buttonName = k.action; b.axisRange = k.range; b.alternative = k.alternative; b.buttonText = text; });
            }
            Btn("DefaultKeys", controls, "Default", remap.LoadDefaultMap);
            Btn("SaveKeys", controls, "Save", remap.SaveMap);
            Btn("LoadKeys", controls, "Load", remap.LoadMap);

            var audio = (m.audioSettings = Off(UI("AudioPage", settings))).transform;
            a.sliderMusic = Slide("Music", audio, 0.45f, a.SetVolume);
            a.sliderSfx = Slide("Effects", audio, 0.62f, a.SetVolume);
            a.ambientSlider = Slide("Ambient", audio, 0.2f, a.SetVolume);
            Fill(a);

            // The load list: slots made from the prefab, the screenshot preview.
            var load = (m.loadMenu = Off(UI("LoadMenu", ui))).transform;
            m.slotParent = UI("Saves", load).transform;
            var preview = UI("Preview", load);
            m.imagePreview = preview.AddComponent<RawImage>();
            m.savePreviewAnimator = preview.AddComponent<Animator>();
            m.aspectRatioFitter = preview.AddComponent<AspectRatioFitter>();
            Btn("Back", load, "Back", m.Back);
            var slot = m.slotPrefab = Prefab("SaveSlot");
            slot.AddComponent<Image>();
            var slotMenu = Add<LoadSlotMenu>(slot, s => s.description = slot.AddComponent<TextMeshProUGUI>());
            Label("Delete", slot.transform, "Delete").gameObject.AddComponent<Button>().onClick.AddListener(slotMenu.DeleteSave);

            var prologue = (m.prologue_window = Off(UI("Prologue", ui))).transform;
            Label("Text", prologue, "This is the prologue: the first chapter of the story.");
            Btn("Close", prologue, "OK", () => prologue.gameObject.SetActive(false));

            // The new-game window: name, difficulty tiles, lock and descriptions.
            var window = (newGame.characterWindow = Off(UI("CharacterWindow", ui))).transform;
            newGame.unactiveAll = new[] { m.mainMenu, links.gameObject };
            Label("NameLabel", window, "Your name");
            newGame.playerNameText = UI("PlayerName", window).AddComponent<TMP_InputField>();
            var difficulty = UI("Difficulty", window).transform;
            GameObject Lockpad(string name, bool locked, string text)
            {
                var g = Label(name, difficulty, text).gameObject;
                g.AddComponent<Image>();
                Add<MenuLockpadButton>(g, l => { l.locked = locked; l.glowIcon = Off(UI("Glow", g.transform)); l.audioSource = sfx; });
                return g;
            }
            Add<MenuDifficultyLevel>(difficulty.gameObject, d =>
            {
                d.difficultyBarText = Label("DifficultyBar", difficulty, "");
                d.platformRenderer = platform;
                d.intensity = 2;
                (d.blue, d.green, d.yellow, d.red) = (Color.blue, Color.green, Color.yellow, Color.red);
                d.lockpad_open = Lockpad("LockOpen", false, "Difficulty can change in game");
                d.lockpad_close = Off(Lockpad("LockClosed", true, "Difficulty locked for this game"));
            });
            string[] levels = { "Peaceful", "Easy", "Normal", "Hard" };
            string[] about = { "No raids: explore and build at your own pace.", "Slower hunger, less damage taken.", "The game as it is meant to be played.", "Faster hunger, more damage, quicker raids." };
            var infos = new GameObject[4];
            var description = UI("Description", difficulty).transform;
            for (int i = 0; i < 4; i++)
            {
                var tile = Label(levels[i], difficulty, levels[i]).gameObject;
                Add<MenuDifficultyButton>(tile, b =>
                {
                    b.difficultyLevel = (DifficultyLevel)i;
                    b.border = tile.AddComponent<Image>();
                    b.icon = UI("Icon", tile.transform).AddComponent<Image>();
                    b.hint = Off(UI("Hint", tile.transform));
                    b.hintText = Label("HintText", b.hint.transform, about[i]);
                    b.audioSource = sfx;
                });
                infos[i] = Label(levels[i] + "Info", description, about[i]).gameObject;
            }
            Add<MenuDifficultyDescription>(description.gameObject, d => (d.peaceful, d.easy, d.normal, d.hard) = (infos[0], infos[1], infos[2], infos[3]));
            Btn("Play", window, "Play", newGame.PlayButton);
            Btn("Back", window, "Back", newGame.BackCharacterMenu);

            var loading = (m.loadingUI = Off(UI("Loading", canvas))).transform;
            var bar = UI("Bar", loading).AddComponent<Image>();
            bar.fillAmount = 0;
            Add<MenuLoad>(manager, l => { l.progressBar = bar; l.progressText = Label("Percent", loading, "0%"); l.fadeEffect = Off(UI("LoadFade", canvas)); });
            // The fade plays once each time it is shown, then hides itself (an animation event).
            var fade = newGame.fadeEffect = Off(UI("Fade", canvas));
            fade.AddComponent<Image>();
            fade.AddComponent<Animator>().AddClip("Entry", 1f, null, (1f, "Unactive"));
            fade.AddComponent<UnactiveEffect>();
            Fill(m);
            EventSystemObject();
        }

        static void BuildLoad()
        {
            var canvas = UI("Canvas");
            canvas.AddComponent<Canvas>();
            Add<LoadSceneManager>(canvas, l =>
            {
                (l.progressBar = UI("Bar", canvas.transform).AddComponent<Image>()).fillAmount = 0;
                (l.progressText = UI("Percent", canvas.transform).AddComponent<TextMeshProUGUI>()).text = "0%";
                (l.fadeEffect = UI("Fade", canvas.transform)).SetActive(false);
            });
            EventSystemObject();
        }
    }
}

// Scene "Main" as its scene file would hold it (world, player, camera, HUD and notices, menus,
// managers, pools), and the small scenes "Dead" and "EndProlog". The other objects are built in
// other files by the static methods MainExtras, MainFight, MainPlayerStart, MainProduction and
// MainQuests, which BuildMain runs one after another; they reach the skeleton through the static
// fields below.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The player, the world root (with one child per biome, shown by ObjectActivator)
        /// and the "BuiltItems" parent of BuildingMode.</summary>
        public static GameObject player, world;
        /// <summary>
        /// Set in MainCamera. MainManagers later attaches ThirdPersonCamera and CameraZoom to this
        /// camera's object, so MainCamera must run before MainManagers.
        /// </summary>
        public static Camera mainCamera;
        /// <summary>The Canvas (tag "Canvas"); the HUD (hidden during the intro); notices shown
        /// over it; the menus' holders.</summary>
        public static Transform canvas, hud, notices, menus;
        /// <summary>The object holding the scene-wide managers.</summary>
        public static GameObject managers;
        /// <summary>
        /// Assigned in MainPools, which runs after every other skeleton builder except
        /// EventSystemObject. The methods in the other files read it after that point.
        /// </summary>
        public static ObjectPooler pooler;
        /// <summary>
        /// Assigned in MainNotices before any TutorialWindow call, because TutorialWindow parents
        /// its windows under it and appends to its messages list.
        /// </summary>
        public static TutorialManager tutorial;
        /// <summary>
        /// Created in MainPauseMenu with no action. BuildMain attaches SaveSystem.NewSave to it
        /// once every other object exists.
        /// </summary>
        static Button newSaveButton;

        /// <summary>
        /// The order of these calls matters. Later steps look up earlier objects by name or through
        /// the static fields. MainCamera places itself from the player's position; MainHud and
        /// MainPlayerMenu find the player's DropPoint, ShieldEffect, Armor and BackpackInventory
        /// children; MainManagers finds the HUD's Compass, DayPointer and CurrentQuest and the
        /// pause menu's difficulty dropdown. Moving a step ahead of what it reads makes Find return
        /// null and the next member access throw.
        /// </summary>
        static void BuildMain()
        {
            // Layer 12 is the one Interactive, the DropItem and DropCrafting pools and
            // ItemRadarManager's mask (1 << 12 = 4096) all use.
            LayerMask.names[12] = "Interaction";
            LayerMask.names[9] = "AreaTrigger";
            // Registers HoldItem under its Resources path before any builder that may need it.
            Prefab("HoldItem", "Prefabs/HoldItem");
            MainWorld();
            MainPlayer();
            MainCamera();
            MainCanvas();
            MainHud();
            MainNotices();
            MainPauseMenu();
            MainPlayerMenu();
            MainOtherMenus();
            MainManagers();
            MainPools();
            EventSystemObject();
            MainExtras();
            MainFight();
            MainPlayerStart();
            MainProduction();
            MainQuests();
            // Made last, so that its Start restores a save after every other object has started.
            newSaveButton.onClick.AddListener(Obj("SaveSystem").AddComponent<SaveSystem>().NewSave);
        }

        // ---- small helpers for the scene's shapes ----
        /// <summary>Makes g a thing to interact with: on layer 12 (Interaction), in a box collider,
        /// with an outline that shows when it is targeted.</summary>
        public static GameObject Interactive(GameObject g, Vector3 size, Vector3 center = default)
        {
            // Layer 12 is the layer ItemRadarManager's mask selects in MainManagers, so this
            // object can be found by the radar.
            g.layer = 12;
            var box = g.AddComponent<BoxCollider>();
            (box.center, box.size) = (center, size);
            // The Outline starts disabled and is meant to be switched on only while g is targeted.
            g.AddComponent<Outline>().enabled = false;
            return g;
        }

        /// <summary>Makes g a pick-up: amount of the item at a Resources path, shown by the item's name.</summary>
        public static TakeItem ItemToTake(GameObject g, string item, int amount, bool playerPackage = false) =>
            Add<TakeItem>(g, t => (t.getItemName, t.isPlayerPackage, t.itemPackage) = (true, playerPackage, new ItemPackage(Resources.Load<Item>(item), amount)));

        /// <summary>A slot: a frame, its icon (dragged through a CanvasGroup) and its amount.</summary>
        public static T SlotUI<T>(string name, Transform parent, Action<T> setup = null) where T : Slot
        {
            // The frame object g holds the slot's Image. The icon is a child, and its CanvasGroup
            // is what gets dragged.
            var g = UI(name, parent);
            g.AddComponent<Image>();
            var icon = UI("Icon", g.transform);
            icon.AddComponent<CanvasGroup>();
            // setup runs after icon and amount are assigned, so it can read or change them. A null
            // setup is skipped by the ?. call.
            return Add<T>(g, s => { s.icon = icon.AddComponent<RawImage>(); s.amount = TextUI("Amount", g.transform); setup?.Invoke(s); });
        }

        /// <summary>A prefab holding one component, its fields filled inside the prefab.</summary>
        public static GameObject PrefabOf<T>(string name, Action<T> setup = null) where T : Component
        {
            // Returns the prefab object, not the component. Callers store it as a prefab field,
            // for example JournalMenu's doneSlotPrefab.
            var g = Prefab(name);
            // setup may be null, as in PrefabOf<DoneQuestSlot>("DoneQuestSlot"), where it is
            // passed to Add unchanged.
            Add(g, setup);
            return g;
        }

        /// <summary>
        /// Builds a "Required" holder with count RequiredSlot children named Required0 upward.
        /// Every caller passes 5, giving Required0 to Required4, and the holder is returned for the
        /// menus' requiredParent fields.
        /// </summary>
        static Transform RequiredSlots(Transform parent, int count)
        {
            var p = UI("Required", parent).transform;
            for (int i = 0; i < count; i++) Add<RequiredSlot>(UI("Required" + i, p));
            return p;
        }

        /// <summary>
        /// Makes count fresh objects, each named by name plus its index. For example
        /// Many&lt;AudioClip&gt;("Swing", 2) yields Swing0 and Swing1, and a count of 0 yields an
        /// empty array.
        /// </summary>
        static T[] Many<T>(string name, int count) where T : UnityEngine.Object, new() =>
            Enumerable.Range(0, count).Select(i => new T { name = name + i }).ToArray();

        /// <summary>
        /// Reads its arguments as time, value pairs. Curve(0, 1, 0.5f, 1, 1, 0) gives keys (0, 1),
        /// (0.5, 1) and (1, 0); a trailing odd value is dropped because Length / 2 truncates.
        /// </summary>
        static AnimationCurve Curve(params float[] timeValue) =>
            new AnimationCurve(Enumerable.Range(0, timeValue.Length / 2).Select(i => new Keyframe(timeValue[2 * i], timeValue[2 * i + 1])).ToArray());

        // ---- world ----
        static void MainWorld()
        {
            // The world's children are found again by name: Sun, every biome, BuiltItems,
            // CraftingGrid and BuildPointer. Renaming one here breaks those lookups in
            // MainPauseMenu, MainOtherMenus and MainManagers.
            world = Obj("World");
            var sun = Obj("Sun", world.transform);
            // A 50-degree pitch about x angles the directional light down onto the ground.
            // VideoSettings and DayNightCycle both find this light as "Sun".
            sun.transform.eulerAngles = new Vector3(50, 0, 0);
            sun.AddComponent<Light>().type = LightType.Directional;
            // The box is 1 unit tall and its centre is at y -0.5, so its top face lies at y 0,
            // where the player's capsule rests.
            var ground = Obj("Ground", world.transform, new Vector3(0, -0.5f, 0));
            ground.tag = "Ground";
            // Layer 8 and the "Ground" tag set the ground apart from the player's layer 11 and the
            // interaction layer 12.
            ground.layer = 8;
            ground.AddComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);
            // One child per BiomeType name. ObjectActivator later finds each one with
            // b.ToString(), which yields the same names as Enum.GetNames.
            foreach (var biome in Enum.GetNames(typeof(BiomeType))) Obj(biome, world.transform);
            Obj("BuiltItems", world.transform);
            // The hidden CraftingGrid, with its own light, is handed to CraftingMenu as
            // craftingGrid.
            Hidden(Obj("CraftingGrid", world.transform)).AddComponent<Light>();
            // BuildPointer is used both as ConnectionPreview's pointer Transform and as
            // BuildingMode's pointer object.
            Obj("BuildPointer", world.transform);
        }

        // ---- player ----
        static void MainPlayer()
        {
            // Player sits on layer 11, away from the interaction layer 12 that the radar and
            // pick-ups use.
            player = Obj("Player");
            player.tag = "Player";
            player.layer = 11;
            var p = player.transform;
            // A center at y 1 with height 2 makes the capsule span y 0 to 2, so its bottom meets
            // the ground's top face.
            var controller = player.AddComponent<CharacterController>();
            (controller.center, controller.height, controller.radius) = (new Vector3(0, 1, 0), 2f, 0.35f);
            // Layer 5 is the head turn (PlayerController); the hand and arm layers are PlayerIK's.
            var animator = player.AddComponent<Animator>();
            // The five layer names are appended in this order: arm mask, right hand, left hand,
            // fight, head.
            animator.layerNames.AddRange(new[] { "Arm_Mask", "Right_Hand", "Left_Hand", "Fight", "Head" });
            // The locomotion clips' footstep curves: a foot touches the ground where a curve crosses zero.
            foreach (var (curve, period) in new[] { ("FootstepWalkLeft", 1f), ("FootstepWalkRight", 1f), ("FootstepLeft", 0.6f), ("FootstepRight", 0.6f) })
                animator.AddCurve(curve, period, "VelocityX", "VelocityY");
            player.AddComponent<AudioSource>();
            // The backpack sits behind the player (z -0.3) at shoulder height 1.3. Its tag is
            // spelled "Bagpack" exactly as written.
            var backpack = Obj("Backpack", p, new Vector3(0, 1.3f, -0.3f));
            backpack.tag = "Bagpack";
            // The backpack renderer gets two separate materials.
            backpack.AddComponent<MeshRenderer>().materials = new[] { new Material(), new Material() };
            // BackpackItems becomes PlayerBackpackExtensions' itemParent at the end of this
            // method.
            var backpackItems = Obj("BackpackItems", backpack.transform).transform;
            var hand = Obj("RightHand", p, new Vector3(0.3f, 1f, 0.3f));
            // HoldParent is the one transform that both PlayerIK and EquipItem receive as
            // holdParent.
            var hold = Obj("HoldParent", hand.transform);
            // DropPoint is 1.2 ahead of the player at height 1. MainHud finds it by name for the
            // inventory's dropItemPosition.
            Obj("DropPoint", p, new Vector3(0, 1, 1.2f));
            Obj("Body", p).AddComponent<SkinnedMeshRenderer>();
            Obj("Hat", p, new Vector3(0, 1.8f, 0)).AddComponent<SkinnedMeshRenderer>();
            var light = Obj("PlayerLight", p, new Vector3(0, 2.5f, 0)).AddComponent<Light>();
            light.type = LightType.Spot;
            // The hidden Shield carries PlayerShield and is passed to FightMode.
            var shield = Hidden(Obj("Shield", p, new Vector3(0, 1, 0.5f)));
            shield.AddComponent<PlayerShield>();
            // PotionManager finds ShieldEffect by this name.
            Hidden(Obj("ShieldEffect", p));
            // ItemRadarManager finds RadarParticle by this name.
            Hidden(Obj("RadarParticle", p)).AddComponent<ParticleSystem>();
            // The camera 3 units in front at height 1.5 starts disabled. CharacterMenu finds it as
            // "CharacterCamera" together with the disabled "CharacterLight".
            Obj("CharacterCamera", p, new Vector3(0, 1.5f, 3)).AddComponent<Camera>().enabled = false;
            Obj("CharacterLight", p, new Vector3(0, 3, 2)).AddComponent<Light>().enabled = false;

            // canRun is set to true when the controller is added.
            Add<PlayerController>(player, c => c.canRun = true);
            Add<PlayerAnim>(player);
            Add<PlayerIK>(player, k => k.holdParent = hold.transform);
            Add<EquipItem>(player, e => e.holdParent = hold.transform);
            // FightMode receives the hidden shield, Start0 and Start1, and Swing0 and Swing1.
            Add<FightMode>(player, f =>
            {
                f.shield = shield;
                (f.startSounds, f.swingSounds) = (Many<AudioClip>("Start", 2), Many<AudioClip>("Swing", 2));
            });
            // Two clips per surface: Grass0/1, Sand0/1, Metal0/1 and Water0/1.
            Add<PlayerFootsteps>(player, f => (f.grassFootsteps, f.sandFootsteps, f.metalFootsteps, f.waterFootsteps) =
                (Many<AudioClip>("Grass", 2), Many<AudioClip>("Sand", 2), Many<AudioClip>("Metal", 2), Many<AudioClip>("Water", 2)));
            Add<PlayerAutoPickUp>(player);
            Add<DrunkEffect>(player);
            Add<ShowInteractionItems>(player);
            Add<ShowTools>(player);
            Add<InteractionCalculation>(player);
            // The armour and backpack inventories; their slots are in the character window.
            Obj("Armor", p).AddComponent<CustomInventory>();
            // MainPlayerMenu finds "Armor" and "BackpackInventory" by name and fills in their
            // slotsParent and slots there.
            var backpackInventory = Obj("BackpackInventory", p).AddComponent<CustomInventory>();
            backpackInventory.gameObject.AddComponent<PlayerBackpack>();
            // The extensions sit on the same object as the backpack inventory and point back to
            // it.
            Add<PlayerBackpackExtensions>(backpackInventory.gameObject, b => { b.backpackInventory = backpackInventory; b.itemParent = backpackItems; });
        }

        // ---- camera ----
        static void MainCamera()
        {
            var cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            // The camera is pitched 77 degrees and then moved 12 units back along its own forward
            // axis from the player. These two values match ThirdPersonCamera's cameraAngle and
            // offset in MainManagers.
            cam.transform.eulerAngles = new Vector3(77, 0, 0);
            cam.transform.position = player.transform.position - cam.transform.forward * 12;
            mainCamera = cam.AddComponent<Camera>();
            cam.AddComponent<AudioListener>();
            // The profile is created in code, not loaded. It holds ambient occlusion, colour
            // grading and chromatic aberration, with chromatic aberration switched off.
            var profile = ScriptableObject.CreateInstance<PostProcessProfile>();
            profile.AddSettings<AmbientOcclusion>();
            profile.AddSettings<ColorGrading>();
            profile.AddSettings<ChromaticAberration>().enabled.value = false;
            cam.AddComponent<PostProcessVolume>().profile = profile;
        }

        static void MainCanvas()
        {
            var c = UI("Canvas");
            c.tag = "Canvas";
            ((RectTransform)c.transform).sizeDelta = new Vector2(1920, 1080);
            c.AddComponent<Canvas>();
            c.AddComponent<CanvasScaler>();
            c.AddComponent<RatioChanger>();
            // Canvas children are drawn in sibling order, later ones on top: HUD, then Notices,
            // then Menus, and Fades added last in MainOtherMenus.
            canvas = c.transform;
            hud = UI("HUD", canvas).transform;
            notices = UI("Notices", canvas).transform;
            menus = UI("Menus", canvas).transform;
        }

        // ---- HUD: stats, day, compass, minimap, hotbar, auto-run, current quest, potions ----
        static void MainHud()
        {
            // Each icon of a row grows on a change; its Grow clip redraws the row (animation event).
            Transform Row(string name)
            {
                // Each row holds ten icons, name0 to name9. Each icon's 0.2 s Grow clip fires
                // RefreshBar at 0.1 s, which the icon's EventReceiver handles.
                var row = UI(name, hud).transform;
                for (int i = 0; i < 10; i++)
                {
                    var icon = UI(name + i, row);
                    icon.AddComponent<RawImage>();
                    icon.AddComponent<Animator>().AddClip("Grow", 0.2f, null, (0.1f, "RefreshBar"));
                    icon.AddComponent<EventReceiver>();
                }
                return row;
            }
            // OxygenAlert receives its Animator inside the PlayerStats setup below.
            var alert = UI("OxygenAlert", hud);
            // PlayerStats sits on the player, but all its rows, texts and bars are under the HUD.
            // The three maximums are 100.
            Add<PlayerStats>(player, s =>
            {
                (s.maxHealth, s.maxHunger, s.maxOxygen) = (100, 100, 100);
                (s.healthParent, s.hungerParent) = (Row("Health"), Row("Hunger"));
                (s.healthText, s.hungerText, s.oxygenText) = (TextUI("HealthText", hud), TextUI("HungerText", hud), TextUI("OxygenText", hud));
                s.oxygenBar = Widget<Image>("OxygenBar", hud);
                s.oxygenAlert = alert.AddComponent<Animator>();
                // Two eat clips, Eat0 and Eat1.
                s.eatSound = Many<AudioClip>("Eat", 2);
            });

            // NextDay starts hidden. Its 3 s Entry clip fires Unactive at its end, which
            // UnactiveEffect on the same object receives.
            var day = UI("Day", hud);
            var nextDay = Hidden(UI("NextDay", day.transform));
            nextDay.AddComponent<Animator>().AddClip("Entry", 3f, null, (3f, "Unactive"));
            nextDay.AddComponent<UnactiveEffect>();
            // Ten digit textures, Digit0 to Digit9, plus a "Digits" holder for the day number and
            // the NextDay text.
            Add<DayCounter>(day, d => { d.numbers = Many<Texture2D>("Digit", 10); d.daysParent = UI("Digits", day.transform).transform; d.nextDay = nextDay.AddComponent<TextMeshProUGUI>(); });
            // DayNightCycle finds DayPointer by this name and casts it to RectTransform.
            UI("DayPointer", hud);
            // ThirdPersonCamera finds Compass by this name for its compassPointer Image.
            Widget<Image>("Compass", hud);

            // Map in MainPlayerMenu finds MiniMap by this name as its miniMap object.
            var mini = UI("MiniMap", hud);
            Add<MiniMapTarget>(mini, m =>
            {
                m.questPointerCenter = UI("QuestPointerCenter", mini.transform).transform;
                // Both pointers start hidden, each under its own centre transform.
                m.questPointer = Hidden(UI("QuestPointer", m.questPointerCenter));
                m.extraPointerCenter = UI("ExtraPointerCenter", mini.transform).transform;
                m.extraPointer = Hidden(UI("ExtraPointer", m.extraPointerCenter));
            });

            // The player's inventory: its first six slots are the hotbar.
            var inventory = UI("Inventory", hud);
            var slots = UI("Slots", inventory.transform).transform;
            // 24 slots, Slot0 to Slot23, all under one "Slots" parent, which Inventory receives as
            // slotsParent.
            for (int i = 0; i < 24; i++) SlotUI<InventorySlot>("Slot" + i, slots);
            // The Find needs MainPlayer to have made DropPoint. Without it dropItemPosition would
            // be null.
            Add<Inventory>(inventory, v => { v.slotsParent = slots; v.dropItemPosition = player.transform.Find("DropPoint"); });
            // SelectedFrame is a child of the inventory, outside Slots, so it is not counted as a
            // slot.
            Add<PlayerInventoryNavigation>(inventory, n => n.selectedFrame = (RectTransform)UI("SelectedFrame", inventory.transform).transform);

            // TextUI returns the text component; the button's Image and AutoRunButton go on that
            // text's object.
            var autoRun = TextUI("AutoRun", hud, "Auto-run").gameObject;
            autoRun.AddComponent<Image>();
            Add<AutoRunButton>(autoRun);

            // QuestManager finds CurrentQuest, QuestName and SubquestName by these names in
            // MainManagers.
            var quest = UI("CurrentQuest", hud);
            TextUI("QuestName", quest.transform);
            TextUI("SubquestName", quest.transform);

            var potions = UI("Potions", hud);
            (GameObject, Image) Bar(string name) { var g = Hidden(UI(name, potions.transform)); return (g, Widget<Image>("Bar", g.transform)); }
            Add<PotionManager>(potions, m =>
            {
                ((m.healthInfo, m.healthBar), (m.armorInfo, m.armorBar), (m.oxygenInfo, m.oxygenBar)) = (Bar("Health"), Bar("Armor"), Bar("Oxygen"));
                // Needs MainPlayer's ShieldEffect child.
                m.shieldEffect = player.transform.Find("ShieldEffect").gameObject;
            });
        }

        // ---- notices over the HUD, the hover labels, the tutorial windows and the fades ----
        static void MainNotices()
        {
            // A notice: a holder with the component and its hidden window of texts.
            (GameObject, TextMeshProUGUI[]) Window(string holder, params string[] texts)
            {
                // Each notice has a holder under Notices with a hidden "Window" child. The texts
                // are made in the order they are given, so t[0] and t[1] match the names passed.
                var w = Hidden(UI("Window", UI(holder, notices).transform));
                return (w, texts.Select(t => TextUI(t, w.transform)).ToArray());
            }
            var (w, t) = Window("Notification", "Text");
            // The component goes on the holder, the window's parent, which is not hidden itself.
            Add<Notification>(w.transform.parent.gameObject, n => { n.notificationWindow = w; n.notificationText = t[0]; n.notificationIcon = Widget<RawImage>("Icon", w.transform); });
            (w, t) = Window("PlayerNotification", "Text");
            Add<PlayerNotification>(w.transform.parent.gameObject, n => { n.messageWindow = w; n.messageText = t[0]; });
            (w, t) = Window("QuestNotification", "Type", "Name");
            Add<QuestNotification>(w.transform.parent.gameObject, n => { n.questWindow = w; (n.typeText, n.questNameText) = (t[0], t[1]); });
            (w, t) = Window("AreaNotification", "Header", "Name");
            Add<AreaNotification>(w.transform.parent.gameObject, n => { n.areaWindow = w; (n.headerText, n.areaNameText) = (t[0], t[1]); });
            (w, t) = Window("BaseNotification", "Time");
            // The hidden RaidWindow is a sibling of the time window under the BaseNotification
            // holder.
            var raid = Hidden(UI("RaidWindow", w.transform.parent));
            Add<BaseNotification>(w.transform.parent.gameObject, n => { (n.timeWindow, n.timeText, n.raidWindow, n.raidText) = (w, t[0], raid, TextUI("Text", raid.transform)); });
            // The PopUp prefab has one Text child. The PopUps holder serves as both the manager's
            // object and the pop-ups' parent.
            var popUp = Prefab("PopUp");
            TextUI("Text", popUp.transform);
            Add<PopUpManager>(UI("PopUps", notices), m => { m.popUpPrefab = popUp; m.popUpParent = m.transform; });
            // The hidden Circle sits under the CircleWait holder. The cast to RectTransform needs
            // UI's transform.
            var circle = Hidden(UI("Circle", UI("CircleWait", notices).transform));
            Add<CircleWait>(circle.transform.parent.gameObject, c => { c.circleUI = (RectTransform)circle.transform; c.circleBar = Widget<Image>("Bar", circle.transform); });

            // Targeting, cursor and the hover, bar and slot labels share one object.
            var interaction = UI("Interaction", notices);
            // Shown at the start (empty): NotificationInteraction finds its text among active children.
            var slotInfo = UI("SlotInfo", interaction.transform);
            // The empty Text under SlotInfo is the text that NotificationInteraction looks up
            // among SlotInfo's active children.
            TextUI("Text", slotInfo.transform);
            Add<NotificationInteraction>(interaction, n =>
            {
                // The hover label and the bar info are text objects handed over as their
                // RectTransforms.
                n.interactionGameObject = (RectTransform)TextUI("HoverLabel", interaction.transform).transform;
                n.barInfo = (RectTransform)TextUI("BarInfo", interaction.transform).transform;
                n.slotInfo = (RectTransform)slotInfo.transform;
            });
            Add<CursorInteraction>(interaction);
            // Added plainly: currentInteraction and currentTarget start empty.
            var info = interaction.AddComponent<InteractionInfo>();
            (info.canInteract, info.interactionCamera) = (true, UI("InteractionCamera", interaction.transform));
            // Mouse and gamepad interaction sit together on the same Interaction object.
            interaction.AddComponent<MouseInteraction>();
            interaction.AddComponent<GamepadInteraction>();

            // Tutorial windows, closed by holding Skip; each is shown once (its id is saved).
            var tut = UI("Tutorial", notices);
            Add<HelpNotification>(tut);
            Add<TutorialNotification>(tut);
            // tutorial is assigned here, before the loop below, because TutorialWindow depends on
            // it.
            tutorial = Add<TutorialManager>(tut);
            (string name, string text)[] windows =
            {
                ("Start01", "Move with WASD. Hold Shift to run; R switches auto-run on and off."),
                ("Start02", "Q and X turn the camera, Z zooms. I opens the inventory, J the journal, H the recipes, M the map."),
                ("Skills", "You gained a skill point: better skills let you craft better items."),
            };
            // The ids come from array order (i + 1): Start01 is 1, Start02 is 2 and Skills is 3.
            // Reordering the entries changes which saved ids match which window.
            for (int i = 0; i < windows.Length; i++) TutorialWindow(windows[i].name, windows[i].text, i + 1);
        }

        /// <summary>A tutorial window, hidden until TutorialManager shows it: its text and the Skip line,
        /// whose bar fills while Skip is held.</summary>
        static void TutorialWindow(string name, string text, int id)
        {
            // Each window is a hidden child of the TutorialManager's object.
            var win = Hidden(UI(name, tutorial.transform));
            TextUI("Text", win.transform, text);
            // The Bar sits under the Skip text and starts empty, at fillAmount 0.
            var bar = Widget<Image>("Bar", TextUI("Skip", win.transform, "Hold Space to continue").transform);
            bar.fillAmount = 0;
            // The border Image is on the window itself, and the bar is the one made above.
            Add<CloseTutorialWindow>(win, c => (c.borderImage, c.barImage) = (win.AddComponent<Image>(), bar));
            // Each message waits 0.5 s and uses its own id rather than a default.
            tutorial.messages.Add(new TutorialManager.TutorialMessage { name = name, window = win, delayTime = 0.5f, useSpecialID = true, id = id });
        }

        // ---- pause menu: resume, save (new or over a slot), load, settings, console ----
        static void MainPauseMenu()
        {
            // The holder stays shown and carries the components. PauseGUI, which holds every
            // button and list, starts hidden.
            var holder = UI("PauseMenu", menus);
            var gui = Hidden(UI("PauseGUI", holder.transform)).transform;
            var pause = holder.AddComponent<PauseMenu>();
            ButtonUI("Resume", gui, "Resume", pause.Resume);
            // The action is null here. BuildMain adds SaveSystem.NewSave at the very end.
            newSaveButton = ButtonUI("NewSave", gui, "New Save", null);
            var saveList = UI("SaveList", gui).transform;
            var loadList = UI("LoadList", gui).transform;
            // One SaveSlot prefab is shared as slotPrefab by both SaveMenu and LoadMenu.
            var slot = Prefab("SaveSlot");
            slot.AddComponent<Image>();
            var saveSlot = Add<SaveSlot>(slot, s => s.description = TextUI("Description", slot.transform));
            // The Delete button inside the prefab is bound to the prefab's own
            // SaveSlot.DeleteSave.
            ButtonUI("Delete", slot.transform, "Delete", saveSlot.DeleteSave);
            // Preview carries LoadMenu's RawImage and PauseMenu's Animator and AspectRatioFitter.
            var preview = UI("Preview", gui);
            Add<SaveMenu>(holder, s => { s.slotParent = saveList; s.slotPrefab = slot; });
            Add<LoadMenu>(holder, l => { l.slotParent = loadList; l.slotPrefab = slot; l.imagePreview = preview.AddComponent<RawImage>(); });
            pause.pauseGUI = gui.gameObject;
            pause.savePreviewAnimator = preview.AddComponent<Animator>();
            pause.aspectRatioFitter = preview.AddComponent<AspectRatioFitter>();

            // Settings page: video, language, audio and the game's difficulty (unless locked).
            var settings = Hidden(UI("Settings", gui)).transform;
            // The Settings page is opened from the pause GUI and closed by its own Back button.
            ButtonUI("SettingsButton", gui, "Settings", () => settings.gameObject.SetActive(true));
            ButtonUI("Back", settings, "Back", () => settings.gameObject.SetActive(false));
            var v = holder.AddComponent<VideoSettings>();
            var a = holder.AddComponent<AudioSettings>();
            VideoWidgets(v, settings);
            // Needs the Sun made in MainWorld.
            v.directionalLight = world.transform.Find("Sun").GetComponent<Light>();
            AudioWidgets(a, settings);
            var difficulty = UI("Difficulty", settings);
            // The option indices are Peaceful 0, Easy 1, Normal 2 and Hard 3, with no action here.
            // GameplayManager finds this dropdown by the path
            // PauseMenu/PauseGUI/Settings/Difficulty/Dropdown, so these names must stay as they
            // are.
            var dropdown = DropdownUI("Dropdown", difficulty.transform, null, "Peaceful", "Easy", "Normal", "Hard");
            Add<DifficultyLevelButton>(difficulty, b => b.DifficultyLevelDropdown = dropdown);

            // The Console starts hidden. Its Screen text and Input field are handed to
            // ConsoleManager.
            var console = Hidden(UI("Console", gui));
            Add<ConsoleManager>(holder, c =>
            {
                c.consoleWindow = console;
                c.consoleScreen = TextUI("Screen", console.transform);
                c.inputField = Widget<TMP_InputField>("Input", console.transform);
            });
        }

        // ---- player menu: inventory and character, recipes, journal, map ----
        static void MainPlayerMenu()
        {
            // The frame (tabs, close) starts hidden; the four windows beside it start shown, so
            // that their contents wake and start, and PlayerMenu's Start hides them.
            var holder = UI("PlayerMenu", menus).transform;
            var window = Hidden(UI("Window", holder)).transform;
            var topBar = UI("TopBar", window).transform;
            // The four windows are direct children of the holder, not of the hidden frame, so they
            // start shown.
            var (character, recipes, journal, map) = (UI("Character", holder).transform, UI("Recipes", holder).transform, UI("Journal", holder).transform, UI("Map", holder).transform);

            // Character: armour and backpack slots of the inventories on the player, skills,
            // defence and the item info window.
            var armor = player.transform.Find("Armor").GetComponent<CustomInventory>();
            // The armour inventory was added in MainPlayer, but its slotsParent is only set here.
            armor.slotsParent = UI("ArmorSlots", character).transform;
            // Four armour slots, Head, Torso, Legs and Shoes, each pointed at the armour
            // inventory.
            foreach (var part in new[] { "Head", "Torso", "Legs", "Shoes" }) SlotUI<ArmorSlot>(part, armor.slotsParent, s => s.customInventory = armor);
            var backpack = player.transform.Find("BackpackInventory").GetComponent<CustomInventory>();
            backpack.slotsParent = UI("BackpackSlots", character).transform;
            // Two backpack slots, Slot0 and Slot1, pointed at the backpack inventory.
            for (int i = 0; i < 2; i++) SlotUI<BackpackSlot>("Slot" + i, backpack.slotsParent, s => s.customInventory = backpack);
            // PlayerArmor sits on the Armor object and needs the Body and Hat renderers from
            // MainPlayer.
            Add<PlayerArmor>(armor.gameObject, a =>
            {
                (a.playerBody, a.hat) = (player.transform.Find("Body").GetComponent<SkinnedMeshRenderer>(), player.transform.Find("Hat").GetComponent<SkinnedMeshRenderer>());
                (a.armorInventory, a.defenseText) = (armor, TextUI("Defense", character, "0"));
            });
            var skills = UI("Skills", character).transform;
            // PlayerSkills goes on the player. Its three skill texts start at "0".
            Add<PlayerSkills>(player, s => (s.blacksmithingText, s.alchemyText, s.technologyText) = (TextUI("Blacksmithing", skills, "0"), TextUI("Alchemy", skills, "0"), TextUI("Technology", skills, "0")));
            // ItemInfo gets an Animator. Its transform it is the parent of CharacterMenu's icon,
            // name and five info pages.
            var info = UI("ItemInfo", character);
            info.AddComponent<Animator>();
            var it = info.transform;

            // Recipe book: a tab and a page per category.
            var submenus = new List<RecipeSubmenu>();
            // One tab and one hidden page per RecipeCategory value, in enum order. The foreach
            // variable is new each pass, so every lambda keeps its own category.
            foreach (RecipeCategory category in Enum.GetValues(typeof(RecipeCategory)))
            {
                var tab = TextUI(category + "Tab", recipes, category.ToString());
                Add<RecipeSlot>(tab.gameObject, r => { r.recipeSlotText = tab; r.category = category; });
                // The page is named after the category, and its text is that name followed by "
                // recipes".
                submenus.Add(new RecipeSubmenu { category = category, menu = Hidden(TextUI(category.ToString(), recipes, category + " recipes").gameObject) });
            }

            // Journal: current and done quests, the selected quest's steps, quest items, dialogues.
            var current = TextUI("CurrentQuest", journal);
            // The CurrentQuest text is both the slot's questName and JournalMenu's currentQuest
            // object.
            Add<CurrentQuestSlot>(current.gameObject, s => s.questName = current);
            // Dialogues starts hidden. Its Lines child and Back button are added in the
            // JournalMenu setup.
            var dialogues = Hidden(UI("Dialogues", journal)).transform;
            var quests = UI("Quests", journal).transform;
            // The QuestItem prefab has a RawImage and a Name text and becomes JournalMenu's
            // itemSlotPrefab.
            var item = Prefab("QuestItem");
            item.AddComponent<RawImage>();
            TextUI("Name", item.transform);
            // The Dialogues button, under Quests, is handed to JournalMenu as dialogueButton.
            var dialogueButton = TextUI("DialoguesButton", quests, "Dialogues").gameObject;
            dialogueButton.AddComponent<DialogueQuestButton>();

            // Map: the zoomable map with its markers; the minimap is on the HUD.
            var content = UI("Content", map);
            // Markers is the parent Map receives as markersParent.
            var markers = UI("Markers", content.transform).transform;
            var playerMarker = UI("PlayerMarker", content.transform);
            // The target marker starts hidden. MapZoom and Map share it, along with the player
            // marker.
            var targetMarker = Hidden(UI("TargetMarker", content.transform));
            Add<MapZoom>(content, z => (z.playerMarker, z.targetMarker, z.extraMarker) = (playerMarker, targetMarker, Hidden(UI("ExtraMarker", content.transform))));

            // The menus' components, made after the windows so that the windows start first.
            var g = UI("Controller", holder);
            // All the menu controllers sit on one Controller object, created after every window.
            var menu = g.AddComponent<PlayerMenu>();
            (menu.mainWindow, menu.characterWindow, menu.recipeWindow, menu.journalWindow, menu.mapWindow) = (window.gameObject, character.gameObject, recipes.gameObject, journal.gameObject, map.gameObject);
            // Each tab is a text labelled with its name under the TopBar, with a TopBarMenu that
            // knows its type.
            TextMeshProUGUI Tab(string name, TopBarMenu.PlayerMenuType type)
            {
                var t = TextUI(name, topBar, name);
                Add<TopBarMenu>(t.gameObject, b => { b.text = t; b.menuType = type; });
                return t;
            }
            (menu.characterText, menu.recipeText, menu.journalText, menu.mapText) = (Tab("Character", TopBarMenu.PlayerMenuType.Character), Tab("Recipes", TopBarMenu.PlayerMenuType.RecipeBook),
                Tab("Journal", TopBarMenu.PlayerMenuType.Journal), Tab("Map", TopBarMenu.PlayerMenuType.Map));
            // Close sits on the hidden frame. Exit sits on the map window and calls ExitMapMenu.
            ButtonUI("Close", window, "Close", menu.CloseAll);
            ButtonUI("Exit", map, "Exit", menu.ExitMapMenu);
            Add<CharacterMenu>(g, c =>
            {
                (c.armorInventory, c.backpackInventory, c.mainWindow, c.characterUI) = (armor, backpack, character.gameObject, UI("CharacterUI", character));
                // Needs the CharacterCamera and CharacterLight made disabled in MainPlayer.
                c.playerCamera = player.transform.Find("CharacterCamera").GetComponent<Camera>();
                c.characterLight = player.transform.Find("CharacterLight").GetComponent<Light>();
                (c.infoUI, c.icon, c.itemName) = (info, Widget<RawImage>("Icon", it), TextUI("Name", it));
                (c.foodInfo, c.seedInfo, c.armorInfo, c.weaponInfo, c.normalInfo) = (UI("Food", it), UI("Seed", it), UI("Armor", it), UI("Weapon", it), UI("Normal", it));
                (c.foodText, c.healthText) = (TextUI("Food", c.foodInfo.transform), TextUI("Health", c.foodInfo.transform));
                // Seed items show only a Time text, made under the Seed page.
                c.timeText = TextUI("Time", c.seedInfo.transform);
                c.defenseText = TextUI("Defense", c.armorInfo.transform);
                (c.attackText, c.conditionText) = (TextUI("Attack", c.weaponInfo.transform), TextUI("Condition", c.weaponInfo.transform));
                c.normalText = TextUI("Description", c.normalInfo.transform);
            });
            // The submenus keep RecipeCategory order, built in the loop above.
            Add<RecipeMenu>(g, r => r.submenus = submenus.ToArray());
            Add<JournalMenu>(g, j =>
            {
                (j.currentQuest, j.mainWindow, j.dialoguesWindow) = (current.gameObject, quests.gameObject, dialogues.gameObject);
                (j.DoneQuestsParent, j.doneSlotPrefab) = (UI("DoneQuests", journal).transform, PrefabOf<DoneQuestSlot>("DoneQuestSlot"));
                (j.selectedQuestName, j.subquestParent, j.subquestSlotPrefab) = (TextUI("SelectedQuest", quests), UI("Subquests", quests).transform, PrefabOf<SubquestMenuSlot>("SubquestSlot"));
                (j.itemsParent, j.itemSlotPrefab) = (UI("QuestItems", quests).transform, item);
                (j.dialogueParent, j.dialogueSlotPrefab, j.separatorPrefab, j.dialogueButton) = (UI("Lines", dialogues).transform, PrefabOf<DialogueSlot>("DialogueSlot"), Prefab("Separator"), dialogueButton);
                // The Back button is made inside the hidden Dialogues window and calls
                // JournalMenu.CloseDialogues.
                ButtonUI("Back", dialogues, "Back", j.CloseDialogues);
            });
            Add<MapMenu>(g, m => m.topMapText = TextUI("Title", map, "World Map"));
            // Map uses the world root as its centre, a scale of 1.95, and the HUD's MiniMap.
            Add<Map>(g, m =>
            {
                (m.playerMarker, m.targetMarker, m.markersParent) = (playerMarker, targetMarker, markers);
                (m.worldCenter, m.mapScale, m.miniMap) = (world.transform, 1.95f, hud.Find("MiniMap").gameObject);
            });
        }

        // ---- the other menus: crafting table, chest, building, filter repair, dialogue ----
        static void MainOtherMenus()
        {
            var table = UI("TableMenu", menus);
            var tableUI = Hidden(UI("Window", table.transform));
            // The same pattern as NextDay: a 0.3 s hide clip fires Unactive at its end for
            // UnactiveEffect.
            tableUI.AddComponent<Animator>().AddClip("hide", 0.3f, null, (0.3f, "Unactive"));
            tableUI.AddComponent<UnactiveEffect>();
            var tw = tableUI.transform;
            Add<TableMenu>(table, m =>
            {
                m.tableUI = tableUI;
                m.tableSlotPrefab = PrefabOf<TableSlot>("TableSlot");
                (m.slotParent, m.requiredParent, m.pagesText) = (UI("Items", tw).transform, RequiredSlots(tw, 5), TextUI("Pages", tw));
                (m.nameTop, m.icon) = (TextUI("Name", tw), Widget<RawImage>("Icon", tw));
                // The description and stats panels both start hidden.
                m.description_parent01 = Hidden(UI("Description", tw));
                m.description = TextUI("Text", m.description_parent01.transform);
                m.description_parent02 = Hidden(UI("Stats", tw));
                (m.description_top, m.description_bottom) = (TextUI("Top", m.description_parent02.transform), TextUI("Bottom", m.description_parent02.transform));
                (m.technologyPoints, m.blacksmithingPoints, m.alchemyPoints) = (TextUI("Technology", tw), TextUI("Blacksmithing", tw), TextUI("Alchemy", tw));
                // The four buttons are bound to TableMenu methods on the component being set up.
                ButtonUI("Craft", tw, "Craft", m.Craft);
                ButtonUI("Up", tw, "Up", m.MoveUp);
                ButtonUI("Down", tw, "Down", m.MoveDown);
                ButtonUI("Close", tw, "Close", m.CloseWindow);
            });

            var chest = UI("Chest", menus);
            var container = Hidden(UI("Window", chest.transform)).transform;
            var chestSlots = UI("Slots", container).transform;
            var tag = Widget<TMP_InputField>("Tag", container);
            // Add returns the component. The slot setups and tag listeners below use
            // chestInventory, so they have to come after this line.
            var chestInventory = Add<ChestInventory>(chest, c =>
            {
                (c.containerUI, c.slotsParent, c.tagField) = (container.gameObject, chestSlots, tag);
                // ChestItem is a hidden object under the world. Its light and ChestCamera start
                // disabled.
                c.interactionItem = Hidden(Obj("ChestItem", world.transform));
                (c.interactionLight = c.interactionItem.AddComponent<Light>()).enabled = false;
                (c.interactionCamera = Obj("ChestCamera", world.transform).AddComponent<Camera>()).enabled = false;
            });
            // Twelve chest slots, Slot0 to Slot11, all pointed at chestInventory.
            for (int i = 0; i < 12; i++) SlotUI<CustomSlot>("Slot" + i, chestSlots, s => s.customInventory = chestInventory);
            // The three listeners ignore the argument they are given and call the chest's own
            // handlers.
            tag.onValueChanged.AddListener(_ => chestInventory.TagUpdate());
            tag.onSelect.AddListener(_ => chestInventory.SelectTag());
            tag.onDeselect.AddListener(_ => chestInventory.DeselectTag());

            var crafting = UI("Crafting", menus);
            // The hidden window holds the Info panel and the Locked label, which are hidden as
            // well.
            var gui = Hidden(UI("Window", crafting.transform)).transform;
            var infoWindow = Hidden(UI("Info", gui)).transform;
            Add<CraftingMenu>(crafting, m =>
            {
                (m.craftingGUI, m.info, m.infoLocked) = (gui.gameObject, infoWindow.gameObject, Hidden(TextUI("Locked", gui, "Locked").gameObject));
                (m.slotPrefab, m.slotsParent) = (PrefabOf<CraftingSlot>("CraftingSlot"), UI("Slots", gui).transform);
                (m.craftingAnimator, m.bottomBarAnimator) = (gui.gameObject.AddComponent<Animator>(), Widget<Animator>("BottomBar", gui));
                (m.name, m.description, m.requiredSlotsParent) = (TextUI("Name", infoWindow), TextUI("Description", infoWindow), RequiredSlots(infoWindow, 5));
                // Needs the CraftingGrid made in MainWorld.
                m.craftingGrid = world.transform.Find("CraftingGrid").gameObject;
                ButtonUI("Left", gui, "<", m.MoveLeft);
                ButtonUI("Right", gui, ">", m.MoveRight);
            });

            var filter = UI("OxygenFilter", menus);
            var filterWindow = Hidden(UI("Window", filter.transform));
            // The filter window starts hidden and gets five required slots.
            Add<OxygenFilter>(filter, f => (f.filterWindow, f.requiredParent) = (filterWindow, RequiredSlots(filterWindow.transform, 5)));

            var dialogue = UI("Dialogue", menus);
            var dialogueWindow = Hidden(UI("Window", dialogue.transform));
            // The hidden dialogue window holds the Name and Sentence texts.
            Add<DialogueManager>(dialogue, d => (d.dialogueWindow, d.nameText, d.sentenceText) = (dialogueWindow, TextUI("Name", dialogueWindow.transform), TextUI("Sentence", dialogueWindow.transform)));

            // The fades cover everything, so they come last under the canvas.
            var fades = UI("Fades", canvas);
            // Four fade objects are built with 3, 0.5, 1 and 0 as their third argument.
            // FadeManager also receives the HUD as playerGUI.
            Add<FadeManager>(fades, f =>
            {
                (f.fullFadeEffect, f.quickFadeEffect) = (Fade("FullFade", fades.transform, 3f), Fade("QuickFade", fades.transform, 0.5f));
                (f.fadeOutEffect, f.fadeInEffect) = (Fade("FadeOut", fades.transform, 1f), Fade("FadeIn", fades.transform, 0));
                f.playerGUI = hud.gameObject;
            });
        }

        // ---- scene-wide managers and their data ----
        static void MainManagers()
        {
            // managers points to the object named "GameManager".
            managers = Obj("GameManager");
            var g = managers;
            // If an asset is missing, this throws an ArgumentException naming the path, so no
            // manager field is left null.
            T Load<T>(string path) where T : UnityEngine.Object => Resources.Load<T>(path) ?? throw new ArgumentException("no asset " + path);
            g.AddComponent<SaveSystemRefContainer>();
            g.AddComponent<QuestInventory>();
            g.AddComponent<ControlMapsManager>();
            g.AddComponent<InputManager>();
            g.AddComponent<ControllerSettings>();
            g.AddComponent<ActiveManager>();
            g.AddComponent<SpawnerManager>();
            g.AddComponent<AutoSaveManager>();
            g.AddComponent<AchievementsManager>();
            g.AddComponent<BlueprintManager>();
            g.AddComponent<BossRaidManager>();
            g.AddComponent<DropManager>();
            g.AddComponent<VegetationManager>();
            // The connection map's lineQuality is 10.
            g.AddComponent<ConnectionMap>().lineQuality = 10;
            var pointer = world.transform.Find("BuildPointer");
            g.AddComponent<ConnectionPreview>().pointer = pointer;
            g.AddComponent<CraftingMode>();
            // The crafting pool's size is 2.
            g.AddComponent<CraftingPooler>().size = 2;
            Add<BuildingMode>(g, b => { b.pointer = pointer.gameObject; b.builtItemsParent = world.transform.Find("BuiltItems"); });
            Add<BuildingGun>(g, b => b.buildingGun = Load<Item>("Items/BuildingGun"));
            // 1 << 12 equals 4096, which selects layer 12 only: the Interaction layer used by
            // Interactive and the pools.
            Add<ItemRadarManager>(g, r => { r.layerMask = 1 << 12; r.radarParticle = player.transform.Find("RadarParticle").gameObject; });
            // The four loot items, Scrap, Electroscrap, Wood and Stone, are loaded in this order.
            // Each goes through Load, so a missing one throws.
            g.AddComponent<LootManager>().lootObjects = new[] { "Scrap", "Electroscrap", "Wood", "Stone" }.Select(n => Load<Item>("Items/" + n)).ToList();
            Add<CookingManager>(g, c => (c.small, c.medium, c.large) = (Load<Food>("Items/SmallMeal"), Load<Food>("Items/MediumMeal"), Load<Food>("Items/LargeMeal")));
            // The oxygen line of each filter level; the player starts above the first.
            g.AddComponent<Oxygen>().oxygenLevels = new[] { (-1f, BiomeType.Forest), (-10f, BiomeType.Desert), (-20f, BiomeType.RedDesert), (-30f, BiomeType.Swamp) }
                .Select(l => new OxygenLevel { height = l.Item1, biomeType = l.Item2 }).ToArray();
            // One entry per BiomeType, each taking the world child of that name. A biome without a
            // child from MainWorld makes Find return null, and .gameObject throws.
            g.AddComponent<ObjectActivator>().biomes = Enum.GetValues(typeof(BiomeType)).Cast<BiomeType>()
                .Select(b => new BiomeActivator { biomeType = b, biomeObjects = world.transform.Find(b.ToString()).gameObject }).ToArray();
            // Day 0-0.5, dusk to 0.575, night to 0.925, then sunrise (DayNightCycle's phases).
            Add<DayNightCycle>(g, d =>
            {
                (d.day, d.insideTime, d.insideDarkTime) = (1, 0.25f, 0.75f);
                (d.sun, d.dayPointer) = (world.transform.Find("Sun").gameObject, (RectTransform)hud.Find("DayPointer"));
                (d.insideSettings, d.outsideSettings) = (Load<DaySettings>("DaySettings/Inside"), Load<DaySettings>("DaySettings/Outside"));
                // Ambient intensity holds at 1 through the day, falls to 0.3 by 0.575, holds to
                // 0.925, and returns to 1 at the end.
                d.ambientIntensity = Curve(0, 1, 0.5f, 1, 0.575f, 0.3f, 0.925f, 0.3f, 1, 1);
                // Environment intensity follows the same phases, from 1.2 by day to 0.1 by night.
                d.environmentIntensity = Curve(0, 1.2f, 0.5f, 1.2f, 0.575f, 0.1f, 0.925f, 0.1f, 1, 1.2f);
                // Shadow length rises from 0.2 to 1 at 0.25 (midday) and is back to 0.2 at 0.5,
                // where it stays through the night.
                d.shadowLength = Curve(0, 0.2f, 0.25f, 1, 0.5f, 0.2f, 1, 0.2f);
                // Grid intensity is 0.5 by day and 2 from dusk through night.
                d.gridIntensity = Curve(0, 0.5f, 0.5f, 0.5f, 0.575f, 2, 0.925f, 2, 1, 0.5f);
                // Saturation goes from 0.2 to 0.3 over the day and holds at 0.6 through the night.
                d.saturationIntensity = Curve(0, 0.2f, 0.5f, 0.3f, 0.575f, 0.6f, 0.925f, 0.6f, 1, 0.2f);
            });
            // Every tag's light stays at 0 until 0.5, reaches full at 0.575 and goes back to 0 at
            // 1. Shadows follow the same shape with a peak of 0.8, and each tag allows at most one
            // shadow.
            LightManager.LightTag Tag(string tag, float intensity, float range, float angle) => new LightManager.LightTag
            {
                tag = tag, maxIntensity = intensity, maxShadows = 1, range = range, angle = angle,
                lightIntensity = Curve(0, 0, 0.5f, 0, 0.575f, 1, 0.925f, 1, 1, 0), shadowsIntensity = Curve(0, 0, 0.5f, 0, 0.575f, 0.8f, 0.925f, 0.8f, 1, 0),
            };
            // Default lights use intensity 1.5, range 10 and a 60-degree angle; Lamp lights use 3,
            // 18 and 90. The player-light list starts empty.
            Add<LightManager>(g, l => { (l.playerLight, l.playerLights) = (player.transform.Find("PlayerLight").GetComponent<Light>(), new List<string>()); l.lightTags = new List<LightManager.LightTag> { Tag("Default", 1.5f, 10, 60), Tag("Lamp", 3, 18, 90) }; });
            // The four difficulty assets match the dropdown's four options. Normal is the default.
            Add<GameplayProfileManager>(g, p =>
            {
                (p.peaceful, p.easy, p.normal, p.hard) = (Load<DifficultyLevelAsset>("Difficulty/Peaceful"), Load<DifficultyLevelAsset>("Difficulty/Easy"), Load<DifficultyLevelAsset>("Difficulty/Normal"), Load<DifficultyLevelAsset>("Difficulty/Hard"));
                p.defaultProfile = p.normal;
            });
            // After the profile manager, so that its Start has subscribed when this Start reads the level.
            var gameplay = g.AddComponent<GameplayManager>();
            // This finds the dropdown made in MainPauseMenu by its full path under menus.
            gameplay.difficultyLevelDropdown = menus.Find("PauseMenu/PauseGUI/Settings/Difficulty/Dropdown").GetComponent<TMP_Dropdown>();
            // The listener ignores the new index and calls SetDifficultyLevel.
            gameplay.difficultyLevelDropdown.onValueChanged.AddListener(_ => gameplay.SetDifficultyLevel());
            // Quests load in Awake and set up the first step, so the HUD line, minimap and inventories come first.
            var quest = hud.Find("CurrentQuest");
            // The quest line and its two texts come from the HUD's CurrentQuest. questEvents is an
            // empty array.
            Add<QuestManager>(g, q =>
            {
                (q.currentQuestMain, q.questName, q.subquestName) = (quest.gameObject, quest.Find("QuestName").GetComponent<TextMeshProUGUI>(), quest.Find("SubquestName").GetComponent<TextMeshProUGUI>());
                q.questEvents = new QuestEvent[0];
            });
            // cameraAngle 77 and offset 12 repeat the pitch and distance MainCamera used to place
            // the camera.
            Add<ThirdPersonCamera>(mainCamera.gameObject, c =>
            {
                (c.canRotate, c.cameraAngle, c.rotationTime, c.offset, c.smooth) = (true, 77, 0.4f, 12, 5);
                (c.player, c.compassPointer) = (player.transform, hud.Find("Compass").GetComponent<Image>());
            });
            mainCamera.gameObject.AddComponent<CameraZoom>();
        }

        // ---- object pools: effects, drops and wires ----
        static void MainPools()
        {
            // The pools list is created empty, and the local Pool function below appends each
            // entry.
            pooler = Obj("ObjectPooler").AddComponent<ObjectPooler>();
            pooler.pools = new List<ObjectPooler.Pool>();
            void Pool(string tag, GameObject prefab, int size) => pooler.pools.Add(new ObjectPooler.Pool { tag = tag, prefab = prefab, size = size });
            // Each of the eight effect prefabs has a ParticleSystem and a pool of 5 under its own
            // name as the tag.
            foreach (var effect in new[] { "CircleDustEffect", "WoodHit", "DigDust", "Sparks", "Poof", "Gears", "Footprint", "FootprintShoes" })
            {
                var e = Prefab(effect);
                e.AddComponent<ParticleSystem>();
                Pool(effect, e, 5);
            }
            // Wire and WirePreview are line prefabs with a pool of 10 each.
            foreach (var wire in new[] { "Wire", "WirePreview" })
            {
                var w = Prefab(wire);
                w.AddComponent<LineRenderer>();
                Pool(wire, w, 10);
            }
            // A package that falls to the ground, taken with Interact.
            var package = WorldPrefab("DropItem");
            package.layer = 12;
            package.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
            package.AddComponent<Rigidbody>();
            package.AddComponent<Outline>().enabled = false;
            // Only getItemName is set, so the dropped package's contents are left as TakeItem
            // gives them.
            Add<TakeItem>(package, t => t.getItemName = true);
            // Ten dropped packages are pooled under the tag "DropItem".
            Pool("DropItem", package, 10);
            // A floating bubble (child 0) picked up on touch, showing the item's sprite (child 0/0/0).
            var bubble = Prefab("DropCrafting");
            // Bubble is the prefab's first child. Its "AutoPickUp" tag and layer 12 mark it for
            // automatic pick-up.
            var take = UI("Bubble", bubble.transform);
            (take.tag, take.layer) = ("AutoPickUp", 12);
            // The sphere is a trigger, so touching it does not block movement.
            take.AddComponent<SphereCollider>().isTrigger = true;
            take.AddComponent<Outline>().enabled = false;
            // Its package is serialized (empty), so the droppers fill it in.
            Add<TakeItem>(take, t => (t.itemPackage, t.getItemName) = (new ItemPackage(null, 0), true));
            // The Sprite sits under Model under Bubble; these are the children that hold the
            // item's sprite.
            UI("Sprite", UI("Model", take.transform).transform).AddComponent<SpriteRenderer>();
            // Ten bubbles are pooled under the tag "DropCrafting".
            Pool("DropCrafting", bubble, 10);
        }

        // ---- "Dead" and "EndProlog": a camera and a screen; the game's code leads nowhere from them ----
        static void BuildDead() => EndScreen("You died.");

        /// <summary>
        /// Same screen as Dead, with a different text.
        /// </summary>
        static void BuildEndProlog() => EndScreen("The end of the prologue. Thank you for playing!");

        /// <summary>
        /// A separate scene: a camera, a canvas with a single text and an event system. There is no
        /// player, HUD or manager.
        /// </summary>
        static void EndScreen(string text)
        {
            var cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            // The end screen's camera has neither the AudioListener nor the post-processing of
            // Main's camera.
            cam.AddComponent<Camera>();
            var c = UI("Canvas");
            c.AddComponent<Canvas>();
            TextUI("Text", c.transform, text);
            // The event system lets the end screen's canvas receive input.
            EventSystemObject();
        }
    }
}

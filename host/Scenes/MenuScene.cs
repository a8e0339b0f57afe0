// Scene 0, the main menu: every menu the menu scripts expect, in its plainest working form.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds the whole main menu in code: the Steam and analytics objects, every menu panel with
    /// its buttons, and the cancel routes between panels.
    /// </summary>
    static class MenuScene
    {
        /// <summary>
        /// The nine menus are made before any button, because the button actions capture them.
        /// Buttons kept in locals are the ones Back reselects when the player cancels out of a
        /// submenu.
        /// </summary>
        public static void Build()
        {
            // The returned SteamLeaderboards is held until BuildLeaderboards, which fills its two
            // score panel arrays.
            SteamLeaderboards steam = SteamObjects.Build();
            // Kept so the loadout and power-up menus get it as their es field.
            var eventSystem = new GameObject("EventSystem", typeof(EventSystem)).GetComponent<EventSystem>();
            new GameObject("GAv3", typeof(GoogleAnalyticsV3));
            var gameSettings = new GameObject("Settings", typeof(Settings)).GetComponent<Settings>();
            new GameObject("MenuCamera", typeof(Animator), typeof(MenuIntro));
            // MenuButtonAudioControl goes on the object that already has the AudioSource, and the
            // next line points it at that same source.
            var audio = new GameObject("MenuAudio", typeof(AudioSource)).AddComponent<MenuButtonAudioControl>();
            audio.audioSource = audio.GetComponent<AudioSource>();
            audio.HighlightSound = new AudioClip("menu_highlight", 0.1f);
            audio.PressedSound = new AudioClip("menu_pressed", 0.2f);

            // A null parent leaves the canvas at the scene root; the MainMenu and MenuManager
            // added to it are the targets of most button actions below.
            Transform canvas = Ui.Rect("Canvas", null).transform;
            var mainMenu = canvas.gameObject.AddComponent<MainMenu>();
            mainMenu.loadingScreenPrefab = LoadingScreenPrefab();
            var manager = canvas.gameObject.AddComponent<MenuManager>();

            // Every menu is a child of the canvas, made by Ui.Menu, so each has its own Animator,
            // CanvasGroup and Menu.
            Menu main = Ui.Menu("MainMenu", canvas), mode = Ui.Menu("ModeMenu", canvas), levels = Ui.Menu("LevelMenu", canvas),
                loadout = Ui.Menu("LoadoutMenu", canvas), powerUps = Ui.Menu("PowerUpSelectMenu", canvas),
                settings = Ui.Menu("SettingsMenu", canvas), combo = Ui.Menu("ComboBoxMenu", canvas), credits = Ui.Menu("CreditsMenu", canvas),
                boards = Ui.Menu("LeaderboardMenu", canvas);
            manager.CurrentMenu = main;

            Button play = Ui.Button("Play", main.transform, "Play", () => manager.ShowMenu(mode));
            Button loadoutButton = Ui.Button("Loadout", main.transform, "Loadout", () => manager.ShowMenu(loadout));
            Button powerUpButton = Ui.Button("PowerUps", main.transform, "Power-ups", () => manager.ShowMenu(powerUps));
            Button settingsButton = Ui.Button("Settings", main.transform, "Settings", () => manager.ShowMenu(settings));
            Button creditsButton = Ui.Button("Credits", main.transform, "Credits", () => manager.ShowMenu(credits));
            Button boardsButton = Ui.Button("Leaderboards", main.transform, "Leaderboards", () => manager.ShowMenu(boards));
            // ButtonDisabled marks Sandbox disabled with the text Coming soon, though its Sandbox2
            // action is still registered.
            var sandbox = Ui.Button("Sandbox", main.transform, "Sandbox", mainMenu.Sandbox2).gameObject.AddComponent<ButtonDisabled>();
            sandbox.disabled = true;
            sandbox.disabledButtonText = "Coming soon";
            Ui.Button("Quit", main.transform, "Quit", mainMenu.Quit);

            // The Greenlight banner hangs from the canvas, not from the main menu.
            var greenlight = canvas.gameObject.AddComponent<Greenlight>();
            greenlight.greenlightWindow = Ui.Rect("GreenlightBanner", canvas);
            Ui.Button("Greenlight", greenlight.greenlightWindow.transform, "Vote for us", greenlight.OpenGreenlightPage);

            // Both buttons run two listeners in order; e.g. Co-op calls DisableSingleplayerMode
            // first, then ShowMenu(levels).
            Button onePlayer = Ui.Button("OnePlayer", mode.transform, "1 Player", gameSettings.EnableSingleplayerMode, () => manager.ShowMenu(levels));
            Button coop = Ui.Button("Coop", mode.transform, "Co-op", gameSettings.DisableSingleplayerMode, () => manager.ShowMenu(levels));
            // Only the Co-op button is listed as needing a gamepad, next to the one text that
            // tells the player so.
            manager.gamepadInteractables = new[] { coop };
            manager.gamepadNotFoundTexts = new[] { Ui.Text("CoopNeedsPad", mode.transform, "Co-op needs a gamepad") };
            Back(mode, main, play);

            var localBoards = new List<Leaderboard>();
            // Each tuple gives the button's object name, the scene name used both as label and as
            // the board's levelName, and the MainMenu action. The first two differ only for the
            // city: the button is Survival_Endless_City, while the board's level is
            // Survival_EndlessCity.
            foreach (var (method, scene, select) in new (string, string, Action)[] {
                ("Survival_Graveyard", "Survival_Graveyard", mainMenu.Survival_Graveyard),
                ("Survival_ForestCamp", "Survival_ForestCamp", mainMenu.Survival_ForestCamp),
                ("Survival_Endless_City", "Survival_EndlessCity", mainMenu.Survival_Endless_City),
                ("Survival_Carnival", "Survival_Carnival", mainMenu.Survival_Carnival),
                ("Survival_Alienship", "Survival_Alienship", mainMenu.Survival_Alienship) })
            {
                Ui.Button(method, levels.transform, scene, select);
                var board = Ui.Text("Scores_" + scene, levels.transform, "").gameObject.AddComponent<Leaderboard>();
                board.levelName = scene;
                localBoards.Add(board);
            }
            // The array keeps the tuple order, so index 0 is Graveyard and index 4 is Alienship.
            manager.ScoreboardArray = localBoards.ToArray();
            Ui.Button("Play", levels.transform, "Play", mainMenu.Play);
            Ui.Button("Continue", levels.transform, "Continue", mainMenu.Continue);
            // Cancel from the level menu returns to the mode menu with 1 Player selected, even
            // when Co-op led there.
            Back(levels, mode, onePlayer);

            // Each submenu is filled first and then given its cancel route. All of them return to
            // main with their own button selected, except the combo box menu. That one returns to
            // settings, with the main menu's Settings button as its selection.
            BuildLeaderboards(boards, steam);
            Back(boards, main, boardsButton);
            BuildLoadout(loadout, eventSystem, manager, main);
            Back(loadout, main, loadoutButton);
            BuildPowerUps(powerUps, eventSystem);
            Back(powerUps, main, powerUpButton);
            BuildSettings(settings, manager, combo);
            Back(settings, main, settingsButton);
            BuildComboBox(combo);
            Back(combo, settings, settingsButton);

            // Credits gets a CreditsExitHandler instead of a MenuCancelHandler.
            var exit = credits.gameObject.AddComponent<CreditsExitHandler>();
            exit.menu = main;
            exit.menuManager = manager;
            exit.button = creditsButton.gameObject;
            Ui.Text("CreditsText", credits.transform, "Thanks for playing");

            // The name prompt is an input field under the canvas. Its title and OK button are
            // added as children before the whole prompt is hidden and handed to the manager.
            GameObject query = Ui.Input("NameQuery", canvas).gameObject;
            Ui.Text("NameQueryTitle", query.transform, "Enter your name");
            Ui.Button("NameOK", query.transform, "OK", manager.savePlayerName2);
            query.SetActive(false);
            manager.gameStartNameQuery = query;
        }

        /// <summary>Cancel in this menu goes back to the previous one and reselects the button that led here.</summary>
        static void Back(Menu menu, Menu previous, Button selected)
        {
            // Each call adds another MenuCancelHandler, so it is made once per menu.
            var handler = menu.gameObject.AddComponent<MenuCancelHandler>();
            handler.previousMenu = previous;
            handler.buttonSelected = selected;
        }

        /// <summary>
        /// The prefab gets its LoadingScreen and text, then is deactivated before MainMenu receives
        /// it.
        /// </summary>
        static GameObject LoadingScreenPrefab()
        {
            GameObject loading = PlayerLoop.NewPrefab("LoadingScreen");
            loading.AddComponent<LoadingScreen>();
            Ui.Text("LoadingText", loading.transform, "Loading...");
            loading.SetActive(false);
            return loading;
        }

        /// <summary>The Steam boards: a global and a friends board a level (named as Menu.cs expects), shown when its level is selected.</summary>
        static void BuildLeaderboards(Menu menu, SteamLeaderboards steam)
        {
            Ui.Rect("HiScoreBg", menu.transform, typeof(Image)).GetComponent<Image>().enabled = false;
            string[] levels = { "Graveyard", "ForestCamp", "EndlessCity", "Carnival", "Alienship" };
            // Ten boards share one array: level i's global board at index i, its friends board at
            // i + 5. E.g. Carnival (i = 3) sits at 3 and 8, which are also index 3 of scorePanels
            // and friendScorePanels.
            menu.scoreboards = new GameObject[10];
            steam.scorePanels = new GameObject[5];
            steam.friendScorePanels = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                Text global = Ui.Text(levels[i] + "Board", menu.transform, ""), friends = Ui.Text(levels[i] + "Board2", menu.transform, "");
                // Both texts start disabled, so no board shows until a level is selected.
                global.enabled = friends.enabled = false;
                menu.scoreboards[i] = steam.scorePanels[i] = global.gameObject;
                menu.scoreboards[i + 5] = steam.friendScorePanels[i] = friends.gameObject;
                Button level = Ui.Button(levels[i], menu.transform, levels[i]);
                // The level buttons have no click action. Selecting one fires SelectTrigger's
                // onSelect, which shows that level's global board.
                level.gameObject.AddComponent<SelectTrigger>().onSelect.AddListener(() => menu.showScoreboard(global.gameObject));
            }
            menu.Xon = Ui.Sprite("X_on");
            menu.Xoff = Ui.Sprite("X_off");
            menu.friendButton = Ui.Button("Friends", menu.transform, "Friends", menu.showFriendBoards).gameObject;
            menu.friendButton.GetComponent<Image>().sprite = menu.Xoff;
        }

        static void BuildLoadout(Menu menu, EventSystem eventSystem, MenuManager manager, Menu main)
        {
            var select = menu.gameObject.AddComponent<GunSelect>();
            select.es = eventSystem;
            // Index 0 of each list is the sprite every slot shows at the start.
            select.primaryWeapons = new List<Sprite> { Ui.Sprite("Rifle_ui"), Ui.Sprite("Shotgun_ui"), Ui.Sprite("SMG_ui") };
            select.secondaryWeapons = new List<Sprite> { Ui.Sprite("Lasergun_ui"), Ui.Sprite("Minigun_ui") };
            select.grenades = new List<Sprite> { Ui.Sprite("Grenade_ui"), Ui.Sprite("Implosion_ui"), Ui.Sprite("TNT_ui") };
            // A slot is an icon button whose SelectTrigger reports to GunSelect when it gains or
            // loses selection. Since b is captured per call, each slot reports itself.
            Func<string, Transform, Sprite, GameObject> slot = (name, panel, sprite) =>
            {
                GameObject b = Ui.Icon(name, panel, sprite).gameObject;
                var trigger = b.AddComponent<SelectTrigger>();
                trigger.onSelect.AddListener(() => select.SetSelected(b));
                trigger.onDeselect.AddListener(select.Deselect);
                return b;
            };
            Transform p1 = Ui.Rect("P1Loadout", menu.transform).transform;
            select.selectedPrimaryP1 = slot("PrimaryP1", p1, select.primaryWeapons[0]);
            select.selectedSecondaryP1 = slot("SecondaryP1", p1, select.secondaryWeapons[0]);
            select.selectedGrenadeP1 = slot("GrenadeP1", p1, select.grenades[0]);
            // Only the player-two panel is stored on GunSelect; the player-one panel stays a
            // local.
            select.player2 = Ui.Rect("P2Loadout", menu.transform);
            Transform p2 = select.player2.transform;
            select.selectedPrimaryP2 = slot("PrimaryP2", p2, select.primaryWeapons[0]);
            select.selectedSecondaryP2 = slot("SecondaryP2", p2, select.secondaryWeapons[0]);
            select.selectedGrenadeP2 = slot("GrenadeP2", p2, select.grenades[0]);
            // Done saves the weapons first, then shows the main menu.
            Ui.Button("SaveLoadout", menu.transform, "Done", select.SaveWeapons, () => manager.ShowMenu(main));
        }

        static void BuildPowerUps(Menu menu, EventSystem eventSystem)
        {
            var select = menu.gameObject.AddComponent<PowerUp_Menu>();
            select.es = eventSystem;
            select.slot = PlayerLoop.NewPrefab("PowerUpSlot");
            select.slot.AddComponent<RectTransform>();
            select.powerUpList = PowerUps.Prefabs();
            // One non-interactable image button per power-up prefab, named and given a sprite by
            // that prefab's name. Nothing here creates powerUpButtonList, so it must already
            // exist.
            foreach (GameObject powerUp in select.powerUpList)
            {
                GameObject button = PlayerLoop.NewPrefab(powerUp.name);
                button.AddComponent<Image>().sprite = Ui.Sprite(powerUp.name);
                button.AddComponent<Button>().interactable = false;
                select.powerUpButtonList.Add(button);
            }
            select.T1 = Ui.Rect("Tier1", menu.transform);
            select.T2 = Ui.Rect("Tier2", menu.transform);
            select.T3 = Ui.Rect("Tier3", menu.transform);
            // A slot's click calls SelectTier, then SelectSlot. The lambda returns the child image
            // named after the power-up id, not the button.
            Func<string, int, int, string, GameObject> slot = (name, tier, index, id) =>
            {
                Button b = Ui.Button(name, menu.transform, name, () => select.SelectTier(tier), () => select.SelectSlot(index));
                var image = Ui.Rect(id, b.transform, typeof(Image));
                image.GetComponent<Image>().sprite = Ui.Sprite(id);
                return image;
            };
            // Three tier 1 slots, two tier 2 and one tier 3. So selectedT1 and selectedT2 must
            // already hold at least 3 and 2 entries, and Tier1, Tier2 and Tier3 at least 3, 2 and
            // 1 ids.
            for (int i = 0; i < 3; i++) select.selectedT1[i] = slot("SlotT1_" + i, 1, i, PowerUps.Tier1[i]);
            for (int i = 0; i < 2; i++) select.selectedT2[i] = slot("SlotT2_" + i, 2, i, PowerUps.Tier2[i]);
            select.selectedT3 = slot("SlotT3_0", 3, 0, PowerUps.Tier3[0]);
            Ui.Button("Randomize", menu.transform, "Randomize", select.randomizePowerups);
        }

        static void BuildSettings(Menu menu, MenuManager manager, Menu combo)
        {
            var inputMethod = menu.gameObject.AddComponent<InputMethodSelect>();
            inputMethod.inputMethodGO = Ui.Text("InputMethod", menu.transform, "").gameObject;
            // The text object gets its own Button, so clicking the text calls ChangeInputMethod.
            inputMethod.inputMethodGO.AddComponent<Button>().onClick.AddListener(inputMethod.ChangeInputMethod);

            SelectBox apply = null;
            foreach (var (key, values) in new (string, string[])[] {
                ("MaxFPS", new[] { "30", "30", "60", "60", "120", "120", "144", "144" }),
                ("FilmGrain", new[] { "On", "True", "Off", "False" }),
                ("FXAA", new[] { "On", "True", "Off", "False" }) })
            {
                var box = Ui.Rect(key, menu.transform).AddComponent<SelectBox>();
                // Each list is flat pairs of shown text, then config value. MaxFPS's eight strings
                // give four options, option i taking values[2i] and values[2i + 1]; FilmGrain's On
                // is saved as True.
                var options = new VideoSettingValues[values.Length / 2];
                for (int i = 0; i < options.Length; i++)
                    options[i] = new VideoSettingValues { visibleValue = values[2 * i], configValue = values[2 * i + 1] };
                // The private SelectBox fields are written by reflection, so these names must
                // match the fields exactly.
                Ui.Set(box, "_values", options);
                Ui.Set(box, "_valText", Ui.Text(key + "Value", box.transform, ""));
                Ui.Set(box, "_videoSetting", key);
                Ui.Button(key + "Prev", box.transform, "<", () => box.ChangeValue(false));
                Ui.Button(key + "Next", box.transform, ">", () => box.ChangeValue(true));
                apply = box;
            }
            // After the loop, apply holds the last box, FXAA, and Apply calls ApplySettings on
            // that box alone. The list is never empty, so apply is not null here.
            Ui.Button("Apply", menu.transform, "Apply", apply.ApplySettings);

            var settingsName = Ui.Button("SettingsName", menu.transform, "Name");
            // The Name button has no click action of its own. Its child input field calls
            // savePlayerName when editing ends.
            manager.SettingsNameInputField = Ui.Input("SettingsNameInput", settingsName.transform, manager.savePlayerName).gameObject;
            Ui.Button("ComboBoxTest", menu.transform, "Combo box test", () => manager.ShowMenu(combo));
        }

        static void BuildComboBox(Menu menu)
        {
            GameObject item = PlayerLoop.NewPrefab("ComboItem");
            // The RectTransform makes item.transform a RectTransform, which the cast below relies
            // on.
            item.AddComponent<RectTransform>();
            // The left side is evaluated first, so StyledItemText is added before the Text it is
            // given.
            item.AddComponent<StyledItemText>().text = item.AddComponent<Text>();

            var box = Ui.Rect("ComboBox", menu.transform).AddComponent<StyledComboBox>();
            // The container is an object inside the combo box, not a prefab. It holds the item
            // prefab, the Items root and a CanvasGroup as item panel.
            box.containerPrefab = Ui.Rect("ComboBoxParts", box.transform).AddComponent<StyledComboBoxPrefab>();
            box.containerPrefab.menuItem = (RectTransform)item.transform;
            box.containerPrefab.itemRoot = (RectTransform)Ui.Rect("Items", box.containerPrefab.transform).transform;
            box.containerPrefab.itemPanel = box.containerPrefab.gameObject.AddComponent<CanvasGroup>();
            menu.gameObject.AddComponent<TestStyledComboBox>().comboBox = box;
        }
    }
}

// Scene 0, the main menu: EventSystem, MenuManager with the main menu, the name fields and MainMenu's buttons.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    static class MenuScene
    {
        public static void Build()
        {
            new GameObject("EventSystem", typeof(EventSystem));
            new GameObject("GAv3", typeof(GoogleAnalyticsV3));
            Transform canvas = Ui.Rect("Canvas", null).transform;

            var mainMenu = Ui.Node("MainMenu", canvas).AddComponent<MainMenu>();
            GameObject loading = PlayerLoop.NewPrefab("LoadingScreen");
            loading.SetActive(false);
            mainMenu.loadingScreenPrefab = loading;

            var manager = Ui.Node("MenuManager", canvas).AddComponent<MenuManager>();
            Menu main = Ui.Menu("Main Menu", canvas);
            manager.CurrentMenu = main;
            Ui.Button("Graveyard", main.transform, "Graveyard", mainMenu.Survival_Graveyard, mainMenu.Play);
            Ui.Button("ForestCamp", main.transform, "Forest Camp", mainMenu.Survival_ForestCamp, mainMenu.Play);
            Ui.Button("EndlessCity", main.transform, "Endless City", mainMenu.Survival_Endless_City, mainMenu.Play);
            Ui.Button("Carnival", main.transform, "Carnival", mainMenu.Survival_Carnival, mainMenu.Play);
            Ui.Button("Alienship", main.transform, "Alienship", mainMenu.Survival_Alienship, mainMenu.Play);
            Ui.Button("Continue", main.transform, "Continue", mainMenu.Continue);
            Ui.Button("Quit", main.transform, "Quit", mainMenu.Quit);

            var settingsName = Ui.Button("SettingsName", main.transform, "Name");
            manager.SettingsNameInputField = Ui.Input("SettingsNameInput", settingsName.transform, manager.savePlayerName).gameObject;

            GameObject query = Ui.Input("NameQuery", canvas).gameObject;
            Ui.Text("NameQueryTitle", query.transform, "Enter your name");
            Ui.Button("NameOK", query.transform, "OK", manager.savePlayerName2);
            query.SetActive(false);
            manager.gameStartNameQuery = query;
        }
    }
}

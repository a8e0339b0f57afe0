// The build settings: the six scenes by build index, each built in code in its plainest working form.
using UnityEngine;

namespace Host
{
    static class Scenes
    {
        public static void Register()
        {
            PlayerLoop.RegisterScene(0, "MainMenu", MenuScene.Build);
            PlayerLoop.RegisterScene(1, "Survival_Graveyard", GraveyardScene.Build);
            PlayerLoop.RegisterScene(2, "Survival_ForestCamp", ForestCampScene.Build);
            PlayerLoop.RegisterScene(3, "Survival_EndlessCity", EndlessCityScene.Build);
            PlayerLoop.RegisterScene(4, "Survival_Carnival", CarnivalScene.Build);
            PlayerLoop.RegisterScene(5, "Survival_Alienship", AlienshipScene.Build);
        }
    }
}

// The scene table: what each scene holds that the game's code expects in it and nothing creates.
using MivaVio;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Player.RegisterScene("Logo", () => Add<PlayMovie>("PlayMovie"));
        Player.RegisterScene("Openning", () =>
        {
            Add<Openning>("Openning");
            Add<SDK>("SDK");
        });
        Player.RegisterScene("Loading", () => Add<Loading>("Loading"));
        Player.RegisterScene("UIGame", () =>
        {
            UIManager manager = Add<UIManager>("UI Root");
            // ui is the 2D root: AdaptUI scales it, popups open on it.
            manager.ui = Child(manager, "2DUI");
            Child(manager, "3DUI");
            Add<ShopUI>("ShopUI");
            Add<SDKConenction>("SDKConenction");
            Add<SdkManager>("SdkManager");
        });
        Player.RegisterScene("MainGame", () =>
        {
            GameManager game = Add<GameManager>("GameManager");
            foreach (string root in new[] { "sceneroot", "carroot", "audioroot", "minimaproot", "uiroot" })
            {
                Child(game, root);
            }
            Add<RaceManager>("RaceManager");
            // CarCamera rolls Camera.main as its child.
            GameObject main = Child(Add<CarCamera>("CarCamera"), "Main Camera");
            main.tag = "MainCamera";
            main.AddComponent<Camera>();
            Add<ShopUI>("ShopUI");
            Add<EffectManager>("EffectManager");
        });
    }

    static T Add<T>(string name) where T : Component
    {
        return Player.Placeholder(name).AddComponent<T>();
    }

    static GameObject Child(Component parent, string name)
    {
        GameObject child = Player.Placeholder(name);
        child.transform.parent = parent.transform;
        return child;
    }
}

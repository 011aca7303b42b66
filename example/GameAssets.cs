// The start's assets: what the scripts load through Resources, registered under the paths they
// name. Art is blank named sprites. Each scene's part registers its own in its file.
using UnityEngine;

public static partial class GameAssets
{
    public static void Register()
    {
        Engine.AddAsset("ImageHelp/FillWhiteRectangle", Kit.Sprite("FillWhiteRectangle"));
        RegisterItems();
        RegisterWorld();
        RegisterSpells();
    }

    static partial void RegisterItems();
    static partial void RegisterWorld();
    static partial void RegisterSpells();
}

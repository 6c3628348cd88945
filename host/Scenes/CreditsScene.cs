// Credits: the names roll up the screen (NameSwapper shuffles them onto its name rows and scrolls);
// any key, or the roll's end (CreditScroller), loads MainMenuScene through the scene loader.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    const int CreditNames = 100;

    static void Credits()
    {
        Kit.MainCamera();
        Kit.Go("SceneLoader").AddComponent<bl_SceneLoader>();
        var canvas = Kit.Go("Canvas");
        Kit.Label(canvas, "Heading", "CREDITS");
        var roll = Kit.Go("Names", canvas);
        for (int i = 0; i < CreditNames; i++) Kit.Label(roll, "Name");
        var anchor = Kit.Go("Anchor", roll);
        var names = roll.Add<NameSwapper>(("Names", Enumerable.Range(1, CreditNames).Select(i => "Supporter " + i).ToArray()),
            ("anchorPoint", anchor.transform));
        Kit.Go("CreditScroller").Add<CreditScroller>(("credits", names), ("anchorPoint", anchor));
    }
}

/*
 * Runs each command-line argument as one frame against a single gun and prints its cartridge state
 * and magazine rounds, counting 0 when no magazine is in. Host keeps one mod instance, whose
 * assembly-load hook runs once from the static constructor. Frame turns an action word into
 * controller, magazine, grip or gun changes, then calls the ButtonThingy component's Update.
 */
using System;
using ButtonThingy;
using ModThatIsNotMod;
using StressLevelZero.Interaction;
using StressLevelZero.Props.Weapons;
using UnityEngine;

Console.WriteLine($"{BuildInfo.Name} v{BuildInfo.Version} by {BuildInfo.Author}");
var gun = Host.Spawn();
foreach (var action in args)
{
    Host.Frame(gun, action);
    Console.WriteLine($"{action}: {gun.cartridgeState}, {gun.magazineSocket.GetMagazine()?._ammoCount ?? 0} in magazine");
}

public static class Host
{
    static readonly EmbeddedThingy mod = new EmbeddedThingy();

    static Host() => mod.OnAssemblyLoaded();

    public static Gun Spawn()
    {
        var gameObject = new GameObject();
        gameObject.AddComponent<Gun>();
        return gameObject.AddComponent<ButtonThingy.ButtonThingy>().gun;
    }

    public static void Frame(Gun gun, string action)
    {
        // Both buttons are rewritten every frame, so a press lasts for one Update only.
        Player.rightBaseController.bButtonDown = action == "rb";
        Player.leftBaseController.bButtonDown = action == "lb";
        // For example, "mag3" loads a magazine of 3 rounds, while a suffix that is not a number
        // makes int.Parse throw.
        if (action.StartsWith("mag")) gun.magazineSocket.magazine = new Magazine { _ammoCount = int.Parse(action.Substring(3)) };
        if (action == "pull") gun.OnMagazineRemoved();
        if (action == "right" || action == "left")
        {
            gun.triggerGrip.attachedHands.Clear();
            gun.triggerGrip.attachedHands.Add(action == "right" ? Player.rightHand : new Hand());
        }
        if (action == "fire") gun.Fire();
        if (action == "scene") mod.OnSceneWasLoaded(0, action);
        gun.GetComponent<ButtonThingy.ButtonThingy>().Update();
    }
}

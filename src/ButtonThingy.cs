/*
 * Changes how guns carrying a ButtonThingy component cycle. Each component's Awake records its
 * gun's instance ID in EmbeddedThingy's shared list, and the Harmony patches act only on listed
 * guns. Firing no longer releases the slide, and removing the magazine empties the chamber.
 * Pressing B on the holding hand's controller cycles the slide manually. The list is cleared on
 * every scene load.
 */
using System;
using MelonLoader;
using UnityEngine;

using HarmonyLib;
using StressLevelZero.Data;

using ModThatIsNotMod;
using ModThatIsNotMod.BoneMenu;
using ModThatIsNotMod.MonoBehaviours;
using ModThatIsNotMod.Networking;
using ModThatIsNotMod.Colliders;
using static ModThatIsNotMod.BoneMenu.SubPanelPageElement;

using Valve.VR;
using StressLevelZero.Pool;
using Random = UnityEngine.Random;
using StressLevelZero.Combat;
using StressLevelZero.AI;
using StressLevelZero.VRMK;
using StressLevelZero.Interaction;
using StressLevelZero.Props.Weapons;
using StressLevelZero.Audio;
using System.Collections.Generic;
using StressLevelZero.Utilities;
using System.Dynamic;

namespace ButtonThingy
{
    public class ButtonThingy : MonoBehaviour
    {
        public Gun gun;
        private int instanceId;
        public ButtonThingy(IntPtr ptr) : base(ptr) { }

        public void Awake()
        {
            CustomMonoBehaviourHandler.SetFieldValues(this);

            gun = GetComponent<Gun>();
            instanceId = gun.GetInstanceID();

            // The Contains check keeps a single entry per gun ID.
            if(!EmbeddedThingy.guns.Contains(instanceId)) EmbeddedThingy.guns.Add(instanceId);
        }

        public void Update()
        {
            if (gun.triggerGrip.HasAttachedHands())
            {
                // Only the first attached hand decides which controller's B button is read.
                if ((gun.triggerGrip.attachedHands[0] == Player.rightHand) ? Player.rightBaseController.GetBButtonDown() : Player.leftBaseController.GetBButtonDown())
                {
                    // Because && binds tighter than ||, this cycles when a loaded magazine has
                    // rounds and nothing is chambered, or whenever the cartridge state is unspent.
                    if (gun.magazineSocket.hasMagazine && gun.magazineSocket.GetMagazine()._ammoCount > 0 && gun.chamberedCartridge == null || gun.cartridgeState == Gun.CartridgeStates.UNSPENT)
                    {
                        gun.ForceCompleteSlidePull();
                        gun.CompleteSlideReturn();
                    }
                }
            }
        }
    }

    public class EmbeddedThingy : EmbeddedMod
    {
        public static List<int> guns = new List<int>();

        public override void OnAssemblyLoaded()
        {
            var harmony = new HarmonyLib.Harmony("ButtonThingy");
            harmony.Patch(typeof(Gun).GetMethod(nameof(Gun.SlideRelease)), MelonUtils.ToNewHarmonyMethod(typeof(EmbeddedThingy).GetMethod(nameof(SlidePatch))));
            harmony.Patch(typeof(Gun).GetMethod(nameof(Gun.OnMagazineRemoved)), null, MelonUtils.ToNewHarmonyMethod(typeof(EmbeddedThingy).GetMethod(nameof(MagPatch))));
        }

        public static bool SlidePatch(Gun __instance)
        {
            if(!guns.Contains(__instance.GetInstanceID()))
                return true;

            // The method four frames up the stack is compared with the Harmony-generated Gun.Fire.
            // On a match, returning false skips the original SlideRelease, so firing does not
            // release the slide on listed guns.
            string method = new System.Diagnostics.StackTrace().GetFrame(4)?.GetMethod()?.Name;

            return method == null || method != "DMD<StressLevelZero.Props.Weapons.Gun::Fire>";
        }

        public static void MagPatch(Gun __instance)
        {
            if (!guns.Contains(__instance.GetInstanceID()))
                return;

            // This postfix runs after the original handler and clears every chamber reference.
            __instance.chamberedCartridge = null;
            __instance.chamberedBulletGameObject = null;
            __instance.chamberedCartridgeGameObject = null;
            __instance.cartridgeState = Gun.CartridgeStates.EMPTY;
        }

        public override void OnSceneWasLoaded(int buildIndex, string sceneName)
        {
            guns.Clear();
        }
    }
}

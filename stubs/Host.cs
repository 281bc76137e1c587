// Stand-ins for the host that can't be had here (Unity, the game, MelonLoader, ModThatIsNotMod): only the members called.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using HarmonyLib;
using StressLevelZero.Data;
using StressLevelZero.Interaction;
using UnityEngine;

namespace UnityEngine
{
    public class Object
    {
        static int next;
        readonly int id = ++next;
        public int GetInstanceID() => id;
    }

    public class GameObject : Object
    {
        readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        public T AddComponent<T>() where T : MonoBehaviour
        {
            var component = (T)Activator.CreateInstance(typeof(T), IntPtr.Zero);
            component.gameObject = this;
            components.Add(component);
            // Unity also runs Awake inside AddComponent, but it finds a private Awake as well;
            // this lookup sees only a public one.
            typeof(T).GetMethod("Awake")?.Invoke(component, null);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject;
        public MonoBehaviour(IntPtr ptr) { }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>
    /// Empty here, unlike UnityEngine.Random, which offers Range, value and more.
    /// </summary>
    public static class Random { }
}

namespace StressLevelZero.Data { public class CartridgeData { } }

namespace StressLevelZero.Interaction
{
    public class Hand { }

    public class Grip
    {
        public List<Hand> attachedHands = new List<Hand>();
        public bool HasAttachedHands() => attachedHands.Count > 0;
    }

    public class BaseController
    {
        public bool bButtonDown;
        public bool GetBButtonDown() => bButtonDown;
    }
}

namespace StressLevelZero.Props.Weapons
{
    public class Magazine { public int _ammoCount; }

    public class MagazineSocket
    {
        public Magazine magazine;
        public bool hasMagazine => magazine != null;
        public Magazine GetMagazine() => magazine;
    }

    public class Gun : MonoBehaviour
    {
        public enum CartridgeStates { EMPTY, UNSPENT, SPENT }

        public Grip triggerGrip = new Grip();
        public MagazineSocket magazineSocket = new MagazineSocket();
        public CartridgeData chamberedCartridge;
        public GameObject chamberedBulletGameObject, chamberedCartridgeGameObject;
        public CartridgeStates cartridgeState;
        public Gun(IntPtr ptr) : base(ptr) { }

        public void ForceCompleteSlidePull()
        {
            chamberedCartridge = null;
            cartridgeState = CartridgeStates.EMPTY;
        }

        public void CompleteSlideReturn()
        {
            if (!(magazineSocket.GetMagazine()?._ammoCount > 0)) return;
            magazineSocket.GetMagazine()._ammoCount--;
            chamberedCartridge = new CartridgeData();
            cartridgeState = CartridgeStates.UNSPENT;
        }

        public void SlideRelease()
        {
            ForceCompleteSlidePull();
            CompleteSlideReturn();
        }

        public void OnMagazineRemoved() => magazineSocket.magazine = null;

        public void Fire() => fire(this);

        // As in the host, SlidePatch's frame 4 is this method; ending it in call-then-ret lets Release tail-call it away.
        static readonly Action<Gun> fire = EmitFire();

        static Action<Gun> EmitFire()
        {
            var method = new DynamicMethod("DMD<StressLevelZero.Props.Weapons.Gun::Fire>", typeof(void), new[] { typeof(Gun) }, typeof(Gun));
            var il = method.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Call, typeof(Gun).GetMethod(nameof(Shoot), BindingFlags.NonPublic | BindingFlags.Instance));
            il.Emit(OpCodes.Pop);
            il.Emit(OpCodes.Ret);
            return (Action<Gun>)method.CreateDelegate(typeof(Action<Gun>));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        bool Shoot()
        {
            if (cartridgeState != CartridgeStates.UNSPENT) return false;
            chamberedCartridge = null;
            cartridgeState = CartridgeStates.SPENT;
            Cycle();
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void Cycle() => SlideRelease();
    }
}

namespace StressLevelZero.Pool { }
namespace StressLevelZero.Combat { }
namespace StressLevelZero.AI { }
namespace StressLevelZero.VRMK { }
namespace StressLevelZero.Audio { }
namespace StressLevelZero.Utilities { }
namespace Valve.VR { }
namespace ModThatIsNotMod.MonoBehaviours { }
namespace ModThatIsNotMod.Networking { }
namespace ModThatIsNotMod.Colliders { }
namespace ModThatIsNotMod.BoneMenu { public class SubPanelPageElement { } }

namespace ModThatIsNotMod
{
    public class EmbeddedMod
    {
        public virtual void OnAssemblyLoaded() { }
        public virtual void OnSceneWasLoaded(int buildIndex, string sceneName) { }
    }

    public static class CustomMonoBehaviourHandler
    {
        public static void SetFieldValues(MonoBehaviour behaviour) { }
    }

    public static class Player
    {
        public static Hand rightHand = new Hand();
        public static BaseController rightBaseController = new BaseController(), leftBaseController = new BaseController();
    }
}

namespace MelonLoader
{
    public static class MelonUtils
    {
        public static HarmonyMethod ToNewHarmonyMethod(MethodInfo method) => new HarmonyMethod(method);
    }
}

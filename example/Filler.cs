// The scenes' inspector fields that no scene builder sets: every null public field of an engine
// type gets the scene's component of that type (for the game's own scripts) or a placeholder
// object carrying it, arrays get the lengths the scripts index, and lists start empty, as the
// engine's serializer leaves them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Fill gathers each component from the game's assembly on Host.SceneObjects into a queue and,
    /// script by script, gives every public instance field that is still null and not listed in
    /// Skip a value chosen by the field's type. Engine object fields get one placeholder. Arrays of
    /// engine objects get placeholders, as many as Lengths gives or else two. Other arrays become
    /// empty, lists get a new instance and strings become empty. Placeholder reuses a scene
    /// component for game types and otherwise builds a new object, queuing any new script so its
    /// own fields are filled in the same pass. Only null fields change, so it runs after a scene
    /// builder has set the fields it needs.
    /// </summary>
    public static class Filler
    {
        /// <summary>
        /// Types from this assembly count as the game's scripts: their components are queued for
        /// filling, and Placeholder looks for them in the scene instead of building bare objects.
        /// </summary>
        static readonly Assembly Game = typeof(TrainController).Assembly;

        // Array lengths by Type.Field; other arrays get two elements.
        static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
        {
            { "TrainController.Engines", 56 }, { "TrainController.MySoundManager", 56 },
            { "TrainController.Carts", 8 }, { "TrainController.CartTransforms", 8 },
            { "Menu3D.LevelBackgrounds", 11 },
            { "Options.OptionsButtons", 11 }, { "TrackSelector.TrackSprites", 3 }, { "TrackCull.Tracks", 4 },
            { "AchievementController.AchievementValues", 6 }, { "AchievementController.AchievementTitles", 6 },
            { "AchievementController.AchievementDescriptions", 6 }, { "AchievementController.AchievementImage", 6 },
            { "CustomEnvironment.PrefabPreview", 61 }, { "CustomEnvironment.GroundTextures", 4 },
        };

        // Fields the scripts expect empty until they set them, or that only some scenes hold.
        static readonly HashSet<string> Skip = new HashSet<string>
        {
            "TrainController.SubwayStart", "TrainController.SubwayExit", "TrainController.StationCamera1",
            "TrainController.OppositeEngine", "CustomEnvironment.CurrentItem", "RailwayCrane.cargo",
            "FlexibleCarSpacer.FrontCoupledTo", "FlexibleCarSpacer.BackCoupledTo", "RailCrossing.TrainRear",
            "FollowCamera.target", "TrackManager.Train", "TrackManager.MyTrack", "TerrainPainter.terrain",
        };

        public static void Fill()
        {
            // Only the scene's game scripts start the queue; engine components such as Camera or
            // AudioSource are never filled.
            Queue<Component> scripts = new Queue<Component>();
            foreach (GameObject go in Host.SceneObjects)
                foreach (Component c in go.GetComponents<Component>())
                    if (c.GetType().Assembly == Game)
                        scripts.Enqueue(c);
            // The queue grows while it drains, since Placeholder enqueues each game script it
            // creates; the loop ends once every created script has had its own pass.
            while (scripts.Count > 0)
                Fill(scripts.Dequeue(), scripts);
        }

        static void Fill(Component script, Queue<Component> scripts)
        {
            // With these flags GetFields also returns public fields inherited from base classes,
            // so a base class's fields are filled on each script derived from it.
            foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // The key uses the declaring type, so an inherited field is looked up in Lengths
                // and Skip under its base class's name.
                string key = f.DeclaringType.Name + "." + f.Name;
                Type type = f.FieldType;
                // Value-type fields box to a non-null object and are always passed over, as are
                // fields a scene builder already set.
                if (f.GetValue(script) != null || Skip.Contains(key))
                    continue;
                // Game scripts derive from UnityEngine.Object too, so a field typed as one of them
                // lands here and gets the scene's component of that type.
                if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                    f.SetValue(script, Placeholder(type, f.Name, scripts));
                else if (type.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType()))
                {
                    int length;
                    // For example AchievementController.AchievementTitles gets six elements named
                    // AchievementTitles0 to AchievementTitles5, while an unlisted array gets two.
                    Array array = Array.CreateInstance(type.GetElementType(), Lengths.TryGetValue(key, out length) ? length : 2);
                    for (int i = 0; i < array.Length; i++)
                        array.SetValue(Placeholder(type.GetElementType(), f.Name + i, scripts), i);
                    f.SetValue(script, array);
                }
                else if (type.IsArray)
                    f.SetValue(script, Array.CreateInstance(type.GetElementType(), 0));
                else if (typeof(IList).IsAssignableFrom(type) || type == typeof(string))
                    f.SetValue(script, type == typeof(string) ? "" : Activator.CreateInstance(type));
            }
        }

        static UnityEngine.Object Placeholder(Type type, string name, Queue<Component> scripts)
        {
            // A game type is first searched for on the scene objects so the field points at the
            // scene's own script; a new object is made only if none has one.
            if (type.Assembly == Game)
            {
                foreach (GameObject go in Host.SceneObjects)
                    if (go.GetComponent(type))
                        return go.GetComponent(type);
                // The new script is queued because its own fields are still null.
                Component script = new GameObject(name).AddComponent(type);
                scripts.Enqueue(script);
                return script;
            }
            if (type == typeof(GameObject))
                return new GameObject(name);
            // A Transform cannot be added on its own, so the placeholder is the transform of a new
            // object, which also carries a MeshRenderer.
            if (type == typeof(Transform))
                return new GameObject(name).AddComponent<MeshRenderer>().transform;
            // Any other component type gets a fresh object of its own, named after the field.
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name);
                // Cameras other than the main one start switched off, as in the scenes.
                if (type == typeof(Camera))
                    go.SetActive(false);
                return go.AddComponent(type);
            }
            // Non-component engine objects such as clips, materials or sprites are built through a
            // parameterless constructor and named after the field, or field plus index for array
            // elements.
            UnityEngine.Object art = (UnityEngine.Object)Activator.CreateInstance(type);
            art.name = name;
            return art;
        }
    }
}

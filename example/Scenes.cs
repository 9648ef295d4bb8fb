using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Unity's part of the scenes: each scene and prefab the game loads by name, built in code with only
/// the components, children, names, tags and inspector fields the game's files look up.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Menu", Menu);
    }

    private static void Menu()
    {
        Menu menu = Inspected(new GameObject("Menu").AddComponent<Menu>());
        menu.Skin = new GUISkin { name = "MenuSkin" };
        Sounds();
    }

    /// <summary>The "SoundsGameplay" object: SoundsScript playing through its AudioSource.</summary>
    private static void Sounds()
    {
        GameObject go = new GameObject("SoundsGameplay");
        SoundsScript sounds = go.AddComponent<SoundsScript>();
        sounds.audioSource = go.AddComponent<AudioSource>();
        sounds.defenseHitSounds = Clips("cloth_1", "cloth_4");
        sounds.incommingHitSounds = Clips("punch_medium", "punch_light", "punch_heavy");
        sounds.kickHitSounds = Clips("kick_light", "kick_medium");
        sounds.kickSounds = Clips("kick_swing");
        sounds.painSounds = Clips("short_pain_1", "short_pain_4", "short_pain_5", "short_pain_6");
        sounds.powerUpGreenSound = Clip("power_up_green");
        sounds.powerUpRedSound = Clip("power_up_red");
        sounds.wonSound = Clip("won");
        sounds.lostSound = Clip("lost");
        sounds.invisibleInSound = Clip("invisible_in");
        sounds.invisibleOutSound = Clip("invisible_out");
        sounds.armorSound = Clip("armor");
        sounds.powerBallSound = Clip("power_ball");
    }

    private static AudioClip Clip(string name)
    {
        return (AudioClip)Resources.Load(name, typeof(AudioClip));
    }

    private static AudioClip[] Clips(params string[] names)
    {
        return Array.ConvertAll(names, Clip);
    }

    /// <summary>
    /// What Unity's serializer does for a script in a scene: every public style, skin, list and array
    /// field the inspector shows holds an object, never null.
    /// </summary>
    private static T Inspected<T>(T script) where T : Component
    {
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.GetValue(script) != null)
            {
                continue;
            }
            Type type = field.FieldType;
            if (type == typeof(GUIStyle) || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                field.SetValue(script, Activator.CreateInstance(type));
            }
            else if (type.IsArray)
            {
                field.SetValue(script, Array.CreateInstance(type.GetElementType(), 0));
            }
        }
        return script;
    }
}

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
    /// <summary>The ragdoll's parts in hierarchy order: the body is the second rigidbody, the lower legs the ninth and tenth.</summary>
    private static readonly string[] Parts = { "Head", "Body", "ArmUpperRight", "ArmLowerRight", "ArmUpperLeft", "ArmLowerLeft", "LegUpperRight", "LegUpperLeft", "LegLowerLeft", "LegLowerRight" };
    private static readonly float[] PartX = { 0, 0, 0.5f, 0.9f, -0.5f, -0.9f, 0.25f, -0.25f, -0.25f, 0.25f };
    private static readonly float[] PartY = { 1.2f, 0, 0.5f, 0.2f, 0.5f, 0.2f, -0.8f, -0.8f, -1.5f, -1.5f };

    public static void Register()
    {
        Engine.RegisterScene("Menu", Menu);
        Engine.RegisterPrefab("RagdollPhotonColor4", delegate
        {
            Dictionary<string, GameObject> parts;
            GameObject root = Ragdoll("RagdollPhotonColor4", out parts);
            root.AddComponent<RagdollColorScript>().controllablePart = parts["ArmLowerRight"];
            root.AddComponent<EquipmentScript>();
            return root;
        });
        SpriteSheets();

        Engine.RegisterScene("LoadingScreenTutorial", delegate
        {
            new GameObject("LoadingScreen").AddComponent<LoadingScreenTutorialScript>().Skin = new GUISkin { name = "LoadingSkin" };
        });
        Engine.RegisterScene("Tutorial1", delegate { Level(false); });
        Engine.RegisterPrefab("ScriptsTutorial", delegate
        {
            GameObject scripts = new GameObject("ScriptsTutorial");
            Inspected(scripts.AddComponent<GameControllerTutorial>());
            scripts.AddComponent<HitManager>();
            return scripts;
        });
        Engine.RegisterScene("LoadingScreenMultiplayer", delegate
        {
            GameObject go = new GameObject("LoadingScreen");
            go.AddComponent<PhotonView>().viewID = 2;
            Inspected(go.AddComponent<LoadingScreenMultiplayerScript>()).Skin = new GUISkin { name = "LoadingSkin" };
        });
        Engine.RegisterPrefab("ScriptsMultiplayer", delegate { return NetworkScripts<GameControllerMultiplayer>("ScriptsMultiplayer"); });
        Engine.RegisterScene("LoadingScreenFriend", delegate
        {
            GameObject go = new GameObject("LoadingScreen");
            go.AddComponent<PhotonView>().viewID = 2;
            Inspected(go.AddComponent<LoadingScreenFriendScript>()).Skin = new GUISkin { name = "LoadingSkin" };
        });
        Engine.RegisterPrefab("ScriptsFriend", delegate { return NetworkScripts<GameControllerFriend>("ScriptsFriend"); });
        Engine.RegisterPrefab("RagdollPhotonOpponent4", delegate
        {
            Dictionary<string, GameObject> parts;
            GameObject root = Fighter("RagdollPhotonOpponent4", out parts);
            OpponentScript steering = root.AddComponent<OpponentScript>();
            steering.controllablePart = parts["ArmLowerRight"];
            steering.body = parts["Body"];
            root.AddComponent<PhotonSynchronizePlayers>();
            return root;
        });
        Engine.RegisterScene("LoadingScreenSingleplayer", delegate
        {
            new GameObject("LoadingScreen").AddComponent<LoadingScreenSingleplayerScript>().Skin = new GUISkin { name = "LoadingSkin" };
        });
        for (int level = 1; level <= 6; level++)
        {
            int car = level;
            Engine.RegisterScene("GamePlayLevel" + level, delegate { Level(car == 2); });
        }
        Engine.RegisterPrefab("ScriptsSingleplayer", delegate
        {
            GameObject scripts = new GameObject("ScriptsSingleplayer");
            Inspected(scripts.AddComponent<GameControllerSingleplayer>());
            scripts.AddComponent<HitManager>();
            scripts.AddComponent<PowerUpsGeneratorSingleplayer>();
            return scripts;
        });
        Engine.RegisterPrefab("RagdollPhotonPlayer4", delegate
        {
            Dictionary<string, GameObject> parts;
            GameObject root = Fighter("RagdollPhotonPlayer4", out parts);
            PlayerScript steering = root.AddComponent<PlayerScript>();
            steering.controllablePart = parts["ArmLowerRight"];
            steering.head = parts["Head"];
            steering.body = parts["Body"];
            return root;
        });
        Engine.RegisterPrefab("RagdollPhotonComputer4", delegate
        {
            Dictionary<string, GameObject> parts;
            GameObject root = Fighter("RagdollPhotonComputer4", out parts);
            ComputerScript computer = root.AddComponent<ComputerScript>();
            computer.controllablePart = parts["ArmLowerRight"];
            computer.head = parts["Head"];
            computer.body = parts["Body"];
            computer.leg = parts["LegLowerRight"];
            return root;
        });
        Engine.RegisterPrefab("PowerBall", delegate
        {
            GameObject ball = new GameObject("PowerBall");
            ball.AddComponent<Rigidbody2D>();
            ball.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
            Child(ball, "Sprite").AddComponent<SpriteRenderer>().sprite = Sprite.Create((Texture2D)Resources.Load("power_ball", typeof(Texture2D)), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f), 100);
            ball.AddComponent<PowerBallScript>();
            return ball;
        });
        foreach (KeyValuePair<string, PowerUpsGenerator.PowerUpType> powerUp in PowerUps)
        {
            PowerUpsGenerator.PowerUpType type = powerUp.Value;
            string name = powerUp.Key;
            Engine.RegisterPrefab("PowerUps/" + name, delegate
            {
                GameObject go = new GameObject(name);
                go.AddComponent<BoxCollider2D>().isTrigger = true;
                go.AddComponent<SpriteRenderer>();
                go.AddComponent<PowerUpScript>().Type = type;
                return go;
            });
        }
        foreach (string effect in new[] { "DefenseHit2", "IncommingHit2", "KickHit1", "Invisibility" })
        {
            string name = effect;
            Engine.RegisterPrefab(name, delegate
            {
                GameObject go = new GameObject(name);
                go.AddComponent<ParticleSystem>();
                return go;
            });
        }
    }

    private static readonly Dictionary<string, PowerUpsGenerator.PowerUpType> PowerUps = new Dictionary<string, PowerUpsGenerator.PowerUpType>
    {
        { "PowerUpRecovery", PowerUpsGenerator.PowerUpType.RecoveryMe },
        { "PowerUpCharge", PowerUpsGenerator.PowerUpType.ChargeMe },
        { "PowerUpSwitchOthers", PowerUpsGenerator.PowerUpType.SwitchControlOthers },
        { "PowerUpSwitch", PowerUpsGenerator.PowerUpType.SwitchControlMe },
        { "PowerUpGravity", PowerUpsGenerator.PowerUpType.GravityMe },
        { "PowerUpGravityOthers", PowerUpsGenerator.PowerUpType.GravityOthers },
        { "PowerUpBig", PowerUpsGenerator.PowerUpType.BigMe },
        { "PowerUpSmall", PowerUpsGenerator.PowerUpType.SmallMe },
        { "PowerUpSmallOthers", PowerUpsGenerator.PowerUpType.SmallOthers },
        { "PowerUpFlexible", PowerUpsGenerator.PowerUpType.FlexibleMe },
        { "PowerUpFlexibleOthers", PowerUpsGenerator.PowerUpType.FlexibleOthers }
    };

    /// <summary>
    /// A fight level: the camera with its music, the sounds, the boundaries, the script that loads the
    /// match's controller, the frame counter, the fade-in, and a car in the levels that have one.
    /// </summary>
    private static void Level(bool car)
    {
        GameObject camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        AudioSource music = camera.AddComponent<AudioSource>();
        camera.AddComponent<CameraScript>();
        PlaylistScript playlist = camera.AddComponent<PlaylistScript>();
        playlist.controlledAudioSource = music;
        playlist.audioClips = Clips("music_1", "music_2");
        foreach (AudioClip clip in playlist.audioClips)
        {
            clip.length = 120;
        }
        Sounds();
        new GameObject("Boundaries").AddComponent<BoundaryScript>();
        new GameObject("GameplayInitializer").AddComponent<GameplayInitializer>();
        new GameObject("FPS").AddComponent<FPSScript>();
        new GameObject("FadeOut").AddComponent<FadeOutScript>().texture = (Texture2D)Resources.Load("black", typeof(Texture2D));
        if (car)
        {
            GameObject go = new GameObject("Car");
            go.transform.position = new Vector3(8, -7, 9);
            foreach (string part in new[] { "Chassis", "WheelFront", "WheelBack" })
            {
                GameObject child = Child(go, part, part == "Chassis" ? 0 : (part == "WheelFront" ? 1.5f : -1.5f), part == "Chassis" ? 0.5f : 0);
                child.AddComponent<Rigidbody2D>().isKinematic = true;
                child.AddComponent<BoxCollider2D>();
            }
            go.AddComponent<CarScript>();
        }
    }

    /// <summary>The scripts of a match over the network: its controller, the hit manager and the network view.</summary>
    private static GameObject NetworkScripts<T>(string name) where T : GameController
    {
        GameObject scripts = new GameObject(name);
        scripts.AddComponent<PhotonView>();
        Inspected(scripts.AddComponent<T>());
        scripts.AddComponent<HitManager>();
        return scripts;
    }

    /// <summary>A fighter: the ragdoll with its network view, ragdoll, special skill and equipment scripts.</summary>
    private static GameObject Fighter(string name, out Dictionary<string, GameObject> parts)
    {
        GameObject root = Ragdoll(name, out parts);
        root.AddComponent<PhotonView>();
        root.AddComponent<RagdollScript>();
        root.AddComponent<SpecialSkillScript>();
        root.AddComponent<EquipmentScript>();
        return root;
    }

    /// <summary>The sheets hats, gloves and shorts: one blank sprite per name SpriteHelper asks for (the shop's
    /// item image, and the sides the fighter wears).</summary>
    private static void SpriteSheets()
    {
        List<string> hats = new List<string>(), gloves = new List<string>(), shorts = new List<string>();
        foreach (GLEquipment e in EquipmentsManager.AvailableEquipments())
        {
            if (e.category == "Hats")
            {
                hats.Add(e.image);
            }
            else if (e.category == "Gloves")
            {
                gloves.AddRange(new[] { e.id + "_r", e.id + "_l" });
            }
            else
            {
                shorts.AddRange(new[] { e.image, e.id + "_r", e.id + "_l", e.id + "_m" });
            }
        }
        Engine.RegisterSpriteSheet("hats", hats);
        Engine.RegisterSpriteSheet("gloves", gloves);
        Engine.RegisterSpriteSheet("shorts", shorts);
    }

    /// <summary>
    /// A fighter's body: ten parts with a rigidbody and collider each, joints on the limbs, hit managers
    /// (incoming on head and body, defense on the limbs), sprites tagged Fill, Outline and Blood, the
    /// equipment sprites and an aura particle system. The caller adds the root's scripts.
    /// </summary>
    private static GameObject Ragdoll(string name, out Dictionary<string, GameObject> parts)
    {
        GameObject root = new GameObject(name);
        root.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        Texture2D blank = (Texture2D)Resources.Load("ragdoll", typeof(Texture2D));
        parts = new Dictionary<string, GameObject>();
        for (int i = 0; i < Parts.Length; i++)
        {
            GameObject part = Child(root, Parts[i], PartX[i], PartY[i]);
            parts[Parts[i]] = part;
            part.AddComponent<Rigidbody2D>();
            part.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
            if (i < 2)
            {
                part.AddComponent<IncommingHitManager>();
            }
            else
            {
                part.AddComponent<DefenseHitManager>();
                part.AddComponent<HingeJoint2D>().useLimits = true;
                part.AddComponent<SpringJoint2D>().distance = 0.5f;
            }
            foreach (string layer in new[] { "Outline", "Fill", "Blood" })
            {
                GameObject sprite = Child(part, layer);
                sprite.tag = layer;
                sprite.AddComponent<SpriteRenderer>().sprite = Sprite.Create(blank, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f), 100);
            }
        }
        Child(parts["Head"], "Hat").AddComponent<SpriteRenderer>();
        Child(parts["ArmLowerRight"], "Glove").AddComponent<SpriteRenderer>();
        Child(parts["ArmLowerLeft"], "Glove").AddComponent<SpriteRenderer>();
        foreach (string part in new[] { "LegUpperRight", "LegUpperLeft", "Body" })
        {
            Child(parts[part], "ShortsO").AddComponent<SpriteRenderer>();
            Child(parts[part], "ShortsF").AddComponent<SpriteRenderer>();
        }
        GameObject aura = Child(root, "Aura");
        aura.tag = "Aura";
        aura.AddComponent<ParticleSystem>();
        return root;
    }

    private static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, new Vector3(x, y, 0));
        return child;
    }

    private static void Menu()
    {
        Menu menu = Inspected(new GameObject("Menu").AddComponent<Menu>());
        menu.Skin = new GUISkin { name = "MenuSkin" };
        Sounds();
        Inspected(new GameObject("RoomsChecker").AddComponent<RoomsChecker>());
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

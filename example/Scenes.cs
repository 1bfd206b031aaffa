/*
 * Builds each scene from code when the engine calls Build with its name; any name other than Menu,
 * Credits, Tutorial or Game builds nothing. Make and Add create named objects at a position local
 * to their parent. The scene methods then fill the public fields the scripts read. Every
 * cross-reference is in place before any Awake runs, because the engine holds Awake until the
 * builder returns. Objects passed to Engine.Prefab stay out of the scene and are copied in later
 * by Instantiate.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

// Builds each scene's objects in code, in place of the engine's scene files, and sets the fields
// that the inspector would. There is no art: objects have only the components the scripts look up.
public static class Scenes
{
    public static void Build(string scene)
    {
        if(scene == "Menu") Menu();
        if(scene == "Credits") CreditsScene();
        if(scene == "Tutorial") Tutorial();
        if(scene == "Game") Game();
    }

    static GameObject Make(string name, Transform parent = null, Vector3 position = default)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    static T Add<T>(string name, Transform parent = null, Vector3 position = default) where T : Component, new() =>
        Make(name, parent, position).AddComponent<T>();

    static void Audio()
    {
        var audio = Add<AudioManager>("AudioManager");
        // GetFields returns only public fields. Each AudioSource field gets a child object named
        // after the field, so AudioSource.Play prints that field's name, for example sfx_FRRR.
        foreach(var field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
            field.SetValue(audio, Add<AudioSource>(field.Name, audio.transform));
    }

    static List<Candle> Candles(Transform parent) => Enumerable.Range(0, 6).Select(i => {
        // Six candles sit one unit apart at y = -3, from x = -2.5 for i = 0 to x = 2.5 for i = 5.
        var candle = Add<Candle>("Candle" + i, parent, new Vector3(i - 2.5f, -3, 0));
        candle.flameSprite = Add<SpriteRenderer>("Flame", candle.transform);
        // Each flame starts unlit, with a black sprite and zero light intensity.
        candle.flameSprite.color = Color.black;
        candle.flameLight = candle.gameObject.AddComponent<Light>();
        candle.flameLight.intensity = 0;
        return candle;
    }).ToList();

    static void Menu()
    {
        Audio();
        var menu = Add<MenuManager>("MenuManager");
        menu.pentacle = Add<SpriteRenderer>("Pentacle", menu.transform);
        // The stub Material's GetColor throws for a name never set, so the pentacle colour has to
        // be set here first.
        menu.pentacle.material.SetColor("_PentaColor", Color.red);
        menu.candles = Candles(menu.transform).ToArray();
        menu.buttonsContainer = Make("Buttons", menu.transform);
        var buttons = new[] { "Start", "Credits", "Quit" };
        // The buttons are stacked at y = 0, -1 and -2 and named as Program.Button expects for the
        // menu handlers.
        for(int i = 0; i < buttons.Length; i++) Add<ButtonFx>(buttons[i], menu.buttonsContainer.transform, new Vector3(0, -i, 0));
    }

    static void CreditsScene()
    {
        Add<Credits>("Credits");
        Add<ButtonFx>("Back", null, new Vector3(0, -3, 0));
    }

    static Katraoke Karaoke()
    {
        var katraoke = Add<Katraoke>("Katraoke");
        katraoke.miaomiaoRecognition = katraoke.gameObject.AddComponent<MiaoRecognition>();
        katraoke.miaoText = Add<TextMeshPro>("MiaoText", katraoke.transform, new Vector3(0, 3, 0));
        return katraoke;
    }

    static void Tutorial()
    {
        Audio();
        // The tutorial's SceneManager centres on an empty object at the origin and keeps its radii
        // at zero.
        Add<SceneManager>("SceneManager").center = Make("Center").transform;
        Karaoke();
    }

    static T Summon<T>(string name) where T : Cathulu, new()
    {
        var summon = Add<T>(name);
        summon.root = Make(name + "Root", summon.transform);
        // An inactive root keeps the body's components inactive in the hierarchy. They get no
        // Awake or frame messages until SetActive(true) wakes them.
        summon.root.SetActive(false);
        summon.animTransform = Make(name + "Body", summon.root.transform).transform;
        return summon;
    }

    static SceneObject Body(SceneObject.Type type, int score)
    {
        var body = Make(type.ToString());
        body.AddComponent<Rigidbody>();
        body.AddComponent<OrbitingBody>();
        var sceneObject = body.AddComponent<SceneObject>();
        sceneObject.type = type;
        sceneObject.score = score;
        // Once taken out of the scene, the body gets no Awake or frame messages and is not found
        // by searches. SpawnSceneObject's Instantiate makes woken copies named, for example,
        // Fish(Clone).
        Engine.Prefab(body);
        return sceneObject;
    }

    // A kitten walks in from x = 12 to x = 5 on its side, so objects start orbiting 4 from the centre.
    static void Spawner(ObjectSpawnManager manager, ObjectSpawnManager.Side side, float x)
    {
        var spawner = Add<ObjectSpawner>("Spawner" + side);
        spawner.manager = manager;
        spawner.side = side;
        var kitten = spawner.kitten = Add<Kitten>("Kitten" + side, spawner.transform);
        kitten.anim = kitten.gameObject.AddComponent<Animator>();
        // x is -1 or 1. On the left side the kitten root starts at x = -12, with its paw at local
        // x = 1, one unit nearer the centre. It enters at -5 and exits at -12.
        kitten.kittenRoot = Make("KittenRoot" + side, spawner.transform, new Vector3(x * 12, 0, 0)).transform;
        kitten.kittenPaw = Make("KittenPaw" + side, kitten.kittenRoot, new Vector3(-x, 0, 0)).transform;
        Add<SpriteRenderer>("KittenSprite" + side, kitten.kittenRoot).gameObject.AddComponent<RandomSpriteFlipX>();
        kitten.targetEnter = Make("Enter" + side, spawner.transform, new Vector3(x * 5, 0, 0)).transform;
        kitten.targetExit = Make("Exit" + side, spawner.transform, new Vector3(x * 12, 0, 0)).transform;
    }

    static void Paw(Cat cat, CatPaw.Side side, float x)
    {
        var catPaw = Add<CatPaw>("CatPaw" + side, cat.transform, new Vector3(x, 0, 0));
        catPaw.side = side;
        catPaw.paw = Add<Rigidbody>("Paw" + side, catPaw.transform);
        // The paw is kinematic, so the stub's Rigidbody.Step never moves it.
        catPaw.paw.isKinematic = true;
    }

    static void Game()
    {
        Audio();
        var game = Add<GameManager>("GameManager");
        game.candles = Candles(game.transform);
        game.pointText = Add<TextMeshPro>("PointText", game.transform, new Vector3(0, 4, 0));
        game.pointText.transform.localScale = Vector3.one * 0.80201f;
        game.cathulu = Summon<Cathulu>("Cathulu");
        game.sloth = Summon<Sloth>("Sloth");
        var roomberto = Make("Roomberto");
        game.bertoSprite = roomberto.AddComponent<SpriteRenderer>();
        game.bertoSprite.material.SetColor("_EmissionColor", Color.black);
        Add<RoombertoBrush>("BrushLeft", roomberto.transform, new Vector3(-0.5f, 0, 0));
        // Only the right brush sets dir to -1; the left one keeps the default.
        Add<RoombertoBrush>("BrushRight", roomberto.transform, new Vector3(0.5f, 0, 0)).dir = -1;
        game.katraoke = Karaoke();
        game.okPrefab = Engine.Prefab(Make("Ok"));
        game.errorPrefab = Engine.Prefab(Make("Error"));

        var scene = Add<SceneManager>("SceneManager");
        scene.center = roomberto.transform;
        scene.outerRadius = 5.5f;
        scene.destroyRadius = 8;
        // SceneObject compares this 3.2 against its horizontal distance to Roomberto, which is the
        // centre in this scene.
        scene.absorbRadius = 3.2f;
        // A fish scores 111 and a cucumber -111; SpawnSceneObject picks the prefab whose type
        // matches.
        scene.sceneObjectPrefabs = new List<SceneObject> { Body(SceneObject.Type.Fish, 111), Body(SceneObject.Type.Cucumber, -111) };

        var spawns = Add<ObjectSpawnManager>("ObjectSpawnManager");
        spawns.spawnTime = 4;
        spawns.typesToSpawn = new List<SceneObject.Type> { SceneObject.Type.Fish, SceneObject.Type.Cucumber };
        Spawner(spawns, ObjectSpawnManager.Side.Left, -1);
        Spawner(spawns, ObjectSpawnManager.Side.Right, 1);

        var cat = Add<Cat>("Cat", null, new Vector3(0, 0, -8));
        Paw(cat, CatPaw.Side.Left, -3);
        Paw(cat, CatPaw.Side.Right, 3);

        var floor = Add<FloorRotator>("Floor", null, new Vector3(0, -1, 0));
        floor.rotation = new Vector3(0, 20, 0);
        Add<ForceRotation>("FloorSign", floor.transform, new Vector3(0, 0, 5));
        Add<CosoBoh>("CosoBoh", null, new Vector3(0, 2, 6));
    }
}

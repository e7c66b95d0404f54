/*
 * Build resets Engine, then creates the camera, the managers, GameScene's hand-set lists and
 * colours, the stroke list, the Enemy template, the shop grid, the Poop template, the truck and a
 * ground tagged Die. Hand-set fields have to come before Fill, because Fill only sets fields that
 * are still null. The title and sprite objects get their extra components only after Fill has
 * created them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Builds in code, in place of the Unity scene, every object that the scene components' fields need: a blank object or component per field, named after it.
public static class Scene
{
    public static void Build()
    {
        Engine.Reset();

        GameObject camera = new GameObject("Main Camera");
        // Camera.main finds the camera by this tag, and MTEnemy.Update reads it every frame.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<ZCameraMgr>();
        new GameObject("ZGameMgr").AddComponent<ZGameMgr>();
        new GameObject("ZRewardsMgr").AddComponent<ZRewardsMgr>();

        GameScene game = new GameObject("GameScene").AddComponent<GameScene>();
        game.m_listShopBirds = new List<ShopBird>();
        // Makes nine birds to match the nine shop buttons built below, because
        // ShopScene.SetupScene indexes its buttons and texts by each bird's index.
        for (int i = 0; i < 9; i++)
            game.m_listShopBirds.Add(new ShopBird { spriteImage = new Sprite("bird" + i), animImage1 = new Sprite("bird" + i + "_anim1"), animImage2 = new Sprite("bird" + i + "_anim2") });
        game.m_listPrices = new List<int> { 10, 20, 30, 40, 50, 60, 70, 80, 90 };
        game.m_listFibonacci = new List<float> { 10, 10, 9.5f, 9, 8.5f, 8, 7.5f, 7, 6.5f, 6 };
        game.m_listButtonLevels = new List<ButtonLevel> { new ButtonLevel { buttonCount = 1, type = LEVEL_TYPES.REDBUTTON, strokes = 10 } };
        game.m_listMedalBanners = new List<Sprite> { new Sprite("gold"), new Sprite("silver"), new Sprite("bronze") };
        game.m_listButtons = Blanks("m_listButtons", 6);
        game.m_listCoins = Blanks("m_listCoins", 5);
        game.m_colorTextCorrect = new Color(1, 1, 1, 1);
        game.m_colorTextMiss = new Color(1, 0, 0, 1);
        game.m_colorTextSuccess = new Color(0, 1, 0, 1);
        game.m_rootSpawnLocationLeft = Blank("m_rootSpawnLocationLeft", new Vector3(-1.5f, 4.7f, 0));
        game.m_rootSpawnLocationRight = Blank("m_rootSpawnLocationRight", new Vector3(1.5f, 4.7f, 0));

        ButtonList strokes = new GameObject("m_listButtonStrokeTypes").AddComponent<ButtonList>();
        GameObject stroke = Blank("stroke", Vector3.zero);
        stroke.transform.parent = strokes.transform;
        stroke.AddComponent<Button>();
        strokes.m_listButtons = new List<Image> { stroke.AddComponent<Image>() };
        // The chained assignment gives the ButtonList and GameScene the same two Sprite objects.
        // m_listStrokes below is the same list object, not a copy.
        strokes.m_imageOn = game.m_imageOn = new Sprite("m_imageOn");
        strokes.m_imageOff = game.m_imageOff = new Sprite("m_imageOff");
        game.m_listButtonStrokeTypes = new List<ButtonList> { strokes };
        game.m_listStrokes = strokes.m_listButtons;

        GameObject enemy = new GameObject("Enemy");
        enemy.tag = "Enemy";
        enemy.AddComponent<BoxCollider2D>();
        // MTEnemy's renderer is the enemy's own SpriteRenderer. The object is registered through
        // Engine.AddResource and is also kept as m_prefabEnemy.
        enemy.AddComponent<MTEnemy>().m_rendererImage = enemy.AddComponent<SpriteRenderer>();
        Engine.AddResource(enemy);
        game.m_prefabEnemy = enemy;

        game.m_objectShop = new GameObject("m_objectShop");
        ShopScene shop = game.m_objectShop.AddComponent<ShopScene>();
        shop.m_listBirdButtons = new List<Button>();
        shop.m_listBirdTexts = new List<Text>();
        for (int i = 0; i < 9; i++)
        {
            // Integer division lays the nine entries on a 3 by 3 grid: i = 0 sits at (-1, 1), i =
            // 4 at (0, 0) and i = 8 at (1, -1).
            GameObject entry = Blank("m_listBirdButtons" + i, new Vector3(i % 3 - 1, 1 - i / 3, 0));
            entry.transform.parent = game.m_objectShop.transform;
            entry.AddComponent<Image>();
            shop.m_listBirdButtons.Add(entry.AddComponent<Button>());
            Text text = new GameObject("m_listBirdTexts" + i).AddComponent<Text>();
            text.transform.parent = entry.transform;
            shop.m_listBirdTexts.Add(text);
        }
        game.m_objectShop.SetActive(false);

        // m_objectSpriteTitle stays null until Fill makes it a blank object, so the next line has
        // to follow this call.
        Fill(game);
        game.m_objectSpriteTitle.AddComponent<ZHeartbeatAnim>();

        GameObject poop = new GameObject("Poop");
        poop.AddComponent<SpriteRenderer>();
        poop.AddComponent<BoxCollider2D>();
        poop.AddComponent<Rigidbody2D>();
        poop.AddComponent<ProjectileChecker>();
        Engine.AddResource(poop);

        GameObject truck = Blank("MTCharacter", new Vector3(0, 4, 0));
        truck.AddComponent<Rigidbody2D>().gravityScale = 0;
        truck.AddComponent<CircleCollider2D>();
        MTCharacter character = truck.AddComponent<MTCharacter>();
        character.m_prefabPoop = poop;
        // m_prefabPoop is already set, so Fill keeps the Poop template; m_spriteObject exists only
        // after this call.
        Fill(character);
        character.m_spriteObject.AddComponent<Animator>();

        GameObject ground = Blank("ground", new Vector3(0, -5, 0));
        ground.tag = "Die";
        ground.AddComponent<BoxCollider2D>();
    }

    /// <summary>
    /// Every blank gets a SpriteRenderer, so Host.Show can report its sprite and alpha and
    /// LeanTween.alpha has a colour to change. The test is case-sensitive: a name containing
    /// Particle gets a ParticleSystem, but one containing only particle does not.
    /// </summary>
    static GameObject Blank(string name, Vector3 position)
    {
        GameObject blank = new GameObject(name);
        blank.transform.position = position;
        blank.AddComponent<SpriteRenderer>();
        if (name.Contains("Particle"))
            blank.AddComponent<ParticleSystem>();
        return blank;
    }

    /// <summary>
    /// Spaces the blanks 1.5 apart going down from y 3: five of them sit at 3, 1.5, 0, -1.5 and -3,
    /// named name0 to name4.
    /// </summary>
    static List<GameObject> Blanks(string name, int count)
    {
        List<GameObject> blanks = new List<GameObject>();
        for (int i = 0; i < count; i++)
            blanks.Add(Blank(name + i, new Vector3(0, 3 - 1.5f * i, 0)));
        return blanks;
    }

    /// <summary>
    /// Looks only at public instance fields and skips any that already hold an object; value-type
    /// fields such as ints and colours are left unchanged. A GameObject field gets a blank, a
    /// Component type gets a new object holding that component, and Sprite and AudioClip fields get
    /// an asset named after the field. An SFXHandler gets one clip, a list type gets an empty
    /// instance, and anything else stays null.
    /// </summary>
    static void Fill(MonoBehaviour component)
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type type = field.FieldType;
            if (field.GetValue(component) != null)
                continue;
            if (type == typeof(GameObject))
                field.SetValue(component, Blank(field.Name, Vector3.zero));
            else if (typeof(Component).IsAssignableFrom(type))
                field.SetValue(component, new GameObject(field.Name).AddComponent(type));
            else if (type == typeof(Sprite))
                field.SetValue(component, new Sprite(field.Name));
            else if (type == typeof(AudioClip))
                field.SetValue(component, new AudioClip(field.Name));
            else if (type == typeof(SFXHandler))
                field.SetValue(component, new SFXHandler { m_listAudio = new List<AudioClip> { new AudioClip(field.Name) } });
            else if (typeof(IList).IsAssignableFrom(type))
                field.SetValue(component, Activator.CreateInstance(type));
        }
    }
}

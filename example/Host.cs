/*
 * Run splits a line into words, dispatches on the first one, and always ends with Print, which
 * turns any exception into a single "error:" line. A first word it does not know, such as
 * ShopScene.SetupScene, goes to Call, which reaches the component through Find and invokes its
 * public method by reflection. Print writes and clears Engine.Reports, then writes each active
 * text whose value differs from the value it last wrote for that object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

// The host's part that Unity plays: runs the commands of one line each, frames of 1/60 s, and prints the texts that changed and what the stand-ins report.
public class Host
{
    /// <summary>
    /// wait converts seconds into a count of steps of this size.
    /// </summary>
    private const float FRAME = 1f / 60f;

    private TextWriter m_output;
    /// <summary>
    /// Holds the last text written for each object. A missing entry counts as empty, so a text that
    /// starts out empty prints nothing.
    /// </summary>
    private Dictionary<GameObject, string> m_texts = new Dictionary<GameObject, string>();

    public Host(TextWriter output)
    {
        m_output = output;
    }

    public void Start()
    {
        Engine.Step(FRAME);
        Print();
    }

    public void Run(string line)
    {
        List<string> words = new List<string>();
        // A quoted run becomes one word without its quotes, and anything else splits on
        // whitespace: say "a b" 3 gives the words say, a b and 3.
        foreach (Match match in Regex.Matches(line, "\"([^\"]*)\"|(\\S+)"))
            words.Add(match.Groups[1].Success ? match.Groups[1].Value : match.Value);

        try
        {
            switch (words[0])
            {
                case "key":
                    Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                    Engine.Step(FRAME);
                    break;
                case "wait":
                    // Rounds the seconds to whole frames: 0.5 gives 30 steps, while 0.005 gives
                    // 0.3 and so no step at all. The loop stops early once Engine.quit is set.
                    for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FRAME); i > 0 && !Engine.quit; i--)
                        Engine.Step(FRAME);
                    break;
                case "collide":
                    Engine.Collide(Find(words[1]), Find(words[2]));
                    break;
                case "pause":
                    Engine.Pause();
                    break;
                case "answer":
                    MobileNativeDialog.Answer(Enum.Parse<MNDialogResult>(words[1]));
                    break;
                case "show":
                    Show(Find(words[1]));
                    break;
                default:
                    Call(words);
                    break;
            }
        }
        catch (Exception exception)
        {
            m_output.WriteLine("error: " + exception.Message);
        }
        Print();
    }

    /// <summary>
    /// Returns the first active object, in Engine.Objects order, whose name or component type name
    /// matches. Failing that it returns the first inactive match, and with no match at all it
    /// throws.
    /// </summary>
    public static GameObject Find(string name)
    {
        GameObject found = null;
        foreach (GameObject gameObject in Engine.Objects)
        {
            if (gameObject.name == name || gameObject.GetComponent(name) != null)
            {
                if (gameObject.activeInHierarchy)
                    return gameObject;
                if (found == null)
                    found = gameObject;
            }
        }
        if (found == null)
            throw new ArgumentException("no object " + name);
        return found;
    }

    private void Call(List<string> words)
    {
        string[] names = words[0].Split('.');
        // The part before the dot both finds the object and names the component type, so
        // ShopScene.SetupScene finds the object that holds a ShopScene.
        Component component = Find(names[0]).GetComponent(names[0]);
        foreach (MethodInfo method in component.GetType().GetMethods())
        {
            ParameterInfo[] parameters = method.GetParameters();
            // Takes the first method with that name and at least as many parameters as words
            // given; each parameter beyond the words gets its default value.
            if (method.Name != names[1] || parameters.Length < words.Count - 1)
                continue;
            object[] args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
                args[i] = i + 1 < words.Count ? Convert.ChangeType(words[i + 1], parameters[i].ParameterType, CultureInfo.InvariantCulture) : parameters[i].DefaultValue;
            // DoNotWrapExceptions lets the method's own exception reach the catch in Run, so the
            // error line shows that exception's message rather than a reflection wrapper's.
            method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
            return;
        }
        throw new ArgumentException("no method " + words[0]);
    }

    private void Show(GameObject gameObject)
    {
        SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
        Image image = gameObject.GetComponent<Image>();
        // A SpriteRenderer's sprite wins; otherwise an Image's overrideSprite, then its sprite.
        // Only a SpriteRenderer supplies the alpha, so an image reports 1.
        Sprite sprite = renderer != null ? renderer.sprite : image != null ? image.overrideSprite ?? image.sprite : null;
        float alpha = renderer != null ? renderer.color.a : 1;
        m_output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: active {1}, position {2}, scale {3}, sprite {4}, alpha {5:F2}", gameObject.name, gameObject.activeInHierarchy, gameObject.transform.position, gameObject.transform.localScale, sprite == null ? "none" : sprite.name, alpha));
    }

    public void Print()
    {
        foreach (string report in Engine.Reports)
            m_output.WriteLine(report);
        Engine.Reports.Clear();

        foreach (GameObject gameObject in Engine.Objects)
        {
            Text text = gameObject.GetComponent<Text>();
            TextMesh mesh = gameObject.GetComponent<TextMesh>();
            // An inactive object keeps its stored value, so a text that changed while the object
            // was hidden prints when the object is active again, if it then differs.
            if (!gameObject.activeInHierarchy || (text == null && mesh == null))
                continue;
            string value = (text != null ? text.text : mesh.text) ?? string.Empty;
            m_texts.TryGetValue(gameObject, out string last);
            if (value == (last ?? string.Empty))
                continue;
            m_texts[gameObject] = value;
            m_output.WriteLine(gameObject.name + ": " + value);
        }
    }
}

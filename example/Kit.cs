/*
 * Turns scene content into code: plain GameObjects, UI rects, colliders, blank audio clips and
 * sprites, and Spine skeletons with generated animations. Add and Set fill a component's fields by
 * name through reflection. The lookup walks the base classes and falls back to properties, and
 * Convert adapts arrays, lists, vectors and numbers to the target type. Spine reads the string
 * fields marked SpineAnimation on the given scripts to decide which animations its blank skeleton
 * holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What a scene file holds, written as code: objects, components, serialized fields set by reflection
/// (private ones too), blank placeholder art and UI pieces.
/// </summary>
public static class Kit
{
    public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        // The parent is set without keeping the world position, so x and y become local to the
        // parent. z is always 0.
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    // AddComponent, then sets fields given as name/value pairs.
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T c = go.AddComponent<T>();
        // Entries are read as name/value pairs while a pair is complete. With five entries, pairs
        // 0-1 and 2-3 are set and entry 4 is ignored. A name that is not a string throws on the
        // cast.
        for (int i = 0; i + 1 < fields.Length; i += 2)
            Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    static FieldInfo Field(Type t, string name)
    {
        // DeclaredOnly at each level, walking up from the runtime type, finds private fields of
        // base classes too. The first match, nearest the derived type, wins.
        for (; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null)
                return f;
        }
        return null;
    }

    // Sets a field (any accessibility, base classes included) or else a settable property.
    public static void Set(object target, string name, object value)
    {
        // Fields are tried first, so a field shadows a property of the same name.
        FieldInfo f = Field(target.GetType(), name);
        if (f != null)
        {
            f.SetValue(target, Convert(value, f.FieldType));
            return;
        }
        // A name found as neither a field nor a property throws, naming the target type.
        PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (p == null)
            throw new ArgumentException(target.GetType().Name + " has no field " + name);
        p.SetValue(target, Convert(value, p.PropertyType));
    }

    public static T Get<T>(object target, string name)
    {
        // Uses the same field-then-property lookup as Set. An unknown name fails on the null
        // property rather than with a message, and a wrong T fails on the cast.
        FieldInfo f = Field(target.GetType(), name);
        if (f != null)
            return (T)f.GetValue(target);
        return (T)target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    static object Convert(object value, Type type)
    {
        // A value already of the target type, or null, is passed through as it is.
        if (value == null || type.IsInstanceOfType(value))
            return value;
        // An array given for a List<T> field is copied element by element into a new list of that
        // type.
        if (value is Array items && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            var list = (System.Collections.IList)Activator.CreateInstance(type);
            foreach (object o in items)
                list.Add(o);
            return list;
        }
        // An array of another element type is copied into a new array of the field's element type.
        // For example, a Component[] holding Text objects becomes a Text[], with each element
        // cast.
        if (value is Array arr && type.IsArray)
        {
            Array typed = Array.CreateInstance(type.GetElementType(), arr.Length);
            Array.Copy(arr, typed, arr.Length);
            return typed;
        }
        // Vector3 to Vector2 drops z. Vector2 to Vector3 sets z to 0.
        if (value is Vector3 v3 && type == typeof(Vector2))
            return (Vector2)v3;
        if (value is Vector2 v2 && type == typeof(Vector3))
            return (Vector3)v2;
        // Anything else goes through ChangeType, so an int 600 becomes 600f for a float field. A
        // value that cannot convert throws.
        return System.Convert.ChangeType(value, type);
    }

    public static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    public static EdgeCollider2D Edge(GameObject go, params Vector2[] points)
    {
        EdgeCollider2D edge = go.AddComponent<EdgeCollider2D>();
        // The points are in the object's local space and join in order into one open chain.
        edge.points = points;
        return edge;
    }

    public static AudioClip Clip(string name, float seconds = 1)
    {
        // Mono, 44100 samples per second, not streamed. The length is truncated to whole samples:
        // 0.5 seconds gives 22050 and 30 gives 1,323,000.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    public static Sprite Sprite(string name)
    {
        return UnityEngine.Sprite.Create(name);
    }

    /// <summary>
    /// A SkeletonAnimation with blank skeleton data for the given scripts: every empty
    /// [SpineAnimation] string field is named after itself, and each name becomes an animation of
    /// one second, unless <paramref name="clips"/> gives it a duration and timeline events as
    /// "name", seconds, "event@time", ...
    /// </summary>
    public static SkeletonAnimation Spine(GameObject go, object[] scripts, params object[] clips)
    {
        // An existing SkeletonAnimation on the object is reused instead of adding a second.
        SkeletonAnimation skeleton = go.GetComponent<SkeletonAnimation>() ?? go.AddComponent<SkeletonAnimation>();
        var durations = new Dictionary<string, float>();
        var events = new Dictionary<string, List<Spine.Event>>();
        string current = null;
        foreach (object c in clips)
        {
            if (c is string s && s.Contains('@'))
            {
                string[] parts = s.Split('@');
                // The time is parsed with the invariant culture, so "0.6" reads the same under any
                // locale.
                events[current].Add(new Spine.Event(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture), parts[0]));
            }
            else if (c is string name)
            {
                current = name;
                // Naming a clip again restarts its event list, while its earlier duration stays
                // until a new number follows.
                events[name] = new List<Spine.Event>();
            }
            else
                durations[current] = System.Convert.ToSingle(c);
        }
        var names = new List<string>();
        foreach (object script in scripts)
        {
            // Walks each script's own type and its bases, stopping before MonoBehaviour, so fields
            // inherited from the script's own bases are included.
            for (Type t = script.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType != typeof(string) || f.GetCustomAttribute<SpineAnimation>() == null)
                        continue;
                    // An empty field takes its own field name, for example idleAnimationName
                    // becomes "idleAnimationName". This is why callers pass field names as clip
                    // names.
                    if (string.IsNullOrEmpty((string)f.GetValue(script)))
                        f.SetValue(script, f.Name);
                    names.Add((string)f.GetValue(script));
                    // A script's null skeletonAnimation field of type SkeletonAnimation is pointed
                    // at this skeleton. Once it is set, later passes leave it alone.
                    if (Field(script.GetType(), "skeletonAnimation") is FieldInfo sa && sa.FieldType == typeof(SkeletonAnimation) && sa.GetValue(script) == null)
                        sa.SetValue(script, skeleton);
                }
        }
        names.AddRange(durations.Keys);
        // Clips named only in the arguments still become animations. Distinct keeps the first
        // occurrence of each name. A clip with no duration lasts 1 second, and one with no events
        // gets an empty event array.
        skeleton.skeletonData = new Spine.SkeletonData(names.Distinct().Select(n => new Spine.Animation(n,
            durations.TryGetValue(n, out float d) ? d : 1f,
            events.TryGetValue(n, out var e) ? e.ToArray() : new Spine.Event[0])).ToArray());
        return skeleton;
    }

    // A UI rect at (x, y) in its parent's canvas units, w by h.
    public static RectTransform Rect(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
    {
        GameObject go = new GameObject(name);
        // Adding RectTransform replaces the plain Transform. Its default anchors are the centre,
        // so (x, y) is measured from the parent's centre.
        RectTransform rect = go.AddComponent<RectTransform>();
        if (parent != null)
            rect.SetParent(parent, false);
        rect.anchoredPosition = new Vector2(x, y);
        rect.sizeDelta = new Vector2(w, h);
        return rect;
    }

    /// <summary>
    /// Text defaults to a 400 by 40 rect holding the given string.
    /// </summary>
    public static Text Text(string name, Transform parent, string text = "", float x = 0, float y = 0, float w = 400, float h = 40)
    {
        Text t = Rect(name, parent, x, y, w, h).gameObject.AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
    {
        return Rect(name, parent, x, y, w, h).gameObject.AddComponent<Image>();
    }

    public static Button Button(string name, Transform parent, UnityAction onClick, float x = 0, float y = 0, float w = 160, float h = 80)
    {
        RectTransform rect = Rect(name, parent, x, y, w, h);
        // The button's Image sits on the same object as the Button. A null onClick adds no
        // listener, leaving callers free to attach one once its target exists.
        rect.gameObject.AddComponent<Image>();
        Button button = rect.gameObject.AddComponent<Button>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }
}

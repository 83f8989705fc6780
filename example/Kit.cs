/*
 * Provides helpers for building scenes: plain objects, UI pieces and colliders, plus filling
 * fields by name the way a scene or asset file would. Set walks name/value pairs, finds each field
 * on the type or any base type through Field, and converts the value with Value. Value recurses
 * into Set for R dictionaries and builds lists or arrays from object[]. Add and Asset create a
 * component or ScriptableObject first and then hand it to Set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene-building helpers: objects, repeated UI pieces, and serialized fields set by name as a
/// scene or asset file would hold them.
/// </summary>
public static class Kit
{
    /// <summary>
    /// DeclaredOnly limits each lookup to one class, so Field walks BaseType itself to reach
    /// private fields declared on base classes.
    /// </summary>
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static GameObject Obj(string name, Transform parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent)
            go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        // Activation comes last, after parenting and positioning; an inactive object's children
        // are created active but are not active in hierarchy.
        go.SetActive(active);
        return go;
    }

    public static GameObject Panel(string name, Transform parent, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        // Only Panel objects get a CanvasRenderer, which Scenes.CR depends on.
        go.AddComponent<RectTransform>();
        go.AddComponent<CanvasRenderer>();
        return go;
    }

    public static Text Txt(string name, Transform parent, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Img(string name, Transform parent, bool active = true)
    {
        return Obj(name, parent, active).AddComponent<Image>();
    }

    public static Button Btn(string name, Transform parent, UnityAction click = null, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        // With a null click no listener is added, and the button can be wired later.
        if (click != null)
            b.onClick.AddListener(click);
        return b;
    }

    /// <summary>
    /// An object with a box collider of the given size around it, optionally a trigger.
    /// </summary>
    public static GameObject Spot(string name, float x, float z, float w, float h, float d, bool trigger = true, int layer = 0, Transform parent = null)
    {
        // The object sits at height 0. For example, Spot("Water", -10, -6, 4, 2, 4) gives a 4×2×4
        // box at (-10, 0, -6).
        GameObject go = Obj(name, parent, true, x, 0, z);
        BoxCollider c = go.AddComponent<BoxCollider>();
        c.size = new Vector3(w, h, d);
        c.isTrigger = trigger;
        go.layer = layer;
        return go;
    }

    public static T Add<T>(GameObject go, params object[] pairs) where T : Component
    {
        T c = go.AddComponent<T>();
        Set(c, pairs);
        return c;
    }

    public static T Asset<T>(string name, params object[] pairs) where T : ScriptableObject
    {
        T a = ScriptableObject.CreateInstance<T>();
        a.name = name;
        Set(a, pairs);
        return a;
    }

    /// <summary>
    /// Field values of a [Serializable] class (or list element), given as name, value pairs.
    /// </summary>
    public static Dictionary<string, object> R(params object[] pairs)
    {
        Dictionary<string, object> d = new Dictionary<string, object>();
        // Pairs must alternate string name and value; an odd count throws on pairs[i + 1], and a
        // repeated name keeps the last value.
        for (int i = 0; i < pairs.Length; i += 2)
            d[(string)pairs[i]] = pairs[i + 1];
        return d;
    }

    public static void Set(object target, params object[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2)
        {
            FieldInfo f = Field(target.GetType(), (string)pairs[i]);
            if (f == null)
                throw new MissingFieldException(target.GetType().Name, (string)pairs[i]);
            // The field's current value is passed on, so a nested dictionary fills the object
            // already in the field instead of replacing it.
            f.SetValue(target, Value(f.FieldType, pairs[i + 1], f.GetValue(target)));
        }
    }

    public static object Get(object target, string name)
    {
        FieldInfo f = Field(target.GetType(), name);
        // Unlike Set, a missing field here returns null instead of throwing, so callers can probe
        // any component for a field.
        return f == null ? null : f.GetValue(target);
    }

    static FieldInfo Field(Type t, string name)
    {
        // The most-derived declaration wins, because the search starts at the object's own type
        // and moves up.
        for (; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, All);
            if (f != null)
                return f;
        }
        return null;
    }

    /// <summary>
    /// A name-value dictionary fills the field's current [Serializable] instance (or a new one);
    /// an object[] becomes the field's list or array.
    /// </summary>
    static object Value(Type t, object v, object current = null)
    {
        if (v is Dictionary<string, object> d)
        {
            // Passing true allows non-public constructors. List and array elements are always
            // built fresh, because no current value is passed for them.
            object o = current ?? Activator.CreateInstance(t, true);
            foreach (var p in d)
                Set(o, p.Key, p.Value);
            return o;
        }
        if (v is object[] items)
        {
            // For a List<T> field the element type is its first generic argument. An array is
            // sized exactly to the item count, while a list is filled with Add.
            Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            IList list = t.IsArray ? Array.CreateInstance(e, items.Length) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < items.Length; i++)
            {
                if (t.IsArray)
                    list[i] = Value(e, items[i]);
                else
                    list.Add(Value(e, items[i]));
            }
            return list;
        }
        // Only primitive mismatches are converted; an int 3 for a float field becomes 3f. Enums,
        // strings and objects pass through unchanged and must already match the field type.
        if (v != null && t.IsPrimitive && v.GetType() != t)
            return Convert.ChangeType(v, t);
        return v;
    }
}

/*
 * The seven scenes, as Unity's editor would have laid them out: each is a list of root
 * components. Building one creates an object for each root and fills every unset public field
 * of a Unity object type (a root's type points at that root, anything else gets a child object
 * named after the field); then the table sets what the editor would have set by hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    static Dictionary<Type, Component> roots;
    /// <summary>The objects kept from the scene before, which the table leaves alone.</summary>
    static List<GameObject> kept;

    public static void Register()
    {
        Scene("UserHome", Table.UserHome, typeof(UserHomeController), typeof(UserMenu), typeof(UserMenuHome), typeof(LicensingManager), typeof(HomeHelp),
            typeof(KeyCodeOverlay), typeof(InputOverlay), typeof(WarningOverlay), typeof(DemoController), typeof(DemoHome), typeof(LoadScene));
        Scene("VarioMenu", Table.VarioMenu, typeof(VarioSettings), typeof(VarioMenu));
        Scene("VarioExercise", Table.VarioExercise, typeof(VarioController));
        Scene("VarioPuzzleMenu", Table.PuzzleMenu, typeof(PuzzleSettings), typeof(PuzzleMenu));
        Scene("VarioPuzzleExercise", Table.PuzzleExercise, typeof(PuzzleController));
        Scene("VarioStatistics", Table.Statistics, typeof(VarioStatisticsController));
        Scene("VarioEditor", Table.Editor, typeof(VarioEditor));
    }

    static void Scene(string name, Action table, params Type[] types)
    {
        SceneManager.scenes[name] = () =>
        {
            kept = Engine.roots.ToList();
            roots = types.ToDictionary(t => t, t => new GameObject(t.Name).AddComponent(t));
            GameObject canvas = new GameObject("Canvas");
            canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CustomCanvasScaler>();
            new GameObject("EventSystem").AddComponent<EventSystem>();

            foreach (Component root in roots.Values)
                Fill(root);
            table();
            foreach (WarningOverlay warning in Components<WarningOverlay>())
                warning.okayButton.onClick.AddListener(warning.Hide);
            foreach (Overlay overlay in Components<Overlay>())
                overlay.gameObject.SetActive(false);
        };
    }

    internal static T Root<T>() where T : Component
    {
        return (T)roots[typeof(T)];
    }

    internal static IEnumerable<T> Components<T>()
    {
        return Engine.SceneObjects().Where(g => !kept.Contains(g.transform.root.gameObject)).SelectMany(g => g.components.OfType<T>()).ToList();
    }

    internal static void Fill(Component component)
    {
        // A group's first toggle is chosen in the table.
        if (component is CustomToggleGroup)
            return;
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            object value = field.GetValue(component);
            if (type.IsArray && typeof(Component).IsAssignableFrom(type.GetElementType()))
            {
                if (value != null && ((Array)value).Length > 0)
                    continue;
                Array array = Array.CreateInstance(type.GetElementType(), Length(type.GetElementType()));
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(Create(component.transform, field.Name + "[" + i + "]", type.GetElementType()), i);
                field.SetValue(component, array);
            }
            else if (value != null && !(value is UnityEngine.Object o && !o))
            {
                continue;
            }
            else if (type == typeof(GameObject))
            {
                GameObject child = new GameObject(field.Name);
                child.transform.SetParent(component.transform, false);
                field.SetValue(component, child);
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                if (roots.TryGetValue(type, out Component root))
                    field.SetValue(component, root);
                else if (field.Name.EndsWith("Prefab"))
                    field.SetValue(component, Prefab(field.Name, type));
                else
                    field.SetValue(component, Create(component.transform, field.Name, type));
            }
            else if (type.IsClass && type != typeof(string) && !type.IsArray && !typeof(UnityEngine.Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false))
            {
                field.SetValue(component, Activator.CreateInstance(type));
            }
        }
    }

    static int Length(Type element)
    {
        if (element == typeof(VarioField) || element == typeof(PaletteStatisticsElement) || element == typeof(GridStatisticsElement))
            return 16;
        return element == typeof(CustomToggle) ? 7 : 4;
    }

    internal static Component Create(Transform parent, string name, Type type)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        Component component = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
        if (type == typeof(VarioField))
        {
            go.AddComponent<Button>();
            go.AddComponent<Animator>();
        }
        else if (type == typeof(Button))
        {
            Create(go.transform, "Text", typeof(Text));
        }
        else if (type == typeof(ListView))
        {
            go.AddComponent<CustomToggleGroup>();
        }
        Fill(component);
        return component;
    }

    /// <summary>A list button prefab: kept outside the scene, as a prefab asset is.</summary>
    static Component Prefab(string name, Type type)
    {
        Component prefab = Create(null, name, type);
        prefab.gameObject.asset = true;
        prefab.gameObject.AddComponent<CustomToggle>();
        Create(prefab.transform, "Text", typeof(Text));
        return prefab;
    }
}

/*
 * What a scene's button (or an input field's end of edit) holds in Unity's Inspector: the component
 * and method its click calls, and the argument; a button that makes several calls holds one of these
 * for each. A typed call of a wired method goes through only while one of its buttons can be pressed
 * (shown and interactable), as a click would.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class OnClick : MonoBehaviour
{
    public Component target;
    public string method;
    public string args;

    public static void Wire(Selectable button, Component target, string method, params object[] args)
    {
        OnClick o = button.gameObject.AddComponent<OnClick>();
        o.target = target;
        o.method = method;
        o.args = string.Join(" ", args);
    }

    /// <summary>The calls that the button or field on this object holds.</summary>
    public static List<OnClick> On(GameObject g)
    {
        return Engine.Find<OnClick>().Where(o => o.gameObject == g).ToList();
    }

    public void Invoke()
    {
        Commands.Invoke(target, method, args.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries));
    }

    public bool Pressable()
    {
        return gameObject.activeInHierarchy && GetComponent<Selectable>().interactable;
    }
}

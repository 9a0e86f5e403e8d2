/*
 * What a scene's button holds in Unity's Inspector: the component and method its click calls, and
 * the argument. A typed call of a wired method goes through only while one of its buttons can be
 * pressed (shown and interactable), as a click would.
 */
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

    public bool Pressable()
    {
        return gameObject.activeInHierarchy && GetComponent<Selectable>().interactable;
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

public class InputEventDescriptor
{
    public enum Type
    {
        InputStart,
        InputChanged,
        InputEnd
    }

    public Type type;
    public Vector2 inputPosition;
    public bool used;

    /// <summary>
    /// Handlers after the one that uses the event do not get it.
    /// </summary>
    public void Use()
    {
        used = true;
    }
}

/// <summary>
/// Turns the touch (mouse button 0) into one event a frame for the handlers, in the order they
/// were added.
/// </summary>
public class InputManager : MonoBehaviour
{
    // Set while a window is open: no events go out.
    public static bool disable;

    private static InputManager _instance;
    public static InputManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<InputManager>();
                if (_instance == null)
                {
                    _instance = new GameObject("InputManager").AddComponent<InputManager>();
                }
            }
            return _instance;
        }
    }

    public List<Action<InputEventDescriptor>> inputEvent = new List<Action<InputEventDescriptor>>();

    void Update()
    {
        if (disable)
        {
            return;
        }

        InputEventDescriptor.Type type;
        if (Input.GetMouseButtonDown(0))
        {
            type = InputEventDescriptor.Type.InputStart;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            type = InputEventDescriptor.Type.InputEnd;
        }
        else if (Input.GetMouseButton(0))
        {
            type = InputEventDescriptor.Type.InputChanged;
        }
        else
        {
            return;
        }

        var descriptor = new InputEventDescriptor { type = type, inputPosition = Input.mousePosition };

        // A copy, since a handler may add or remove handlers.
        foreach (var handler in inputEvent.ToArray())
        {
            handler(descriptor);
            if (descriptor.used)
            {
                break;
            }
        }
    }
}

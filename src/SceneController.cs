/*
 * Base for screens whose buttons all report to one ButtonHandler keyed by button id. Subclasses
 * call AutoRegisterButtons, usually in Start, to subscribe the buttons listed in the inspector, or
 * RegisterButton to rename and subscribe a single button at runtime.
 */
using UnityEngine;
using System.Collections.Generic;


public abstract class SceneController : MonoBehaviour
{
    public List<Button> registeredButtons;

    public void AutoRegisterButtons()
    {
        foreach (var button in registeredButtons)
        {
            if (button != null)
            {
                // Null entries are skipped. Calling this twice subscribes twice, so the handler
                // would run twice per event.
                button.buttonEvent += ButtonHandler;
            }
        }
    }

    protected void RegisterButton(Button button, string id)
    {
        button.name = id;
        button.buttonEvent += ButtonHandler;
    }

    protected abstract void ButtonHandler(string buttonId, Button.ButtonEventType eventType);
}

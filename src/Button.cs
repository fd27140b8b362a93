/*
 * Turns pointer input from the shared InputManager into press and release events for one sprite
 * button. Awake appends inputHandler to the manager's inputEvent list, and OnDestroy removes it.
 * On InputStart, a 2D raycast through guiCamera that hits this BoxCollider2D presses the button.
 * On InputChanged, the button may release as the pointer moves away, or press again when
 * catchPress is set. On InputEnd, a pressed button releases and raises buttonEvent with the
 * object's name. Press and Release keep the pressed flag and swap sprites and scale, while the
 * disabled flag set by Disable and Enable stops all input handling.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(SpriteRenderer))]
public class Button : MonoBehaviour
{
	/// <summary>
	/// Subscribers receive the GameObject's name as buttonId, so renaming the object changes the id
	/// they see.
	/// </summary>
	public delegate void ButtonEventHandler(string buttonId, ButtonEventType eventType);

	public enum ButtonEventType
	{
		Pressed,
		Released
	}

	public Sprite defaultState;
	public Sprite pressedState;
	public Sprite price_defaultState;
	public Sprite price_pressedState;
	public Sprite disabledState;

	/// <summary>
	/// Multiplies the scale captured in Start, so 0.9 gives 90% size while pressed; it is used only
	/// when scaleInteraction is on.
	/// </summary>
	public float pressedScaleValue = 0.9f;

	public GameObject disableTopSprite;

	public bool unselectable = false;

    /// <summary>
    /// When set, moving the pointer does no raycast; a press is instead dropped once the pointer
    /// drifts more than 9 pixels vertically from where it started.
    /// </summary>
    public bool scrollingListButton = false;
    private Vector2 startInputPosition;

	public bool scaleInteraction = false;
	private Vector3 defaultScale;
	private Vector3 pressedScale;

	/// <summary>
	/// When set, moving onto the button with the pointer down presses it even if the press began
	/// elsewhere, though no Pressed event is raised then.
	/// </summary>
	public bool catchPress = false;
	
	private bool disabled = false;
	private bool pressed = false;
	private InputManager inputManager;

	public Camera guiCamera;
	
	public event ButtonEventHandler buttonEvent;

	private BoxCollider2D buttonCollider_;
	private BoxCollider2D buttonCollider
	{
		get
		{
			if (buttonCollider_ == null)
			{
				buttonCollider_ = GetComponent<BoxCollider2D>();
			}
			return buttonCollider_;
		}
	}
	
	private SpriteRenderer spriteRenderer_;
	private SpriteRenderer spriteRenderer
	{
		get
		{
			if (spriteRenderer_ == null)
			{
				spriteRenderer_ = GetComponent<SpriteRenderer>();
			}
			return spriteRenderer_;
		}
	}

    private SpriteRenderer price_spriteRenderer_;
    private SpriteRenderer price_spriteRenderer
    {
        get
        {
            if (price_spriteRenderer_ == null)
            {
                // Needs a child named priceBack with a SpriteRenderer; it is looked up only on
                // first use.
                price_spriteRenderer_ = transform.FindChild("priceBack").GetComponent<SpriteRenderer>();
            }
            return price_spriteRenderer_;
        }
    }
	
	void Awake ()
	{
		if (guiCamera == null)
		{
			// A camera tagged GUICamera is preferred, and Camera.main is the fallback.
			GameObject guiCamObj = GameObject.FindGameObjectWithTag("GUICamera");
			if (guiCamObj)
			{
				guiCamera = guiCamObj.GetComponent<Camera>();
			}
			else
			{
				guiCamera = Camera.main;
			}
		}

		if (disableTopSprite)
		{
			disableTopSprite.SetActive(false);
		}

		//Event registration through code adds the event to the end of the list, which is what we want
		inputManager = InputManager.instance;
		inputManager.inputEvent.Add(inputHandler);
	}

	void OnDestroy()
	{
		// The manager may have gone first, with its list, when the scene unloads.
		if (inputManager)
		{
			inputManager.inputEvent.Remove(inputHandler);
		}
	}

    void Update()
    { 
    }
	
	void Start()
	{
		if (scaleInteraction)
		{
			// The rest scale is read in Start, so any scale set before Start becomes the default.
			defaultScale = transform.localScale;
			pressedScale = defaultScale * pressedScaleValue;
		}
	}
	
	private void inputHandler(InputEventDescriptor inputEvent)
	{
		// A disabled button ignores every event type, InputEnd included.
		if (disabled || inputEvent == null)
		{
			return;
		}

        // Objects whose name starts with bu, su or pu before the first underscore react only while
        // their world y is at or below 0.
        if (name.Split('_')[0] == "bu" || name.Split('_')[0] == "su" || name.Split('_')[0] == "pu")
        {
            if (this.transform.position.y > 0f)
                return;
        }

		switch (inputEvent.type)
		{
		case InputEventDescriptor.Type.InputStart:
			// Only the first 2D collider along the ray counts, so a collider in front of this one
			// blocks the press.
			Ray ray = guiCamera.ScreenPointToRay(inputEvent.inputPosition);
			RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction);
			if (hit2D.collider == buttonCollider)
			{
                startInputPosition = inputEvent.inputPosition;
				inputEvent.Use();
				Press();
				if (buttonEvent != null)
				{
					buttonEvent(name, ButtonEventType.Pressed);
				}
			}
			break;
		
		case InputEventDescriptor.Type.InputChanged:
            if (scrollingListButton)
            {
                // Example: start y 300 and current y 310 give 10 > 9, so the press is dropped
                // without a Released event.
                if (pressed && Mathf.Abs(startInputPosition.y - inputEvent.inputPosition.y) > 9)
                {
                    Release();
                }
            }
            else if (pressed || catchPress)
			{
				ray = guiCamera.ScreenPointToRay(inputEvent.inputPosition);
				hit2D = Physics2D.Raycast(ray.origin, ray.direction);
				// Leaving the collider releases without raising an event, so InputEnd later finds
				// pressed false and sends nothing.
				if (hit2D.collider != buttonCollider)
				{
					Release();
				}
				else if (catchPress && !pressed)
				{
					Press();
				}
				// pressed is read again after the possible Release or Press above.
				if (pressed)
				{
					inputEvent.Use();
				}
			}
			break;
		
		case InputEventDescriptor.Type.InputEnd:
			if (pressed)
			{
				inputEvent.Use();
				Release();
                if (buttonEvent != null)
				{
					buttonEvent(name, ButtonEventType.Released);
					
					// The sound plays only when there is a subscriber and
					// GlobalStat.inst.soundEnabled is true.
					if (GlobalStat.inst.soundEnabled && Utils.buttonSound)
						AudioSource.PlayClipAtPoint(Utils.buttonSound, Vector3.zero);
				}
			}
			break;
		}
	}
	
	private void Press()
	{
		// An unselectable button still raises Pressed on InputStart but never becomes pressed, so
		// it never reports Released.
		if (unselectable)
		{
			return;
		}
		if (pressed)
		{
			return;
		}
		pressed = true;
		if (scaleInteraction)
		{
			transform.localScale = pressedScale;
		}
		if (pressedState)
		{
			spriteRenderer.sprite = pressedState;

            // Buttons whose name has no bu, su or pu prefix also swap the priceBack sprite.
            if (name.Split('_')[0] != "bu" && name.Split('_')[0] != "su" && name.Split('_')[0] != "pu")
                price_spriteRenderer.sprite = price_pressedState;
		}
	}
	
	private void Release()
	{
		if (!pressed)
		{
			return;
		}
		pressed = false;
		if (scaleInteraction)
		{
			transform.localScale = defaultScale;
		}
		if (defaultState)
		{
			spriteRenderer.sprite = defaultState;

            if (name.Split('_')[0] != "bu" && name.Split('_')[0] != "su" && name.Split('_')[0] != "pu")
                price_spriteRenderer.sprite = price_defaultState;
		}
	}
	
	/// <summary>
	/// Disable leaves the pressed flag as it is and only overrides the sprite; Enable restores
	/// defaultState.
	/// </summary>
	public void Disable()
	{
		if (disabled)
		{
			return;
		}
		disabled = true;
		if (disableTopSprite)
		{
			disableTopSprite.SetActive(true);
		}
		if (disabledState)
		{
			spriteRenderer.sprite = disabledState;
		}
	}
	
	public void Enable()
	{
		if (!disabled)
		{
			return;
		}
		disabled = false;
		if (disableTopSprite)
		{
			disableTopSprite.SetActive(false);
		}
		if (defaultState)
		{
			spriteRenderer.sprite = defaultState;
		}
	}
}

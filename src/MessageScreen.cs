/*
 * Singleton overlay that queues pop-up messages and plays them one at a time. The static Show
 * methods append a Type to messageQueue, plus one string in messages for each TextMessage, and
 * activate the object. While showingMessageType is Idle, Update dequeues the next type: Init
 * picks, fills and parks the matching panel, and ShowMessageCoroutine slides it in, drifts it for
 * a second, then slides it out and fades the backdrop before resetting to Idle. With nothing
 * queued and nothing showing, Update deactivates the object, which stops Update until a new
 * message reactivates it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MessageScreen : MonoBehaviour
{
    public enum Type
    {
        Idle = 0,
        NotEnoughMoney,
        UpgradePurchased,
        TextMessage,
    };

    /// <summary>
    /// Idle means no message is on screen. Update only starts the next message in this state, and
    /// DisappearingCoroutine puts it back here.
    /// </summary>
    private Type showingMessageType = Type.Idle;
    public Transform purchaseContent;
    public Transform textMessageContent;
    public SpriteRenderer back;
    public Transform content;

    private static MessageScreen _instance;

    /// <summary>
    /// Looks up the scene instance lazily, so the static Show methods work even if they run before
    /// this object's Awake.
    /// </summary>
    public static MessageScreen instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MessageScreen>();
            }

            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<MessageScreen>();
        }
    }


    /// <summary>
    /// The content moves along x only: from 5 to 0.2 while appearing, from 0.2 to -0.2 while shown,
    /// then from -0.2 to -5 while disappearing. z stays at -0.05 throughout.
    /// </summary>
    private readonly Vector3 startAppearPosition = new Vector3(5, 0, -0.05f);
    private readonly Vector3 showPosition = new Vector3(0.2f, 0, -0.05f);
    private readonly Vector3 startDisappearPosition = new Vector3(-0.2f, 0, -0.05f);
    private readonly Vector3 hiddenPosition = new Vector3(-5, 0, -0.05f);

    private Queue<Type> messageQueue = new Queue<Type>();
    private Queue<string> messages = new Queue<string>();

	void Start () {
	    purchaseContent.gameObject.SetActive(false);
        textMessageContent.gameObject.SetActive(false);
        // No panel is current yet, so the first Init activates its panel without trying to hide an
        // earlier one.
        content = null;
	}

    /// <summary>
    /// Switches panels only when the needed one differs from the current one, hiding the old panel
    /// first. It then fills the panel's "text" child and places it at the start of the slide-in.
    /// </summary>
    public void Init(Type type)
    {
        switch (type)
        {
            case Type.NotEnoughMoney:
                if (content != textMessageContent)
                {

                    if (content != null)
                    {
                        content.gameObject.SetActive(false);
                    }

                    textMessageContent.gameObject.SetActive(true);
                    content = textMessageContent;
                }

                // The panel must have a child named "text" carrying a TextMesh.
                TextMesh text = content.FindChild("text").GetComponent<TextMesh>();
                text.text = LocalizationManager.GetString("message_not_enough");
                break;
            case Type.TextMessage:
                if (content != textMessageContent)
                {

                    if (content != null)
                    {
                        content.gameObject.SetActive(false);
                    }

                    textMessageContent.gameObject.SetActive(true);
                    content = textMessageContent;
                }

                text = content.FindChild("text").GetComponent<TextMesh>();
                // Consumes the string queued alongside this TextMessage entry, which keeps the two
                // queues in step.
                text.text = messages.Dequeue();
                break;
            case Type.UpgradePurchased:
                {
                    if (content != purchaseContent)
                    {

                        if (content != null)
                        {
                            content.gameObject.SetActive(false);
                        }

                        purchaseContent.gameObject.SetActive(true);
                        content = purchaseContent;
                    }
                    var txt = content.FindChild("text").GetComponent<TextMesh>();
                    txt.text = Utils.FormatString(LocalizationManager.GetString("message_bought") + "\n" + GlobalStat.inst.GetLastUpgradeName(), 20);

                    var icon = content.FindChild("icon").GetComponent<SpriteRenderer>();
                    string path = "Textures/icons/purchasesIcons/";
                    // The upgrade id is split on '_'. For example, "bill_3" gives names[0] =
                    // "bill" and num = 3, which loads
                    // "Textures/icons/purchasesIcons/bill/billUpgradeIcon3". int.Parse throws if
                    // the second part is not an integer. A prefix other than the three handled
                    // ones leaves path pointing at the folder.
                    var names = GlobalStat.inst.lastBoughtUpgrade.Split('_');
                    int num = int.Parse(names[1]);
                    switch (names[0])
                    {
                        case "safe":
                            path += "politics/safeUpgradeIcon" + num;
                            break;
                        case "bill":
                            path += "bill/billUpgradeIcon" + num;
                            break;
                        case "passive":
                            path += "investments/passiveUpgradeIcon" + num;
                            break;

                    }

                    icon.sprite = Resources.Load<Sprite>(path);
                    break;
                }
        }

        // Starting off screen to the right means AppearingCoroutine slides the panel in from
        // there.
        content.localPosition = startAppearPosition;

        showingMessageType = type;
    }

    private void QueueTextMessage(string textMessage)
    {
        messageQueue.Enqueue(Type.TextMessage);
        messages.Enqueue(textMessage);

        // The backdrop is cleared before activation so it stays invisible until AppearingCoroutine
        // fades it in.
        if (!gameObject.activeSelf)
        {
            back.color = Color.clear;
            gameObject.SetActive(true);
        }
    }

    private void QueueMessage(Type type)
    {
        // If the oldest waiting entry has the same type, it is dropped before this one is
        // appended. For example, [NotEnoughMoney] plus NotEnoughMoney leaves a single entry. Only
        // the head of the queue is compared.
        if (messageQueue.Count > 0 && messageQueue.Peek() == type)
        {
            messageQueue.Dequeue();
        }

        messageQueue.Enqueue(type);

        if (!gameObject.activeSelf)
        {
            back.color = Color.clear;
            gameObject.SetActive(true);
        }
    }

    public static void ShowTextMessage(string textMessage)
    {
        instance.QueueTextMessage(textMessage);
    }

    public static void ShowErrorMessage()
    {
        ShowTextMessage(LocalizationManager.GetString("error_connect"));
    }

    public static void ShowMessage(Type type)
    {
        instance.QueueMessage(type);
    }

    private void ShowNext()
    {
        // Init must run before the coroutine, because the coroutine moves whichever panel Init
        // made current.
        Init(messageQueue.Dequeue());
        gameObject.SetActive(true);
        StartCoroutine(ShowMessageCoroutine());
    }

    void Update()
    {
        if (showingMessageType == Type.Idle)
        {
            if (messageQueue.Count > 0)
            {
                ShowNext();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    private IEnumerator ShowMessageCoroutine()
    {
        // One full cycle lasts about 1.8 seconds: a 0.4 s appear, a 1 s drift and a 0.4 s
        // disappear.
        yield return StartCoroutine(AppearingCoroutine());

        float startTime = Time.time;

        float processTime = 1;
        float deltaTime = 0;

        while (deltaTime < processTime)
        {
            float ratio = deltaTime / processTime;

            content.localPosition = Vector3.Lerp(showPosition, startDisappearPosition, ratio);

            yield return null;

            // Elapsed time is measured from Time.time, so the duration does not depend on frame
            // rate. The loop ends before the ratio reaches 1.
            deltaTime = Time.time - startTime;
        }

        yield return StartCoroutine(DisappearingCoroutine());
    }

    private IEnumerator AppearingCoroutine()
    {
        float startTime = Time.time;

        float processTime = 0.4f;
        float deltaTime = 0;

        while (deltaTime < processTime)
        {
            float ratio = deltaTime / processTime;

            back.color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), ratio);
            content.localPosition = Vector3.Lerp(startAppearPosition, showPosition, ratio);
            yield return null;

            deltaTime = Time.time - startTime;
        }

        // Snaps to the exact show position, because the last loop step stops short of ratio 1.
        content.localPosition = showPosition;                            
    }

    private IEnumerator DisappearingCoroutine()
    {
        float startTime = Time.time;

        float processTime = 0.4f;
        float deltaTime = 0;

        while (deltaTime < processTime)
        {
            float ratio = deltaTime/processTime;

            back.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), ratio);
            content.localPosition = Vector3.Lerp(startDisappearPosition, hiddenPosition, ratio);
            yield return null;

            deltaTime = Time.time - startTime;
        }

        // Returning to Idle lets the next Update start the next queued message, or deactivate the
        // overlay.
        showingMessageType = Type.Idle;
    }
}

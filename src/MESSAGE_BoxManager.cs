/*
 * Keeps one persistent overlay with a dismissible message box and a separate interaction prompt in
 * every scene except MENU_MainMenu. A scene-load hook creates the instance in the first such
 * scene, marks it to survive later loads, and builds its canvas entirely in code; loading the main
 * menu destroys it. The static Show, Hide, ShowPrompt and HidePrompt calls act on that instance
 * and do nothing while none exists. Update polls the E key to dismiss a message, and two frame
 * stamps stop a single press from both opening and dismissing a message, or from dismissing and
 * reopening one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class MESSAGE_BoxManager : MonoBehaviour
{
    private static MESSAGE_BoxManager instance;

    private GameObject messagePanel;
    private Text messageText;
    private GameObject promptPanel;
    private Text promptText;
    private bool isShowingMessage;
    private System.Action onDismissCallback;
    /// <summary>
    /// Frame stamps compared with Time.frameCount; -1 never matches a frame, so neither check fires
    /// before the first Show or the first dismissal.
    /// </summary>
    private int shownFrame = -1;
    private int dismissedFrame = -1;

    /// <summary>
    /// Runs once before the first scene loads, so the sceneLoaded handler is already in place for
    /// that scene as well as for later ones.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void Init()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // The scene name must match exactly; the instance is set to null at once because Destroy
        // only takes effect later in the frame.
        if (scene.name == "MENU_MainMenu")
        {
            if (instance != null)
            {
                Destroy(instance.gameObject);
                instance = null;
            }
            return;
        }

        if (instance == null)
        {
            GameObject go = new GameObject("MESSAGE_BoxManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<MESSAGE_BoxManager>();
            // BuildUI must run before any static call reaches the instance, since the panel and
            // text fields stay null until it does.
            instance.BuildUI();
        }
    }

    private void OnDestroy()
    {
        // Clears the static reference only if it still points at this object, so tearing down an
        // older object never drops a newer instance.
        if (instance == this) instance = null;
    }

    public static bool IsShowingMessage => instance != null && instance.isShowingMessage;

    /// <summary>
    /// True in the frame in which E dismissed a message, so that the same press opens no other.
    /// </summary>
    public static bool DismissedThisFrame => instance != null && instance.dismissedFrame == Time.frameCount;

    /// <summary>
    /// Overwrites any message already showing, and replaces its pending callback without calling
    /// it.
    /// </summary>
    public static void Show(string message, System.Action onDismiss = null)
    {
        if (instance == null) return;

        instance.messageText.text = message;
        instance.messagePanel.SetActive(true);
        instance.isShowingMessage = true;
        // Recorded so that Update skips the rest of this frame; otherwise the E press that led a
        // caller to Show could also dismiss the message, depending on script order.
        instance.shownFrame = Time.frameCount;
        instance.onDismissCallback = onDismiss;
        // Showing a message hides the prompt, and it stays hidden until something calls ShowPrompt
        // again.
        instance.promptPanel.SetActive(false);
    }

    public static void Hide()
    {
        if (instance == null) return;

        instance.messagePanel.SetActive(false);
        instance.isShowingMessage = false;
        // Hide drops the callback without invoking it, so callbacks run only when E dismisses the
        // message.
        instance.onDismissCallback = null;
    }

    public static void ShowPrompt(string text = "Press [E] to interact")
    {
        if (instance == null) return;

        instance.promptText.text = text;
        instance.promptPanel.SetActive(true);
    }

    public static void HidePrompt()
    {
        if (instance == null) return;

        instance.promptPanel.SetActive(false);
    }

    private void Update()
    {
        // The press that has just opened the message does not dismiss it.
        if (shownFrame == Time.frameCount) return;

        // When a message is showing, E dismisses it
        if (isShowingMessage)
        {
            // Keyboard.current is null when no keyboard is present, and then a message can only be
            // closed by Hide.
            if (Keyboard.current != null && Keyboard.current.eKey.wasPressedThisFrame)
            {
                // The callback is copied first because Hide clears the field.
                var callback = onDismissCallback;
                // Stamped before the callback runs, so the callback and any script updating later
                // this frame see DismissedThisFrame as true.
                dismissedFrame = Time.frameCount;
                Hide();
                // Invoked after Hide so the callback can call Show for a new message; that Show
                // stamps shownFrame, so this same press does not dismiss it.
                callback?.Invoke();
            }
        }
    }

    private void BuildUI()
    {
        GameObject canvasGO = new GameObject("MessageCanvas");
        canvasGO.transform.SetParent(transform);

        Canvas canvas = canvasGO.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        canvas.sortingOrder = 8;

        CanvasScaler scaler = canvasGO.AddComponent<CanvasScaler>();
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        // Scaling against 1920x1080 with a 0.5 match weighs width and height equally, so font
        // sizes and border offsets grow with the screen.
        scaler.referenceResolution = new Vector2(1920, 1080);
        scaler.matchWidthOrHeight = 0.5f;

        canvasGO.AddComponent<GraphicRaycaster>();

        BuildMessagePanel(canvasGO.transform);
        BuildPromptPanel(canvasGO.transform);
    }

    private void BuildMessagePanel(Transform canvasTransform)
    {
        // Message panel — bottom center
        messagePanel = new GameObject("MessagePanel");
        messagePanel.transform.SetParent(canvasTransform, false);
        RectTransform panelRT = messagePanel.AddComponent<RectTransform>();
        // Anchors span 15% to 85% of the width and 3% to 25% of the height; with zero offsets, a
        // 1920x1080 screen gives a box of 1344 by about 238 pixels.
        panelRT.anchorMin = new Vector2(0.15f, 0.03f);
        panelRT.anchorMax = new Vector2(0.85f, 0.25f);
        panelRT.offsetMin = Vector2.zero;
        panelRT.offsetMax = Vector2.zero;

        // Dark background
        Image panelBg = messagePanel.AddComponent<Image>();
        panelBg.color = new Color(0.02f, 0.01f, 0.08f, 0.92f);
        panelBg.raycastTarget = true;

        // Cyan border
        GameObject borderGO = new GameObject("Border");
        borderGO.transform.SetParent(messagePanel.transform, false);
        RectTransform borderRT = borderGO.AddComponent<RectTransform>();
        borderRT.anchorMin = Vector2.zero;
        borderRT.anchorMax = Vector2.one;
        borderRT.offsetMin = new Vector2(-2, -2);
        borderRT.offsetMax = new Vector2(2, 2);
        Image borderImg = borderGO.AddComponent<Image>();
        borderImg.color = MENU_UIFactory.BorderCyan;
        borderImg.raycastTarget = false;
        // Moved first among the panel's children so the message text and the hint draw on top of
        // it.
        borderGO.transform.SetAsFirstSibling();

        // Message text
        GameObject textGO = new GameObject("MessageText");
        textGO.transform.SetParent(messagePanel.transform, false);
        RectTransform textRT = textGO.AddComponent<RectTransform>();
        textRT.anchorMin = new Vector2(0.05f, 0.2f);
        textRT.anchorMax = new Vector2(0.95f, 0.95f);
        textRT.offsetMin = Vector2.zero;
        textRT.offsetMax = Vector2.zero;

        messageText = textGO.AddComponent<Text>();
        messageText.text = "";
        messageText.font = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");
        messageText.fontSize = 24;
        messageText.alignment = TextAnchor.MiddleCenter;
        messageText.color = MENU_UIFactory.TextWhite;
        messageText.raycastTarget = false;
        messageText.horizontalOverflow = HorizontalWrapMode.Wrap;
        messageText.verticalOverflow = VerticalWrapMode.Truncate;

        // Dismiss hint
        GameObject hintGO = new GameObject("DismissHint");
        hintGO.transform.SetParent(messagePanel.transform, false);
        RectTransform hintRT = hintGO.AddComponent<RectTransform>();
        hintRT.anchorMin = new Vector2(0, 0.0f);
        hintRT.anchorMax = new Vector2(1, 0.2f);
        hintRT.offsetMin = Vector2.zero;
        hintRT.offsetMax = Vector2.zero;

        Text hintText = hintGO.AddComponent<Text>();
        hintText.text = "[E] Dismiss";
        hintText.font = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");
        hintText.fontSize = 18;
        hintText.fontStyle = FontStyle.Italic;
        hintText.alignment = TextAnchor.MiddleCenter;
        hintText.color = MENU_UIFactory.SubtitleColor;
        hintText.raycastTarget = false;

        messagePanel.SetActive(false);
    }

    private void BuildPromptPanel(Transform canvasTransform)
    {
        // Small prompt — bottom center, shows "[E] to interact"
        promptPanel = new GameObject("PromptPanel");
        promptPanel.transform.SetParent(canvasTransform, false);
        RectTransform promptRT = promptPanel.AddComponent<RectTransform>();
        // The prompt spans 35% to 65% of the width and 26% to 32% of the height, just above the
        // message panel's top edge at 25%, so the two never overlap.
        promptRT.anchorMin = new Vector2(0.35f, 0.26f);
        promptRT.anchorMax = new Vector2(0.65f, 0.32f);
        promptRT.offsetMin = Vector2.zero;
        promptRT.offsetMax = Vector2.zero;

        Image promptBg = promptPanel.AddComponent<Image>();
        promptBg.color = new Color(0.02f, 0.01f, 0.08f, 0.8f);
        promptBg.raycastTarget = false;

        // Cyan border for prompt
        GameObject borderGO = new GameObject("Border");
        borderGO.transform.SetParent(promptPanel.transform, false);
        RectTransform borderRT = borderGO.AddComponent<RectTransform>();
        borderRT.anchorMin = Vector2.zero;
        borderRT.anchorMax = Vector2.one;
        borderRT.offsetMin = new Vector2(-1, -1);
        borderRT.offsetMax = new Vector2(1, 1);
        Image borderImg = borderGO.AddComponent<Image>();
        borderImg.color = MENU_UIFactory.BorderCyan;
        borderImg.raycastTarget = false;
        borderGO.transform.SetAsFirstSibling();

        GameObject textGO = new GameObject("PromptText");
        textGO.transform.SetParent(promptPanel.transform, false);
        RectTransform textRT = textGO.AddComponent<RectTransform>();
        textRT.anchorMin = Vector2.zero;
        textRT.anchorMax = Vector2.one;
        textRT.offsetMin = Vector2.zero;
        textRT.offsetMax = Vector2.zero;

        promptText = textGO.AddComponent<Text>();
        promptText.text = "Press [E] to interact";
        promptText.font = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");
        promptText.fontSize = 22;
        promptText.fontStyle = FontStyle.Bold;
        promptText.alignment = TextAnchor.MiddleCenter;
        promptText.color = MENU_UIFactory.AccentCyan;
        promptText.raycastTarget = false;

        promptPanel.SetActive(false);
    }
}

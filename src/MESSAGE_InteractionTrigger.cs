using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// While the player is inside, shows the prompt, and E opens the message. With showOnce set, no
/// prompt or message appears after the first time.
/// </summary>
public class MESSAGE_InteractionTrigger : MonoBehaviour
{
    [SerializeField, TextArea(2, 5)] public string message = "Enter your message here.";
    [SerializeField] public bool showOnce = false;

    private bool playerInRange;
    private bool hasTriggered;
    private bool messageShowing;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player")) return;
        if (showOnce && hasTriggered) return;

        playerInRange = true;
        MESSAGE_BoxManager.ShowPrompt("Press [E] to interact");
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player")) return;

        playerInRange = false;
        MESSAGE_BoxManager.HidePrompt();

        // Hide the message if player walks away while it's showing
        if (messageShowing)
        {
            MESSAGE_BoxManager.Hide();
            messageShowing = false;
        }
    }

    private void Update()
    {
        if (!playerInRange) return;
        // While any message is showing, the E press belongs to the box manager's dismissal.
        if (MESSAGE_BoxManager.IsShowingMessage) return;
        // The press that has just dismissed a message does not open this one.
        if (MESSAGE_BoxManager.DismissedThisFrame) return;

        // E key triggers the message
        if (Keyboard.current == null) return;
        if (!Keyboard.current.eKey.wasPressedThisFrame) return;

        if (showOnce && hasTriggered) return;
        hasTriggered = true;
        messageShowing = true;

        MESSAGE_BoxManager.Show(message, OnDismissed);
    }

    private void OnDismissed()
    {
        messageShowing = false;

        if (playerInRange)
        {
            // With showOnce set, hasTriggered is already true here, so the prompt is not restored.
            if (!showOnce || !hasTriggered)
                MESSAGE_BoxManager.ShowPrompt("Press [E] to interact");
        }
    }
}

/*
 * Shows its message each time an object tagged Player enters this 2D trigger, only the first time
 * if showOnce is set, and hides the shared message box, whatever it holds, when that object
 * leaves.
 */
using UnityEngine;

public class MESSAGE_ProximityTrigger : MonoBehaviour
{
    [SerializeField, TextArea(2, 5)] public string message = "Enter your message here.";
    [SerializeField] public bool showOnce = false;

    private bool hasTriggered;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player")) return;
        if (showOnce && hasTriggered) return;

        hasTriggered = true;
        MESSAGE_BoxManager.Show(message);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player")) return;

        // Auto-hide when player leaves the trigger zone
        MESSAGE_BoxManager.Hide();
    }
}

/*
 * Each test starts from the main menu, then loads Level1 and runs one frame, so the overlay is the
 * one a player meets on arriving from the menu. The local Touch reports a trigger contact and then
 * runs a frame, and RunFrame(true) stands for pressing E. Shown and Text read the overlay through
 * Program.Overlay, and Message reads the trigger's own text so that the assertions never copy the
 * strings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What the message overlay does, on the first level loaded after the main menu, with the
/// triggers touched and E pressed as the example does it.
/// </summary>
public class OverlayTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this setup runs before every test.
    /// </summary>
    public OverlayTests()
    {
        Host.BuildScene = Level.Build;
        SceneManager.LoadScene("MENU_MainMenu");
        SceneManager.LoadScene("Level1");
        Host.RunFrame();
    }

    /// <summary>
    /// Throws when there is no overlay, since Program.Overlay then returns null.
    /// </summary>
    private static bool Shown(string panel) => Program.Overlay(panel).activeSelf;

    private static string Text(string path) => Program.Overlay(path).GetComponent<Text>().text;

    private static string Message(string trigger)
    {
        GameObject go = GameObject.Find(trigger);
        // Reads the interaction trigger's message first, falling back to the proximity trigger's.
        return go.GetComponent<MESSAGE_InteractionTrigger>()?.message ?? go.GetComponent<MESSAGE_ProximityTrigger>().message;
    }

    private static void Touch(bool enter, string trigger, string other = "Player")
    {
        Program.Touch(enter, trigger, other);
        Host.RunFrame();
    }

    [Fact]
    public void OneOverlayIsKeptAcrossLevelsAndNoneInTheMenu()
    {
        // Assert.Single fails on zero or several managers and returns the one found.
        GameObject overlay = Assert.Single(Object.FindObjectsOfType<MESSAGE_BoxManager>()).gameObject;
        Assert.False(Shown("MessagePanel"));
        Assert.False(Shown("PromptPanel"));

        SceneManager.LoadScene("Level2");
        Assert.Same(overlay, Assert.Single(Object.FindObjectsOfType<MESSAGE_BoxManager>()).gameObject);

        SceneManager.LoadScene("MENU_MainMenu");
        Assert.Empty(Object.FindObjectsOfType<MESSAGE_BoxManager>());
        // With no manager present, these calls change nothing that IsShowingMessage reports.
        MESSAGE_BoxManager.Show("unseen");
        MESSAGE_BoxManager.ShowPrompt();
        Assert.False(MESSAGE_BoxManager.IsShowingMessage);

        SceneManager.LoadScene("Level1");
        // Coming back from the menu yields a new overlay, not the one kept earlier.
        Assert.NotSame(overlay, Assert.Single(Object.FindObjectsOfType<MESSAGE_BoxManager>()).gameObject);
    }

    [Fact]
    public void InteractionPromptsOpensOnEAndHidesOnLeaving()
    {
        Touch(true, "Sign", "Crate");
        Assert.False(Shown("PromptPanel"));

        Touch(true, "Sign");
        Assert.True(Shown("PromptPanel"));
        Assert.Equal("Press [E] to interact", Text("PromptPanel/PromptText"));
        // Pressing E inside the trigger swaps the prompt for the message.
        Host.RunFrame(true);
        Assert.True(Shown("MessagePanel"));
        Assert.Equal(Message("Sign"), Text("MessagePanel/MessageText"));
        Assert.False(Shown("PromptPanel"));
        Touch(false, "Sign");
        Assert.False(Shown("MessagePanel"));
        Assert.False(Shown("PromptPanel"));

        Touch(true, "Note");
        Host.RunFrame(true);
        Assert.Equal(Message("Note"), Text("MessagePanel/MessageText"));
        // The second press dismisses the note. After the player leaves and re-enters, the note
        // offers neither a prompt nor a message.
        Host.RunFrame(true);
        Touch(false, "Note");
        Touch(true, "Note");
        Host.RunFrame(true);
        Assert.False(Shown("PromptPanel"));
        Assert.False(Shown("MessagePanel"));
    }

    [Fact]
    public void ProximityShowsOnEnteringAndHidesOnLeavingOrE()
    {
        Touch(true, "Zone");
        Assert.True(Shown("MessagePanel"));
        Assert.Equal(Message("Zone"), Text("MessagePanel/MessageText"));
        Touch(false, "Zone");
        Assert.False(Shown("MessagePanel"));

        // Pressing E also hides a proximity message while the player is still inside the zone.
        Touch(true, "Zone");
        Host.RunFrame(true);
        Assert.False(Shown("MessagePanel"));
    }

    [Fact]
    public void OnePressOpensAndTheNextDismissesInEitherUpdateOrder()
    {
        // On the first level the triggers were made before the overlay and update first; on the
        // next, the kept overlay is the older and updates first.
        OpenAndDismiss();
        SceneManager.LoadScene("Level2");
        Host.RunFrame();
        OpenAndDismiss();

        static void OpenAndDismiss()
        {
            Touch(true, "Sign");
            Host.RunFrame(true);
            Assert.True(Shown("MessagePanel"));
            // The prompt comes back after dismissal because the player is still inside the sign.
            Host.RunFrame(true);
            Assert.False(Shown("MessagePanel"));
            Assert.True(Shown("PromptPanel"));

            // The press that dismisses another trigger's message does not open the sign's.
            Touch(true, "Zone");
            Host.RunFrame(true);
            Assert.False(Shown("MessagePanel"));
        }
    }
}

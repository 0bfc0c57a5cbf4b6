/*
 * Builds a level's objects in code instead of loading them from a scene: a player with stats, an
 * animator, a collider and four child mask objects, plus a checkpoint, an enemy, a door, two
 * message triggers, a proximity zone and a crate. Make gives each object its name, tag and
 * position, and AddMask attaches each mask under the player.
 */
using UnityEngine;

/// <summary>
/// Makes the objects that a level's scene would hold, from the game's own classes. The main menu
/// holds none of them.
/// </summary>
public static class Level
{
    /// <summary>
    /// Program and the tests find these objects by name ("Player", "Door", "Enemy1") and by tag
    /// ("checkpoint_0", "Mask1" to "Mask4"), so those names and tags must stay as written.
    /// </summary>
    public static void Build(string sceneName)
    {
        if (sceneName == "MENU_MainMenu") return;

        GameObject player = Make("Player", "Player", new Vector3(0f, 0f, 0f));
        player.AddComponent<PlayerStats>();
        player.AddComponent<Animator>();
        // Program.Touch passes the other object's Collider2D to a trigger, so any object used as
        // the toucher needs one.
        player.AddComponent<Collider2D>();
        AddMask<Mask1_Script>(player, 1);
        AddMask<Mask2_Script>(player, 2);
        AddMask<Mask3_Script>(player, 3);
        AddMask<Mask4_Script>(player, 4);

        Make("Checkpoint0", "checkpoint_0", new Vector3(-5f, 1f, 0f));
        Make("Enemy1", "Untagged", new Vector3(12f, 0f, 0f)).AddComponent<EnemyScript>();

        GameObject door = Make("Door", "Untagged", new Vector3(6f, 0f, 0f));
        door.AddComponent<OneTileDoor>();
        door.AddComponent<Animator>();
        door.AddComponent<Rigidbody2D>();

        Make("Sign", "Untagged", new Vector3(2f, 0f, 0f)).AddComponent<MESSAGE_InteractionTrigger>().message =
            "The door ahead opens for those who wear the right mask.";
        MESSAGE_InteractionTrigger note = Make("Note", "Untagged", new Vector3(3f, 0f, 0f)).AddComponent<MESSAGE_InteractionTrigger>();
        note.message = "A torn note: the enemy beyond the door sleeps until it opens.";
        // showOnce marks the note so that the tests expect it to stop offering its message after
        // it has been read once.
        note.showOnce = true;
        Make("Zone", "Untagged", new Vector3(4f, 0f, 0f)).AddComponent<MESSAGE_ProximityTrigger>().message =
            "A cold draft blows from the door.";
        // The crate has a collider but is not the player; the overlay tests touch the sign with it
        // and expect no prompt.
        Make("Crate", "Untagged", new Vector3(1f, 0f, 0f)).AddComponent<Collider2D>();
    }

    private static GameObject Make(string name, string tag, Vector3 position)
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.position = position;
        return go;
    }

    private static void AddMask<T>(GameObject player, int id) where T : MaskScript, new()
    {
        // Each mask is named and tagged alike, so id 2 gives "Mask2" for both, and it starts at
        // the player's position.
        GameObject mask = Make("Mask" + id, "Mask" + id, player.transform.position);
        mask.transform.SetParent(player.transform);
        mask.AddComponent<T>();
    }
}

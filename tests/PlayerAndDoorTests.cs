/*
 * Each test builds Level1 and runs one frame so that Start has run. It then calls PlayerStats, the
 * masks, the door and the enemy directly, and reads back animator parameters, positions and flags.
 * Find fetches a component by object name, and Masks returns the four mask scripts in id order, so
 * position i - 1 holds mask i. SceneManager and GameObject.Find are static and shared, so parallel
 * test runs are turned off for the assembly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the door and the player do, on a level built as its scene would hold it, after Start.
/// </summary>
public class PlayerAndDoorTests
{
    private readonly PlayerStats stats;

    public PlayerAndDoorTests()
    {
        Host.BuildScene = Level.Build;
        SceneManager.LoadScene("Level1");
        Host.RunFrame();
        stats = Find<PlayerStats>("Player");
    }

    /// <summary>
    /// Throws when no object has that name, because Find returns null.
    /// </summary>
    private static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    private MaskScript[] Masks() => new MaskScript[]
    {
        Find<Mask1_Script>("Mask1"), Find<Mask2_Script>("Mask2"), Find<Mask3_Script>("Mask3"), Find<Mask4_Script>("Mask4"),
    };

    [Fact]
    public void DoorOpensOrClosesAndAlwaysWakesTheEnemy()
    {
        OneTileDoor door = Find<OneTileDoor>("Door");
        Animator animator = Find<Animator>("Door");
        EnemyScript enemy = Find<EnemyScript>("Enemy1");
        float x = enemy.transform.position.x;

        // Before the door opens, a frame leaves the enemy where it is.
        Host.RunFrame();
        Assert.Equal(x, enemy.transform.position.x);
        door.OpenDoor(true);
        // Two frames after opening, the enemy has moved right.
        Host.RunFrame();
        Host.RunFrame();
        Assert.True(animator.GetBool("isOpen"));
        Assert.True(enemy.transform.position.x > x);

        // Closing the door also sets shouldMove back to true.
        enemy.shouldMove = false;
        door.OpenDoor(false);
        Assert.False(animator.GetBool("isOpen"));
        Assert.True(enemy.shouldMove);

        // Only "finished" sets finishedOpenning and stops the rigidbody's simulation; "opening"
        // leaves both unchanged.
        door.FinishedDoorOpening("opening");
        Assert.False(animator.GetBool("finishedOpenning"));
        Assert.True(Find<Rigidbody2D>("Door").simulated);
        door.FinishedDoorOpening("finished");
        Assert.True(animator.GetBool("finishedOpenning"));
        Assert.False(Find<Rigidbody2D>("Door").simulated);

        // Opening still works with the enemy inactive.
        enemy.gameObject.SetActive(false);
        door.OpenDoor(true);
        Assert.True(animator.GetBool("isOpen"));
    }

    [Fact]
    public void UnlockingSetsTheAbilityItsMaskAndTheMasksScale()
    {
        // Ids 0 and 5 lie outside 1 to 4 and change nothing.
        stats.UnlockPlayerAbility(0);
        stats.UnlockPlayerAbility(5);
        Assert.DoesNotContain(Masks(), m => m.isEnabledAbility || m.transform.localScale.x != 1f);

        for (int id = 1; id <= 4; id++)
        {
            stats.UnlockPlayerAbility(id);
            bool[] unlocked = { stats.ability1_unlocked, stats.ability2_unlocked, stats.ability3_unlocked, stats.ability4_unlocked };
            // For example, id 2 expects true, true, false, false.
            Assert.Equal(Enumerable.Range(1, 4).Select(i => i <= id), unlocked);
            Assert.Equal(unlocked, Masks().Select(m => m.isEnabledAbility));
            // An unlocked mask is scaled to 50 on every axis.
            Assert.Equal(unlocked, Masks().Select(m => m.transform.localScale == new Vector3(50f, 50f, 50f)));
        }
    }

    [Fact]
    public void DamageRespawnsAtTheCheckpointWithFullHealth()
    {
        Vector3 start = stats.transform.position;
        Vector3 checkpoint = GameObject.FindGameObjectWithTag("checkpoint_0").transform.position;

        // Damage of 60 leaves the player in place, and 45 more (105 in total) sends it to the
        // checkpoint.
        stats.ApplyHealthDamage(60);
        Assert.Equal(start, stats.transform.position);
        stats.ApplyHealthDamage(45);
        Assert.Equal(checkpoint, stats.transform.position);

        // This returns the player to the start, because the respawn moved it.
        stats.transform.position = start;
        // Health is full after a respawn: 99 is survived, and 1 more respawns the player.
        stats.ApplyHealthDamage(99);
        Assert.Equal(start, stats.transform.position);
        stats.ApplyHealthDamage(1);
        Assert.Equal(checkpoint, stats.transform.position);
    }

    [Fact]
    public void OnlyAnUnlockedMaskCanBeOnAndOnlyOneAtATime()
    {
        stats.UnlockPlayerAbility(1);
        stats.UnlockPlayerAbility(2);
        stats.UnlockPlayerAbility(3);
        Animator animator = Find<Animator>("Player");

        for (int id = 1; id <= 4; id++)
        {
            // Mask 4 stays locked, so activating it leaves every mask off and ActivatedMask at 0.
            stats.ActivateMask(id);
            Assert.Equal(Enumerable.Range(1, 4).Select(i => i == id && id <= 3), Masks().Select(m => m.isAbilityActive));
            Assert.Equal(id <= 3 ? id : 0, animator.GetInteger("ActivatedMask"));
        }

        stats.ActivateMask(2);
        // An id outside 1 to 4 turns off the active mask 2.
        stats.ActivateMask(9);
        Assert.DoesNotContain(Masks(), m => m.isAbilityActive);
        Assert.Equal(0, animator.GetInteger("ActivatedMask"));
    }
}

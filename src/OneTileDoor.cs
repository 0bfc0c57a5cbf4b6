/*
 * Drives a door through its Animator: OpenDoor sets isOpen and wakes the object named Enemy1, and
 * FinishedDoorOpening, given exactly "finished", sets the finished flag and turns off the door's
 * Rigidbody2D simulation.
 */
using UnityEngine;

public class OneTileDoor : MonoBehaviour
{
    private Animator animator;
    private Rigidbody2D RB;
    [SerializeField] private bool isOpen = false;
    [SerializeField] private bool finishedOpening = false;

    public int doorAbilityRequirement;

    void Start()
    {
        animator = GetComponent<Animator>();
        RB = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Passing false still wakes the enemy.
    /// </summary>
    public void OpenDoor(bool shouldOpen)
    {
        isOpen = shouldOpen;
        animator.SetBool("isOpen", isOpen);
        ActivateEnemy();
    }

    public void FinishedDoorOpening(string finished)
    {
        if (finished == "finished")
        { 

            finishedOpening = true;
            animator.SetBool("finishedOpenning", finishedOpening);
            // With simulation off, the body no longer collides, so things can pass through the
            // opened door.
            RB.simulated = false;

        }
    }

    private void ActivateEnemy()
    {
        // Matches the exact object name "Enemy1". If no active object has that name, there is no
        // enemy to wake.
        GameObject enemy = GameObject.Find("Enemy1");
        if (enemy == null) return;
        enemy.GetComponent<EnemyScript>().shouldMove = true;
    }
}

/*
 * Holds the player's health, four ability-unlock flags and references to four mask scripts found
 * by tag at Start. Unlocking an ability enables the matching mask and enlarges its object.
 * ActivateMask turns every mask off, then turns on the chosen one if it is unlocked, and mirrors
 * the result in the Animator's ActivatedMask integer, with 0 meaning none. Damage that brings
 * health to zero moves the player to a checkpoint object found by tag and restores full health.
 */
using UnityEngine;

public class PlayerStats : MonoBehaviour
{
    
    private Animator animator;
    private int health = 100;
    public bool ability1_unlocked;
    public bool ability2_unlocked;
    public bool ability3_unlocked;
    public bool ability4_unlocked;

    private Mask1_Script mask1Script;
    private Mask2_Script mask2Script;
    private Mask3_Script mask3Script;
    private Mask4_Script mask4Script;

    private int lastCheckpointReached;
    
    void Start()
    {
        
        animator = GetComponent<Animator>();

        // Each mask is looked up once here, so every tagged mask object must exist when Start
        // runs.
        mask1Script = GameObject.FindGameObjectWithTag("Mask1")
            .GetComponent<Mask1_Script>();
        mask2Script = GameObject.FindGameObjectWithTag("Mask2")
            .GetComponent<Mask2_Script>();
        mask3Script = GameObject.FindGameObjectWithTag("Mask3")
            .GetComponent<Mask3_Script>();
        mask4Script = GameObject.FindGameObjectWithTag("Mask4")
            .GetComponent<Mask4_Script>();

        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only ids 1 to 4 change anything; any other id still prints the message.
    /// </summary>
    public void UnlockPlayerAbility(int abilityID)
    {
        if (abilityID == 1)
        {
            ability1_unlocked = true;
            mask1Script.isEnabledAbility = true;
            GameObject.FindGameObjectWithTag("Mask1").transform.localScale = new Vector3(50f, 50f, 50f);
        }
        else if (abilityID == 2)
        {
            ability2_unlocked = true;
            mask2Script.isEnabledAbility = true;
            GameObject.FindGameObjectWithTag("Mask2").transform.localScale = new Vector3(50f, 50f, 50f);
        }
        else if (abilityID == 3)
        {
            ability3_unlocked = true;
            mask3Script.isEnabledAbility = true;
            GameObject.FindGameObjectWithTag("Mask3").transform.localScale = new Vector3(50f, 50f, 50f);
        }
        else if (abilityID == 4)
        {
            ability4_unlocked = true;
            mask4Script.isEnabledAbility = true;
            GameObject.FindGameObjectWithTag("Mask4").transform.localScale = new Vector3(50f, 50f, 50f);
        }


        print("Player ability" + abilityID.ToString() + "unlocked");
    }

    /// <summary>
    /// For example, health 30 and amount 50 give -20, which is clamped to 0, and then the respawn
    /// resets it to 100. A negative amount raises health with no upper limit.
    /// </summary>
    public void ApplyHealthDamage(int amount)
    {
        health -= amount;

        if (health <= 0)
        {
            health = 0;
            RespawnAtCheckpoint(lastCheckpointReached);

        }
    }

    private void RespawnAtCheckpoint(int checkpointID)
    {
        health = 100;

        // The tag is built from the id, so checkpoint 2 looks for an object tagged checkpoint_2.
        Vector3 checkpoint = GameObject.FindGameObjectWithTag
        ("checkpoint_" + checkpointID.ToString()).transform.position;

        transform.position = checkpoint;

    }
    public void ActivateMask(int maskId)
    {
        // Every mask is deactivated and the Animator reset first, so at most one mask is active; a
        // locked or unknown id leaves all four off and ActivatedMask at 0.
        mask1Script.DeactivateAbility();
        mask2Script.DeactivateAbility();
        mask3Script.DeactivateAbility();
        mask4Script.DeactivateAbility();

        animator.SetInteger("ActivatedMask", 0);

        if (maskId == 1)
        {

            if (ability1_unlocked)
            {

                mask1Script.ActivateAbility();
                
                animator.SetInteger("ActivatedMask", 1);
            }
        }

        if (maskId == 2)
        {
            if (ability2_unlocked)
            {
                mask2Script.ActivateAbility();
                animator.SetInteger("ActivatedMask", 2);
            }
        }

        if (maskId == 3)
        {
            if (ability3_unlocked)
            {
                mask3Script.ActivateAbility();
                animator.SetInteger("ActivatedMask", 3);
            }
        }

        if (maskId == 4)
        {
            if (ability4_unlocked)
            {
                mask4Script.ActivateAbility();
                animator.SetInteger("ActivatedMask", 4);
            }
        }

    }


}

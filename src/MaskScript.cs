using UnityEngine;

/// <summary>
/// What the four masks share: the ability can only be turned on once PlayerStats has unlocked it.
/// </summary>
public abstract class MaskScript : MonoBehaviour
{
    public bool isEnabledAbility;
    public bool isAbilityActive;

    public void ActivateAbility()
    {
        if (isEnabledAbility)
        {
            isAbilityActive = true;
        }
    }

    public void DeactivateAbility()
    {
        isAbilityActive = false;
    }
}

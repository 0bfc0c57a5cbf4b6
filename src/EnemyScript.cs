using UnityEngine;

/// <summary>
/// Stands still until a door wakes it through shouldMove, then moves along x every frame.
/// </summary>
public class EnemyScript : MonoBehaviour
{
    public bool shouldMove;
    [SerializeField] private float speed = 2f;

    void Update()
    {
        if (shouldMove)
        {
            transform.position += new Vector3(speed * Time.deltaTime, 0f, 0f);
        }
    }
}

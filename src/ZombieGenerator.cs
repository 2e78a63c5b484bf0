using UnityEngine;

/// <summary>
/// Spawns one zombie at its own position each time isGenerate is set.
/// </summary>
public class ZombieGenerator : MonoBehaviour
{
    public GameObject zombie;
    public bool isGenerate;

    void Update()
    {
        if (isGenerate)
        {
            Instantiate(zombie, transform.position, transform.rotation);
            isGenerate = false;
        }
    }
}

using UnityEngine;

public class TriggerZombies : MonoBehaviour
{
    public Transform closestTransform;
    public Transform preClosestTransform;
    public LayerMask mask;
    public LayerMask maskZombie;
    public Collider[] cols;
    public float radius;
    public bool enableIns;
    public int maxZombie;
    public Collider[] zombieCols;
    public float distance;
    public float far;
    public bool checkFar;
    void overLap()
    {
        // cols is filled only here, in Start, so ResetCar chooses among the colliders found then.
        cols = Physics.OverlapSphere(transform.position, radius, mask);

        zombieCols = Physics.OverlapSphere(transform.position, radius, maskZombie);
    }
    // Start is called before the first frame update
    void Start()
    {
        overLap();
        ResetCar();
        preClosestTransform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        zombieCols = Physics.OverlapSphere(transform.position, radius, maskZombie);
        ResetCar();
        // While fewer than maxZombie zombies are in range, the parent of the nearest collider must
        // carry a ZombieGenerator, which is flagged every frame. With no collider found at start,
        // there is no generator to flag.
        if (maxZombie > zombieCols.Length)
        {
            enableIns = true;
        }


        if (enableIns && closestTransform)
        {
            closestTransform.parent.GetComponent<ZombieGenerator>().isGenerate = true;
            enableIns = false;
        }

    }
    public void ResetCar()
    {
        // Starting at 1e10 lets the first collider always win. With no colliders, closestTransform
        // stays unchanged.
        float lastClosestDistance = 1e10f;
        Vector3 currentPosition = transform.position;
        foreach (Collider t in cols)
        {
            float distance = Vector3.Distance(currentPosition, t.transform.position);
            if (distance < lastClosestDistance)
            {
                lastClosestDistance = distance;
                closestTransform = t.transform;
            }
        }
    }
}

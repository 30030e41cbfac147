using UnityEngine;

/// <summary>
/// Turret that spawns Tama every AttackWait seconds of running time.
/// </summary>
public class Enemy3 : MonoBehaviour
{


    //編集可能
    public float AttackWait;
    public GameObject Tama;
    private Timeisstoped timeStopper;
    private float time;
    // Start is called before the first frame update
    void Start()
    {
        timeStopper = GameObject.Find("MasterObject").GetComponent<Timeisstoped>();
    }

    // Update is called once per frame
    void Update()
    {
        // The timer is held during time stop, so a partly finished wait resumes afterwards instead
        // of restarting.
        if (timeStopper.stopped == false)
        {
            time += Time.deltaTime;
            if (time >= AttackWait)
            {
                // Spawned at z -1, the same depth other scripts use for spawned objects.
                Instantiate(Tama, new Vector3(this.transform.position.x, this.transform.position.y, -1), Quaternion.identity);
                time = 0;
            }
        }

    }
}

using TMPro;

using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on an object under a tank and damages the root's Deaths delayHits times, damageDelay
/// seconds apart, then destroys itself. The first hit lands at once. With delayHits zero or less it
/// is destroyed without dealing damage.
/// </summary>
public class DamageOverTimeTracker : MonoBehaviour
{
    public int delayHits;
    public int damageRate;
    public float damageDelay;
    public bool ignoreArmor;
    public int damageRange;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("Damage");
    }

    IEnumerator Damage()
    {
        //keep damaging target until delaytimes reaches the hits
        for(int i = 0; i < delayHits; ++i)
        {
            //ignore the armor
            if(ignoreArmor)
            {
                // Armour is bypassed here and the damage is the flat rate, with no random extra.
                transform.root.GetComponent<Deaths>().DamageTank(damageRate, true, true);
            }
            //yes armor
            else
            {
                // Integer Random.Range excludes its upper bound, so this adds 0 to damageRange -
                // 1. A damageRange of 0 always adds 0.
                transform.root.GetComponent<Deaths>().DamageTank(damageRate + Random.Range(0, damageRange));
            }
            yield return new WaitForSeconds(damageDelay);
        }

        Destroy(gameObject);
    }
}

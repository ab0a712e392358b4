using TMPro;

using UnityEngine;

public class DealDamage : MonoBehaviour
{
    // Start is called before the first frame update
    public bool dealDamage;
    public bool isTankDamage;
    public float damageToDeal;

    public int penetrated;
    private Initialization tank;

    private void Awake()
    {
        tank = GetComponent<Initialization>();
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is cleared before the call, so setting it once deals damage once, on the next
        // frame.
        if(dealDamage)
        {
            dealDamage = false;
            GetComponent<Deaths>().DamageTank(damageToDeal, isTankDamage);
        }
    }
}

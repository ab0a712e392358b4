using TMPro;

using UnityEngine;
using System.Collections;

/// <summary>
/// A floating damage number whose font size and lifetime scale with damage as a share of the tank's
/// maximum health.
/// </summary>
public class DamageNumber : MonoBehaviour
{
    // Start is called before the first frame update

    public float damage;
    private float damageScale;
    private float timeScale;
    public Initialization tank;

    void Start()
    {
        // Example: 30 damage on 200 max health is 15%. That gives font size 15 and a lifetime of
        // 1.5 seconds. Any share under 5% uses size 5, and anything over 20% lives 2 seconds.
        damageScale = Mathf.Clamp(damage / tank.healthMax * 100f, 5f, 25f); //do not allow any damge to be less than 5pt font/5%, larger than 25pt font/25%
        GetComponent<TextMeshPro>().fontSize = damageScale;
        timeScale = Mathf.Clamp(damage / tank.healthMax * 10f, 1f, 2f); //do not allow any damge to be less than a second of time/10%, larger than 2 seconds of time/10%
        GetComponent<TextMeshPro>().text = damage.ToString();

        StartCoroutine("ActivatePhysics");
    }

    // Update is called once per frame
    void Update()
    {
        //rotate the damage number to look at the camera
        transform.LookAt(Camera.main.transform); //look at camera
        // LookAt points +Z at the camera, which would show the text mirrored, so it is turned half
        // around.
        transform.Rotate(0f, 180f, 0f); //rotate around 180 to flip the text around

        //fall out of bounds check
        if (transform.position.y <= -100)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The collider starts disabled and switches on after 0.2 seconds. The number is destroyed
    /// timeScale seconds after that, unless it has already fallen below y = -100.
    /// </summary>
    IEnumerator ActivatePhysics()
    {
        yield return new WaitForSeconds(0.2f);

        GetComponent<SphereCollider>().enabled = true;

        yield return new WaitForSeconds(timeScale);

        Destroy(gameObject);
    }
}

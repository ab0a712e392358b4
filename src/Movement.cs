using UnityEngine;

public class Movement : MonoBehaviour
{
    /// <summary>
    /// Called on death: every wheel in the tank's part list comes loose as a Rigidbody and takes
    /// the dead material.
    /// </summary>
    public void DestoryWheels()
    {
        Initialization tank = GetComponent<Initialization>();

        foreach (GameObject obj in tank.partList)
        {
            if (obj != null && obj.name.StartsWith("Wheels - "))
            {
                if (obj.GetComponent<Rigidbody>() == null)
                {
                    obj.AddComponent<Rigidbody>();
                }
                obj.GetComponent<Renderer>().material = GetComponent<Deaths>().deadTexture;
            }
        }
    }
}

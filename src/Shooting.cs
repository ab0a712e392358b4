using UnityEngine;

// Deaths switches this off when the tank dies.
public class Shooting : MonoBehaviour
{
}

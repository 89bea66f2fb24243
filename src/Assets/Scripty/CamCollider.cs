/*
 * Turns on the mesh renderer of any collider tagged Block entering this trigger.
 */
using UnityEngine;

public class CamCollider : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Block")
        {
            (other.gameObject.GetComponent<MeshRenderer>()).enabled = true;
        }
    }
}

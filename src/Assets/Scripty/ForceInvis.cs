/*
 * On the first physics step with visible true, hides the mesh and clears the flag.
 */
using UnityEngine;

public class ForceInvis : MonoBehaviour
{
    public bool visible = true;
        private void FixedUpdate()
    {
        if (visible)
        {
            GetComponent<MeshRenderer>().enabled = false;
            visible = false;
        }
    }
}

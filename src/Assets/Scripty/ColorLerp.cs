/*
 * Every frame, sets this material's color to startColor blended toward endColor by lerpVal.
 */
using UnityEngine;

public class ColorLerp : MonoBehaviour
{
    public Color startColor;
    public Color endColor;

    [Range(0f,1f)]
    public float lerpVal;

    private void Update()
    {
        GetComponent<MeshRenderer>().material.color = Color.Lerp(startColor, endColor, lerpVal);
    }
}
